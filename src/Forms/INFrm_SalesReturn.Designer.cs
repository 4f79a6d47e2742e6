using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.SuperGrid;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Sales return (invoice type 3): goods a customer brings back come into the store, paid back in cash, by network or on the customer's account.</summary>
    public partial class INFrm_SalesReturn : IInvDocumentForm
    {
        /// <summary>A column of the lists that this screen opens.</summary>
        public class ColumnDictinary : Forms.ColumnDictinary
        {
            public ColumnDictinary(string aText, string eText, bool ifDefault, string format) : base(aText, eText, ifDefault, format)
            {
            }
        }

        public static int LangArEn;
        private User_DataDataContext dbInstance;
        private User_DataDataContext dbc = new User_DataDataContext(SharedSV.BranchCS);
        private T_Permissions Permmission;
        private HijriGregDates n = new HijriGregDates();
        private ScriptNumber ScriptNumber1 = new ScriptNumber();
        private Cls_InvDocument document;
        private ViewState ViewState;
        private T_INVHED data_thisRe;
        private T_GDHEAD _GdHead = new T_GDHEAD(), _GdHeadCostTax, _GdHeadCostDis;
        private T_INVSETTING _InvSetting;
        private T_SYSSETTING _SysSetting;
        private Dictionary<string, ColumnDictinary> columns_Names_visible = new Dictionary<string, ColumnDictinary>();
        private Dictionary<string, ColumnDictinary> columns_Names_visible2 = new Dictionary<string, ColumnDictinary>();
        private Dictionary<string, string> columns_Nams_Sums = new Dictionary<string, string>();
        private List<Control> controls = new List<Control>();
        private Control codeControl;
        private List<string> pkeys = new List<string>(), PKeys = new List<string>();
        private List<int> ItemDetRemoved;
        private bool ifAutoOrderColumn = true, is_ret_sal, SetReadOnly, CanEdit = true, RepetitionSts, ReverseSts, _StopMove = true, ifMultiPrint, edit, newprice;
        private int mintininc, beforeeditprice, kk;
        private double RateValue = 1, without, pricel, ta, t1, tot, fs, enteredtotal;
        private string p_TaxVan_Customer = "";


        public FormState State { get; set; }

        public T_INVHED data_this { get; set; } = new T_INVHED();

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_SalesReturn()
        {
            InitializeComponent();
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _SysSetting = SharedSV.Settings_Sys;
                GetInvSetting();
                foreach (var (key, arabic, english) in new[] { ("InvNo", "رقم الفاتورة", "Invoice No"), ("GDat", "التاريخ", "Date"), ("CusVenNm", "العميل", "Customer"), ("InvNet", "الصافي", "Net") })
                    columns_Names_visible.Add(key, new ColumnDictinary(arabic, english, true, string.Empty));
                CmbCurr.DataSource = db.T_Curencies.OrderBy(c => c.Curency_ID).ToList();
                CmbCostC.DataSource = db.T_CstTbls.OrderBy(c => c.Cst_ID).ToList();
                Cls_InvDocument.FillLegates(CmbLegate, db, LangArEn);
                CmbCurr.DisplayMember = CmbCostC.DisplayMember = LangArEn == 0 ? "Arb_Des" : "Eng_Des";
                CmbCurr.ValueMember = "Curency_ID";
                CmbCostC.ValueMember = "Cst_ID";
                codeControl = textBox_ID;
                void Collect(Control parent)
                {
                    foreach (Control control in parent.Controls)
                    {
                        controls.Add(control);
                        Collect(control);
                    }
                }
                Collect(this);
                Clear();
                Fill_DGV_Main();
            };
            document = new Cls_InvDocument(this, 3, () => true) { Totalled = TaxAndPoints };
            // After the document's own handlers: the box that they untick is handled first, the box ticked last, as with option buttons.
            checkBox_Chash.CheckedChanged += new EventHandler(checkBox_Chash_CheckedChanged);
            checkBox_Credit.CheckedChanged += new EventHandler(checkBox_Credit_CheckedChanged);
            FlxInv.AfterEdit += (s, e) =>
            {
                if (e.Col == 1 && db.T_Items.FirstOrDefault(i => i.Itm_No == Convert.ToString(FlxInv.GetData(e.Row, 1))) is T_Item item)
                    LastPrice(item);
            };
        }

        /// <summary>A new blank return under the next number.</summary>
        public void Button_Add_Click(object sender, EventArgs e)
        {
            Clear();
            document.New();
            Button_Save.Enabled = true;
        }

        /// <summary>Opens the return shown for editing, with its renumber button; one locked by an administrator stays read-only (Saved).</summary>
        private void Button_Edit_Click(object sender, EventArgs e)
        {
            if (State == FormState.New)
                return;
            if (State != FormState.Edit)
                State = CanEdit ? FormState.Edit : FormState.Saved;
            Button_Save.Enabled = textBox_ID.ButtonCustom.Visible = State == FormState.Edit;
        }

        /// <summary>Saves the return, its lines and stock, then its journal head, and lists it.</summary>
        private void Button_Save_Click(object sender, EventArgs e)
        {
            data_this.AdminLock = switchButton_Lock.Value;
            (data_this.PointsCount, data_this.PointsValue, data_this.CostGaidTax) = (txtPointCount.Value, txtDiscoundPoints.Value, checkBox_CostGaidTax.Checked);
            if (!document.Save())
                return;
            GetDataGd();
            if (_GdHead.gdhead_ID == 0)
                db.T_GDHEADs.InsertOnSubmit(_GdHead);
            db.SubmitChanges();
            Fill_DGV_Main();
        }

        /// <summary>Shows the saved return whose number is typed; other numbers leave the screen as it is.</summary>
        private void textBox_ID_TextChanged(object sender, EventArgs e)
        {
            T_INVHED head = db.StockInvHead(3, textBox_ID.Text);
            if (head.InvHed_ID == 0)
                return;
            data_this = head;
            SetData(head);
            State = FormState.None;
            CanEdit = !(head.AdminLock ?? false);
            Button_Save.Enabled = false;
            _GdHead = db.T_GDHEADs.FirstOrDefault(g => g.gdTyp == 3 && g.gdNo == head.InvNo) ?? new T_GDHEAD();
        }

        /// <summary>Shows a saved document's header, lines, tax switch, tax-entry tick, redeemed points and lock; a copy (RepetitionSts) keeps the new number.</summary>
        private void SetData(T_INVHED head)
        {
            textBox_ID.TextChanged -= textBox_ID_TextChanged;
            string number = textBox_ID.Text;
            switchButton_Tax.Value = (head.InvTax ?? 0) != 0;
            checkBox_CostGaidTax.Checked = head.CostGaidTax ?? false;
            (txtPointCount.Value, txtDiscoundPoints.Value) = (head.PointsCount ?? 0, head.PointsValue ?? 0);
            txtDiscoundPointsLoc.Value = txtDiscoundPoints.Value * RateValue;
            document.SetData(head);
            if (RepetitionSts)
                textBox_ID.Text = number;
            textBox_ID.TextChanged += textBox_ID_TextChanged;
            switchButton_Lock.Value = head.AdminLock ?? false;
            label_LockeName.Text = switchButton_Lock.Value ? (LangArEn == 0 ? "مقفّــلة" : "Locked") : (LangArEn == 0 ? "غير مقفّــلة" : "Unlocked");
        }

        /// <summary>The totals, then the payment split.</summary>
        private void GetInvTot()
        {
            document.Recalculate();
        }

        /// <summary>The screen's own totals: the lines' amounts with their tax when the tax switch is on (Rcaltax), less the points discount.</summary>
        private void TaxAndPoints()
        {
            var (amounts, net) = document.LineAmounts((amount, rate) => switchButton_Tax.Value ? Rcaltax(amount, rate) : getround(amount));
            txtTotTax.Value = getround(net - amounts);
            txtTotalAmLoc.Value = getround(net - txtDiscoundPointsLoc.Value);
            txtDueAmountLoc.Value = txtTotalAmLoc.Value;
        }

        /// <summary>An amount rounded to the system's decimals when setting 49 is on, otherwise to 2 places.</summary>
        private double getround(double amount)
        {
            return Math.Round(amount, SharedSV.TString.ChkStatShow(SharedSV.Settings_Sys.Seting, 49) ? SharedSV.DecimalNo : 2);
        }

        /// <summary>Reads the settings of the sales return type again.</summary>
        private void GetInvSetting()
        {
            _InvSetting = Cls_InvDocument.InvSettingOf(db, 3);
        }

        /// <summary>Puts the accounts configured for the type into the entry slots 1 to 3; "***" stands for the customer chosen.</summary>
        private void AutoGaidAcc()
        {
            document.AutoGaidAcc(_InvSetting, txtCustNo.Text, LangArEn);
        }

        /// <summary>The separate tax entry: its accounts (slot 5) from the settings of the payment mode when ticked, none when not.</summary>
        private void checkBox_CostGaidTax_CheckedChanged(object sender, EventArgs e)
        {
            document.TaxEntryAccounts(_InvSetting, checkBox_CostGaidTax.Checked, LangArEn);
        }

        /// <summary>The payment split follows the amount due.</summary>
        private void txtDueAmountLoc_ValueChanged(object sender, EventArgs e)
        {
            document.Split();
        }

        /// <summary>The rate of the chosen currency.</summary>
        private void CmbCurr_SelectedIndexChanged(object sender, EventArgs e)
        {
            RateValue = (CmbCurr.SelectedItem as T_Curency)?.Rate ?? 1;
        }

        /// <summary>The discount percentage applies to every line's amount.</summary>
        private void txtDiscountP_Leave(object sender, EventArgs e)
        {
            for (int r = 1; r < FlxInv.Rows.Count; r++)
                if (Convert.ToString(FlxInv.GetData(r, 1)) != "")
                    FlxInv.SetData(r, 9, getround(Convert.ToDouble(FlxInv.GetData(r, 7) ?? 0) * Convert.ToDouble(FlxInv.GetData(r, 8) ?? 0) * txtDiscountP.Value / 100));
            GetInvTot();
        }

        /// <summary>Lists the saved returns in DGV_Main; pkeys holds their numbers in the same order.</summary>
        private void Fill_DGV_Main()
        {
            pkeys = document.FillList(DGV_Main);
        }

        /// <summary>Captions the list's columns from columns_Names_visible in the screen's language.</summary>
        private void PropHIOfferPanel(GridPanel panel)
        {
            foreach (var column in columns_Names_visible)
                panel.Columns[column.Key].HeaderText = LangArEn == 0 ? column.Value.AText : column.Value.EText;
        }

        /// <summary>A list of lines takes the same captions.</summary>
        private void PropLOfferPanel(GridPanel panel)
        {
            PropHIOfferPanel(panel);
        }

        /// <summary>Prints the return held in data_this on the printer that PrintSet chooses, when there is one, and shows the printed page in a report window.</summary>
        private void buttonItem_Print_Click(object sender, EventArgs e)
        {
            PrintSet();
            T_INVHED head = data_this;
            var lines = new List<string> { "مرتجع مبيعات - Sales return " + head.InvNo, head.GDat + "  " + head.CusVenNo + " " + head.CusVenNm, "" };
            lines.AddRange(head.T_INVDETs.OrderBy(d => d.InvSer).Select(d => d.ItmNo + "  " + d.ItmDes + "  " + d.Qty + " x " + d.Price + " = " + d.Amount));
            lines.Add("");
            lines.Add("الصافي - Net: " + head.InvNet);
            Cls_InvDocument.PrintPage("مرتجع مبيعات - Sales return " + head.InvNo, lines, prnt_doc.PrinterSettings);
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private C1FlexGrid FlxStkQty = new C1FlexGrid { Name = "FlxStkQty" };
        private C1FlexGrid dataGridView_ItemDet = new C1FlexGrid { Name = "dataGridView_ItemDet" };
        private SuperGridControl DGV_Main = new SuperGridControl { Name = "DGV_Main", Width = 700, Height = 130 };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBoxX textBox_ID = new TextBoxX { Name = "textBox_ID", Width = 90 };
        private MaskedTextBox txtGDate = new MaskedTextBox { Name = "txtGDate", Width = 90 };
        private MaskedTextBox txtHDate = new MaskedTextBox { Name = "txtHDate", Width = 90 };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private TextBox txtCustName = new TextBox { Name = "txtCustName", Width = 160 };
        private TextBox txtAddress = new TextBox { Name = "txtAddress" };
        private TextBox txtTele = new TextBox { Name = "txtTele" };
        private TextBox text_Mobile = new TextBox { Name = "text_Mobile" };
        private TextBox txtRef = new TextBox { Name = "txtRef" };
        private TextBox txtRemark = new TextBox { Name = "txtRemark", Width = 250 };
        private TextBox textBox_Usr = new TextBox { Name = "textBox_Usr", ReadOnly = true };
        private TextBox txtLPrice = new TextBox { Name = "txtLPrice", ReadOnly = true, Width = 70 };
        private TextBox txtUnit = new TextBox { Name = "txtUnit", ReadOnly = true, Width = 70 };
        private ComboBoxEx CmbInvSide = new ComboBoxEx { Name = "CmbInvSide", DropDownStyle = ComboBoxStyle.DropDownList, Items = { "عميل - Customer", "عميل مندوب - Representative's customer", "عميل 2 - Customer 2", "مورد - Supplier" } };
        private ComboBoxEx CmbLegate = new ComboBoxEx { Name = "CmbLegate", DropDownStyle = ComboBoxStyle.DropDownList };
        private ComboBoxEx CmbCurr = new ComboBoxEx { Name = "CmbCurr", DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private ComboBoxEx CmbCostC = new ComboBoxEx { Name = "CmbCostC", DropDownStyle = ComboBoxStyle.DropDownList, Width = 80 };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", AutoSize = true };
        private CheckBox checkBox_Credit = new CheckBox { Name = "checkBox_Credit", Text = "آجل - Credit", AutoSize = true };
        private CheckBox checkBox_NetWork = new CheckBox { Name = "checkBox_NetWork", Text = "شبكة - Network", AutoSize = true };
        private PictureBox pictureBox_Cash = new PictureBox { Name = "pictureBox_Cash", Size = new Size(16, 16), BackColor = Color.SeaGreen };
        private PictureBox pictureBox_NetWord = new PictureBox { Name = "pictureBox_NetWord", Size = new Size(16, 16), BackColor = Color.SteelBlue };
        private PictureBox pictureBox_Credit = new PictureBox { Name = "pictureBox_Credit", Size = new Size(16, 16), BackColor = Color.IndianRed };
        private Label label6 = new Label { Name = "label6", AutoSize = true };
        private Label label_LockeName = new Label { Name = "label_LockeName", AutoSize = true };
        private SwitchButton switchButton_Lock = new SwitchButton { Name = "switchButton_Lock", Text = "قفل - Lock", AutoSize = true };
        private Button Button_Add = new Button { Name = "Button_Add", Text = "جديد - New" };
        private Button Button_Edit = new Button { Name = "Button_Edit", Text = "تعديل - Edit" };
        private Button Button_Save = new Button { Name = "Button_Save", Text = "حفظ - Save" };
        private Button buttonItem_Print = new Button { Name = "buttonItem_Print", Text = "طباعة - Print" };
        private Button Button_Search = new Button { Name = "Button_Search", Text = "بحث - Search", AutoSize = true };
        private Button button_SrchInvNoBarcod = new Button { Name = "button_SrchInvNoBarcod", Text = "قراءة - Scan", AutoSize = true };
        private Button button_Repetition = new Button { Name = "button_Repetition", Text = "تكرار - Copy" };
        private Button printersettings = new Button { Name = "printersettings", Text = "الطابعة - Printer", AutoSize = true };
        private Button button_SrchCustNo = new Button { Name = "button_SrchCustNo", Text = "...", Width = 30 };
        private Button ButReturn = new Button { Name = "ButReturn" };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true };
        private DoubleInput txtTotDis = new DoubleInput { Name = "txtTotDis", ReadOnly = true };
        private DoubleInput txtTotTax = new DoubleInput { Name = "txtTotTax", ReadOnly = true };
        private DoubleInput txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true };
        private DoubleInput txtTotalAmLoc = new DoubleInput { Name = "txtTotalAmLoc", ReadOnly = true };
        private DoubleInput txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc" };
        private DoubleInput doubleInput_NetWorkLoc = new DoubleInput { Name = "doubleInput_NetWorkLoc" };
        private DoubleInput doubleInput_CreditLoc = new DoubleInput { Name = "doubleInput_CreditLoc" };
        private DoubleInput txtDiscountP = new DoubleInput { Name = "txtDiscountP" };
        private DoubleInput txtCustRep = new DoubleInput { Name = "txtCustRep", ReadOnly = true };
        private TextBox TxtCreditTibg = new TextBox { Name = "TxtCreditTibg", ReadOnly = true };
        private TextBox txtDebit1 = new TextBox { Name = "txtDebit1" };
        private TextBoxX txtCredit1 = new TextBoxX { Name = "txtCredit1", Width = 150 };
        private TextBox txtDebit2 = new TextBox { Name = "txtDebit2" };
        private TextBoxX txtCredit2 = new TextBoxX { Name = "txtCredit2", Width = 150 };
        private TextBox txtDebit3 = new TextBox { Name = "txtDebit3" };
        private TextBoxX txtCredit3 = new TextBoxX { Name = "txtCredit3", Width = 150 };
        private Button button_CustD1 = new Button { Name = "button_CustD1", Text = "ع", Width = 30 };
        private Button button_CustC1 = new Button { Name = "button_CustC1", Text = "ع", Width = 30 };
        private Button button_CustD2 = new Button { Name = "button_CustD2", Text = "ع", Width = 30 };
        private Button button_CustC2 = new Button { Name = "button_CustC2", Text = "ع", Width = 30 };
        private Button button_CustD3 = new Button { Name = "button_CustD3", Text = "ع", Width = 30 };
        private Button button_CustC3 = new Button { Name = "button_CustC3", Text = "ع", Width = 30 };
        private CheckBox checkBox_CostGaidTax = new CheckBox { Name = "checkBox_CostGaidTax", Text = "قيد الضريبة - Tax entry", AutoSize = true };
        private CheckBox checkBox_GaidDis = new CheckBox { Name = "checkBox_GaidDis", Text = "قيد الخصم - Discount entry", AutoSize = true };
        private TextBox txtDebit5 = new TextBox { Name = "txtDebit5" };
        private TextBox txtCredit5 = new TextBox { Name = "txtCredit5" };
        private TextBox txtDebit6 = new TextBox { Name = "txtDebit6" };
        private TextBox txtCredit6 = new TextBox { Name = "txtCredit6" };
        private SwitchButton switchButton_Tax = new SwitchButton { Name = "switchButton_Tax", Text = "الضريبة - Tax", AutoSize = true };
        private SwitchButton switchButton_TaxLines = new SwitchButton { Name = "switchButton_TaxLines", Text = "ضريبة الأصناف - Line tax", AutoSize = true };
        private SwitchButton switchButton_TaxByTotal = new SwitchButton { Name = "switchButton_TaxByTotal", Text = "على الإجمالي - On total", AutoSize = true };
        private SwitchButton switchButton_TaxByNet = new SwitchButton { Name = "switchButton_TaxByNet", Text = "بنسبة - At rate", AutoSize = true };
        private TextBox textBoxItem_TaxByNetValue = new TextBox { Name = "textBoxItem_TaxByNetValue", Width = 50 };
        private SwitchButton switchButton_Dis = new SwitchButton { Name = "switchButton_Dis", Text = "الخصم - Discount", AutoSize = true };
        private SwitchButton switchButton_PointActiv = new SwitchButton { Name = "switchButton_PointActiv", Text = "النقاط - Points", AutoSize = true };
        private Button button_SrchCustPoints = new Button { Name = "button_SrchCustPoints", Text = "استبدال - Redeem", AutoSize = true };
        private DoubleInput txtPointCount = new DoubleInput { Name = "txtPointCount", ReadOnly = true };
        private DoubleInput txtDiscoundPoints = new DoubleInput { Name = "txtDiscoundPoints" };
        private DoubleInput txtDiscoundPointsLoc = new DoubleInput { Name = "txtDiscoundPointsLoc", ReadOnly = true };
        private Button Button_PrintTableMulti = new Button { Name = "Button_PrintTableMulti", Text = "طباعة المحدد - Print ticked", AutoSize = true };
        private PrintDocument prnt_doc = new PrintDocument();

        private void InitializeComponent()
        {
            Text = "مرتجع مبيعات - Sales return";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), (null, button_SrchInvNoBarcod), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("الجهة - Side", CmbInvSide), ("العميل - Customer", txtCustNo), (null, button_SrchCustNo), (null, txtCustName), ("المندوب - Rep.", CmbLegate),
                    (null, checkBox_Chash), (null, checkBox_Credit), (null, checkBox_NetWork), (null, pictureBox_Cash), (null, pictureBox_NetWord), (null, pictureBox_Credit), (null, switchButton_Lock), (null, label_LockeName),
                    (null, Button_Add), (null, Button_Edit), (null, Button_Save), (null, buttonItem_Print), (null, Button_Search), (null, button_Repetition), (null, printersettings) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, txtTotTax, txtTotDis, null, null, checkBox_CostGaidTax, checkBox_GaidDis,
                    ("الدفع - Payment", new (string, Control)[] { ("الصافي - Net", txtTotalAmLoc), (null, label6), (null, txtPaymentLoc), ("شبكة - Network", doubleInput_NetWorkLoc), ("آجل - Credit", doubleInput_CreditLoc), ("الحساب - Account", TxtCreditTibg), ("الخصم % - Disc. %", txtDiscountP), ("رصيد العميل - Balance", txtCustRep), ("آخر سعر - Last price", txtLPrice), (null, txtUnit) }),
                    ("القيود - Entries", new (string, Control)[] { ("مدين 1", txtDebit1), (null, button_CustD1), ("دائن 1", txtCredit1), (null, button_CustC1), ("مدين 2", txtDebit2), (null, button_CustD2), ("دائن 2", txtCredit2), (null, button_CustC2), ("مدين 3", txtDebit3), (null, button_CustD3), ("دائن 3", txtCredit3), (null, button_CustC3), ("مدين 5", txtDebit5), ("دائن 5", txtCredit5), ("مدين 6", txtDebit6), ("دائن 6", txtCredit6), ("العملة - Currency", CmbCurr), ("مركز التكلفة - Cost centre", CmbCostC) }),
                    ("الضريبة والنقاط - Tax and points", new (string, Control)[] { (null, switchButton_Tax), (null, switchButton_TaxLines), (null, switchButton_TaxByTotal), (null, switchButton_TaxByNet), (null, textBoxItem_TaxByNetValue), (null, switchButton_Dis), (null, switchButton_PointActiv), (null, button_SrchCustPoints), ("النقاط - Points", txtPointCount), ("قيمتها - Value", txtDiscoundPoints), (null, txtDiscoundPointsLoc),
                        ("العنوان - Address", txtAddress), ("الهاتف - Phone", txtTele), ("الجوال - Mobile", text_Mobile), ("المرجع - Ref.", txtRef), ("ملاحظات - Remark", txtRemark), ("المستخدم - User", textBox_Usr) }),
                    ("المرتجعات - Returns", new (string, Control)[] { (null, DGV_Main), (null, Button_PrintTableMulti) })));
            superTabControl_Info.Height = 170;
            textBox_ID.ButtonCustomClick += new EventHandler(textBox_ID_ButtonCustomClick);
            textBox_ID.TextChanged += new EventHandler(textBox_ID_TextChanged);
            txtCredit1.ButtonCustomClick += new EventHandler(txtCredit1_ButtonCustomClick);
            txtCredit2.ButtonCustomClick += new EventHandler(txtCredit2_ButtonCustomClick);
            txtCredit3.ButtonCustomClick += new EventHandler(txtCredit3_ButtonCustomClick);
            button_CustD1.Click += new EventHandler(button_CustD1_Click);
            button_CustD2.Click += new EventHandler(button_CustD2_Click);
            button_CustD3.Click += new EventHandler(button_CustD3_Click);
            button_CustC1.Click += new EventHandler(button_CustC1_Click);
            button_CustC2.Click += new EventHandler(button_CustC2_Click);
            button_CustC3.Click += new EventHandler(button_CustC3_Click);
            Button_Search.Click += new EventHandler(Button_Search_Click);
            button_SrchCustNo.Click += new EventHandler(button_SrchCustNo_Click);
            checkBox_NetWork.CheckedChanged += new EventHandler(checkBox_NetWork_CheckedChanged);
            checkBox_CostGaidTax.CheckedChanged += new EventHandler(checkBox_CostGaidTax_CheckedChanged);
            switchButton_Tax.ValueChanged += (s, e) => GetInvTot();
            txtCustNo.TextChanged += new EventHandler(txtCustNo_TextChanged);
            txtCustNo.KeyPress += new KeyPressEventHandler(txtCustNo_KeyPress);
            doubleInput_NetWorkLoc.Leave += new EventHandler(doubleInput_NetWorkLoc_Leave);
            txtPaymentLoc.Leave += new EventHandler(txtPaymentLoc_Leave);
            doubleInput_CreditLoc.Leave += new EventHandler(doubleInput_CreditLoc_Leave);
            txtDueAmountLoc.ValueChanged += new EventHandler(txtDueAmountLoc_ValueChanged);
            txtDiscountP.Leave += new EventHandler(txtDiscountP_Leave);
            switchButton_Lock.Click += new EventHandler(switchButton_Lock_Click);
            switchButton_Lock.ValueChanged += new EventHandler(switchButton_Lock_ValueChanged);
            switchButton_Lock.VisibleChanged += new EventHandler(switchButton_Lock_VisibleChanged);
            button_Repetition.Click += new EventHandler(button_Repetition_Click);
            button_SrchCustPoints.Click += new EventHandler(button_SrchCustPoints_Click);
            txtDiscoundPoints.ButtonClearClick += new System.ComponentModel.CancelEventHandler(txtDiscoundPoints_ButtonClearClick);
            txtDiscoundPoints.ValueChanged += new EventHandler(txtDiscoundPoints_ValueChanged);
            Button_PrintTableMulti.Click += new EventHandler(Button_PrintTableMulti_Click);
            button_SrchInvNoBarcod.Click += new EventHandler(button_SrchInvNoBarcod_Click);
            printersettings.Click += new EventHandler(printersettings_Click);
            CmbCurr.SelectedIndexChanged += new EventHandler(CmbCurr_SelectedIndexChanged);
            CmbCostC.SelectedIndexChanged += new EventHandler(CmbCostC_SelectedIndexChanged);
            txtAddress.TextChanged += new EventHandler(txtAddress_TextChanged);
            text_Mobile.TextChanged += new EventHandler(text_Mobile_TextChanged);
            FlxInv.CellChanged += new RowColEventHandler(FlxInv_CellChanged);
            FlxInv.LeaveEdit += new RowColEventHandler(FlxInv_LeaveEdit);
            DGV_Main.DataBindingComplete += new EventHandler<GridDataBindingCompleteEventArgs>(DGV_Main_DataBindingComplete);
            DGV_Main.ColumnResized += new EventHandler<GridColumnEventArgs>(DGV_Main_ColumnResized);
            Button_Add.Click += new EventHandler(Button_Add_Click);
            Button_Edit.Click += new EventHandler(Button_Edit_Click);
            Button_Save.Click += new EventHandler(Button_Save_Click);
            buttonItem_Print.Click += new EventHandler(buttonItem_Print_Click);
        }
    }
}
