using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using SSSDateTime.Date.HijriGreg;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Priced-at-cost document (invoice type 11): lines priced from a chosen cost, with the stock of the line's item in every store.</summary>
    public partial class INFrm_Fact : IInvDocumentForm
    {
        private int LangArEn;
        private User_DataDataContext dbInstance;
        private T_INVSETTING _InvSetting;
        private HijriGregDates n = new HijriGregDates();
        private Cls_InvDocument document;
        private T_SYSSETTING _SysSetting = SharedSV.Settings_Sys;
        private T_Item _Items;
        private double Pack = 1;
        private double RateValue = 1;
        private List<T_STKSQTY> listStkQty;
        private T_STKSQTY _StksQty;

        public FormState State { get; set; }

        public T_INVHED data_this { get; set; }

        public User_DataDataContext db => dbInstance ?? (dbInstance = new User_DataDataContext(SharedSV.BranchCS));

        public INFrm_Fact()
        {
            InitializeComponent();
            document = new Cls_InvDocument(this, 11, ValidData);
            FlxInv.AfterEdit += new RowColEventHandler(FlxInv_AfterEdit);
            Load += (s, e) =>
            {
                LangArEn = Tag is int lang ? lang : 0;
                _InvSetting = Cls_InvDocument.InvSettingOf(db, 11);
                Cls_InvDocument.FillLegates(CmbLegate, db, LangArEn);
                CmbInvPrice.SelectedIndex = 0;
                var stores = db.T_STKSQTies.Select(s => s.storeNo).Distinct().OrderBy(s => s).ToList();
                FlxStkQty.Rows.Count = stores.Count + 1;
                for (int r = 1; r <= stores.Count; r++)
                    FlxStkQty.SetData(r, 0, stores[r - 1].ToString());
            };
        }

        private C1FlexGrid FlxInv = new C1FlexGrid { Name = "FlxInv" };
        private SuperTabControl superTabControl_Info = new SuperTabControl { Name = "superTabControl_Info" };
        private TextBox textBox_ID = new TextBox { Name = "textBox_ID", Width = 80 };
        private TextBox txtGDate = new TextBox { Name = "txtGDate", Width = 90 };
        private TextBox txtHDate = new TextBox { Name = "txtHDate", Width = 90 };
        private C1FlexGrid FlxStkQty = new C1FlexGrid { Name = "FlxStkQty", Width = 260 };
        private ComboBox CmbLegate = new ComboBox { Name = "CmbLegate", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private ComboBox CmbInvPrice = new ComboBox { Name = "CmbInvPrice", DropDownStyle = ComboBoxStyle.DropDownList, Width = 150 };
        private Button button_New = new Button { Name = "button_New", Text = "جديد - New" };
        private Button button_Save = new Button { Name = "button_Save", Text = "حفظ - Save" };
        private DoubleInput txtTotalQ = new DoubleInput { Name = "txtTotalQ", ReadOnly = true };
        private DoubleInput txtDueAmountLoc = new DoubleInput { Name = "txtDueAmountLoc", ReadOnly = true };
        private TextBox txtDebit1 = new TextBox { Name = "txtDebit1" };
        private TextBox txtCredit1 = new TextBox { Name = "txtCredit1" };

        /// <summary>The totals of the lines.</summary>
        private void GetInvTot()
        {
            document.Totals();
        }

        /// <summary>After a line's item: the repeat warning, the price from the chosen cost and the stock per store; after its quantity or price: merging a repeated line.</summary>
        private void FlxInv_AfterEdit(object sender, RowColEventArgs e)
        {
            if (e.Col == 1)
            {
                string itemNo = FlxInv.GetData(e.Row, 1) + "";
                _Items = db.T_Items.FirstOrDefault(i => i.Itm_No == itemNo);
                if (_Items == null)
                    return;
                chekRept();
                Pack = double.Parse(SharedSV.TString.TEmpty(FlxInv.GetData(e.Row, 11) + ""));
                BindDataofItemPrice();
                BindDataOfStkQty(itemNo);
                chekReptItem(true);
            }
            else if (e.Col == 7 || e.Col == 8 || e.Col == 31)
                chekReptItem(false);
            GetInvTot();
        }

        private void CmbInvPrice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (_Items != null && FlxInv.Row > 0)
            {
                BindDataofItemPrice();
                GetInvTot();
            }
        }

        private void InitializeComponent()
        {
            Text = "فاتورة بالتكلفة - Cost invoice";
            Cls_InvDocument.Layout(this, FlxInv, superTabControl_Info,
                new[] { ("الرقم - No", (Control)textBox_ID), ("التاريخ - Date", txtGDate), ("هجري - Hijri", txtHDate), ("المندوب - Representative", CmbLegate), ("السعر من - Price from", CmbInvPrice), (null, button_New), (null, button_Save) },
                Cls_InvDocument.InfoTabs(txtTotalQ, txtDueAmountLoc, null, null, txtDebit1, txtCredit1, null, null,
                    ("المخزون - Stock", new (string, Control)[] { (null, FlxStkQty) })));
            FlxStkQty.Cols.Count = 2;
            FlxStkQty.Cols[0].Caption = "المستودع - Store";
            FlxStkQty.Cols[1].Caption = "الكمية - Qty";
            CmbInvPrice.Items.AddRange(new object[] { "سعر البيع - Sale price", "آخر تكلفة - Last cost", "متوسط التكلفة - Average cost", "تكلفة البداية - Start cost", "التكلفة الأولى - First cost" });
            CmbInvPrice.SelectedIndexChanged += new System.EventHandler(CmbInvPrice_SelectedIndexChanged);
        }
    }
}
