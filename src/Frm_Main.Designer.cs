using DevComponents.DotNetBar;

namespace RalteRex
{
    partial class Frm_Main
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private RadialMenuItem NewItem(string name, string text)
        {
            return new RadialMenuItem { Name = name, Text = text };
        }

        private void InitializeComponent()
        {
            this.radialMenu_Setting = new DevComponents.DotNetBar.RadialMenu();
            this.bubbleButton_SelectBranch = new DevComponents.DotNetBar.BubbleButton();
            this.panel_Screens = new System.Windows.Forms.FlowLayoutPanel();
            this.SuspendLayout();
            //
            // radialMenu_Setting
            //
            this.radialMenu_Setting.Items.AddRange(new RadialMenuItem[] {
                NewItem("radialMenuItem_Setting", "إعدادات النظام - Settings"),
                NewItem("radialMenuItem_Permisson", "المستخدمين والصلاحيات - Users"),
                NewItem("radialMenuItem_AlarmRequest", "تنبيه حد الطلب - Reorder alarm"),
                NewItem("radialMenuItem_AlarmDateExp", "تنبيه انتهاء الصلاحية - Expiry alarm"),
                NewItem("radialMenuItem_AlArmBankPeaper", "تنبيه الأوراق البنكية - Bank papers alarm"),
                NewItem("radialMenuItem_AlArmEmpDoc", "تنبيه وثائق الموظفين - Employee documents alarm"),
                NewItem("radialMenuItem_AlArmDueoInvoic", "تنبيه الفواتير المستحقة - Due invoices alarm"),
                NewItem("radialMenuItem_CloseTheYear", "إقفال السنة - Close the year"),
                NewItem("radialMenuItem_Backup", "نسخ احتياطي - Backup"),
                NewItem("radialMenuItem_Restore", "استرجاع - Restore"),
                NewItem("radialMenuItem_Attachment", "إرفاق قاعدة بيانات - Attach database"),
                NewItem("radialMenuItem_Reg", "التسجيل - Registration"),
                NewItem("radialMenuItem_NewDataBase", "قاعدة بيانات جديدة - New database"),
                NewItem("radialMenuItem_DeleteDataBase", "حذف قاعدة بيانات - Delete database"),
                NewItem("radialMenuItem_ChangeDataBase", "تغيير قاعدة البيانات - Change database"),
                NewItem("radialMenuItem_PathSetting", "إعدادات المسار - Path settings"),
                NewItem("radialMenuItem_OpenCloseTheYear", "فتح سنة مقفلة - Open a closed year")});
            this.radialMenu_Setting.Name = "radialMenu_Setting";
            this.radialMenu_Setting.Size = new System.Drawing.Size(120, 40);
            this.radialMenu_Setting.Text = "الإعدادات";
            this.radialMenu_Setting.ItemClick += new System.EventHandler(this.radialMenu_Setting_ItemClick);
            //
            // bubbleButton_SelectBranch
            //
            this.bubbleButton_SelectBranch.Name = "bubbleButton_SelectBranch";
            this.bubbleButton_SelectBranch.Size = new System.Drawing.Size(120, 40);
            this.bubbleButton_SelectBranch.Text = "الفرع";
            //
            // panel_Screens: the settings menu, the branch, then one button a screen
            //
            this.panel_Screens.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel_Screens.AutoSize = true;
            this.panel_Screens.Name = "panel_Screens";
            this.panel_Screens.Controls.Add(this.radialMenu_Setting);
            this.panel_Screens.Controls.Add(this.bubbleButton_SelectBranch);
            foreach (parameterws screen in Screens)
            {
                var button = new System.Windows.Forms.Button { Name = "button_" + screen.name, Text = screen.vtitle, Tag = screen, Size = new System.Drawing.Size(160, 40) };
                button.Click += new System.EventHandler(this.button_Screen_Click);
                this.panel_Screens.Controls.Add(button);
            }
            //
            // Frm_Main
            //
            this.ClientSize = new System.Drawing.Size(1240, 740);
            this.Controls.Add(this.panel_Screens);
            this.IsMdiContainer = true;
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.Name = "Frm_Main";
            this.Text = "RalteRex";
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.RadialMenu radialMenu_Setting;
        private DevComponents.DotNetBar.BubbleButton bubbleButton_SelectBranch;
        private System.Windows.Forms.FlowLayoutPanel panel_Screens;
    }
}
