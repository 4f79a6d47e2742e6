using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Car sales invoice (invoice type 1): a sale with the car's make and type, paid by cash, network or credit, with its separate tax, discount and bank commission entries.</summary>
    public partial class INFrm_SaleCar : IInvDocumentForm
    {
        /// <summary>The grid columns that the price rule reads: item number, unit and price.</summary>
        private enum CInv_Col
        {
            GRid_No = 1,
            GRid_Nnt = 3,
            GRid_Pri = 8
        }

        /// <summary>The screen and the line that a price rule runs for.</summary>
        private class sv
        {
            public INFrm_SaleCar dev;
            public int _row;
        }

        private int LangArEn;
        private User_DataDataContext dbInstance, dbInstanceReturn;
        private T_Permissions permission;
        private T_SYSSETTING _SysSetting;
        private T_INVSETTING _InvSetting;
        private List<string> _StorePr;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;
        private T_GDHEAD _GdHeadCostTax, _GdHeadCostDis, _GdHeadCostComm;
        private T_INVHED data_this_ORDER1 = new T_INVHED(), data_this_ORDER2 = new T_INVHED(), data_this_ORDER3 = new T_INVHED(), data_this_ORDER4 = new T_INVHED(), data_this_ORDER5 = new T_INVHED();
        private Dictionary<string, OrderAccounts> ORDER_ACC = OrderAccounts.Slots();
        private Dictionary<string, ColumnDictinary> columns_Names_visible2 = new Dictionary<string, ColumnDictinary>();
        private double _without, PriceLoc;
        private bool fa, OfferPrice;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; } = new T_INVHED();

        /// <summary>The document chosen by the Return button, taken into the new invoice.</summary>
        private T_INVHED DataThisRe
        {
            set { document.TakeInto(value); }
        }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        private User_DataDataContext dbReturn => dbInstanceReturn ?? (dbInstanceReturn = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_SaleCar()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 1, ValidData, SetLinesShow);
            document.Totalled = () => document.SeparateTaxTotals(Rcaltax);
            document.HeldOrders(() => new[] { data_this_ORDER1, data_this_ORDER2, data_this_ORDER3, data_this_ORDER4, data_this_ORDER5 }, ORDER_ACC, buttonItem_Order1_Del_Click, buttonItem_Order2_Del_Click, buttonItem_Order3_Del_Click, buttonItem_Order4_Del_Click, buttonItem_Order5_Del_Click);
            FlxInv.AfterEdit += (s, e) =>
            {
                if (e.Col == 1 || e.Col == 8)
                {
                    PriceLoc = Convert.ToDouble(FlxInv.GetData(e.Row, 19) ?? 0.0);
                    PermissionPrice(e.Row, e.Col, e.Col == 8);
                    document.PriceWithoutTax(e.Row, caltax);
                    document.Recalculate();
                }
            };
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _SysSetting = SharedSV.Settings_Sys;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 1);
                _StorePr = Cls_InvDocument.StoresBarred();
                permission = db.Get_PermissionID(SharedSV.UserID);
                Cls_InvDocument.FillLegates(CmbLegate, db, LangArEn);
            };
        }

        /// <summary>An amount rounded to 2 places.</summary>
        private double getround(double amount)
        {
            return Math.Round(amount, 2);
        }

        /// <summary>Shows the saved invoice whose number is typed; other numbers leave the screen as it is.</summary>
        private void textBox_ID_TextChanged(object sender, EventArgs e)
        {
            document.ShowSaved();
        }

        private void Button_Save_Click(object sender, EventArgs e)
        {
            document.SaveSale(_InvSetting, CreateCostGaidTax, CreateCostGaidDis, CreateCostGaidComm, SendMobileMessage);
        }

        /// <summary>A new invoice.</summary>
        private void Clear()
        {
            document.New();
        }

        /// <summary>The accounts configured for the type go into the entry slots.</summary>
        private void AutoGaidAcc()
        {
            document.AutoGaidAcc(_InvSetting, txtCustNo.Text, LangArEn);
        }

        /// <summary>The point of sale posts to the same accounts as its invoice type.</summary>
        private void AutoGaidAcc_POS()
        {
            AutoGaidAcc();
        }

        /// <summary>Copied lines of another document, or a shown invoice's lines, become this invoice's lines with their store's stock.</summary>
        private void SetLinesShow(List<T_INVDET> lines)
        {
            document.CopyLines(lines);
        }

        /// <summary>The representative is chosen only for goods issued to one (side 1).</summary>
        private void CmbInvSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            CmbLegate.Enabled = CmbInvSide.SelectedIndex == 1;
        }

        /// <summary>The balance of an account: the sum of its journal lines.</summary>
        private double GetBalance(string accountNo)
        {
            return db.AccountBalance(accountNo);
        }

        private void txtCustNo_MouseLeave(object sender, EventArgs e)
        {
            panelBalanceBottom.Visible = false;
        }

        /// <summary>An order can be held while a slot is free.</summary>
        private void buttonItem_SaveOrder_VisibleChanged(object sender, EventArgs e)
        {
            buttonItem_SaveOrder.Enabled = new[] { data_this_ORDER1, data_this_ORDER2, data_this_ORDER3, data_this_ORDER4, data_this_ORDER5 }.Any(o => string.IsNullOrEmpty(o.InvNo));
        }

        private void GetDataGdCostTax()
        {
            document.CostEntryHead(_GdHeadCostTax, txtTotTax.Value);
        }

        private void GetDataGdCostDis()
        {
            document.CostEntryHead(_GdHeadCostDis, txtTotDis.Value);
        }

        private void GetDataGdCostComm()
        {
            document.CostEntryHead(_GdHeadCostComm, txtTotBankComm.Value);
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private C1FlexGrid GraidORDER1 = new C1FlexGrid { Name = "GraidORDER1", Width = 150, Height = 80 }, GraidORDER2 = new C1FlexGrid { Name = "GraidORDER2", Width = 150, Height = 80 }, GraidORDER3 = new C1FlexGrid { Name = "GraidORDER3", Width = 150, Height = 80 }, GraidORDER4 = new C1FlexGrid { Name = "GraidORDER4", Width = 150, Height = 80 }, GraidORDER5 = new C1FlexGrid { Name = "GraidORDER5", Width = 150, Height = 80 };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 }, txtHDate = new TextBox { Name = "txtHDate", Width = 90 }, txtDueDate = new TextBox { Name = "txtDueDate", Width = 90 };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private ComboBox CmbCarComp = new ComboBox { Name = "CmbCarComp", Width = 110 }, CmbCarType = new ComboBox { Name = "CmbCarType", Width = 110 };
        private ComboBox CmbInvSide = new ComboBox { Name = "CmbInvSide", DropDownStyle = ComboBoxStyle.DropDownList, Items = { "مبيعات - Sale", "مندوب - Representative", "عميل - Customer", "مورد - Supplier" } };
        private ComboBox CmbLegate = new ComboBox { Name = "CmbLegate", DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", Checked = true, AutoSize = true };
        private CheckBox checkBox_Credit = new CheckBox { Name = "checkBox_Credit", Text = "آجل - Credit", AutoSize = true };
        private CheckBox checkBox_CostGaidTax = new CheckBox { Name = "checkBox_CostGaidTax", Text = "قيد الضريبة - Tax entry", AutoSize = true };
        private CheckBox checkBox_GaidDis = new CheckBox { Name = "checkBox_GaidDis", Text = "قيد الخصم - Discount entry", AutoSize = true };
        private CheckBox checkBox_GaidBankComm = new CheckBox { Name = "checkBox_GaidBankComm", Text = "عمولة البنك - Bank commission", AutoSize = true };
        private SwitchButton switchButton_PointActiv = new SwitchButton { Name = "switchButton_PointActiv", Text = "النقاط - Points", AutoSize = true };
        private SwitchButton switchButton_TaxByNet = new SwitchButton { Name = "switchButton_TaxByNet", Text = "بنسبة - At rate", AutoSize = true }, switchButton_TaxByTotal = new SwitchButton { Name = "switchButton_TaxByTotal", Text = "على الإجمالي - On total", AutoSize = true }, switchButton_TaxLines = new SwitchButton { Name = "switchButton_TaxLines", Text = "ضريبة الأصناف - Line tax", AutoSize = true, Checked = true };
        private SwitchButton ChkPriceInTax = new SwitchButton { Name = "ChkPriceInTax", Text = "السعر شامل الضريبة - Price with tax", AutoSize = true };
        private TextBox textBoxItem_TaxByNetValue = new TextBox { Name = "textBoxItem_TaxByNetValue", Width = 50 };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true }, txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true }, txtTotalAmLoc = new DoubleInput { Name = "txtTotalAmLoc", ReadOnly = true };
        private DoubleInput txtTotTax = new DoubleInput { Name = "txtTotTax", ReadOnly = true }, txtTotDis = new DoubleInput { Name = "txtTotDis", ReadOnly = true }, txtInvCost = new DoubleInput { Name = "txtInvCost", ReadOnly = true }, txtTotBankComm = new DoubleInput { Name = "txtTotBankComm" };
        private DoubleInput txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc" }, doubleInput_NetWorkLoc = new DoubleInput { Name = "doubleInput_NetWorkLoc" }, doubleInput_CreditLoc = new DoubleInput { Name = "doubleInput_CreditLoc" };
        private DoubleInput txtDiscountP = new DoubleInput { Name = "txtDiscountP" }, txtDiscoundPoints = new DoubleInput { Name = "txtDiscoundPoints" }, txtPointCount = new DoubleInput { Name = "txtPointCount" };
        private TextBox txtDebit1 = new TextBox { Name = "txtDebit1" }, txtCredit1 = new TextBox { Name = "txtCredit1" }, txtDebit2 = new TextBox { Name = "txtDebit2" }, txtCredit2 = new TextBox { Name = "txtCredit2" }, txtDebit3 = new TextBox { Name = "txtDebit3" }, txtCredit3 = new TextBox { Name = "txtCredit3" };
        private TextBoxX txtDebit6 = new TextBoxX { Name = "txtDebit6" }, txtCredit6 = new TextBoxX { Name = "txtCredit6" }, txtCredit7 = new TextBoxX { Name = "txtCredit7", Enabled = false };
        private Panel panelBalanceBottom = new Panel { Name = "panelBalanceBottom", AutoSize = true, Visible = false };
        private TextBox textBox_AccBalanceBottom = new TextBox { Name = "textBox_AccBalanceBottom", ReadOnly = true };
        private Button Button_Save = new Button { Name = "Button_Save", Text = "حفظ - Save" };
        private Button button_New = new Button { Name = "button_New", Text = "جديد - New" };
        private Button ButReturnShow = new Button { Name = "ButReturnShow", Text = "مرتجع - Return", AutoSize = true }, ButPurchaseShow = new Button { Name = "ButPurchaseShow", Text = "من مشتريات - From purchase", AutoSize = true }, ButEnterGoodShow = new Button { Name = "ButEnterGoodShow", Text = "من استلام - From receipt", AutoSize = true };
        private Button buttonItem_SaveOrder = new Button { Name = "buttonItem_SaveOrder", Text = "تعليق - Hold", AutoSize = true };
        private Button buttonItem_Order1_Del = new Button { Name = "buttonItem_Order1_Del", Text = "1 x" }, buttonItem_Order2_Del = new Button { Name = "buttonItem_Order2_Del", Text = "2 x" }, buttonItem_Order3_Del = new Button { Name = "buttonItem_Order3_Del", Text = "3 x" }, buttonItem_Order4_Del = new Button { Name = "buttonItem_Order4_Del", Text = "4 x" }, buttonItem_Order5_Del = new Button { Name = "buttonItem_Order5_Del", Text = "5 x" };

        private void InitializeComponent()
        {
            Text = "فاتورة مبيعات سيارات - Car sales invoice";
            panelBalanceBottom.Controls.Add(new FlowLayoutPanel { AutoSize = true, Controls = { new Label { Text = "الرصيد - Balance", AutoSize = true }, textBox_AccBalanceBottom } });
            Cls_InvDocument.SaleLayout(this, FlxInv, superTabControl_Info, textBox_ID, txtGDate, txtHDate, txtDueDate, CmbCarComp, CmbCarType, CmbInvSide, CmbLegate, txtCustNo, checkBox_Chash, checkBox_Credit, button_New, Button_Save, ButReturnShow, ButPurchaseShow, ButEnterGoodShow,
                txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, txtTotalAmLoc, txtPaymentLoc, doubleInput_NetWorkLoc, doubleInput_CreditLoc, txtDiscountP, txtInvCost, checkBox_GaidBankComm, txtTotBankComm, txtCredit7, switchButton_PointActiv, txtPointCount, txtDiscoundPoints,
                txtDebit1, txtCredit1, txtDebit2, txtCredit2, txtDebit3, txtCredit3, txtDebit6, txtCredit6, panelBalanceBottom, switchButton_TaxLines, switchButton_TaxByTotal, switchButton_TaxByNet, textBoxItem_TaxByNetValue, ChkPriceInTax,
                buttonItem_SaveOrder, GraidORDER1, buttonItem_Order1_Del, GraidORDER2, buttonItem_Order2_Del, GraidORDER3, buttonItem_Order3_Del, GraidORDER4, buttonItem_Order4_Del, GraidORDER5, buttonItem_Order5_Del, checkBox_CostGaidTax, checkBox_GaidDis);
            textBox_ID.TextChanged += new EventHandler(textBox_ID_TextChanged);
            checkBox_CostGaidTax.CheckedChanged += (s, e) => document.Recalculate();
            checkBox_GaidBankComm.CheckedChanged += (s, e) => txtCredit7.Enabled = checkBox_GaidBankComm.Checked;
            foreach (var box in new[] { txtDebit6, txtCredit6, txtCredit7 })
                box.ButtonCustomClick += (s, e) => document.PickAccount(box.Name, LangArEn);
            txtDebit1.MouseHover += new EventHandler(txtDebit1_MouseHover);
            txtDebit2.MouseHover += new EventHandler(txtDebit2_MouseHover);
            txtDebit3.MouseHover += new EventHandler(txtDebit3_MouseHover);
            txtCredit1.MouseHover += new EventHandler(txtCredit1_MouseHover);
            txtCredit2.MouseHover += new EventHandler(txtCredit2_MouseHover);
            txtCredit3.MouseHover += new EventHandler(txtCredit3_MouseHover);
            txtCustNo.MouseLeave += new EventHandler(txtCustNo_MouseLeave);
            CmbInvSide.SelectedIndexChanged += new EventHandler(CmbInvSide_SelectedIndexChanged);
            buttonItem_SaveOrder.VisibleChanged += new EventHandler(buttonItem_SaveOrder_VisibleChanged);
            buttonItem_Order1_Del.Click += new EventHandler(buttonItem_Order1_Del_Click);
            buttonItem_Order2_Del.Click += new EventHandler(buttonItem_Order2_Del_Click);
            buttonItem_Order3_Del.Click += new EventHandler(buttonItem_Order3_Del_Click);
            buttonItem_Order4_Del.Click += new EventHandler(buttonItem_Order4_Del_Click);
            buttonItem_Order5_Del.Click += new EventHandler(buttonItem_Order5_Del_Click);
            ButReturnShow.Click += new EventHandler(ButReturnShow_Click);
            ButPurchaseShow.Click += new EventHandler(ButPurchaseShow_Click);
            ButEnterGoodShow.Click += new EventHandler(ButEnterGoodShow_Click);
            Button_Save.Click += new EventHandler(Button_Save_Click);
            FormClosing += new FormClosingEventHandler(INFrm_Sale_FormClosing);
        }
    }
}
