using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System.Collections.Generic;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Car repair order at the point of sale (invoice type 14): the order paid at once, with the accounts of its separate entries (pairs 5 and 6) and the repair invoice print.</summary>
    public partial class CVFrm_CarFixingPOSOrders : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;
        private Dictionary<string, ColumnDictinary> columns_Names_visible2 = new Dictionary<string, ColumnDictinary>();
        private List<T_CATEGORY> LCat;
        private List<string> cats;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public CVFrm_CarFixingPOSOrders()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 14, CheckRemotDate);
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
            };
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private TextBox txtCustNo = new TextBox { Name = "txtCustNo", Width = 90 };
        private DoubleInput txtPaymentLoc = new DoubleInput { Name = "txtPaymentLoc", ReadOnly = true };
        private TextBoxX txtDebit5 = new TextBoxX { Name = "txtDebit5", Width = 160 };
        private TextBoxX txtCredit5 = new TextBoxX { Name = "txtCredit5", Width = 160 };
        private TextBoxX txtDebit6 = new TextBoxX { Name = "txtDebit6", Width = 160 };
        private TextBoxX txtCredit6 = new TextBoxX { Name = "txtCredit6", Width = 160 };
        private Button button_CustD5 = new Button { Name = "button_CustD5", Text = "العميل - Customer", AutoSize = true };
        private Button button_CustC5 = new Button { Name = "button_CustC5", Text = "العميل - Customer", AutoSize = true };
        private Button button_Edit = new Button { Name = "button_Edit", Text = "تعديل - Edit" };
        private Button button_Print = new Button { Name = "button_Print", Text = "طباعة - Print" };
        private Button button_New = new Button { Name = "button_New", Text = "جديد - New" };
        private Button button_Save = new Button { Name = "button_Save", Text = "حفظ - Save" };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true };
        private DoubleInput txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true };

        /// <summary>Opens the shown saved order for editing.</summary>
        private void Button_Edit_Click(object sender, System.EventArgs e)
        {
            if (data_this.InvHed_ID > 0)
                State = FormState.Edit;
        }

        /// <summary>Prints the repair invoice of the order's lines with its parts checklist.</summary>
        private void button_Print_Click(object sender, System.EventArgs e)
        {
            var lines = new System.Data.DataTable();
            foreach (string column in new[] { "ItmNo", "ItmDes", "ItmUnt", "Qty", "Price" })
                lines.Columns.Add(column);
            for (int r = 1; r < FlxInv.Rows.Count; r++)
                if (FlxInv.GetData(r, 1) + "" != "")
                    lines.Rows.Add(FlxInv.GetData(r, 1), FlxInv.GetData(r, 2), FlxInv.GetData(r, 3), FlxInv.GetData(r, 7), FlxInv.GetData(r, 8));
            Carprint(lines);
        }

        private void InitializeComponent()
        {
            Text = "نقطة بيع الصيانة - Car repair POS order";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("العميل - Customer", txtCustNo), (null, button_Edit), (null, button_Print), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, null, null, null, null, null, null,
                    ("الدفع - Payment", new (string, Control)[] { ("المدفوع - Paid", txtPaymentLoc) }),
                    ("القيود المنفصلة - Entry accounts", new (string, Control)[] { ("مدين 5 - Debit 5", txtDebit5), (null, button_CustD5), ("دائن 5 - Credit 5", txtCredit5), (null, button_CustC5), ("مدين 6 - Debit 6", txtDebit6), ("دائن 6 - Credit 6", txtCredit6) })));
            txtDebit5.ButtonCustomClick += new System.EventHandler(txtDebit5_ButtonCustomClick);
            txtCredit5.ButtonCustomClick += new System.EventHandler(txtCredit5_ButtonCustomClick);
            txtDebit6.ButtonCustomClick += new System.EventHandler(txtDebit6_ButtonCustomClick);
            txtCredit6.ButtonCustomClick += new System.EventHandler(txtCredit6_ButtonCustomClick);
            button_CustC5.Click += new System.EventHandler(button_CustC5_Click);
            button_CustD5.Click += new System.EventHandler(button_CustD5_Click);
            txtDueAmountLoc.ValueChanged += new System.EventHandler(txtDueAmountLoc_ValueChanged);
            button_Edit.Click += new System.EventHandler(Button_Edit_Click);
            button_Print.Click += new System.EventHandler(button_Print_Click);
        }
    }
}
