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
    /// <summary>Purchase return (invoice type 4): goods sent back to the supplier leave the store.</summary>
    public partial class INFrm_PuchaesReturn : IInvDocumentForm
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

        public INFrm_PuchaesReturn()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 4, ValidData);
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 4);
                _StorePr = Cls_InvDocument.StoresBarred();
            };
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", Checked = true, AutoSize = true };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private CheckBox checkBox_Credit = new CheckBox { Name = "checkBox_Credit", Text = "آجل - Credit", AutoSize = true };
        private DoubleInput txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc" };
        private DoubleInput doubleInput_NetWorkLoc = new DoubleInput { Name = "doubleInput_NetWorkLoc" };
        private DoubleInput doubleInput_CreditLoc = new DoubleInput { Name = "doubleInput_CreditLoc" };
        private DoubleInput txtTotalAmLoc = new DoubleInput { Name = "txtTotalAmLoc", ReadOnly = true };
        private TextBox txtDebit2 = new TextBox { Name = "txtDebit2" };
        private TextBox txtCredit2 = new TextBox { Name = "txtCredit2" };
        private TextBox txtDebit3 = new TextBox { Name = "txtDebit3" };
        private TextBox txtCredit3 = new TextBox { Name = "txtCredit3" };
        private CheckBox checkBox_CostGaid = new CheckBox { Name = "checkBox_CostGaid", Text = "قيد التكلفة الخارجية - External cost entry", AutoSize = true };
        private DoubleInput txtTotCostLocExtrnal = new DoubleInput { Name = "txtTotCostLocExtrnal" };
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
            Text = "مرتجع مشتريات - Purchase return";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("المورد - Supplier", txtCustNo), (null, checkBox_Chash), (null, checkBox_Credit), (null, button_New), (null, button_Save) },
                Cls_InvDocument.OnEntryTab(Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtDebit1, txtCredit1, checkBox_CostGaidTax, checkBox_GaidDis,
                    ("-", new (string, Control)[0]), ("-", new (string, Control)[0]),
                    ("التكلفة الخارجية - External cost", new (string, Control)[] { ("التكلفة - Cost", txtTotCostLocExtrnal), (null, checkBox_CostGaid) })),
                    ("الصافي - Net", txtTotalAmLoc), ("نقدي - Cash", txtPaymentLoc), ("شبكة - Network", doubleInput_NetWorkLoc), ("آجل - Credit", doubleInput_CreditLoc),
                    ("مدين آجل - Credit debit", txtDebit2), ("دائن آجل - Credit credit", txtCredit2), ("مدين شبكة - Network debit", txtDebit3), ("دائن شبكة - Network credit", txtCredit3)));
        }
    }
}
