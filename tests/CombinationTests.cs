/*
 * Exercises the combination sales invoice form end to end. Each test seeds items, accounts,
 * invoice settings or permissions directly through the branch data context, then drives the form
 * through the shared helpers. It then checks the form's fields, its refusal messages, stored stock
 * and the posted journal lines. All tests sit in the "program" collection, so xUnit runs them one
 * after another against the same database and static state. That is why permission changes are put
 * back in finally blocks, and why each test uses its own item number and store, so that stock from
 * other tests does not leak into the counts.
 */
using DevComponents.Editors;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.SharedV;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>The combination sales invoice, opened from the main window.</summary>
    [Collection("program")]
    public class CombinationTests
    {
        /// <summary>
        /// Seeds item CB1 in store 41 and a level-4 customer account 1341 with a mobile number. The
        /// first save has credit ticked and no customer, and it must be refused. The second save
        /// switches to cash with a split payment: 40.2 by network plus 60.1 in cash equals the
        /// 100.3 line total. After that one-unit sale the stock check expects 9.
        /// </summary>
        [Fact]
        public void Combination_RefusesACreditSaleWithoutACustomer_SavesACashSalePaidPartlyByNetwork_AndSendsItsSms()
        {
            Ui.Item("CB1", 41, 10, 100.3);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1341", Arb_Des = "عميل مركب", Mobile = "0557654321", Lev = 4, Sts = 0 });
                db.SubmitChanges();
            }
            // The value returned by the gateway wrapper is compared at the end: the customer's
            // mobile 0557654321 appears there as 966557654321, so its leading zero gives way to
            // that prefix, followed by the message body.
            string sent = Ui.WithSmsGateway(() =>
            {
                Ui.OnScreen<Frm_Combination>(screen =>
                {
                    Ui.Line(screen, 1, "CB1", 41, "1");
                    Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                    // Credit with an empty txtCustNo must fail before anything is stored, so the
                    // later stock check still starts from the seeded quantity.
                    Assert.Equal("لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل", Ui.Save(screen));
                    Ui.Box<CheckBox>(screen, "checkBox_Chash").Checked = true;
                    Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc").Value = 40.2;
                    Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value = 60.1;
                    // The customer number is filled in for the cash sale too, and it is that
                    // account's mobile that the final assertion expects in the sent text.
                    Ui.Box<TextBox>(screen, "txtCustNo").Text = "1341";
                    Assert.Contains("تم الحفظ", Ui.Save(screen));
                    Assert.Equal(9, Ui.StockOf("CB1", 41));
                });
            });
            Assert.Equal("966557654321 Shop 0634064306310627", sent);
        }

        /// <summary>
        /// Price 100 with 15% item tax, three posting accounts, and invoice setting 1 pointing tax
        /// credit at 2301 and debit at 1301. A discount of 10 typed into grid column 9 brings the
        /// total to 90. The tax entry therefore carries 15% of 90 = 13.5 on each side, the discount
        /// entry moves 10 between 1106 and 4106, and the commission entry moves 2 between 4207 and
        /// 1106.
        /// </summary>
        [Fact]
        public void Combination_PostsItsTaxDiscountAndBankCommissionEntries()
        {
            Ui.Item("CB2", 42, 10, 100);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "CB2").ItmTax = 15;
                db.T_AccDefs.InsertAllOnSubmit(new[]
                {
                    new T_AccDef { AccDef_No = "1106", Arb_Des = "بنك الشبكة", Lev = 4, Sts = 0 },
                    new T_AccDef { AccDef_No = "4106", Arb_Des = "خصم المبيعات", Lev = 4, Sts = 0 },
                    new T_AccDef { AccDef_No = "4207", Arb_Des = "عمولة البطاقات", Lev = 4, Sts = 0 },
                });
                // Only invoice setting 1 is changed; the tax accounts posted below must be exactly
                // these two.
                T_INVSETTING setting = db.T_INVSETTINGs.Single(i => i.InvID == 1);
                (setting.TaxCredit, setting.TaxDebit) = ("2301", "1301");
                db.SubmitChanges();
            }
            Ui.WithNetworkAccount("1106", main =>
            {
                var screen = Ui.Screen<Frm_Combination>(main);
                Ui.Line(screen, 1, "CB2", 42, "1");
                Ui.Type(Ui.Grid(screen), 1, 9, "10");
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 5;
                Ui.Box<CheckBox>(screen, "checkBox_CostGaidTax").Checked = true;
                Assert.Equal(90, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                T_INVHED head = Ui.SaveWithEntries(screen, 90, 2, "4207", "4106", "1106");
                // Each pair is account and signed amount; the first account of each entry carries
                // the negative amount and the second the matching positive one, so every entry
                // nets to zero.
                Assert.Equal(new[] { ("2301", (double?)-13.5), ("1301", (double?)13.5) }, Ui.EntryLines(head.TaxGaidID));
                Assert.Equal(new[] { ("1106", (double?)-10), ("4106", (double?)10) }, Ui.EntryLines(head.DisGaidID1));
                Assert.Equal(new[] { ("4207", (double?)-2), ("1106", (double?)2) }, Ui.EntryLines(head.CommGaidID));
            });
        }

        /// <summary>
        /// Item CB3 gets Price2 80, while permissions RepInv2 and RepInv4 of user 1 are set to "2"
        /// and "3". Typing 50 in price column 8 passes with no message. Typing 90 shows the ceiling
        /// message naming 80, and the cell falls back to 80.
        /// </summary>
        [Fact]
        public void Combination_KeepsPricesUnderTheCeiling()
        {
            Ui.Item("CB3", 43, 10, 0);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "CB3").Price2 = 80;
                T_Permissions permission = db.Get_PermissionID(1);
                (permission.RepInv2, permission.RepInv4) = ("2", "3");
                db.SubmitChanges();
            }
            try
            {
                Ui.OnScreen<Frm_Combination>(screen =>
                {
                    Ui.Line(screen, 1, "CB3", 43, "1");
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "50"));
                    // Ui.Seen empty means the price under the ceiling raised no message at all.
                    Assert.Empty(Ui.Seen);
                    Assert.Equal(50.0, Ui.Grid(screen).GetData(1, 8));
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "90"));
                    Assert.Equal(" يجب عدم تجاوز السعر 80 .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                    Assert.Equal(80.0, Ui.Grid(screen).GetData(1, 8));
                });
            }
            finally
            {
                // The permissions go back to "0" even when an assertion fails, because later tests
                // in the collection read the same permission row.
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_Permissions permission = db.Get_PermissionID(1);
                    (permission.RepInv2, permission.RepInv4) = ("0", "0");
                    db.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// With ChkPriceInTax on and item tax at 15%, the typed 69 is taken as tax-inclusive: 69 /
        /// 1.15 = 60 is stored in the price column, and the due amount stays 69. Turning on tax by
        /// net value at 15% and typing 69 again must still give 69, not 69 with a second 15% added.
        /// </summary>
        [Fact]
        public void Combination_TakesPricesWithTax()
        {
            Ui.Item("CB5", 45, 10, 0);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "CB5").ItmTax = 15;
                db.SubmitChanges();
            }
            Ui.OnScreen<Frm_Combination>(screen =>
            {
                Ui.Line(screen, 1, "CB5", 45, "1");
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 3;
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "ChkPriceInTax").Value = true;
                Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "69"));
                // Compared to two decimals, since the division by 1.15 need not give exactly 60 as
                // a double.
                Assert.Equal(60.0, (double)Ui.Grid(screen).GetData(1, 8), 2);
                Assert.Equal(69, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_TaxByNet").Value = true;
                Ui.Box<TextBox>(screen, "textBoxItem_TaxByNetValue").Text = "15%";
                Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "69"));
                Assert.Equal(69, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
            });
        }

        /// <summary>
        /// Item CB7 starts with 10 in stock, and a sale of 10 saves and empties the store. Raising
        /// the same line to 15 and saving again is refused. The invoice's own 10 units are counted
        /// back once, so 0 + 10 = 10 are available against 15, and the refused save leaves the
        /// stock at 0.
        /// </summary>
        [Fact]
        public void Combination_ASavedInvoiceSavedAgain_CountsItsOwnQuantityOnce()
        {
            Ui.Item("CB7", 47, 10, 10);
            Ui.OnScreen<Frm_Combination>(screen =>
            {
                Ui.Line(screen, 1, "CB7", 47, "10");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Ui.Type(Ui.Grid(screen), 1, 7, "15");
                Assert.StartsWith("لا يمكن البيع بأكثر من الكمية", Ui.Save(screen));
                Assert.Equal(0, Ui.StockOf("CB7", 47));
            });
        }

        /// <summary>
        /// Reflection puts a header with InvNo "9" into the private field data_this_ORDER4, so the
        /// form holds an order when it is closed. Answering No keeps the form alive. After the 4 x
        /// button on tab 4, the close goes through with no message and the form is disposed.
        /// </summary>
        [Fact]
        public void Combination_GuardsClosingOverAHeldOrder_AndDiscardsIt()
        {
            Ui.OnScreen<Frm_Combination>(screen =>
            {
                // The field is private, so only reflection with NonPublic and Instance flags can
                // reach it; a renamed field makes GetField return null and SetValue throw.
                var held = typeof(Frm_Combination).GetField("data_this_ORDER4", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                held.SetValue(screen, new T_INVHED { InvNo = "9" });
                Ui.Run(() => screen.Close(), Ui.Click("No"));
                Assert.False(screen.IsDisposed);
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 4;
                Ui.Click("4 x")(screen);
                Ui.Run(() => screen.Close());
                Assert.Empty(Ui.Seen);
                Assert.True(screen.IsDisposed);
            });
        }

        /// <summary>
        /// Issue I44 (type 6) holds 3 units at 20, and return R44 (type 8) holds 2 at 20 for
        /// customer 1344. Copying from the issue puts CB4 in row 1 with a due amount of 3 × 20 =
        /// 60, while SharedSV.InvTyp stays 1. After New, the return chosen through the dialog's
        /// last radio button sets InvTypRt to 8 and brings in customer 1344 with a due amount of 2
        /// × 20 = 40.
        /// </summary>
        [Fact]
        public void Combination_CopiesAnIssuesLines_AndTakesAReturnToSuppliers()
        {
            Ui.Item("CB4", 44, 10, 20);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                var issue = new T_INVHED { InvNo = "I44", InvTyp = 6, IfDel = 0, GDat = SharedSV.Gdate };
                issue.T_INVDETs.Add(new T_INVDET { InvSer = 1, ItmNo = "CB4", ItmDes = "صنف CB4", ItmDesE = "Item CB4", ItmUnt = "حبة", ItmUntE = "Piece", StoreNo = 44, Qty = 3, Price = 20, ItmUntPak = 1, RealQty = 3, ItmTax = 0, RunCod = "", DatExper = "" });
                db.T_INVHEDs.InsertOnSubmit(issue);
                var returned = new T_INVHED { InvNo = "R44", InvTyp = 8, IfDel = 0, GDat = SharedSV.Gdate, CusVenNo = "1344" };
                returned.T_INVDETs.Add(new T_INVDET { InvSer = 1, ItmNo = "CB4", ItmDes = "صنف CB4", StoreNo = 44, Qty = 2, Price = 20, ItmUntPak = 1, RealQty = 2, ItmTax = 0 });
                db.T_INVHEDs.InsertOnSubmit(returned);
                db.SubmitChanges();
            }
            Ui.OnScreen<Frm_Combination>(screen =>
            {
                Ui.Run(() => Ui.Click("من صرف")(screen), Ui.Pick("InvNo", "I44"));
                Assert.Equal("CB4", Ui.Grid(screen).GetData(1, 1));
                Assert.Equal(60, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                // Copying lines from an issue must not change the screen's own invoice type.
                Assert.Equal(1, SharedSV.InvTyp);

                Ui.Click("جديد")(screen);
                Ui.Run(() => Ui.Click("مرتجع")(screen), form => { Ui.All<RadioButton>(form).Last().Checked = true; Ui.Click("OK")(form); }, Ui.Pick("InvNo", "R44"));
                Assert.Equal(8, SharedSV.InvTypRt);
                Assert.Equal("1344", Ui.Box<TextBox>(screen, "txtCustNo").Text);
                Assert.Equal(40, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
            });
        }

        /// <summary>
        /// The item number 4301 is all digits, and RepInv2 is "2" while the test runs. Entering the
        /// item must leave 4301 in column 1. The sale of 2 from 10 leaves 8, and no stock row
        /// exists under "300", the item's price, so the price never took the item number's place.
        /// </summary>
        [Fact]
        public void Combination_APriceRuleOnItemEntry_KeepsANumericItemNumber()
        {
            Ui.Item("4301", 43, 10, 300);
            SalePointTests.WithPermissions(p => p.RepInv2 = "2", () =>
            {
                Ui.OnScreen<Frm_Combination>(screen =>
                {
                    Ui.Line(screen, 1, "4301", 43, "2");
                    Assert.Equal("4301", Ui.Grid(screen).GetData(1, 1));
                    Assert.Contains("تم الحفظ", Ui.Save(screen));
                    Assert.Equal(8, Ui.StockOf("4301", 43));
                    Assert.Null(Ui.StockOf("300", 43));
                });
            });
        }
    }
}
