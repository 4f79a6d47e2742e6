using C1.Win.C1FlexGrid;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>The entry accounts of a held order: text and account number of slots 1-3, 5, 6 (debit and credit) and 7 (credit).</summary>
    public class OrderAccounts
    {
        public string ATxt1_D, ATag1_D, ATxt1_C, ATag1_C, ATxt2_D, ATag2_D, ATxt2_C, ATag2_C, ATxt3_D, ATag3_D, ATxt3_C, ATag3_C;
        public string ATxt5_D, ATag5_D, ATxt5_C, ATag5_C, ATxt6_D, ATag6_D, ATxt6_C, ATag6_C, ATxt7_C, ATag7_C;

        /// <summary>The five held-order slots of a sale screen, ORDER_1 to ORDER_5.</summary>
        public static Dictionary<string, OrderAccounts> Slots()
        {
            return Enumerable.Range(1, 5).ToDictionary(i => "ORDER_" + i, i => new OrderAccounts());
        }

        /// <summary>Each Text/Tag pair with its entry box: slot K's debit (_D) is txtDebitK, its credit (_C) txtCreditK.</summary>
        public static IEnumerable<(string box, System.Reflection.FieldInfo text, System.Reflection.FieldInfo tag)> Pairs()
        {
            foreach (var text in typeof(OrderAccounts).GetFields().Where(f => f.Name.StartsWith("ATxt")))
            {
                string slot = text.Name.Substring(4);
                yield return ((slot.EndsWith("_D") ? "txtDebit" : "txtCredit") + slot[0], text, typeof(OrderAccounts).GetField("ATag" + slot));
            }
        }
    }

    /// <summary>What a document screen holds that the shared document code reads and sets.</summary>
    public interface IInvDocumentForm
    {
        FormState State { get; set; }

        T_INVHED data_this { get; set; }

        User_DataDataContext db { get; }
    }

    /// <summary>
    /// What every document screen does alike, written once: its layout, a new document, item entry
    /// in the lines grid FlxInv, the totals, saving the header (T_INVHED) and the lines (T_INVDET)
    /// with the screen's invoice type and their stock (T_STKSQTY), and showing a saved document by
    /// its number. Each screen creates one, handing its invoice type, its own checks before a save
    /// and how it shows a saved document's lines.
    /// </summary>
    public class Cls_InvDocument
    {
        /// <summary>How each invoice type moves the stock of its lines' stores: +1 in, -1 out.</summary>
        private static readonly Dictionary<int, int> StockSign = new Dictionary<int, int> { { 1, -1 }, { 3, 1 }, { 4, -1 }, { 5, 1 }, { 6, -1 }, { 10, 1 }, { 14, -1 }, { 17, -1 }, { 20, 1 } };

        /// <summary>The header boxes and the T_INVHED columns that keep them.</summary>
        private static readonly (string control, Func<T_INVHED, string> get, Action<T_INVHED, string> set)[] Header =
        {
            ("textBox_ID", h => h.InvNo, (h, v) => h.InvNo = v),
            ("txtGDate", h => h.GDat, (h, v) => h.GDat = v),
            ("txtHDate", h => h.HDat, (h, v) => h.HDat = v),
            ("txtStoreOutNo", h => h.StoreNo, (h, v) => h.StoreNo = v),
            ("txtStoreInOn", h => h.StoreNoTo, (h, v) => h.StoreNoTo = v),
            ("txtCredit1", h => h.CreditAcc, (h, v) => h.CreditAcc = v),
            ("txtDebit1", h => h.DebitAcc, (h, v) => h.DebitAcc = v),
            ("txtCustNo", h => h.CusVenNo, (h, v) => h.CusVenNo = v),
            ("txtCustName", h => h.CusVenNm, (h, v) => h.CusVenNm = v),
            ("CmbLegate", h => Convert.ToString(h.MndNo), (h, v) => h.MndNo = int.TryParse(v, out int no) ? no : (int?)null),
            ("CmbInvSide", h => Convert.ToString(h.InvSide), (h, v) => h.InvSide = int.TryParse(v, out int side) ? side : (int?)null),
            ("txtCustNo2", h => h.CusVenNo2, (h, v) => h.CusVenNo2 = v),
            ("CmbCarComp", h => h.CarComp, (h, v) => h.CarComp = v),
            ("CmbCarType", h => h.CarType, (h, v) => h.CarType = v),
            ("checkBox_Chash", h => Convert.ToString(h.IsCash ?? 1), (h, v) => h.IsCash = v == "1" ? 1 : 0),
            ("txtPaymentLoc", h => Text(h.CashPay), (h, v) => h.CashPay = Number(v)),
            ("doubleInput_NetWorkLoc", h => Text(h.NetworkPay), (h, v) => h.NetworkPay = Number(v)),
            ("doubleInput_CreditLoc", h => Text(h.CreditPay), (h, v) => h.CreditPay = Number(v)),
            ("txtTotCostLocExtrnal", h => Text(h.CostExternal), (h, v) => h.CostExternal = Number(v)),
        };

        private static string Text(double? value)
        {
            return Convert.ToString(value ?? 0, CultureInfo.InvariantCulture);
        }

        /// <summary>A header box's value: a list's chosen value (its index when it has no data source), the account number that an account box keeps in Tag, or the text.</summary>
        private static string Read(Control box)
        {
            if (box is ComboBox list && list.DropDownStyle == ComboBoxStyle.DropDownList)
                return list.DataSource != null ? Convert.ToString(list.SelectedValue) : list.SelectedIndex.ToString();
            if (box is CheckBox check)
                return check.Checked ? "1" : "0";
            return IsAccount(box) ? Convert.ToString(box.Tag) : box.Text;
        }

        private void Write(Control box, string value)
        {
            if (box is ComboBox list && list.DropDownStyle == ComboBoxStyle.DropDownList)
            {
                int index = 0;
                for (int i = 0; i < list.Items.Count; i++)
                    if ((list.DataSource != null ? Convert.ToString(list.Items[i].GetType().GetProperty(list.ValueMember).GetValue(list.Items[i])) : i.ToString()) == value)
                        index = i;
                if (list.Items.Count > 0)
                    list.SelectedIndex = index;
                return;
            }
            if (box is CheckBox check)
            {
                check.Checked = value != "0";
                return;
            }
            if (IsAccount(box))
                SetAccount(box.Name, value ?? "", LangArEn);
            else
                box.Text = value;
        }

        /// <summary>An entry account box of the header (txtDebit1, txtCredit1): its text shows the account's name, its Tag keeps the number.</summary>
        private static bool IsAccount(Control box)
        {
            return box.Name == "txtDebit1" || box.Name == "txtCredit1";
        }

        /// <summary>Fills a representatives list: a blank first entry (none chosen), then T_Mndob.</summary>
        public static void FillLegates(ComboBox list, User_DataDataContext db, int langArEn)
        {
            list.DisplayMember = langArEn == 0 ? "Arb_Des" : "Eng_Des";
            list.ValueMember = "Mnd_ID";
            list.DataSource = new[] { new T_Mndob { Mnd_ID = 0, Arb_Des = "", Eng_Des = "" } }.Concat(db.T_Mndobs.OrderBy(m => m.Mnd_ID)).ToList();
        }

        private readonly Form form;
        private int LangArEn => form.Tag is int lang ? lang : 0;
        private readonly IInvDocumentForm doc;
        private readonly C1FlexGrid grid;
        private readonly Func<bool> checks;
        private readonly Action<List<T_INVDET>> setLines;
        /// <summary>The document type that the screen saves and shows (a screen with a return switch changes it).</summary>
        public int InvTyp { get; set; }

        public Cls_InvDocument(Form form, int invTyp, Func<bool> checks, Action<List<T_INVDET>> setLines = null)
        {
            this.form = form;
            doc = (IInvDocumentForm)form;
            InvTyp = invTyp;
            this.checks = checks;
            this.setLines = setLines ?? ShowLines;
            grid = Find("FlxInv") as C1FlexGrid;
            Taxed = Find("txtTotTax") != null;
            if (grid != null)
            {
                SetUpGrid();
                Lines = GridLines;
            }
            Find("textBox_ID").KeyDown += (s, e) =>
            {
                if (e.KeyCode == Keys.Enter)
                    Show(Find("textBox_ID").Text);
            };
            if (Find("button_New") is Control newButton)
                newButton.Click += (s, e) => (NewDocument ?? New)();
            if (Find("button_Save") is Control saveButton)
                saveButton.Click += (s, e) => Save();
            foreach (var box in new[] { Find("txtDebit1"), Find("txtCredit1") }.OfType<TextBox>())
            {
                box.Leave += (s, e) =>
                {
                    if (doc.db.T_AccDefs.Any(a => a.AccDef_No == box.Text.Trim()))
                        SetAccount(box.Name, box.Text.Trim(), LangArEn);
                };
                box.DoubleClick += (s, e) => PickAccount(box.Name, LangArEn);
            }
            if (Find("checkBox_Chash") is CheckBox cashBox && Find("checkBox_Credit") is CheckBox creditBox)
            {
                cashBox.CheckedChanged += (s, e) => { creditBox.Checked = !cashBox.Checked; Recalculate(); };
                creditBox.CheckedChanged += (s, e) => cashBox.Checked = !creditBox.Checked;
            }
            form.Load += (s, e) => New();
        }

        /// <summary>A new document as the screen starts one (its own Clear); the shared New when it has none.</summary>
        public Action NewDocument;

        /// <summary>The document's lines: those of the FlxInv grid, or those that a screen without the grid gives (the point of sale's list).</summary>
        public Func<List<T_INVDET>> Lines;

        /// <summary>The columns of the lines grid FlxInv, its editable cells and its after-edit step.</summary>
        private void SetUpGrid()
        {
            grid.Cols.Count = 40;
            string[] captions = { "م", "رقم الصنف - Item", "الصنف", "الوحدة - Unit", "Item", "Unit", "المستودع - Store", "الكمية - Qty", "السعر - Price", "الخصم - Disc." };
            for (int c = 0; c < grid.Cols.Count; c++)
            {
                grid.Cols[c].Caption = c < captions.Length ? captions[c] : c == 12 ? "الكمية بالوحدة الصغرى - Base qty" : c == 24 ? "المخزون - Stock" : c == 27 ? "الصلاحية - Expiry" : c == 35 ? "التشغيلة - Batch" : c.ToString();
                grid.Cols[c].Visible = c < captions.Length || c == 12 || c == 24 || c == 27 || c == 35;
                grid.Cols[c].AllowEditing = c == 1 || c == 6 || c == 7 || c == 8 || c == 9 || c == 27 || c == 35;
            }
            grid.AfterEdit += AfterEdit;
        }

        private Control Find(string name)
        {
            return form.Controls.Find(name, true).FirstOrDefault(c => c.Name == name);
        }

        private void SetValue(string name, double value)
        {
            if (Find(name) is DoubleInput box)
                box.Value = value;
        }

        private static double Number(object value)
        {
            double.TryParse(Convert.ToString(value, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double number);
            return number;
        }

        private int LastDataRow()
        {
            int row = grid == null ? 0 : grid.Rows.Count - 1;
            while (row > 0 && string.IsNullOrEmpty(Convert.ToString(grid.GetData(row, 1))))
                row--;
            return row;
        }

        /// <summary>Lays a document screen out: header fields on top, the lines grid, the info tabs below.</summary>
        public static void Layout(Form form, Control grid, SuperTabControl tabs, (string caption, Control control)[] header, params (string title, (string caption, Control control)[] fields)[] pages)
        {
            FlowLayoutPanel Row((string caption, Control control)[] fields)
            {
                var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, AutoSize = true };
                foreach (var (caption, control) in fields)
                {
                    if (caption != null)
                        panel.Controls.Add(new Label { Text = caption, AutoSize = true, Margin = new Padding(3, 7, 0, 0) });
                    panel.Controls.Add(control);
                }
                return panel;
            }
            form.Size = new System.Drawing.Size(1000, 600);
            form.WindowState = FormWindowState.Maximized;
            grid.Dock = DockStyle.Fill;
            tabs.Dock = DockStyle.Bottom;
            tabs.Height = 110;
            foreach (var (title, fields) in pages)
            {
                var page = new TabPage(title);
                page.Controls.Add(Row(fields));
                tabs.TabPages.Add(page);
            }
            var top = Row(header);
            top.Dock = DockStyle.Top;
            form.Controls.Add(grid);
            form.Controls.Add(tabs);
            form.Controls.Add(top);
        }

        /// <summary>Where a sale screen's controls go: the header (-1) or an info tab (0 totals, 1 entry, 2 payment, 3 entry accounts, 4 held orders, 5 separate entries), in this order, with their captions.</summary>
        private static readonly (string name, int page, string caption)[] SalePlaces =
        {
            ("textBox_ID", -1, "الرقم - No"), ("txtGDate", -1, "التاريخ - Date"), ("txtHDate", -1, "هجري - Hijri"), ("txtDueDate", -1, "الاستحقاق - Due"), ("CmbCarComp", -1, "الشركة - Make"), ("CmbCarType", -1, "النوع - Type"), ("CmbInvSide", -1, "الجهة - Side"), ("CmbLegate", -1, null), ("txtCustNo", -1, "العميل - Customer"),
            ("checkBox_Chash", -1, null), ("checkBox_Credit", -1, null), ("button_New", -1, null), ("Button_Save", -1, null), ("ButReturnShow", -1, null), ("ButPurchaseShow", -1, null), ("ButEnterGoodShow", -1, null), ("ButOutGoodShow", -1, null),
            ("txtTotalQ", 0, "الكمية - Qty"), ("txtDueAmountLoc", 0, "الصافي - Net"), ("txtTotTax", 0, "الضريبة - Tax"), ("txtTotDis", 0, "الخصم - Discount"),
            ("txtTotalAmLoc", 2, "الصافي - Net"), ("txtPaymentLoc", 2, "نقدي - Cash"), ("doubleInput_NetWorkLoc", 2, "شبكة - Network"), ("doubleInput_CreditLoc", 2, "آجل - Credit"), ("txtDiscountP", 2, "الخصم % - Disc. %"), ("txtInvCost", 2, "التكلفة - Cost"), ("checkBox_GaidBankComm", 2, null), ("txtTotBankComm", 2, "العمولة - Commission"), ("txtCredit7", 2, "دائن 7"), ("switchButton_PointActiv", 2, null), ("txtPointCount", 2, "النقاط - Points"), ("txtDiscoundPoints", 2, "قيمتها - Value"),
            ("txtDebit1", 3, "مدين 1"), ("txtCredit1", 3, "دائن 1"), ("txtDebit2", 3, "مدين 2"), ("txtCredit2", 3, "دائن 2"), ("txtDebit3", 3, "مدين 3"), ("txtCredit3", 3, "دائن 3"), ("txtDebit6", 3, "مدين 6"), ("txtCredit6", 3, "دائن 6"), ("panelBalanceBottom", 3, null), ("switchButton_TaxLines", 3, null), ("switchButton_TaxByTotal", 3, null), ("switchButton_TaxByNet", 3, null), ("textBoxItem_TaxByNetValue", 3, null), ("ChkPriceInTax", 3, null),
            ("buttonItem_SaveOrder", 4, null), ("GraidORDER1", 4, null), ("buttonItem_Order1_Del", 4, null), ("GraidORDER2", 4, null), ("buttonItem_Order2_Del", 4, null), ("GraidORDER3", 4, null), ("buttonItem_Order3_Del", 4, null), ("GraidORDER4", 4, null), ("buttonItem_Order4_Del", 4, null), ("GraidORDER5", 4, null), ("buttonItem_Order5_Del", 4, null),
            ("checkBox_CostGaidTax", 5, null), ("checkBox_GaidDis", 5, null),
        };

        /// <summary>Lays a sale screen out (the car sales and combination invoices): each of its controls in its place of SalePlaces, the lines grid FlxInv between the header and the info tabs.</summary>
        public static void SaleLayout(Form form, params Control[] controls)
        {
            var byName = controls.ToDictionary(c => c.Name);
            (string, Control)[] On(int page) => SalePlaces.Where(p => p.page == page && byName.ContainsKey(p.name)).Select(p => (p.caption, byName[p.name])).ToArray();
            string[] titles = { "الإجماليات - Totals", "القيد - Entry", "الدفع - Payment", "القيود - Entries", "الطلبات المعلقة - Held orders", "قيود منفصلة - Separate entries" };
            var tabs = (SuperTabControl)byName["superTabControl_Info"];
            Layout(form, (C1FlexGrid)byName["FlxInv"], tabs, On(-1), titles.Select((title, page) => (title, On(page))).ToArray());
            tabs.Height = 170;
        }

        /// <summary>The info tabs of a document screen: 0 totals, 1 journal accounts, 5 separate entries (tax, discount), and extra ones in between. A control the screen lacks is null.</summary>
        public static (string, (string, Control)[])[] InfoTabs(DoubleInput totalQ, DoubleInput dueAmount, DoubleInput totTax, DoubleInput totDis, TextBox debit, TextBox credit, CheckBox gaidTax, CheckBox gaidDis, params (string, (string, Control)[])[] extra)
        {
            (string, Control)[] Present(params (string, Control)[] fields) => fields.Where(f => f.Item2 != null).ToArray();
            var tabs = new List<(string, (string, Control)[])>
            {
                ("الإجماليات - Totals", Present(("الكمية - Qty", totalQ), ("الصافي - Net", dueAmount), ("الضريبة - Tax", totTax), ("الخصم - Discount", totDis))),
                ("القيد - Entry", Present(("مدين - Debit", debit), ("دائن - Credit", credit))),
            };
            tabs.AddRange(extra);
            while (tabs.Count < 5)
                tabs.Add(("-", new (string, Control)[0]));
            tabs.Add(("قيود منفصلة - Separate entries", Present((null, gaidTax), (null, gaidDis))));
            return tabs.ToArray();
        }

        /// <summary>Info tabs whose entry tab (1) also holds fields: the screens whose checks show their payments and entry accounts on tab 1.</summary>
        public static (string, (string, Control)[])[] OnEntryTab((string, (string, Control)[])[] tabs, params (string, Control)[] fields)
        {
            tabs[1] = ("القيد والدفع - Entry and payment", tabs[1].Item2.Concat(fields).ToArray());
            return tabs;
        }

        /// <summary>The settings row of an invoice type.</summary>
        public static T_INVSETTING InvSettingOf(User_DataDataContext db, int invTyp)
        {
            return db.T_INVSETTINGs.First(i => i.InvID == invTyp);
        }

        /// <summary>The stores that the user may not use ("store no" texts).</summary>
        public static List<string> StoresBarred()
        {
            using (var db = DbClasses.Cls_EntityConnect.dbBranchRt)
                return (db.Get_PermissionID(SharedSV.UserID).StorePr ?? "").Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
        }

        /// <summary>A new document: the next number of the type, today's dates, the type's entry accounts, one empty line.</summary>
        public void New()
        {
            doc.State = FormState.New;
            doc.data_this = new T_INVHED();
            foreach (var field in Header)
                if (Find(field.control) is Control box)
                    Write(box, "");
            var numbers = doc.db.T_INVHEDs.Where(h => h.InvTyp == InvTyp).Select(h => h.InvNo).ToList();
            Find("textBox_ID").Text = (numbers.Select(n => int.TryParse(n, out int no) ? no : 0).DefaultIfEmpty(0).Max() + 1).ToString();
            Find("txtGDate").Text = SharedSV.Gdate;
            Find("txtHDate").Text = SharedSV.Hdate;
            if (doc.db.T_INVSETTINGs.FirstOrDefault(i => i.InvID == InvTyp) is T_INVSETTING setting)
                AutoGaidAcc(setting, "", LangArEn);
            if (grid != null)
            {
                grid.Rows.Count = 1;
                grid.Rows.Count = 2;
            }
            Totals();
        }

        /// <summary>A cell of the lines grid edited: item entry (column 1), the store's stock (6), the line's amounts, a new empty line, the totals.</summary>
        public void AfterEdit(object sender, RowColEventArgs e)
        {
            int row = e.Row;
            if (e.Col == 1)
                EnterItem(row);
            if (e.Col == 6)
                StoreStock(row);
            LineQuantity(row);
            if (row == grid.Rows.Count - 1 && !string.IsNullOrEmpty(Convert.ToString(grid.GetData(row, 1))))
                grid.Rows.Count++;
            Recalculate();
        }

        /// <summary>A line's quantity in the base unit (column 12) and its amount (38).</summary>
        private void LineQuantity(int row)
        {
            grid.SetData(row, 12, Number(grid.GetData(row, 7)) * Number(grid.GetData(row, 11)));
            grid.SetData(row, 38, Number(grid.GetData(row, 7)) * Number(grid.GetData(row, 8)));
        }

        /// <summary>Shows in column 24 the stock of the row's item in the row's store.</summary>
        private void StoreStock(int row)
        {
            grid.SetData(row, 24, StockIn(Convert.ToString(grid.GetData(row, 1)), (int)Number(grid.GetData(row, 6))));
        }

        /// <summary>The stock of an item in a store.</summary>
        private double StockIn(string itemNo, int storeNo)
        {
            return doc.db.T_STKSQTies.Where(s => s.itmNo == itemNo && s.storeNo == storeNo).Sum(s => s.stkQty) ?? 0;
        }

        /// <summary>Fills a line from the item whose number was typed in column 1.</summary>
        private void EnterItem(int row)
        {
            string itemNo = Convert.ToString(grid.GetData(row, 1)).Trim();
            T_Item item = doc.db.T_Items.FirstOrDefault(i => i.Itm_No == itemNo);
            if (item == null)
            {
                if (itemNo != "")
                    MessageBox.Show(LangArEn == 0 ? "الصنف غير موجود: " + itemNo : "The item does not exist: " + itemNo, SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                for (int c = 1; c < grid.Cols.Count; c++)
                    grid.SetData(row, c, null);
                return;
            }
            string store = Convert.ToString(grid.GetData(row, 6));
            if (store == "")
                store = SharedSV.TString.TEmpty(Find("txtStoreOutNo")?.Text);
            int storeNo = int.Parse(store == "0" ? "1" : store);
            grid.SetData(row, 0, row);
            grid.SetData(row, 2, item.Arb_Des);
            grid.SetData(row, 3, item.ItmUnt);
            grid.SetData(row, 4, item.Eng_Des);
            grid.SetData(row, 5, item.ItmUntE);
            grid.SetData(row, 6, storeNo);
            if (Number(grid.GetData(row, 7)) == 0)
                grid.SetData(row, 7, 1.0);
            grid.SetData(row, 8, item.Price1 ?? 0);
            grid.SetData(row, 9, 0.0);
            grid.SetData(row, 10, item.LastCost ?? 0);
            grid.SetData(row, 11, 1.0);
            grid.SetData(row, 13, 0.0);
            grid.SetData(row, 18, item.DefultUnit ?? 1);
            grid.SetData(row, 19, item.Price1 ?? 0);
            grid.SetData(row, 20, item.Price2 ?? 0);
            grid.SetData(row, 21, item.Price3 ?? 0);
            grid.SetData(row, 22, item.Price4 ?? 0);
            grid.SetData(row, 23, item.Price5 ?? 0);
            grid.SetData(row, 24, StockIn(itemNo, storeNo));
            grid.SetData(row, 27, "");
            if (Taxed)
                grid.SetData(row, 31, item.ItmTax ?? 0);
            grid.SetData(row, 32, item.ItmTyp ?? 0);
            grid.SetData(row, 33, false);
            grid.SetData(row, 35, "");
        }

        /// <summary>Whether the screen has a tax total: only there is the lines grid's column 31 the line's tax rate.</summary>
        private readonly bool Taxed;

        /// <summary>The totals of the lines: quantity, discount, tax and the net amount.</summary>
        public void Totals()
        {
            if (grid == null)
            {
                Totalled?.Invoke();
                return;
            }
            double qty = 0, discount = 0, tax = 0, net = 0;
            for (int r = 1; r <= LastDataRow(); r++)
            {
                double amount = Number(grid.GetData(r, 7)) * Number(grid.GetData(r, 8)) - Number(grid.GetData(r, 9));
                double lineTax = Taxed ? amount * Number(grid.GetData(r, 31)) / 100 : 0;
                qty += Number(grid.GetData(r, 7));
                discount += Number(grid.GetData(r, 9));
                tax += lineTax;
                net += amount + lineTax;
            }
            double cost = 0;
            for (int r = 1; r <= LastDataRow(); r++)
                cost += Number(grid.GetData(r, 7)) * Number(grid.GetData(r, 10));
            SetValue("txtInvCost", cost);
            SetValue("txtTotalAmLoc", net);
            SetValue("txtTotalQ", qty);
            SetValue("txtTotDis", discount);
            SetValue("txtTotTax", tax);
            SetValue("txtDueAmountLoc", net);
            Totalled?.Invoke();
        }

        /// <summary>The lines' amounts (quantity x price - discount) and their sum with tax, each line's tax worked out by withTax(amount, its tax rate).</summary>
        public (double amounts, double net) LineAmounts(Func<double, double, double> withTax)
        {
            double amounts = 0, net = 0;
            for (int r = 1; r <= LastDataRow(); r++)
            {
                double amount = Number(grid.GetData(r, 7)) * Number(grid.GetData(r, 8)) - Number(grid.GetData(r, 9));
                amounts += amount;
                net += withTax(amount, Number(grid.GetData(r, 31)));
            }
            return (amounts, net);
        }

        /// <summary>Totals of a sale screen with separate entries: each line's tax worked out by withTax; with a separate tax entry the payments cover the amount before tax.</summary>
        public void SeparateTaxTotals(Func<double, double, double> withTax)
        {
            var (amounts, net) = LineAmounts(withTax);
            SetValue("txtTotTax", Math.Round(net - amounts, 2));
            SetValue("txtDueAmountLoc", Math.Round(net, 2));
            SetValue("txtTotalAmLoc", Math.Round(((CheckBox)Find("checkBox_CostGaidTax")).Checked ? amounts : net, 2));
        }

        /// <summary>With prices that include tax (ChkPriceInTax), the price of a line is brought back to the price before its tax by caltax.</summary>
        public void PriceWithoutTax(int row, Func<double, double, double> caltax)
        {
            if (!((SwitchButton)Find("ChkPriceInTax")).Value || Convert.ToString(grid.GetData(row, 1)) == "")
                return;
            grid.SetData(row, 8, caltax(Number(grid.GetData(row, 8)), Number(grid.GetData(row, 31))));
            Recalculate();
        }

        /// <summary>Shows the saved document whose number is in the number box; a number not saved yet leaves the screen as it is.</summary>
        public bool ShowSaved()
        {
            string invNo = Find("textBox_ID").Text;
            if (doc.db.StockInvHead(InvTyp, invNo).InvHed_ID == 0)
                return false;
            Show(invNo);
            return true;
        }

        /// <summary>
        /// Saves a sale after its checks, then each separate entry that is ticked (tax: the type's
        /// tax accounts; discount: slot 6; bank commission: credit slot 7 against the network's
        /// debit slot 3), then the SMS to the customer's mobile when SMS is set up. The saved
        /// invoice stays shown with its stores' stock after the save, as a shown invoice has it.
        /// </summary>
        public void SaveSale(T_INVSETTING setting, Action<string, string> taxEntry, Action<string, string> discountEntry, Action<string, string> commissionEntry, Func<string, bool> sendSms)
        {
            doc.data_this.PaymentOrderTyp = ((ComboBox)Find("CmbInvSide")).SelectedIndex > 0 ? 1 : 0;
            if (!Save())
                return;
            for (int r = 1; r <= LastDataRow(); r++)
                StoreStock(r);
            bool credit = ((CheckBox)Find("checkBox_Credit")).Checked;
            if (((CheckBox)Find("checkBox_CostGaidTax")).Checked)
                taxEntry(credit ? setting.TaxCreditCredit : setting.TaxCredit, credit ? setting.TaxDebitCredit : setting.TaxDebit);
            if (((CheckBox)Find("checkBox_GaidDis")).Checked)
                discountEntry(Find("txtCredit6").Tag as string, Find("txtDebit6").Tag as string);
            if (((CheckBox)Find("checkBox_GaidBankComm")).Checked)
                commissionEntry(Find("txtCredit7").Tag as string, Find("txtDebit3").Tag as string);
            string customer = Find("txtCustNo").Text;
            if (!string.IsNullOrEmpty(SharedSV.Settings_Sys.smsUserName) && customer != "")
                sendSms(doc.db.StockAccDefWithOutBalance(customer).Mobile ?? "");
        }

        /// <summary>A saved document taken into a new one: its customer and its lines, under the new document's own number.</summary>
        public void TakeInto(T_INVHED head)
        {
            Find("txtCustNo").Text = head.CusVenNo;
            CopyLines(head.T_INVDETs.OrderBy(d => d.InvSer).ToList());
        }

        /// <summary>Copied lines of another document become this document's lines, with the stock of each line's store and an empty line after them.</summary>
        public void CopyLines(List<T_INVDET> lines)
        {
            ShowLines(lines);
            for (int r = 1; r <= lines.Count; r++)
                grid.SetData(r, 24, StockIn(lines[r - 1].ItmNo, lines[r - 1].StoreNo ?? 0));
            grid.Rows.Count++;
            Recalculate();
        }

        /// <summary>The head of a separate tax, discount or commission entry of the document: its number, dates, amount, type and user.</summary>
        public void CostEntryHead(T_GDHEAD head, double amount)
        {
            head.gdNo = Find("textBox_ID").Text;
            head.gdGDate = Find("txtGDate").Text;
            head.gdHDate = Find("txtHDate").Text;
            head.gdTot = amount;
            head.gdTyp = SharedSV.InvTyp;
            head.gdLok = false;
            head.gdUser = SharedSV.UserNumber;
            head.gdUserNam = SharedSV.UserNameA;
            head.DATE_MODIFIED = DateTime.Now;
        }

        /// <summary>What a screen adds to the totals once they are summed (its own tax rules, discounts).</summary>
        public Action Totalled;

        /// <summary>
        /// The totals after a line or the payment mode changed, and on a screen with payments the
        /// split: what the network box does not pay goes to the cash box of a cash document or the
        /// credit box of a credit one; a screen with no credit box is paid in full; a screen with
        /// no payable total (txtTotalAmLoc: the point of sale) keeps the payments typed.
        /// </summary>
        public void Recalculate()
        {
            Totals();
            Split();
        }

        /// <summary>The payment split of the net amount (see Recalculate); the payments stay as they are while a saved document is shown, and before a save unless the totals worked out again change the net.</summary>
        public void Split()
        {
            if (keepPayments)
                return;
            if (!(Find("doubleInput_CreditLoc") is DoubleInput credit))
            {
                SetValue("txtPaymentLoc", ((DoubleInput)Find("txtDueAmountLoc")).Value);
                return;
            }
            if (!(Find("txtTotalAmLoc") is DoubleInput total))
                return;
            var cash = (CheckBox)Find("checkBox_Chash");
            double rest = Math.Round(total.Value - ((DoubleInput)Find("doubleInput_NetWorkLoc")).Value, 2);
            SetValue("txtPaymentLoc", cash.Checked ? rest : 0);
            credit.Value = cash.Checked ? 0 : rest;
        }

        /// <summary>Moves the stock of the lines' stores by their quantities, each line counted with its sign (-1 takes a saved line back), on each stock row as the database holds it now.</summary>
        private void BookStock(IEnumerable<(T_INVDET line, int sign)> moves)
        {
            if (!StockSign.TryGetValue(InvTyp, out int direction))
                return;
            foreach (var move in moves.GroupBy(m => new { m.line.ItmNo, m.line.StoreNo }))
            {
                T_STKSQTY stock = doc.db.T_STKSQTies.FirstOrDefault(s => s.itmNo == move.Key.ItmNo && s.storeNo == move.Key.StoreNo);
                if (stock != null)
                    doc.db.Refresh(System.Data.Linq.RefreshMode.OverwriteCurrentValues, stock);
                else
                    doc.db.T_STKSQTies.InsertOnSubmit(stock = new T_STKSQTY { itmNo = move.Key.ItmNo, storeNo = move.Key.StoreNo, stkQty = 0 });
                stock.stkQty += direction * move.Sum(m => m.sign * (m.line.RealQty ?? 0));
            }
        }

        /// <summary>The lines of the FlxInv grid as the document's detail rows.</summary>
        private List<T_INVDET> GridLines()
        {
            var lines = new List<T_INVDET>();
            for (int r = 1; r <= LastDataRow(); r++)
            {
                lines.Add(new T_INVDET
                {
                    ItmNo = Convert.ToString(grid.GetData(r, 1)).Trim(),
                    ItmDes = Convert.ToString(grid.GetData(r, 2)),
                    ItmUnt = Convert.ToString(grid.GetData(r, 3)),
                    ItmDesE = Convert.ToString(grid.GetData(r, 4)),
                    ItmUntE = Convert.ToString(grid.GetData(r, 5)),
                    StoreNo = (int)Number(grid.GetData(r, 6)),
                    Qty = Number(grid.GetData(r, 7)),
                    Price = Number(grid.GetData(r, 8)),
                    ItmDis = Number(grid.GetData(r, 9)),
                    Cost = Number(grid.GetData(r, 10)),
                    ItmUntPak = Number(grid.GetData(r, 11)),
                    RealQty = Number(grid.GetData(r, 12)),
                    itmInvDsc = Number(grid.GetData(r, 13)),
                    DatExper = Convert.ToString(grid.GetData(r, 27)),
                    ItmTax = Taxed ? Number(grid.GetData(r, 31)) : 0,
                    ItmTyp = (int)Number(grid.GetData(r, 32)),
                    ItmWight = Equals(grid.GetData(r, 33), true) ? 1 : 0,
                    RunCod = Convert.ToString(grid.GetData(r, 35)),
                    LineDetails = Convert.ToString(grid.GetData(r, 36)),
                    Amount = Number(grid.GetData(r, 38)),
                });
            }
            return lines;
        }

        /// <summary>Runs the screen's checks, then saves the header and the lines and books their stock; each line's base quantity and amount are worked out for the checks and again for the lines that they leave (a lot split), and the payments are split again when the totals change the net.</summary>
        public bool Save()
        {
            SharedSV.InvTyp = InvTyp;
            grid?.EndEdit();
            void LineQuantities()
            {
                for (int r = 1; r <= LastDataRow(); r++)
                    LineQuantity(r);
            }
            LineQuantities();
            (double?, double?) Nets() => ((Find("txtDueAmountLoc") as DoubleInput)?.Value, (Find("txtTotalAmLoc") as DoubleInput)?.Value);
            var nets = Nets();
            keepPayments = true;
            Totals();
            keepPayments = false;
            if (Nets() != nets)
                Split();
            if (!checks())
                return false;
            LineQuantities();
            T_INVHED head = doc.data_this;
            var saved = head.T_INVDETs.ToList();
            if (doc.State == FormState.New)
                doc.db.T_INVHEDs.InsertOnSubmit(head);
            head.T_INVDETs.Clear();
            doc.db.T_INVDETs.DeleteAllOnSubmit(saved);
            foreach (var field in Header)
                if (Find(field.control) is Control box)
                    field.set(head, Read(box));
            head.InvTyp = InvTyp;
            head.IfDel = 0;
            var lines = Lines();
            for (int i = 0; i < lines.Count; i++)
                (lines[i].T_INVHED, lines[i].InvSer, lines[i].InvNo) = (head, i + 1, head.InvNo);
            head.InvNet = ((DoubleInput)(Find("txtDueAmountLoc") ?? Find("TxtInvTotLocCur"))).Value;
            head.InvQty = (Find("txtTotalQ") as DoubleInput)?.Value ?? lines.Sum(l => l.Qty);
            head.InvTax = (Find("txtTotTax") as DoubleInput)?.Value;
            head.InvDisVal = (Find("txtTotDis") as DoubleInput)?.Value;
            doc.db.T_INVDETs.InsertAllOnSubmit(lines);
            BookStock(saved.Select(l => (l, -1)).Concat(lines.Select(l => (l, 1))));
            doc.db.SubmitChanges();
            doc.State = FormState.Edit;
            MessageBox.Show(LangArEn == 0 ? "تم الحفظ" : "Saved", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return true;
        }

        /// <summary>Deletes the document shown: marks it deleted and takes its stock back, then starts a new one.</summary>
        public void Delete()
        {
            T_INVHED head = doc.data_this;
            if (head.InvHed_ID == 0)
                return;
            head.IfDel = 1;
            BookStock(head.T_INVDETs.Select(l => (l, -1)));
            doc.db.SubmitChanges();
            New();
        }

        /// <summary>Lists the saved documents of the screen's type in a list grid; the numbers come back in the same order.</summary>
        public List<string> FillList(DevComponents.DotNetBar.SuperGrid.SuperGridControl list)
        {
            var heads = doc.db.T_INVHEDs.Where(h => h.InvTyp == InvTyp && h.IfDel == 0).OrderBy(h => h.InvHed_ID).ToList();
            list.PrimaryGrid.DataMember = "T_INVHED";
            list.PrimaryGrid.DataSource = heads.Select(h => new { h.InvNo, h.GDat, h.CusVenNm, h.InvNet }).ToList();
            return heads.Select(h => h.InvNo).ToList();
        }

        /// <summary>Puts an account into an entry slot box: its number in Tag, its name in Text ("" empties the slot).</summary>
        public void SetAccount(string box, string account, int langArEn)
        {
            if (Find(box) == null)
                return;
            T_AccDef found = doc.db.SelectAccRootByCode(account);
            Find(box).Tag = account;
            Find(box).Text = account == "" ? "" : langArEn == 0 ? found.Arb_Des : found.Eng_Des;
        }

        /// <summary>Lets the user choose an account from the accounts list for an entry slot box; closing the list leaves the box as it is.</summary>
        public void PickAccount(string box, int langArEn)
        {
            SharedSV.SFrmTyp = "AccDefID_Setting";
            var search = new SFrm_Search { Tag = langArEn };
            search.columns_Names_visible.Add("AccDef_No", new SFrm_Search.SColumnDictinary("الرقم", "No", true));
            search.columns_Names_visible.Add("Arb_Des", new SFrm_Search.SColumnDictinary("الاسم عربي", "Arabic Name", true));
            search.columns_Names_visible.Add("Eng_Des", new SFrm_Search.SColumnDictinary("الاسم الانجليزي", "English Name", true));
            if (search.ShowDialog() == DialogResult.OK)
                SetAccount(box, search.SerachNo, langArEn);
        }

        /// <summary>The separate tax entry's accounts (slot 5) from the settings of the payment mode when it is on, none when off.</summary>
        public void TaxEntryAccounts(T_INVSETTING setting, bool on, int langArEn)
        {
            bool cash = !((CheckBox)Find("checkBox_Credit")).Checked;
            SetAccount("txtDebit5", !on ? "" : cash ? setting.TaxDebit : setting.TaxDebitCredit, langArEn);
            SetAccount("txtCredit5", !on ? "" : cash ? setting.TaxCredit : setting.TaxCreditCredit, langArEn);
        }

        /// <summary>Puts the accounts configured for the type into the entry slots 1 to 3 (AccDebit/AccCredit, then 1 and 2); "***" stands for the customer.</summary>
        public void AutoGaidAcc(T_INVSETTING setting, string customer, int langArEn)
        {
            var slots = new[] { ("txtDebit1", setting.AccDebit), ("txtCredit1", setting.AccCredit), ("txtDebit2", setting.AccDebit1), ("txtCredit2", setting.AccCredit1), ("txtDebit3", setting.AccDebit2), ("txtCredit3", setting.AccCredit2) };
            foreach (var (box, account) in slots)
                SetAccount(box, account.Trim() == "***" ? customer : account, langArEn);
        }

        /// <summary>Prints the lines of the saved document invId whose items are in the categories listed ("3, 7") on the network printer when it is installed, and shows them.</summary>
        public static void PrintCategories(User_DataDataContext db, string invId, string categories, string printer)
        {
            var cats = categories.Split(',').Select(c => c.Trim()).ToList();
            int id = int.Parse(invId);
            var lines = db.T_INVDETs.Where(d => d.InvId == id).ToList().Where(d => cats.Contains(Convert.ToString(d.T_Item?.ItmCat))).ToList();
            var page = new List<string> { printer + " - " + db.T_INVHEDs.First(h => h.InvHed_ID == id).InvNo, "" };
            page.AddRange(lines.Select(d => d.ItmNo + "  " + d.ItmDes + "  " + d.Qty));
            var settings = new System.Drawing.Printing.PrinterSettings();
            if (System.Drawing.Printing.PrinterSettings.InstalledPrinters.Cast<string>().Contains(printer))
                settings.PrinterName = printer;
            PrintPage(printer, page, settings);
        }

        /// <summary>Prints a page of text on printer when it is a valid one, and shows the page in a report window.</summary>
        public static void PrintPage(string title, List<string> lines, System.Drawing.Printing.PrinterSettings printer)
        {
            void Draw(System.Drawing.Graphics graphics)
            {
                var font = new System.Drawing.Font("DejaVu Sans", 10);
                for (int i = 0; i < lines.Count; i++)
                    graphics.DrawString(lines[i], font, System.Drawing.Brushes.Black, 40, 40 + i * 20);
            }
            if (printer.IsValid)
            {
                var document = new System.Drawing.Printing.PrintDocument { PrinterSettings = printer, DocumentName = title };
                document.PrintPage += (s, p) => Draw(p.Graphics);
                document.Print();
            }
            var page = new System.Drawing.Bitmap(827, 1169);
            using (var graphics = System.Drawing.Graphics.FromImage(page))
            {
                graphics.Clear(System.Drawing.Color.White);
                Draw(graphics);
            }
            var report = new FrmReport { Text = title, AutoScroll = true };
            report.Controls.Add(new PictureBox { Image = page, Size = page.Size });
            report.Show();
        }

        /// <summary>Shows the saved document of the screen's type numbered invNo, or a new one under that number.</summary>
        public void Show(string invNo)
        {
            T_INVHED head = doc.db.StockInvHead(InvTyp, invNo);
            if (head.InvHed_ID == 0)
            {
                New();
                Find("textBox_ID").Text = invNo;
                return;
            }
            doc.data_this = head;
            doc.State = FormState.Edit;
            SetData(head);
        }

        private bool keepPayments;

        /// <summary>Shows a saved document's header and lines; its payments stay as saved while the payment mode and totals are shown.</summary>
        public void SetData(T_INVHED head)
        {
            keepPayments = true;
            foreach (var field in Header)
                if (Find(field.control) is Control box)
                    Write(box, field.get(head));
            setLines(head.T_INVDETs.OrderBy(d => d.InvSer).ToList());
            grid.Rows.Count = LastDataRow() + 2;
            Totals();
            keepPayments = false;
        }

        /// <summary>Shows a document's lines in the grid, with the stock of each line's store before the document moved it.</summary>
        public void ShowLines(List<T_INVDET> lines)
        {
            grid.Rows.Count = lines.Count + 1;
            for (int r = 1; r <= lines.Count; r++)
            {
                T_INVDET line = lines[r - 1];
                object[] values = { line.InvSer, line.ItmNo, line.ItmDes, line.ItmUnt, line.ItmDesE, line.ItmUntE, line.StoreNo, Math.Abs(line.Qty ?? 0), line.Price, line.ItmDis, line.Cost, line.ItmUntPak, Math.Abs(line.RealQty ?? 0), line.itmInvDsc };
                for (int c = 0; c < values.Length; c++)
                    grid.SetData(r, c, values[c]);
                StockSign.TryGetValue(InvTyp, out int direction);
                grid.SetData(r, 24, StockIn(line.ItmNo, line.StoreNo ?? 0) - direction * (line.RealQty ?? 0));
                grid.SetData(r, 25, line.InvDet_ID);
                grid.SetData(r, 27, line.DatExper);
                if (Taxed)
                    grid.SetData(r, 31, line.ItmTax);
                grid.SetData(r, 32, line.ItmTyp);
                grid.SetData(r, 33, line.ItmWight != 0);
                grid.SetData(r, 35, line.RunCod);
                grid.SetData(r, 36, line.LineDetails);
                grid.SetData(r, 38, line.Amount);
            }
        }

        /// <summary>
        /// The held orders of a sale screen. Hold (buttonItem_SaveOrder) puts the shown invoice into the
        /// first free slot (a slot header without a number): its header into the slot's header, its lines
        /// into the slot's grid GraidORDERn, the entry accounts' Text/Tag pairs into ORDER_ACC["ORDER_n"];
        /// then a new invoice. A click on a held slot's grid brings it back into the screen under the new
        /// invoice's number, with its stores' stock as it is now, and the slot's discard empties the slot.
        /// </summary>
        public void HeldOrders(Func<T_INVHED[]> slots, Dictionary<string, OrderAccounts> accounts, params EventHandler[] discards)
        {
            C1FlexGrid Held(int n) => (C1FlexGrid)Find("GraidORDER" + (n + 1));
            Find("buttonItem_SaveOrder").Click += (s, e) =>
            {
                int free = Array.FindIndex(slots(), h => string.IsNullOrEmpty(h.InvNo));
                if (free < 0 || LastDataRow() == 0)
                    return;
                foreach (var field in Header)
                    if (Find(field.control) is Control box)
                        field.set(slots()[free], Read(box));
                foreach (var (box, text, tag) in OrderAccounts.Pairs())
                {
                    text.SetValue(accounts["ORDER_" + (free + 1)], Find(box)?.Text ?? "");
                    tag.SetValue(accounts["ORDER_" + (free + 1)], Convert.ToString(Find(box)?.Tag));
                }
                CopyRows(grid, Held(free), LastDataRow());
                for (int c = 0; c < grid.Cols.Count; c++)
                    Held(free).Cols[c].Visible = c == 2 || c == 7;
                (NewDocument ?? New)();
            };
            for (int i = 0; i < discards.Length; i++)
            {
                int n = i;
                Held(n).Click += (s, e) =>
                {
                    T_INVHED head = slots()[n];
                    if (string.IsNullOrEmpty(head.InvNo))
                        return;
                    New();
                    foreach (var field in Header)
                        if (field.control != "textBox_ID" && Find(field.control) is Control box)
                            Write(box, field.get(head));
                    foreach (var (box, text, tag) in OrderAccounts.Pairs())
                        if (Find(box) is Control account)
                            (account.Text, account.Tag) = ((string)text.GetValue(accounts["ORDER_" + (n + 1)]), tag.GetValue(accounts["ORDER_" + (n + 1)]));
                    int rows = Held(n).Rows.Count - 1;
                    CopyRows(Held(n), grid, rows);
                    for (int r = 1; r <= rows; r++)
                        AfterEdit(grid, new RowColEventArgs(r, 6));
                    discards[n](s, e);
                };
            }
        }

        /// <summary>Copies the first rows data rows of one grid into another, which gets their columns.</summary>
        private static void CopyRows(C1FlexGrid from, C1FlexGrid to, int rows)
        {
            to.Cols.Count = from.Cols.Count;
            to.Rows.Count = rows + 1;
            for (int r = 1; r <= rows; r++)
                for (int c = 0; c < from.Cols.Count; c++)
                    to.SetData(r, c, from.GetData(r, c));
        }
    }
}
