using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>
    /// Lists the rows of the table that SharedSV.SFrmTyp names, with the columns that it is given,
    /// and hands back the chosen row: SerachNo, its first column, and Serach_No, its key ("" when
    /// nothing is chosen).
    /// </summary>
    public partial class SFrm_Search : Form
    {
        /// <summary>A column of the list: its Arabic and English captions, and whether it is shown.</summary>
        public class SColumnDictinary
        {
            public string AText;
            public string EText;
            public bool IfDefault;

            public SColumnDictinary(string aText, string eText, bool ifDefault, string format = "")
            {
                AText = aText;
                EText = eText;
                IfDefault = ifDefault;
            }
        }

        /// <summary>The rows, key column and filter of each search kind (T_AccDef, T_AccDef2, T_AccDef_Suppliers: the accounts of the type SharedSV.AccTyp; AccDefID_Setting: every account; T_Inv: the documents of SharedSV.InvTyp dated from Date_From to Date_To, all of them without dates; T_InvSalReturnMain: those of SharedSV.InvTypRt).</summary>
        private static readonly Dictionary<string, (string table, string key, string where)> Kinds = new Dictionary<string, (string, string, string)>
        {
            { "T_AccDef", ("[T_AccDef]", "AccDef_ID", " WHERE AccCat = @AccTyp") },
            { "T_AccDef2", ("[T_AccDef]", "AccDef_ID", " WHERE AccCat = @AccTyp") },
            { "T_AccDef_Suppliers", ("[T_AccDef]", "AccDef_ID", " WHERE AccCat = @AccTyp") },
            { "AccDefID_Setting", ("[T_AccDef]", "AccDef_ID", "") },
            { "T_Inv", ("[T_INVHED]", "InvHed_ID", " WHERE InvTyp = @InvTyp AND IfDel = 0 AND (@From = '' OR GDat BETWEEN @From AND @To)") },
            { "T_InvSalReturn", ("[T_INVHED]", "InvNo", " WHERE InvTyp = @InvTypRt AND IfDel = 0 AND (@From = '' OR GDat BETWEEN @From AND @To)") },
            { "T_InvSalReturnMain", ("[T_INVHED]", "InvNo", " WHERE InvTyp = @InvTypRt AND IfDel = 0 AND (@From = '' OR GDat BETWEEN @From AND @To)") },
            { "T_Items", ("(SELECT i.*, c.Arb_Des AS Arb_Des_Cat, c.Eng_Des AS Eng_Des_Cat FROM T_Items i LEFT JOIN T_CATEGORY c ON c.CAT_ID = i.ItmCat) AS items", "Itm_No", "") },
        };

        /// <summary>
        /// The keys are the columns that are selected and searched. A column with IfDefault false
        /// is still fetched and filtered on, only hidden. This must be filled before the form
        /// loads.
        /// </summary>
        public Dictionary<string, SColumnDictinary> columns_Names_visible = new Dictionary<string, SColumnDictinary>();
        /// <summary>
        /// row[0] is the first key of columns_Names_visible, or the kind's key column when that
        /// dictionary is empty.
        /// </summary>
        public string SerachNo = "";
        public string Serach_No = "";
        public string Date_From = "";
        public string Date_To = "";

        private TextBox textBox_Filter = new TextBox { Dock = DockStyle.Top };
        private DataGridView dataGridView_Rows = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect, MultiSelect = false };
        private Button button_Choose = new Button { Dock = DockStyle.Bottom, Text = "اختيار - Choose" };
        private DataTable rows = new DataTable();

        public SFrm_Search()
        {
            Text = "بحث - Search";
            Width = 600;
            Height = 400;
            Controls.Add(dataGridView_Rows);
            Controls.Add(textBox_Filter);
            Controls.Add(button_Choose);
            Load += SFrm_Search_Load;
            // ' is doubled for the string literal, and [, % and * are put in brackets so that they
            // match as themselves rather than as DataView wildcards. Typing 50% gives LIKE
            // '%50[%]%'. Convert lets number columns match text too.
            textBox_Filter.TextChanged += (s, e) => rows.DefaultView.RowFilter = string.Join(" OR ", columns_Names_visible.Keys.Select(c => "Convert([" + c + "], 'System.String') LIKE '%" + textBox_Filter.Text.Replace("'", "''").Replace("[", "[[]").Replace("%", "[%]").Replace("*", "[*]") + "%'"));
            button_Choose.Click += (s, e) => Choose();
            dataGridView_Rows.CellDoubleClick += (s, e) => Choose();
        }

        private void SFrm_Search_Load(object sender, EventArgs e)
        {
            // An SFrmTyp not listed in Kinds throws KeyNotFoundException here.
            var (table, key, where) = Kinds[SharedSV.SFrmTyp];
            // The key is added so that Choose can read it. Distinct stops it from being selected
            // twice when it is already a visible column.
            var columns = columns_Names_visible.Keys.Concat(new[] { key }).Distinct().Select(c => "[" + c + "]");
            using (var adapter = new SqlDataAdapter("SELECT " + string.Join(", ", columns) + " FROM " + table + where, SharedSV.BranchCS))
            {
                // Each filter uses only some of the five parameters; the others go along unused.
                if (where != "")
                {
                    adapter.SelectCommand.Parameters.AddWithValue("@AccTyp", SharedSV.AccTyp);
                    adapter.SelectCommand.Parameters.AddWithValue("@InvTyp", SharedSV.InvTyp);
                    adapter.SelectCommand.Parameters.AddWithValue("@InvTypRt", SharedSV.InvTypRt);
                    adapter.SelectCommand.Parameters.AddWithValue("@From", Date_From);
                    adapter.SelectCommand.Parameters.AddWithValue("@To", Date_To);
                }
                adapter.Fill(rows);
            }
            dataGridView_Rows.DataSource = rows.DefaultView;
            // Same rule as LangArEn elsewhere: no int Tag, or 0, means Arabic.
            bool arabic = !(Tag is int lang) || lang == 0;
            foreach (DataGridViewColumn column in dataGridView_Rows.Columns)
            {
                // A column that is not in the dictionary, such as an added key, is hidden. shown
                // stays null, so its header keeps the column name.
                column.Visible = columns_Names_visible.TryGetValue(column.Name, out SColumnDictinary shown) && shown.IfDefault;
                if (shown != null)
                    column.HeaderText = arabic ? shown.AText : shown.EText;
            }
        }

        private void Choose()
        {
            // With no current row both results stay as they were and DialogResult is not set.
            if (dataGridView_Rows.CurrentRow == null)
                return;
            var row = ((DataRowView)dataGridView_Rows.CurrentRow.DataBoundItem).Row;
            SerachNo = Convert.ToString(row[0]);
            Serach_No = Convert.ToString(row[Kinds[SharedSV.SFrmTyp].key]);
            DialogResult = DialogResult.OK;
        }
    }
}
