using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Transfer out (invoice type 6): items leave the voucher's store for another store.</summary>
    public partial class INVFrm_TransferOut : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private List<string> _StorePr;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INVFrm_TransferOut()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 6, () => CheckRemotDate() && ValidData());
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 6);
                _StorePr = Cls_InvDocument.StoresBarred();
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
            Text = "تحويل صادر - Transfer out";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("من مستودع - From store", txtStoreOutNo), ("إلى مستودع - To store", txtStoreInOn), (null, checkBox_Chash), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtDebit1, txtCredit1, checkBox_CostGaidTax, checkBox_GaidDis));
        }
    }
}
