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
    /// <summary>Opening quantities (invoice type 10): the stock that each store holds when the program starts to be used.</summary>
    public partial class INFrm_MOpenQuantities : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private List<string> _StorePr;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;
        private bool RepetitionSts;
        private bool ReverseSts;
        private T_INVDET _InvDet;
        private List<T_STKSQTY> listStkQty;
        private T_STKSQTY _StksQty;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_MOpenQuantities()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 10, ValidData, SetLines);
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 10);
                _StorePr = Cls_InvDocument.StoresBarred();
            };
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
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
            Text = "كميات أول المدة - Opening quantities";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtDebit1, txtCredit1, checkBox_CostGaidTax, checkBox_GaidDis));
        }
    }
}
