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
            this.radialMenu_Setting.Location = new System.Drawing.Point(12, 12);
            this.radialMenu_Setting.Name = "radialMenu_Setting";
            this.radialMenu_Setting.Size = new System.Drawing.Size(120, 40);
            this.radialMenu_Setting.Text = "الإعدادات";
            this.radialMenu_Setting.ItemClick += new System.EventHandler(this.radialMenu_Setting_ItemClick);
            //
            // bubbleButton_SelectBranch
            //
            this.bubbleButton_SelectBranch.Location = new System.Drawing.Point(140, 12);
            this.bubbleButton_SelectBranch.Name = "bubbleButton_SelectBranch";
            this.bubbleButton_SelectBranch.Size = new System.Drawing.Size(120, 40);
            this.bubbleButton_SelectBranch.Text = "الفرع";
            //
            // Frm_Main
            //
            this.ClientSize = new System.Drawing.Size(1000, 650);
            this.Controls.Add(this.radialMenu_Setting);
            this.Controls.Add(this.bubbleButton_SelectBranch);
            this.IsMdiContainer = true;
            this.Name = "Frm_Main";
            this.Text = "RalteRex";
            this.ResumeLayout(false);
        }

        private DevComponents.DotNetBar.RadialMenu radialMenu_Setting;
        private DevComponents.DotNetBar.BubbleButton bubbleButton_SelectBranch;
    }
}
