using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Point of sale (the invoice type the main window gives it): items scanned into the sale's list, a customer picked or typed, paid by cash, network (with its bank commission) or credit, saved, printed in the kitchen by category, and a new sale.</summary>
    public partial class Frm_Pos : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Dictionary<string, ColumnDictinary> columns_Names_visible2 = new Dictionary<string, ColumnDictinary>();
        private Cls_InvDocument document;
        private BindingList<T_INVDET> saleLines = new BindingList<T_INVDET>();
        private string p_TaxVan_Customer = "", P_invno = "";

        /// <summary>The customer's discount percentage on the sale.</summary>
        private double P_DiscountP;

        /// <summary>The rate of the sale's currency to the local currency (the sale is in the local currency).</summary>
        private double RateValue = 1;

        private string con1 => SharedSV.BranchCS;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; } = new T_INVHED();

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public Frm_Pos()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, SharedSV.InvTyp, ValidData) { Lines = () => saleLines.ToList(), Totalled = GetTotals };
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, document.InvTyp);
            };
        }

        /// <summary>Saves the sale after ValidData.</summary>
        private bool SaveData()
        {
            return document.Save();
        }

        /// <summary>A new sale: no lines, no customer or discount, the type's accounts in the entry slots.</summary>
        private void State_New()
        {
            saleLines.Clear();
            P_DiscountP = 0;
            p_TaxVan_Customer = "";
            foreach (Control box in new Control[] { txtAddress, txtTele, text_Mobile })
                box.Text = "";
            txtPayment.Value = 0;
            document.New();
        }

        /// <summary>Prints the kitchen tickets of the last saved sale (P_invno) on the printers of its items' categories; called from the save's task, it runs on the screen's thread.</summary>
        private void Button3_Click(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(Button3_Click), sender, e);
                return;
            }
            P_GetItmcatInvo(db.StockInvHead(document.InvTyp, P_invno).InvHed_ID.ToString(), SharedSV.UserNo);
        }

        /// <summary>Prints the lines of the sale whose items are in the category on its network printer.</summary>
        private void _PrintInv_rest(string invId, string userNo, string categories, string printer)
        {
            Cls_InvDocument.PrintCategories(db, invId, categories, printer);
        }

        /// <summary>The item whose number or barcode is scanned goes into the sale: one more of it when it is already there, a new line otherwise.</summary>
        private void textBox_Barcode_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode != Keys.Enter || textBox_Barcode.Text.Trim() == "")
                return;
            string code = textBox_Barcode.Text.Trim();
            textBox_Barcode.Text = "";
            T_Item item = db.T_Items.FirstOrDefault(i => i.Itm_No == code || i.BarCod1 == code);
            if (item == null)
            {
                MessageBox.Show(LangArEn == 0 ? "الصنف غير موجود" : "The item does not exist", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            T_INVDET line = saleLines.FirstOrDefault(l => l.ItmNo == item.Itm_No);
            if (line == null)
                saleLines.Add(line = new T_INVDET { ItmNo = item.Itm_No, ItmDes = item.Arb_Des, ItmDesE = item.Eng_Des, ItmUnt = item.ItmUnt, ItmUntE = item.ItmUntE, StoreNo = 1, Qty = 0, Price = item.Price1 ?? 0, ItmUntPak = 1, Cost = item.LastCost ?? 0, ItmTax = item.ItmTax ?? 0, ItmTyp = item.ItmTyp ?? 0, ItmDis = 0, DatExper = "", RunCod = "" });
            line.Qty++;
            document.Recalculate();
        }

        /// <summary>
        /// The sale's totals from its lines: each line's amount (its real quantity and amount kept
        /// with it), the customer's discount percentage (P_DiscountP) off the amounts, each line's
        /// tax on what is left, and the net.
        /// </summary>
        private void GetTotals()
        {
            double amounts = 0, tax = 0;
            foreach (T_INVDET line in saleLines)
            {
                line.RealQty = line.Qty * line.ItmUntPak;
                line.Amount = line.Qty * line.Price;
                amounts += line.Amount ?? 0;
                tax += (line.Amount ?? 0) * (1 - P_DiscountP / 100) * (line.ItmTax ?? 0) / 100;
            }
            DGVSaleItems.Refresh();
            txtTotDis.Value = Math.Round(amounts * P_DiscountP / 100, 2);
            txtTotTax.Value = Math.Round(tax, 2);
            TxtInvTotLocCur.Value = Math.Round(amounts - txtTotDis.Value + tax, 2);
        }

        private DataGridView DGVSaleItems = new DataGridView { Name = "DGVSaleItems", AutoGenerateColumns = false, AllowUserToAddRows = false };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 }, txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private TextBox textBox_Barcode = new TextBox { Name = "textBox_Barcode", Width = 120 };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 80 }, txtCustName = new TextBox { Name = "txtCustName", Width = 150 }, txtAddress = new TextBox { Name = "txtAddress", Width = 150 };
        private MaskedTextBox txtTele = new MaskedTextBox { Name = "txtTele", Width = 100 };
        private TextBox text_Mobile = new TextBox { Name = "text_Mobile", Width = 100 };
        private Button Button_SrchCustNo = new Button { Name = "Button_SrchCustNo", Text = "...", Width = 30 };
        private SwitchButton switch_InSide = new SwitchButton { Name = "switch_InSide", Text = "داخلي - Dine in", AutoSize = true }, switchButton_BankComm = new SwitchButton { Name = "switchButton_BankComm", Text = "عمولة البنك - Bank commission", AutoSize = true };
        private IntegerInput txtTable = new IntegerInput { Name = "txtTable", Width = 50 };
        private CheckBox checkBox_Chash = new CheckBox { Name = "checkBox_Chash", Text = "نقدي - Cash", Checked = true, AutoSize = true }, checkBox_Credit = new CheckBox { Name = "checkBox_Credit", Text = "آجل - Credit", AutoSize = true };
        private CheckBox checkBox_CostGaidTax = new CheckBox { Name = "checkBox_CostGaidTax", Text = "قيد الضريبة - Tax entry", AutoSize = true }, checkBox_GaidDis = new CheckBox { Name = "checkBox_GaidDis", Text = "قيد الخصم - Discount entry", AutoSize = true };
        private DoubleInput TxtInvTotLocCur = new DoubleInput { Name = "TxtInvTotLocCur", ReadOnly = true }, txtTotTax = new DoubleInput { Name = "txtTotTax", ReadOnly = true }, txtTotDis = new DoubleInput { Name = "txtTotDis", ReadOnly = true };
        private DoubleInput txtPayment = new DoubleInput { Name = "txtPayment" }, txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc", ReadOnly = true }, doubleInput_NetWorkLoc = new DoubleInput { Name = "doubleInput_NetWorkLoc" }, doubleInput_CreditLoc = new DoubleInput { Name = "doubleInput_CreditLoc" };
        private DoubleInput txtTotBankComm = new DoubleInput { Name = "txtTotBankComm", ReadOnly = true }, txtTotBankCommLoc = new DoubleInput { Name = "txtTotBankCommLoc", ReadOnly = true };
        private TextBox txtDebit2 = new TextBox { Name = "txtDebit2" }, txtDebit3 = new TextBox { Name = "txtDebit3" }, txtCredit3 = new TextBox { Name = "txtCredit3" }, txtDebit5 = new TextBox { Name = "txtDebit5" }, txtCredit5 = new TextBox { Name = "txtCredit5" };
        private Button Btn_Save = new Button { Name = "Btn_Save", Text = "حفظ - Save" }, Button3 = new Button { Name = "Button3", Text = "طباعة المطبخ - Kitchen print", AutoSize = true };

        private void InitializeComponent()
        {
            Text = "نقطة البيع - Point of sale";
            DGVSaleItems.Columns.AddRange(
                new DataGridViewTextBoxColumn { DataPropertyName = "ItmNo", HeaderText = "رقم الصنف - Item", ReadOnly = true },
                new DataGridViewTextBoxColumn { DataPropertyName = "ItmDes", HeaderText = "الصنف - Name", ReadOnly = true, Width = 200 },
                new DataGridViewTextBoxColumn { DataPropertyName = "Qty", HeaderText = "الكمية - Qty" },
                new DataGridViewTextBoxColumn { DataPropertyName = "Price", HeaderText = "السعر - Price", ReadOnly = true },
                new DataGridViewTextBoxColumn { DataPropertyName = "ItmTax", HeaderText = "الضريبة % - Tax %", ReadOnly = true },
                new DataGridViewTextBoxColumn { DataPropertyName = "Amount", HeaderText = "المبلغ - Amount", ReadOnly = true });
            DGVSaleItems.DataSource = saleLines;
            Cls_InvDocument.Layout(this, DGVSaleItems, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("الصنف - Item", textBox_Barcode), ("العميل - Customer", txtCustNo), (null, Button_SrchCustNo), ("الاسم - Name", txtCustName), ("العنوان - Address", txtAddress), ("الهاتف - Phone", txtTele), ("الجوال - Mobile", text_Mobile),
                    (null, switch_InSide), ("الطاولة - Table", txtTable), (null, checkBox_Chash), (null, checkBox_Credit), (null, Btn_Save), (null, Button3) },
                ("الإجماليات - Totals", new (string, Control)[] { ("الصافي - Net", TxtInvTotLocCur), ("الضريبة - Tax", txtTotTax), ("الخصم - Discount", txtTotDis) }),
                ("الدفع - Payment", new (string, Control)[] { ("نقدي - Cash", txtPayment), ("نقدي محلي - Cash local", txtPaymentLoc), ("شبكة - Network", doubleInput_NetWorkLoc), ("آجل - Credit", doubleInput_CreditLoc), (null, switchButton_BankComm), ("العمولة - Commission", txtTotBankComm), ("محلي - Local", txtTotBankCommLoc) }),
                ("-", new (string, Control)[0]), ("-", new (string, Control)[0]), ("-", new (string, Control)[0]),
                ("القيود - Entries", new (string, Control)[] { ("مدين 2", txtDebit2), ("مدين 3", txtDebit3), ("دائن 3", txtCredit3), ("مدين 5", txtDebit5), ("دائن 5", txtCredit5), (null, checkBox_CostGaidTax), (null, checkBox_GaidDis) }));
            textBox_Barcode.KeyDown += new KeyEventHandler(textBox_Barcode_KeyDown);
            DGVSaleItems.CellEndEdit += (s, e) => document.Recalculate();
            txtPayment.ValueChanged += (s, e) => txtPaymentLoc.Value = Math.Round(txtPayment.Value * RateValue, 2);
            checkBox_CostGaidTax.CheckedChanged += (s, e) => document.TaxEntryAccounts(_InvSetting, checkBox_CostGaidTax.Checked, LangArEn);
            doubleInput_NetWorkLoc.ValueChanged += (s, e) => CommCalculat();
            switchButton_BankComm.ValueChanged += (s, e) => CommCalculat();
            txtDebit3.TextChanged += (s, e) => CommCalculat();
            Button_SrchCustNo.Click += new EventHandler(Button_SrchCustNo_Click);
            Btn_Save.Click += new EventHandler(Btn_Save_Click);
            Button3.Click += new EventHandler(Button3_Click);
        }
    }
}
