/*
 * Lists, in name order, the server databases whose names start with the company's DBNo followed by
 * _Endsyr_, the pattern SFrm_EndYear gives its archives. On Open it stores the selected name in
 * SharedSV.brNm and returns OK.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Lists the closed-year archives of the company; the chosen one goes into SharedSV.brNm.</summary>
    public partial class SFrm_EndYearsFiles : Form
    {
        private ListBox listBox_Archives = new ListBox { Dock = DockStyle.Fill };
        private Button button_Open = new Button { Dock = DockStyle.Bottom, Text = "فتح - Open" };

        public SFrm_EndYearsFiles()
        {
            Text = "السنوات المقفلة - Closed years";
            Width = 420;
            Height = 300;
            Controls.Add(listBox_Archives);
            Controls.Add(button_Open);
            using (var db = new User_DataDataContext(SharedSV.ConnectionString("master")))
                listBox_Archives.Items.AddRange(db.ExecuteQuery<string>("SELECT name FROM sys.databases WHERE name LIKE {0} ORDER BY name", SharedSV.DBNo + "_Endsyr_%").ToArray());
            button_Open.Click += button_Open_Click;
        }

        private void button_Open_Click(object sender, EventArgs e)
        {
            if (listBox_Archives.SelectedItem == null)
                return;
            // Code that uses brNm as the branch database name, as SFrm_EndYear's backup does, then
            // works on the archive instead. Without a selection nothing changes.
            SharedSV.brNm = (string)listBox_Archives.SelectedItem;
            DialogResult = DialogResult.OK;
        }
    }
}
