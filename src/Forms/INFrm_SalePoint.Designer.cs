using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.Editors;
using DevExpress.XtraEditors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Point-of-sale invoice (invoice type 1, 3 with the return switch): items by barcode, category tiles or search, paid by cash, network or credit, printed by category on the network printers.</summary>
    public partial class INFrm_SalePoint : IInvDocumentForm
    {
        public static int LangArEn;
        private User_DataDataContext dbInstance;
        private User_DataDataContext dbc = new User_DataDataContext(SharedSV.BranchCS);
        private User_DataDataContext dbReturn = new User_DataDataContext(SharedSV.BranchCS);
        private T_Permissions permission;
        private T_SYSSETTING _SysSetting;
        private T_INVSETTING _InvSetting;
        private List<string> _StorePr;
        private Cls_InvDocument document;
        private T_INVHED DataThisRe, data_this_ORDER1 = new T_INVHED(), data_this_ORDER2 = new T_INVHED(), data_this_ORDER3 = new T_INVHED(), data_this_ORDER4 = new T_INVHED(), data_this_ORDER5 = new T_INVHED();
        private Dictionary<string, OrderAccounts> ORDER_ACC = OrderAccounts.Slots();
        private T_INVDET _InvDet;
        private Dictionary<string, ColumnDictinary> columns_Names_visible = new Dictionary<string, ColumnDictinary>();
        private Dictionary<string, ColumnDictinary> columns_Names_visible2 = new Dictionary<string, ColumnDictinary>();
        private List<T_Item> listItems;
        private bool[] dot = new bool[1];
        private int ControlNo, P_InvTyp = 1, From_DGV, kk, beforeeditprice;
        private bool CanEdit = true, SetReadOnly, P_isPrintSts, fa, edit;
        private double PriceLoc, _without, enteredtotal;
        private string ItmMainParameter, OrgenalInv_no, P_Itm_No;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; } = new T_INVHED();

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_SalePoint()
        {
            n = new HijriGregDates();
            con1 = new SqlConnection(SharedSV.BranchCS);
            InitializeComponent();
            document = new Cls_InvDocument(this, 1, ValidData, SetLinesShow);
            document.NewDocument = Clear;
            document.HeldOrders(() => new[] { data_this_ORDER1, data_this_ORDER2, data_this_ORDER3, data_this_ORDER4, data_this_ORDER5 }, ORDER_ACC, buttonItem_Order1_Del_Click, buttonItem_Order2_Del_Click, buttonItem_Order3_Del_Click, buttonItem_Order4_Del_Click, buttonItem_Order5_Del_Click);
            FlxInv.AfterEdit += (s, e) =>
            {
                if (e.Col == 1)
                    chekRept();
                if (e.Col == 1 || e.Col == 8)
                    PriceRule(e.Row, e.Col);
            };
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _SysSetting = SharedSV.Settings_Sys;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 1);
                _StorePr = Cls_InvDocument.StoresBarred();
                permission = dbc.Get_PermissionID(SharedSV.UserID);
                Cls_InvDocument.FillLegates(CmbLegate, db, LangArEn);
                foreach (T_CATEGORY category in db.T_CATEGORies.OrderBy(c => c.CAT_ID))
                    CatSuperGrid.Rows[CatSuperGrid.Rows.Add(false, category.Arb_Des)].Cells[1].Tag = category.CAT_ID.ToString();
                Clear();
                Fill_DGV_Main();
            };
        }

        /// <summary>Shows the saved invoice whose number is typed or read, for viewing (Saved) until Edit; other numbers leave the screen as it is.</summary>
        private void textBox_ID_TextChanged(object sender, EventArgs e)
        {
            if (document.ShowSaved())
                State = FormState.Saved;
        }

        /// <summary>The price level rule on a line whose item or price was entered; PriceLoc is the price that the item entry put on the line, and the totals follow the price that the rule leaves.</summary>
        private void PriceRule(int row, int col)
        {
            PriceLoc = Convert.ToDouble(FlxInv.GetData(row, 19) ?? 0.0);
            PermissionPrice(row, col, col == 8);
            GetInvTot();
        }

        /// <summary>A cell of the lines grid edited, as the user does it (item entry, amounts, totals).</summary>
        private void FlxInv_AfterEdit(object sender, RowColEventArgs e)
        {
            document.AfterEdit(sender, e);
        }

        /// <summary>A new invoice: the next number, today's dates, no customer (nor its tax number), paid in cash.</summary>
        private void Clear()
        {
            document.New();
            DataThisRe = null;
            txtRef.Text = txtCustName.Text = textBox_Barcode.Text = p_TaxVan_Customer = "";
            txtDiscountP.Value = 0;
            checkBox_NetWork.Checked = false;
            checkBox_Chash.Checked = true;
        }

        /// <summary>The totals and the payment split (also when the network box is ticked).</summary>
        private void GetInvTot()
        {
            document.Recalculate();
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

        private void checkBox_CostGaidTax_CheckedChanged(object sender, EventArgs e)
        {
            document.TaxEntryAccounts(_InvSetting, checkBox_CostGaidTax.Checked, LangArEn);
        }

        /// <summary>Without a separate discount entry its accounts are emptied.</summary>
        private void checkBox_GaidDis_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBox_GaidDis.Checked)
            {
                document.SetAccount("txtDebit6", "", LangArEn);
                document.SetAccount("txtCredit6", "", LangArEn);
            }
        }

        /// <summary>The representative is chosen only for goods issued to one (side 1).</summary>
        private void CmbInvSide_SelectedIndexChanged(object sender, EventArgs e)
        {
            CmbLegate.Enabled = CmbInvSide.SelectedIndex == 1;
        }

        /// <summary>The return switch: the invoice becomes a sales return (type 3) or a sale (type 1), started afresh.</summary>
        private void switchButtonItem_IsReturn_ValueChanged(object sender, EventArgs e)
        {
            SharedSV.InvTyp = P_InvTyp = document.InvTyp = switchButtonItem_IsReturn.IsOn ? 3 : 1;
            Clear();
            Fill_DGV_Main();
        }

        /// <summary>Points can be redeemed only while the points switch is on.</summary>
        private void switchButton_PointActiv_ValueChanged(object sender, EventArgs e)
        {
            txtDiscoundPoints.Enabled = switchButton_PointActiv.IsOn;
            if (!switchButton_PointActiv.IsOn)
                txtDiscoundPoints.Value = txtPointCount.Value = 0;
        }

        /// <summary>Saves the invoice after ValidData (a shown one only once opened for editing), prints it by category when asked, then starts the next one.</summary>
        private void Button_Save_Click(object sender, EventArgs e)
        {
            if (State == FormState.Saved)
                return;
            data_this.SalsManNo = SharedSV.UserNo;
            data_this.PaymentOrderTyp = CmbInvSide.SelectedIndex > 0 ? 1 : 0;
            data_this.PriceIncludTax = ChkPriceInTax.Value;
            data_this.RefNo = txtRef.Text;
            if (!document.Save())
                return;
            if (P_isPrintSts)
                P_GetItmcatInvo(data_this.InvHed_ID.ToString(), SharedSV.UserNo);
            Fill_DGV_Main();
            Clear();
        }

        /// <summary>Deletes the invoice shown.</summary>
        private void Button_Delete_Click(object sender, EventArgs e)
        {
            document.Delete();
            Fill_DGV_Main();
        }

        /// <summary>The item whose barcode or number was scanned goes into the first empty line.</summary>
        private void textBox_Barcode_Leave(object sender, EventArgs e)
        {
            T_Item item = db.FillItem_2(textBox_Barcode.Text.Trim()).FirstOrDefault();
            textBox_Barcode.Text = "";
            if (item == null)
                return;
            int row = 1;
            while (row < FlxInv.Rows.Count && Convert.ToString(FlxInv.GetData(row, 1)) != "")
                row++;
            if (row == FlxInv.Rows.Count)
                FlxInv.Rows.Count++;
            FlxInv.SetData(row, 1, item.Itm_No);
            FlxInv.Row = row;
            FlxInv.Col = 1;
            FlxInv_AfterEdit(null, new RowColEventArgs(row, 1));
            chekRept();
            PriceRule(row, 1);
        }

        /// <summary>With prices that include tax, the price of a line is brought back to the price before its tax.</summary>
        private void chkPriceIncludeTax_ValueChanged(int row)
        {
            if (!ChkPriceInTax.Value || row < 1 || Convert.ToString(FlxInv.GetData(row, 1)) == "")
                return;
            FlxInv.SetData(row, 8, Math.Round(Convert.ToDouble(FlxInv.GetData(row, 8)) / (1 + Convert.ToDouble(FlxInv.GetData(row, 31) ?? 0) / 100), 2));
            FlxInv_AfterEdit(null, new RowColEventArgs(row, 8));
        }

        /// <summary>The items of the category tile clicked, shown in the items grid.</summary>
        private void FillItmesMain(GridCell cell, bool all)
        {
            int category = int.Parse(cell.Tag.ToString());
            superGridControl1.PrimaryGrid.DataSource = db.T_Items.Where(i => all || i.ItmCat == category).OrderBy(i => i.Itm_No).Select(i => new { i.Itm_No, i.Arb_Des, i.Price1 }).ToList();
        }

        /// <summary>Lists the saved invoices of the screen's type.</summary>
        private void Fill_DGV_Main()
        {
            document.FillList(DGV_Main);
        }

        /// <summary>Prints the lines of the invoice whose items are in the categories listed ("3, 7") on the network printer when it is installed, and shows them.</summary>
        private void _PrintInv_rest(string invId, string userNo, string categories, string printer)
        {
            Cls_InvDocument.PrintCategories(db, invId, categories, printer);
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private C1FlexGrid FlxStkQty = new C1FlexGrid { Name = "FlxStkQty" };
        private C1FlexGrid GraidORDER1 = new C1FlexGrid { Name = "GraidORDER1", Width = 150, Height = 80 }, GraidORDER2 = new C1FlexGrid { Name = "GraidORDER2", Width = 150, Height = 80 }, GraidORDER3 = new C1FlexGrid { Name = "GraidORDER3", Width = 150, Height = 80 }, GraidORDER4 = new C1FlexGrid { Name = "GraidORDER4", Width = 150, Height = 80 }, GraidORDER5 = new C1FlexGrid { Name = "GraidORDER5", Width = 150, Height = 80 };
        private SuperGridControl CatSuperGrid = new SuperGridControl { Name = "CatSuperGrid", Width = 200, Height = 130, ColumnHeadersVisible = false };
        private SuperGridControl superGridControl1 = new SuperGridControl { Name = "superGridControl1", Width = 400, Height = 130 };
        private SuperGridControl DGV_Main = new SuperGridControl { Name = "DGV_Main", Width = 500, Height = 130 };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private ExpandableSplitter expandableSplitter1 = new ExpandableSplitter { Name = "expandableSplitter1", Dock = DockStyle.Top };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox textBox_Barcode = new TextBox { Name = "textBox_Barcode", Width = 140 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private TextBox txtCustName = new TextBox { Name = "txtCustName", Width = 150 };
        private TextBox txtTele = new TextBox { Name = "txtTele" }, txtAddress = new TextBox { Name = "txtAddress" }, text_Mobile = new TextBox { Name = "text_Mobile" }, txtRef = new TextBox { Name = "txtRef" };
        private TextBox Txt_Instilments_name = new TextBox { Name = "Txt_Instilments_name" }, textBox_Driver = new TextBox { Name = "textBox_Driver" };
        private TextBox txtDebit1 = new TextBox { Name = "txtDebit1" }, txtCredit1 = new TextBox { Name = "txtCredit1" }, txtDebit2 = new TextBox { Name = "txtDebit2" }, txtCredit2 = new TextBox { Name = "txtCredit2" }, txtDebit3 = new TextBox { Name = "txtDebit3" }, txtCredit3 = new TextBox { Name = "txtCredit3" };
        private TextBox txtDebit5 = new TextBox { Name = "txtDebit5" }, txtCredit5 = new TextBox { Name = "txtCredit5" }, txtDebit6 = new TextBox { Name = "txtDebit6" }, txtCredit6 = new TextBox { Name = "txtCredit6" }, txtCredit7 = new TextBox { Name = "txtCredit7", Enabled = false };
        private ComboBox CmbInvSide = new ComboBox { Name = "CmbInvSide", DropDownStyle = ComboBoxStyle.DropDownList, Items = { "مبيعات - Sale", "مندوب - Representative", "عميل - Customer", "مورد - Supplier" } };
        private ComboBox CmbLegate = new ComboBox { Name = "CmbLegate", DropDownStyle = ComboBoxStyle.DropDownList, Enabled = false };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", Checked = true, AutoSize = true };
        private CheckBox checkBox_Credit = new CheckBox { Name = "checkBox_Credit", Text = "آجل - Credit", AutoSize = true };
        private CheckBox checkBox_NetWork = new CheckBox { Name = "checkBox_NetWork", Text = "شبكة - Network", AutoSize = true };
        private CheckBox checkBox_CostGaidTax = new CheckBox { Name = "checkBox_CostGaidTax", Text = "قيد الضريبة - Tax entry", AutoSize = true };
        private CheckBox checkBox_GaidDis = new CheckBox { Name = "checkBox_GaidDis", Text = "قيد الخصم - Discount entry", AutoSize = true };
        private CheckBox checkBox_GaidBankComm = new CheckBox { Name = "checkBox_GaidBankComm", Text = "عمولة البنك - Bank commission", AutoSize = true };
        private RadioButton RB_instilments = new RadioButton { Name = "RB_instilments", Text = "تقسيط - Instalments", AutoSize = true };
        private SwitchButton ChkPriceInTax = new SwitchButton { Name = "ChkPriceInTax", Text = "السعر شامل الضريبة - Price with tax", AutoSize = true };
        private SwitchButton switch_InSide = new SwitchButton { Name = "switch_InSide", Text = "داخلي - Inside", AutoSize = true }, switch_Dilevry = new SwitchButton { Name = "switch_Dilevry", Text = "توصيل - Delivery", AutoSize = true }, switch_OutSide = new SwitchButton { Name = "switch_OutSide", Text = "خارجي - Outside", AutoSize = true };
        private SwitchButtonItem switchButtonItem_OrderSts = new SwitchButtonItem { Name = "switchButtonItem_OrderSts", Text = "الطلبات المعتمدة - Approved orders", AutoSize = true };
        private ToggleSwitch switchButtonItem_IsReturn = new ToggleSwitch { Name = "switchButtonItem_IsReturn", Text = "مرتجع - Return", AutoSize = true }, switchButton_PointActiv = new ToggleSwitch { Name = "switchButton_PointActiv", Text = "النقاط - Points", AutoSize = true };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true }, txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true }, txtTotalAmLoc = new DoubleInput { Name = "txtTotalAmLoc", ReadOnly = true };
        private DoubleInput txtTotTax = new DoubleInput { Name = "txtTotTax", ReadOnly = true }, txtTotDis = new DoubleInput { Name = "txtTotDis", ReadOnly = true }, txtInvCost = new DoubleInput { Name = "txtInvCost", ReadOnly = true };
        private DoubleInput txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc" }, doubleInput_NetWorkLoc = new DoubleInput { Name = "doubleInput_NetWorkLoc" }, doubleInput_CreditLoc = new DoubleInput { Name = "doubleInput_CreditLoc" };
        private DoubleInput txtDiscountP = new DoubleInput { Name = "txtDiscountP" }, txtDiscoundPoints = new DoubleInput { Name = "txtDiscoundPoints", Enabled = false }, txtPointCount = new DoubleInput { Name = "txtPointCount" };
        private IntegerInput txtTable = new IntegerInput { Name = "txtTable" };
        private Panel panel_Table = new Panel { Name = "panel_Table", AutoSize = true }, panel_Driver = new Panel { Name = "panel_Driver", AutoSize = true };
        private ToolTip toolTip1 = new ToolTip();
        private ToolStripMenuItem ToolStripMenuItem_ProveOrder = new ToolStripMenuItem("اعتماد - Approve"), ToolStripMenuItem_ProveOrderBack = new ToolStripMenuItem("إلغاء الاعتماد - Undo approval") { Enabled = false }, ToolStripMenuItem_PrintOrder = new ToolStripMenuItem("طباعة - Print") { Enabled = false }, ToolStripMenuItem_TransSales = new ToolStripMenuItem("تحويل لمبيعات - To sales") { Enabled = false };
        private Button ButOption = new Button { Name = "ButOption" };
        private Button Button_Save = new Button { Name = "Button_Save", Text = "حفظ - Save" };
        private Button buttonItem_SaveOrder = new Button { Name = "buttonItem_SaveOrder", Text = "تعليق - Hold", AutoSize = true };
        private Button Button_Delete = new Button { Name = "Button_Delete", Text = "حذف - Delete", AutoSize = true };
        private Button TxtDetails_2 = new Button { Name = "TxtDetails_2", Text = "تعديل - Edit" };
        private Button ButReturn = new Button { Name = "ButReturn", Text = "إرجاع فاتورة - Return an invoice", AutoSize = true };
        private Button button_SrchInvNoBarcod = new Button { Name = "button_SrchInvNoBarcod", Text = "قراءة - Scan", AutoSize = true };
        private Button button_SrchCustADD = new Button { Name = "button_SrchCustADD", Text = "عميل جديد - New customer", AutoSize = true };
        private Button buttonItem_RepItemMovement = new Button { Name = "buttonItem_RepItemMovement", Text = "حركة صنف - Item movement", AutoSize = true };
        private Button bubbleButton_RelayInvPoint = new Button { Name = "bubbleButton_RelayInvPoint", Text = "ترحيل - Relay", AutoSize = true };
        private Button Btn_Syn = new Button { Name = "Btn_Syn", Text = "مزامنة - Sync", AutoSize = true };
        private Button Btn_Item = new Button { Name = "Btn_Item", Text = "أصناف سريعة - Fast items", AutoSize = true };
        private Button buttonX1 = new Button { Name = "buttonX1", Text = "." };
        private Button buttonX2 = new Button { Name = "buttonX2", Text = "إخفاء - Hide" }, buttonX3 = new Button { Name = "buttonX3", Text = "إخفاء - Hide" };
        private Button Button_SrchWaiter = new Button { Name = "Button_SrchWaiter", Text = "..." }, buttonItem_AlarmLocalOrder = new Button { Name = "buttonItem_AlarmLocalOrder", Text = "!" };
        private Button buttonItem_Order1_Del = new Button { Name = "buttonItem_Order1_Del", Text = "1 x" }, buttonItem_Order2_Del = new Button { Name = "buttonItem_Order2_Del", Text = "2 x" }, buttonItem_Order3_Del = new Button { Name = "buttonItem_Order3_Del", Text = "3 x" }, buttonItem_Order4_Del = new Button { Name = "buttonItem_Order4_Del", Text = "4 x" }, buttonItem_Order5_Del = new Button { Name = "buttonItem_Order5_Del", Text = "5 x" };
        private PictureBox pictureBox1 = new PictureBox { Name = "pictureBox1", Size = new System.Drawing.Size(24, 24), BackColor = System.Drawing.Color.SteelBlue }, bunifuImageButton1 = new PictureBox { Name = "bunifuImageButton1", Size = new System.Drawing.Size(24, 24), BackColor = System.Drawing.Color.Gray };

        private void InitializeComponent()
        {
            Text = "نقطة البيع - Point of sale";
            CatSuperGrid.Columns.Add("Cat", "");
            panel_Table.Controls.Add(new FlowLayoutPanel { AutoSize = true, Controls = { new Label { Text = "الطاولة - Table", AutoSize = true }, txtTable, buttonX3 } });
            panel_Driver.Controls.Add(new FlowLayoutPanel { AutoSize = true, Controls = { new Label { Text = "السائق - Driver", AutoSize = true }, textBox_Driver, buttonX2 } });
            var orders = new MenuStrip { Dock = DockStyle.None };
            orders.Items.Add(new ToolStripMenuItem("الطلبات - Orders", null, ToolStripMenuItem_ProveOrder, ToolStripMenuItem_ProveOrderBack, ToolStripMenuItem_PrintOrder, ToolStripMenuItem_TransSales));
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), (null, button_SrchInvNoBarcod), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("الباركود - Barcode", textBox_Barcode), (null, pictureBox1), ("الجهة - Side", CmbInvSide), (null, CmbLegate), ("العميل - Customer", txtCustNo), (null, txtCustName), (null, button_SrchCustADD),
                    (null, checkBox_Chash), (null, checkBox_Credit), (null, checkBox_NetWork), (null, RB_instilments), (null, switchButtonItem_IsReturn), (null, ChkPriceInTax), (null, Button_Save), (null, TxtDetails_2), (null, Button_Delete), (null, ButReturn), (null, bunifuImageButton1) },
                Cls_InvDocument.OnEntryTab(Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, null, null, checkBox_CostGaidTax, checkBox_GaidDis,
                    ("الأصناف - Items", new (string, Control)[] { (null, CatSuperGrid), (null, superGridControl1), (null, Btn_Item), (null, buttonItem_RepItemMovement), (null, bubbleButton_RelayInvPoint), (null, Btn_Syn), (null, buttonX1) }),
                    ("الفواتير والطلبات - Invoices and orders", new (string, Control)[] { (null, DGV_Main), (null, orders), (null, switchButtonItem_OrderSts), (null, buttonItem_SaveOrder), (null, GraidORDER1), (null, buttonItem_Order1_Del), (null, GraidORDER2), (null, buttonItem_Order2_Del), (null, GraidORDER3), (null, buttonItem_Order3_Del), (null, GraidORDER4), (null, buttonItem_Order4_Del), (null, GraidORDER5), (null, buttonItem_Order5_Del), (null, buttonItem_AlarmLocalOrder), (null, Button_SrchWaiter) }),
                    ("التوصيل - Delivery", new (string, Control)[] { ("الهاتف - Phone", txtTele), ("العنوان - Address", txtAddress), ("الجوال - Mobile", text_Mobile), ("المرجع - Ref.", txtRef), (null, switch_InSide), (null, switch_Dilevry), (null, switch_OutSide), (null, panel_Table), (null, panel_Driver) })),
                    ("الصافي - Net", txtTotalAmLoc), ("نقدي - Cash", txtPaymentLoc), ("شبكة - Network", doubleInput_NetWorkLoc), ("آجل - Credit", doubleInput_CreditLoc), ("الخصم % - Disc. %", txtDiscountP), ("التكلفة - Cost", txtInvCost), ("التقسيط - Instalments", Txt_Instilments_name), (null, checkBox_GaidBankComm), ("دائن 7", txtCredit7), (null, switchButton_PointActiv), ("النقاط - Points", txtPointCount), ("قيمتها - Value", txtDiscoundPoints),
                    ("مدين 1", txtDebit1), ("دائن 1", txtCredit1), ("مدين 2", txtDebit2), ("دائن 2", txtCredit2), ("مدين 3", txtDebit3), ("دائن 3", txtCredit3), ("مدين 5", txtDebit5), ("دائن 5", txtCredit5), ("مدين 6", txtDebit6), ("دائن 6", txtCredit6)));
            superTabControl_Info.Height = 250;
            Controls.Add(expandableSplitter1);
            FlxInv.StartEdit += new RowColEventHandler(FlxInv_StartEdit);
            FlxInv.CellButtonClick += new RowColEventHandler(FlxInv_CellButtonClick);
            textBox_Barcode.Leave += new EventHandler(textBox_Barcode_Leave);
            textBox_ID.TextChanged += new EventHandler(textBox_ID_TextChanged);
            pictureBox1.Click += new EventHandler(pictureBox1_Click);
            bunifuImageButton1.Click += new EventHandler(bunifuImageButton1_Click);
            txtCustNo.TextChanged += new EventHandler(txtCustNo_TextChanged);
            txtDiscountP.ValueChanged += new EventHandler(txtDiscountP_ValueChanged);
            doubleInput_NetWorkLoc.KeyDown += new KeyEventHandler(doubleInput_NetWorkLoc_KeyDown);
            doubleInput_NetWorkLoc.ValueChanged += new EventHandler(doubleInput_NetWorkLoc_ValueChanged);
            doubleInput_CreditLoc.KeyDown += new KeyEventHandler(doubleInput_CreditLoc_KeyDown);
            checkBox_NetWork.CheckedChanged += (s, e) => GetInvTot();
            checkBox_CostGaidTax.CheckedChanged += new EventHandler(checkBox_CostGaidTax_CheckedChanged);
            checkBox_GaidDis.CheckedChanged += new EventHandler(checkBox_GaidDis_CheckedChanged);
            checkBox_GaidBankComm.CheckedChanged += new EventHandler(checkBox_GaidBankComm_CheckedChanged_1);
            CmbInvSide.SelectedIndexChanged += new EventHandler(CmbInvSide_SelectedIndexChanged);
            switchButtonItem_IsReturn.Toggled += new EventHandler(switchButtonItem_IsReturn_Toggled);
            switchButton_PointActiv.Toggled += new EventHandler(switchButton_PointActiv_Toggled);
            switchButtonItem_OrderSts.ValueChanged += new EventHandler(switchButtonItem_OrderSts_ValueChanged);
            expandableSplitter1.ExpandedChanged += new EventHandler<ExpandedChangeEventArgs>(expandableSplitter1_ExpandedChanged);
            CatSuperGrid.CellClick += new EventHandler<GridCellClickEventArgs>(CatSuperGrid_CellClick);
            Button_Save.Click += new EventHandler(Button_Save_Click);
            Button_Delete.Click += new EventHandler(Button_Delete_Click_1);
            TxtDetails_2.Click += new EventHandler(TxtDetails_2_Click);
            ButReturn.Click += new EventHandler(ButReturn_Click);
            button_SrchInvNoBarcod.Click += new EventHandler(button_SrchInvNoBarcod_Click);
            button_SrchCustADD.Click += new EventHandler(button_SrchCustADD_Click);
            buttonItem_RepItemMovement.Click += new EventHandler(buttonItem_RepItemMovement_Click);
            bubbleButton_RelayInvPoint.Click += new EventHandler(bubbleButton_RelayInvPoint_Click);
            Btn_Syn.Click += new EventHandler(Btn_Syn_Click);
            Btn_Item.Click += new EventHandler(Btn_Item_Click);
            buttonX1.Click += new EventHandler(buttonX1_Click);
            buttonX2.Click += new EventHandler(buttonX2_Click_1);
            buttonX3.Click += new EventHandler(buttonX3_Click);
            Button_SrchWaiter.Click += new EventHandler(Button_SrchWaiter_Click_1);
            buttonItem_AlarmLocalOrder.Click += new EventHandler(buttonItem_AlarmLocalOrder_Click);
            buttonItem_Order1_Del.Click += new EventHandler(buttonItem_Order1_Del_Click);
            buttonItem_Order2_Del.Click += new EventHandler(buttonItem_Order2_Del_Click);
            buttonItem_Order3_Del.Click += new EventHandler(buttonItem_Order3_Del_Click);
            buttonItem_Order4_Del.Click += new EventHandler(buttonItem_Order4_Del_Click);
            buttonItem_Order5_Del.Click += new EventHandler(buttonItem_Order5_Del_Click);
            MinimumSizeChanged += new EventHandler(INFrm_SalePoint_MinimumSizeChanged);
        }
    }
}
