/*
 * Builds a small form in code whose four labelled boxes show the stored server, database, user and
 * password from the application settings. Save writes the edited values back, persists them,
 * reports in the chosen language and closes the form.
 */
using RalteRex.Properties;
using RalteRex.SharedV;
using System;
using System.Windows.Forms;

namespace Check_Data.Forms
{
    /// <summary>Edits the server connection settings that the program reads at its start.</summary>
    public partial class DBPServerSetting : Form
    {
        /// <summary>
        /// Any Tag that is not a boxed int, null included, gives 0, which selects the first message
        /// text.
        /// </summary>
        private int LangArEn => Tag is int lang ? lang : 0;
        private TextBox textBox_Server = new TextBox { Left = 150, Top = 15, Width = 220 };
        private TextBox textBox_DataBase = new TextBox { Left = 150, Top = 45, Width = 220 };
        private TextBox textBox_User = new TextBox { Left = 150, Top = 75, Width = 220 };
        private TextBox textBox_Pass = new TextBox { Left = 150, Top = 105, Width = 220, UseSystemPasswordChar = true };
        private Button button_Save = new Button { Left = 150, Top = 140, Width = 120, Text = "حفظ - Save" };

        public DBPServerSetting()
        {
            Text = "إعدادات المسار - Path settings";
            Width = 400;
            Height = 210;
            // Label i sits at 18 + 30·i (18, 48, 78, 108), three pixels below its box at 15, 45,
            // 75 or 105, in the same order as the boxes.
            string[] captions = { "السيرفر - Server", "قاعدة البيانات - Database", "المستخدم - User", "كلمة المرور - Password" };
            for (int i = 0; i < captions.Length; i++)
                Controls.Add(new Label { Left = 10, Top = 18 + 30 * i, Width = 135, Text = captions[i] });
            Controls.AddRange(new Control[] { textBox_Server, textBox_DataBase, textBox_User, textBox_Pass, button_Save });
            textBox_Server.Text = Settings.Default.ServerName;
            textBox_DataBase.Text = Settings.Default.DataBase;
            textBox_User.Text = Settings.Default.UserName;
            textBox_Pass.Text = Settings.Default.UserPass;
            button_Save.Click += button_Save_Click;
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            // Server, database and user are trimmed, but the password is stored as typed, so
            // leading or trailing spaces stay part of it.
            Settings.Default.ServerName = textBox_Server.Text.Trim();
            Settings.Default.DataBase = textBox_DataBase.Text.Trim();
            Settings.Default.UserName = textBox_User.Text.Trim();
            Settings.Default.UserPass = textBox_Pass.Text;
            // Save persists the values; without it they would change only for the running process.
            Settings.Default.Save();
            MessageBox.Show(LangArEn == 0 ? "تم الحفظ، تسري الإعدادات عند تشغيل النظام" : "Saved; the settings apply at the next start", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            Close();
        }
    }
}
