/*
 * Lets the user pick a company database from the list given to the constructor and, after a yes/no
 * prompt, drops it together with its branch databases found on the server, then removes it from
 * the list.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Deletes the chosen company database, with the databases of its branches.</summary>
    public partial class SFrm_DeleteDataBase : Form
    {
        private int LangArEn => Tag is int lang ? lang : 0;
        private ListBox listBox_DataBases = new ListBox { Dock = DockStyle.Fill };
        private Button button_Delete = new Button { Dock = DockStyle.Bottom, Text = "حذف - Delete" };

        public SFrm_DeleteDataBase(List<string> dataBases)
        {
            Text = "حذف قاعدة بيانات - Delete database";
            Width = 360;
            Height = 300;
            Controls.Add(listBox_DataBases);
            Controls.Add(button_Delete);
            listBox_DataBases.Items.AddRange(dataBases.ToArray());
            button_Delete.Click += button_Delete_Click;
        }

        private void button_Delete_Click(object sender, EventArgs e)
        {
            string name = listBox_DataBases.SelectedItem as string;
            // Nothing happens when no item is selected or the answer is not Yes.
            if (name == null || MessageBox.Show(LangArEn == 0 ? "حذف قاعدة البيانات؟ " + name : "Delete the database? " + name, SharedSV.ProdectNam, MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
                return;
            // The commands run through master, because SQL Server cannot drop a database that the
            // connection is using.
            using (var db = new User_DataDataContext(SharedSV.ConnectionString("master")))
            {
                // A branch database is PROERP_<company>_<branch number>; LIKE's _ matches any
                // character, so only names with a number after the company's own prefix are its own.
                string branch = name.Replace("DBPROERP", "PROERP") + "_";
                // Example: for DBPROERP_12 the prefix is PROERP_12_, so PROERP_12_3 is dropped,
                // while PROERP_12_x, which LIKE also matches, is filtered out here. Every LIKE
                // match is at least as long as the prefix, so Substring does not throw.
                var names = db.ExecuteQuery<string>("SELECT name FROM sys.databases WHERE name = {0} OR name LIKE {1}", name, branch + "%").Where(n => n == name || n.Substring(branch.Length).All(char.IsDigit)).ToList();
                foreach (string dataBase in names)
                    db.ExecuteCommand("DROP DATABASE [" + dataBase + "]");
            }
            listBox_DataBases.Items.Remove(name);
            MessageBox.Show(LangArEn == 0 ? "تم الحذف: " + name : "Deleted: " + name, SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
