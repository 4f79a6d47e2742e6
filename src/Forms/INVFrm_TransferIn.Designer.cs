using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using SSSDateTime.Date.HijriGreg;
using System.Collections.Generic;
using System.Linq;
using RalteRex.SharedV;
using System;
using System.Data;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    partial class INVFrm_TransferIn
    {
        private bool CheckRemotDate()
        {
            try

            {
                if (SharedSV.gUserName != "runsetting")
                {
                    bool Ch = this.CheckUserIFRemote();


                    Microsoft.Win32.RegistryKey RK = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PROFHRDW\ItIntel", true);
                    Microsoft.Win32.RegistryKey RGATH = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(@"Software\PRF ANd Setting\WinSystemOperation", true);
                    long SMOD = 0;
                    long SMODC = 0;

                    if (RGATH != null)
                    {
                        try
                        {
                            object The = RGATH.GetValue("vRemotly");
                            if (string.IsNullOrEmpty(System.Convert.ToString(The)))
                            {
                                RGATH.CreateSubKey("vRemotly");
                                RGATH.SetValue("vRemotly", "0");
                            }
                        }
                        catch
                        {
                            RGATH.CreateSubKey("vRemotly");
                            RGATH.SetValue("vRemotly", "0");
                        }
                        try
                        {
                            object The1 = RK.GetValue("vRemotly_New");
                            if (string.IsNullOrEmpty(The1.ToString()))
                            {
                                RK.CreateSubKey("vRemotly_New");
                                RK.SetValue("vRemotly_New", "0");
                            }
                        }
                        catch
                        {
                            RK.CreateSubKey("vRemotly_New");
                            RK.SetValue("vRemotly_New", "0");
                        }
                        SMOD = long.Parse(RGATH.GetValue("vRemotly").ToString());
                        SMODC = long.Parse(RK.GetValue("vRemotly_New").ToString());
                    }

                    if (!(Ch == false && SMOD != 1) || SMODC == 1)
                    {
                        try
                        {
                            if (SharedSV.vDemo == true) return false;
                            
                            try
                            {
                                if (System.Convert.ToDateTime(
                                    n.GregToHijri(RK.GetValue("vBackup_New").ToString(), "yyyy/MM/dd")) 
                                    < System.Convert.ToDateTime(n.FormatHijri(txtHDate.Text, "yyyy/MM/dd")))
                                {

                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }

                            }
                            catch
                            {
                                
                                if (System.Convert.ToDateTime(
                                    n.FormatGreg(RK.GetValue("vBackup_New").ToString(), "yyyy/MM/dd"))
                                    < System.Convert.ToDateTime(n.FormatGreg(txtGDate.Text, "yyyy/MM/dd")))
                                {

                                    MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                                    return false;
                                }
                            }

                        }
                        catch
                        {
                            MessageBox.Show(LangArEn == 0 ? "لا يمكن إتمام العملية .. لقد تخطيت السنة المالية المحدد للنظام \n يرجى التواصل مع الإدارة لللإشتراك في خدمات النسخة " : "We can not complete the operation .. have you skip the fiscal year specified for the system", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return false;
                        }
                    }
                }
                return true;
            }
            catch { return false; }

        }
        private bool CheckUserIFRemote()
        {
            try
            {
                return false;
            }
            catch { return true; }
        }
    }

    /// <summary>Transfer in (invoice type 5): items that another store sent come into the voucher's store.</summary>
    public partial class INVFrm_TransferIn : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance, ownDb;
        private readonly string ownBranch = SharedSV.BranchNumber;
        private List<string> _StorePr;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        /// <summary>The database of the branch SharedSV.BranchNumber (ValidData switches it to read another branch); the screen's own branch keeps one context, so the voucher shown stays attached to it.</summary>
        public User_DataDataContext db => dbInstance ?? (dbInstance = SharedSV.BranchNumber == ownBranch ? ownDb ?? (ownDb = BranchDb()) : BranchDb());

        private static User_DataDataContext BranchDb()
        {
            return new User_DataDataContext(SharedSV.ConnectionString(SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_" + SharedSV.BranchNumber));
        }

        public INVFrm_TransferIn()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 5, () => CheckRemotDate() && ValidData());
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 5);
                _StorePr = Cls_InvDocument.StoresBarred();
                using (var rt = DbClasses.Cls_EntityConnect.dbBranchRt)
                    CmbBranch.DataSource = rt.FillBranch_2("").ToList();
                CmbBranch.DisplayMember = LangArEn == 0 ? "Branch_Name" : "Branch_NameE";
                CmbBranch.ValueMember = "Branch_no";
            };
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private TextBox txtStoreOutNo = new TextBox { Name = "txtStoreOutNo", Width = 60 };
        private TextBox txtStoreInOn = new TextBox { Name = "txtStoreInOn", Width = 60 };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "مستودعات - Stores", Checked = true, AutoSize = true };
        private TextBox txtStoreInNam = new TextBox { Name = "txtStoreInNam", Width = 150, ReadOnly = true };
        private SwitchButton switchButton_TransTyp = new SwitchButton { Name = "switchButton_TransTyp", Text = "من فرع آخر - From another branch", AutoSize = true };
        private ComboBox CmbBranch = new ComboBox { Name = "CmbBranch", DropDownStyle = ComboBoxStyle.DropDownList };
        private Button button_New = new Button { Name = "button_New", Text = "جديد - New" };
        private Button button_Save = new Button { Name = "button_Save", Text = "حفظ - Save" };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true };
        private DoubleInput txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true };
        private DoubleInput txtTotTax = new DoubleInput { Name = "txtTotTax", ReadOnly = true };
        private DoubleInput txtTotDis = new DoubleInput { Name = "txtTotDis", ReadOnly = true };
        private TextBox txtDebit1 = new TextBox { Name = "txtDebit1" };
        private TextBox txtCredit1 = new TextBox { Name = "txtCredit1" };
        private CheckBox checkBox_CostGaidTax = new CheckBox { Name = "checkBox_CostGaidTax", Text = "قيد الضريبة - Tax entry", AutoSize = true };
        private CheckBox checkBox_GaidDis = new CheckBox { Name = "checkBox_GaidDis", Text = "قيد الخصم - Discount entry", AutoSize = true };

        private void InitializeComponent()
        {
            Text = "تحويل وارد - Transfer in";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("إلى مستودع - Into store", txtStoreOutNo), ("من مستودع - From store", txtStoreInOn), (null, txtStoreInNam), (null, checkBox_Chash), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtDebit1, txtCredit1, checkBox_CostGaidTax, checkBox_GaidDis,
                    ("فرع آخر - Other branch", new (string, Control)[] { (null, switchButton_TransTyp), ("الفرع - Branch", CmbBranch) })));
        }
    }
}
