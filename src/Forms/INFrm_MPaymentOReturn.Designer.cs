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
    /// <summary>Return of an issue order (invoice type 20): goods that a representative or a customer brings back to a store.</summary>
    public partial class INFrm_MPaymentOReturn : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private List<string> _StorePr;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;

        /// <summary>The state that ValidData's line query reads: the form and the row being checked.</summary>
        private sealed class LineCheckState
        {
            public INFrm_MPaymentOReturn form;
            public int iiCnt;
        }

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_MPaymentOReturn()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 20, () => CheckRemotDate() && ValidData());
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 20);
                _StorePr = Cls_InvDocument.StoresBarred();
                Cls_InvDocument.FillLegates(CmbLegate, db, LangArEn);
            };
            CmbInvSide.Items.AddRange(new object[] { "مندوب - Representative", "عميل / مورد - Customer / supplier" });
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", Checked = true, AutoSize = true };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private ComboBox CmbLegate = new ComboBox { Name = "CmbLegate", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private ComboBox CmbInvSide = new ComboBox { Name = "CmbInvSide", DropDownStyle = ComboBoxStyle.DropDownList, Width = 130 };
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
            Text = "مرتجع أمر صرف - Issue order return";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("الجهة - Side", CmbInvSide), ("المندوب - Representative", CmbLegate), ("الحساب - Account", txtCustNo), (null, checkBox_Chash), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtDebit1, txtCredit1, checkBox_CostGaidTax, checkBox_GaidDis));
        }
    }
}
