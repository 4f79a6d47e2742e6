using RalteRex.DbClasses;
using RalteRex.SharedV;
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Edits the settings row of the branch database and reloads SharedSV.Settings_Sys.</summary>
    public partial class SysFrm_SystemSetting : Form
    {
        private CheckBox checkBox_IsNotBackground = new CheckBox { Left = 20, Top = 15, Width = 320, Text = "بدون خلفية - No background" };
        private Button button_Picture = new Button { Left = 20, Top = 45, Width = 150, Text = "صورة الخلفية - Picture" };
        private Button button_NoPicture = new Button { Left = 180, Top = 45, Width = 150, Text = "بدون صورة - No picture" };
        private Button button_Save = new Button { Left = 20, Top = 85, Width = 150, Text = "حفظ - Save" };
        private byte[] picture;

        public SysFrm_SystemSetting()
        {
            Text = "إعدادات النظام - Settings";
            Width = 370;
            Height = 160;
            Controls.AddRange(new Control[] { checkBox_IsNotBackground, button_Picture, button_NoPicture, button_Save });
            // A null IsNotBackground shows as unchecked.
            checkBox_IsNotBackground.Checked = SharedSV.Settings_Sys.IsNotBackground == true;
            // A missing picture stays null, so saving without a change writes null back.
            picture = SharedSV.Settings_Sys.BackgroundPic?.ToArray();
            button_Picture.Click += button_Picture_Click;
            // This only clears the choice; the database changes on Save.
            button_NoPicture.Click += (s, e) => picture = null;
            button_Save.Click += button_Save_Click;
        }

        private void button_Picture_Click(object sender, EventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "Images|*.png;*.jpg;*.jpeg;*.bmp" };
            if (dialog.ShowDialog() == DialogResult.OK)
                picture = File.ReadAllBytes(dialog.FileName);
        }

        private void button_Save_Click(object sender, EventArgs e)
        {
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // The settings are one row, the first one; an empty table throws here.
                var setting = db.T_SYSSETTINGs.First();
                setting.IsNotBackground = checkBox_IsNotBackground.Checked;
                setting.BackgroundPic = picture;
                db.SubmitChanges();
                // The rest of the program now reads the values just saved.
                SharedSV.Settings_Sys = setting;
            }
            Close();
        }
    }
}
