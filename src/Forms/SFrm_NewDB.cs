using RalteRex.DbClasses;
using RalteRex.SharedV;
using System;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Creates a new company database (DBPROERP_name) with its first branch from the schema.</summary>
    public partial class SFrm_NewDB : Form
    {
        private int LangArEn => Tag is int lang ? lang : 0;
        private TextBox textBox_Name = new TextBox { Left = 20, Top = 40, Width = 300 };
        private Button button_Create = new Button { Left = 20, Top = 75, Width = 150, Text = "إنشاء - Create" };

        public SFrm_NewDB()
        {
            Text = "قاعدة بيانات جديدة - New database";
            Width = 360;
            Height = 160;
            Controls.Add(new Label { Left = 20, Top = 15, Width = 300, Text = "اسم قاعدة البيانات - Database name" });
            Controls.Add(textBox_Name);
            Controls.Add(button_Create);
            button_Create.Click += button_Create_Click;
        }

        private void button_Create_Click(object sender, EventArgs e)
        {
            // "Shop" becomes DBPROERP_Shop; surrounding spaces never reach the name.
            string name = "DBPROERP_" + textBox_Name.Text.Trim();
            // The empty test runs first, so a blank name never gets to the existence lookup.
            if (textBox_Name.Text.Trim() == "" || Cls_CreateDB.Exists(name))
            {
                MessageBox.Show(LangArEn == 0 ? "الاسم فارغ أو مستخدم" : "The name is empty or in use", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            Cls_CreateDB.CreateCompany(name);
            MessageBox.Show(LangArEn == 0 ? "تم إنشاء قاعدة البيانات: " + name : "The database was created: " + name, SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }
    }
}
