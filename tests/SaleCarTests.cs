/*
 * Exercises the car sales invoice screen INFrm_SaleCar end to end through the Ui helper. Each test
 * seeds items, accounts or documents in the branch database, opens the screen from the main
 * window, drives its grid, boxes and buttons, and then checks totals, messages, stock and saved
 * rows. The class sits in the xUnit collection "program", so its tests never run in parallel with
 * the other classes in that collection. This matters because they change shared state such as
 * SharedSV settings and permission row 1. The private OnScreen and Car helpers fill in the car
 * make and type that saving requires.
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
    /// <summary>The car sales invoice, opened from the main window.</summary>
    [Collection("program")]
    public class SaleCarTests
    {
        /// <summary>
        /// SC1 carries a 15% tax. A line of 2 units at 100 gives 200, and 15% tax adds 30, so the
        /// due amount, total tax and payment all read 230. With prices taken as including tax,
        /// typing 115 stores 100 (115 / 1.15), and the due stays 230. The first save is refused
        /// until the make and type are filled in. After the save, the header holds the car type and
        /// 8 units are left in stock.
        /// </summary>
        [Fact]
        public void SaleCar_NeedsTheCarsMakeAndType_AddsEachLinesTax_TakesPricesWithTax_AndSavesTheSale()
        {
            Ui.Item("SC1", 31, 10, 100);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // The rate is written before the screen opens, so the line typed later carries
                // 15%.
                db.T_Items.Single(i => i.Itm_No == "SC1").ItmTax = 15;
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SaleCar>(screen =>
            {
                Ui.Line(screen, 1, "SC1", 31, "2");
                Assert.Equal(230, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                Assert.Equal(30, Ui.Box<DoubleInput>(screen, "txtTotTax").Value);
                Assert.Equal(230, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 3;
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "ChkPriceInTax").Value = true;
                // Column 8 is the price column. At 15% tax, an entered 115 leaves 100 before tax,
                // which the next assertion reads back.
                Ui.Type(Ui.Grid(screen), 1, 8, "115");
                Assert.Equal(100.0, Ui.Grid(screen).GetData(1, 8));
                Assert.Equal(230, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                // Ui.Save returns the message shown instead of saving. The make and type set below
                // let the second save through.
                Assert.Equal("الرجاء ادخال بعض ماركات السيارات", Ui.Save(screen));
                Ui.Box<ComboBox>(screen, "CmbCarComp").Text = "نيسان";
                Ui.Box<ComboBox>(screen, "CmbCarType").Text = "باترول";
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                // Selling 2 leaves 8 of SC1 in store 31.
                Assert.Equal(8, Ui.StockOf("SC1", 31));
                // The saved header is looked up by invoice type 1 and the number still shown in
                // textBox_ID.
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal("باترول", db.StockInvHead(1, Ui.Box<TextBox>(screen, "textBox_ID").Text).CarType);
            });
        }
    
        /// <summary>
        /// Purchase P32 (type 2), with 4 units at 100 and 15% tax, is copied into the sale: 400 +
        /// 60 gives 460, and the shared invoice type stays 1. Saving with the tax-entry box checked
        /// posts -60 to 2301 and +60 to 1301, the accounts written into invoice setting 1. Hovering
        /// over a debit box tagged 1301 then shows that account's balance of 60. After New, return
        /// mode takes document Q32 (type 7). It loads customer 1332 and 1 × 100 + 15 = 115, and the
        /// form stays New.
        /// </summary>
        [Fact]
        public void SaleCar_PostsItsTaxEntry_ShowsAnAccountsBalanceOnHover_CopiesAPurchasesLines_AndTakesAReturnedDocument()
        {
            Ui.Item("SC2", 32, 10, 100);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "SC2").ItmTax = 15;
                T_INVSETTING setting = db.T_INVSETTINGs.Single(i => i.InvID == 1);
                // The expected tax entry lines at the save check are built from these two
                // accounts.
                setting.TaxCredit = "2301";
                setting.TaxDebit = "1301";
                var purchase = new T_INVHED { InvNo = "P32", InvTyp = 2, IfDel = 0, GDat = SharedSV.Gdate };
                purchase.T_INVDETs.Add(new T_INVDET { InvSer = 1, ItmNo = "SC2", ItmDes = "صنف SC2", ItmDesE = "Item SC2", ItmUnt = "حبة", ItmUntE = "Piece", StoreNo = 32, Qty = 4, Price = 100, ItmUntPak = 1, RealQty = 4, ItmTax = 15, RunCod = "", DatExper = "" });
                db.T_INVHEDs.InsertOnSubmit(purchase);
                var quoted = new T_INVHED { InvNo = "Q32", InvTyp = 7, IfDel = 0, GDat = SharedSV.Gdate, CusVenNo = "1332" };
                quoted.T_INVDETs.Add(new T_INVDET { InvSer = 1, ItmNo = "SC2", ItmDes = "صنف SC2", StoreNo = 32, Qty = 1, Price = 100, ItmUntPak = 1, RealQty = 1, ItmTax = 15 });
                db.T_INVHEDs.InsertOnSubmit(quoted);
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SaleCar>(screen =>
            {
                // The list that opens after the click is answered by picking P32 in its InvNo
                // column.
                Ui.Run(() => Ui.Click("من مشتريات")(screen), Ui.Pick("InvNo", "P32"));
                Assert.Equal("SC2", Ui.Grid(screen).GetData(1, 1));
                Assert.Equal(460, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                // Copying from a purchase must leave the shared invoice type on sale (1).
                Assert.Equal(1, SharedSV.InvTyp);
                Ui.Box<ComboBox>(screen, "CmbCarComp").Text = "تويوتا";
                Ui.Box<ComboBox>(screen, "CmbCarType").Text = "كورولا";
                Ui.Box<CheckBox>(screen, "checkBox_CostGaidTax").Checked = true;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                // TaxGaidID on the saved header names the journal entry. Its lines are expected as
                // account and signed amount pairs in this order.
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(new[] { ("2301", (double?)-60), ("1301", (double?)60) }, Ui.EntryLines(db.StockInvHead(1, Ui.Box<TextBox>(screen, "textBox_ID").Text).TaxGaidID));
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 3;
                var debit = Ui.Box<TextBox>(screen, "txtDebit1");
                // The hover reads the account number from the box's Tag, so the test puts 1301
                // there.
                debit.Tag = "1301";
                Ui.Raise(debit, "OnMouseHover", System.EventArgs.Empty);
                Assert.Equal("60", Ui.Box<TextBox>(screen, "textBox_AccBalanceBottom").Text);
                Assert.True(Ui.Box<Panel>(screen, "panelBalanceBottom").Visible);

                // New clears the saved invoice before return mode starts on an empty screen.
                Ui.Click("جديد")(screen);
                // An OK is answered between the click and the pick of Q32 in the document list.
                Ui.Run(() => Ui.Click("مرتجع")(screen), Ui.Click("OK"), Ui.Pick("InvNo", "Q32"));
                Assert.Equal(7, SharedSV.InvTypRt);
                Assert.Equal("1332", Ui.Box<TextBox>(screen, "txtCustNo").Text);
                Assert.Equal(115, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                // Taking a returned document fills the screen without saving it, so the state
                // stays New.
                Assert.Equal(FormState.New, screen.State);
            });
        }
    
        /// <summary>
        /// The test seeds three level-4 accounts: a bank (1105), an allowed discount (4105) and a
        /// network commission (4205). A line of 1 unit at 100 with a discount of 10 in column 9
        /// leaves 90. Ui.SaveWithEntries is given 90, 2 and the accounts in the order commission,
        /// discount, bank. The discount entry is expected as -10 on 1105 and +10 on 4105, and the
        /// commission entry as -2 on 4205 and +2 on 1105. txtDebit6 shows the chosen discount
        /// account's name.
        /// </summary>
        [Fact]
        public void SaleCar_PostsItsDiscountAndBankCommissionEntries_ToTheAccountsChosenFromTheList()
        {
            Ui.Item("SC5", 35, 10, 100);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_AccDefs.InsertAllOnSubmit(new[]
                {
                    new T_AccDef { AccDef_No = "1105", Arb_Des = "البنك", Lev = 4, Sts = 0 },
                    new T_AccDef { AccDef_No = "4105", Arb_Des = "خصم مسموح به", Lev = 4, Sts = 0 },
                    new T_AccDef { AccDef_No = "4205", Arb_Des = "عمولة الشبكة", Lev = 4, Sts = 0 },
                });
                db.SubmitChanges();
            }
            // The screen is opened from the main window that Ui.WithNetworkAccount hands in,
            // called with account 1105.
            Ui.WithNetworkAccount("1105", main =>
            {
                var screen = Ui.Screen<INFrm_SaleCar>(main);
                Ui.Line(screen, 1, "SC5", 35, "1");
                Ui.Type(Ui.Grid(screen), 1, 9, "10");
                Ui.Box<ComboBox>(screen, "CmbCarComp").Text = "كيا";
                Ui.Box<ComboBox>(screen, "CmbCarType").Text = "سيراتو";
                T_INVHED head = Ui.SaveWithEntries(screen, 90, 2, "4205", "4105", "1105");
                Assert.Equal("خصم مسموح به", Ui.Box<TextBox>(screen, "txtDebit6").Text);
                Assert.Equal(new[] { ("1105", (double?)-10), ("4105", (double?)10) }, Ui.EntryLines(head.DisGaidID1));
                Assert.Equal(new[] { ("4205", (double?)-2), ("1105", (double?)2) }, Ui.EntryLines(head.CommGaidID));
            });
        }

        /// <summary>
        /// With RepInv2 set to "2" on permission row 1, typing 40 under the price of 50 shows the
        /// wholesale-price message once and puts 50 back. A held order is faked by writing the
        /// private field data_this_ORDER2. Closing then warns about held invoices, and answering No
        /// keeps the form open. The "2 x" button on tab 4 clears the held InvNo, after which
        /// closing shows nothing and disposes the form. The finally block sets RepInv2 back to "0"
        /// even when an assertion fails.
        /// </summary>
        [Fact]
        public void SaleCar_KeepsTheWholesalePrice_AsksBeforeClosingOverAHeldOrder_AndDiscardsIt()
        {
            Ui.Item("SC3", 33, 10, 50);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.Get_PermissionID(1).RepInv2 = "2";
                db.SubmitChanges();
            }
            try
            {
                Ui.OnScreen<INFrm_SaleCar>(screen =>
                {
                    Ui.Line(screen, 1, "SC3", 33, "1");
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "40"));
                    Assert.Equal("يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                    Assert.Equal(50.0, Ui.Grid(screen).GetData(1, 8));

                    // The held order is reached through reflection on the private instance field.
                    var held = typeof(INFrm_SaleCar).GetField("data_this_ORDER2", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                    held.SetValue(screen, new T_INVHED { InvNo = "7" });
                    // No answers the held-invoice prompt, so the close is abandoned and the form
                    // stays alive.
                    Ui.Run(() => screen.Close(), Ui.Click("No"));
                    Assert.StartsWith(" تنبيه .. توجد هناك فواتير معلقّة", Ui.Seen.Single());
                    Assert.False(screen.IsDisposed);
                    Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 4;
                    Ui.Click("2 x")(screen);
                    // A cleared InvNo may come back as null or as empty, and the ?? makes both
                    // compare equal to "".
                    Assert.Equal("", ((T_INVHED)held.GetValue(screen)).InvNo ?? "");
                    Ui.Run(() => screen.Close());
                    Assert.Empty(Ui.Seen);
                    Assert.True(screen.IsDisposed);
                });
            }
            finally
            {
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    db.Get_PermissionID(1).RepInv2 = "0";
                    db.SubmitChanges();
                }
            }
        }
    
        /// <summary>
        /// Customer 1334 has mobile 0551234567. After the sale is saved, the gateway receives one
        /// string whose number has the leading 0 replaced by 966, followed by the rest shown in the
        /// expected value. Ui.WithSmsGateway returns that captured string once the callback ends.
        /// </summary>
        [Fact]
        public void SaleCar_SendsTheSmsToTheCustomersMobile_ThroughTheGatewaySetting()
        {
            Ui.Item("SC4", 34, 10, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1334", Arb_Des = "عميل السيارات", Mobile = "0551234567", Lev = 4, Sts = 0 });
                db.SubmitChanges();
            }
            string sent = Ui.WithSmsGateway(() =>
            {
                Ui.OnScreen<INFrm_SaleCar>(screen =>
                {
                    Ui.Line(screen, 1, "SC4", 34, "1");
                    Ui.Box<ComboBox>(screen, "CmbCarComp").Text = "هوندا";
                    Ui.Box<ComboBox>(screen, "CmbCarType").Text = "أكورد";
                    // Setting txtCustNo is what links the sale to the customer's mobile.
                    Ui.Box<TextBox>(screen, "txtCustNo").Text = "1334";
                    Assert.Contains("تم الحفظ", Ui.Save(screen));
                });
            });
            Assert.Equal("966551234567 Shop 0634064306310627", sent);
        }

        /// <summary>
        /// smsSenderName is set to a single space inside the gateway scope. Saving then shows a
        /// message that starts with the no-sender text, and nothing is captured, so the returned
        /// string is empty.
        /// </summary>
        [Fact]
        public void SaleCar_ShowsTheGatewaysAnswer_WhenTheSmsHasNoSender()
        {
            Ui.Item("SC11", 41, 10, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1339", Arb_Des = "عميل", Mobile = "0551234567", Lev = 4, Sts = 0 });
                db.SubmitChanges();
            }
            string sent = Ui.WithSmsGateway(() =>
            {
                SharedSV.Settings_Sys.smsSenderName = " ";
                OnScreen(screen =>
                {
                    Ui.Line(screen, 1, "SC11", 41, "1");
                    Ui.Box<TextBox>(screen, "txtCustNo").Text = "1339";
                    // Save is clicked through Ui.Run so the messages it raises are collected in
                    // Ui.Seen.
                    Ui.Run(() => Ui.Click("Save")(screen));
                    Assert.Contains(Ui.Seen, m => m.StartsWith("الرسالة التي قمت بإرسالها لا تحتوي على إسم مرسل"));
                });
            });
            Assert.Equal("", sent);
        }

        /// <summary>Opens the car sales invoice from a shown main window, with the car's make and type given.</summary>
        private static void OnScreen(System.Action<INFrm_SaleCar> step)
        {
            // Car runs before the step, so every test that uses this helper gets past the
            // make-and-type check on save.
            Ui.OnScreen<INFrm_SaleCar>(screen => step(Car(screen)));
        }

        /// <summary>A car sales invoice with the car's make and type given.</summary>
        private static INFrm_SaleCar Car(INFrm_SaleCar screen)
        {
            Ui.Box<ComboBox>(screen, "CmbCarComp").Text = "مازدا";
            Ui.Box<ComboBox>(screen, "CmbCarType").Text = "3";
            return screen;
        }

        [Fact]
        public void SaleCar_TheTotalsFollowThePriceThatThePriceRuleLeaves()
        {
            Ui.Item("SC6", 36, 10, 50);
            Ui.Item("SC7", 36, 10, 20);
            // WithPermissions, from SalePointTests, changes permission row 1 for the body and
            // resets it afterwards.
            SalePointTests.WithPermissions(p => p.RepInv2 = "2", () => OnScreen(screen =>
            {
                Ui.Line(screen, 1, "SC6", 36, "1");
                Ui.Line(screen, 2, "SC7", 36, "2");
                Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "40"));
                Assert.Equal(90, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
            }));
        }

        [Fact]
        public void SaleCar_HoldsAnInvoice_StartsANewOne_AndBringsTheHeldOneBack()
        {
            Ui.Item("SC8", 38, 10, 30);
            Ui.Item("SC9", 38, 10, 5);
            OnScreen(screen =>
            {
                Ui.Line(screen, 1, "SC8", 38, "1");
                Ui.Line(screen, 2, "SC9", 38, "2");
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 4;
                Ui.Click("تعليق")(screen);
                Assert.Equal("", Ui.Grid(screen).GetData(1, 1) ?? "");
                // Clicking the hold grid is what restores the held lines into the main grid.
                Ui.Raise(Ui.Grid(screen, "GraidORDER1"), "OnClick", System.EventArgs.Empty);
                Assert.Equal("SC9", Ui.Grid(screen).GetData(2, 1));
                Assert.Equal(40, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
                Assert.Equal(1, Ui.Grid(screen, "GraidORDER1").Rows.Count);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(8, Ui.StockOf("SC9", 38));
                Assert.Equal(number, Ui.Box<TextBox>(screen, "textBox_ID").Text);
            });
        }

        /// <summary>
        /// SC10 starts with 30 in stock, and a sale of 25 is saved. The stock row is then forced to
        /// -6. The invoice is reopened by number and its quantity raised to 40. Available stock is
        /// -6 plus the invoice's own 25, which is 19 and short of 40, so the save is refused. If
        /// the 25 were counted twice (44), it would pass. The refused save leaves the stock at -6.
        /// </summary>
        [Fact]
        public void SaleCar_AnEditedInvoiceCountsItsOwnQuantityOnce()
        {
            Ui.Item("SC10", 39, 30, 10);
            OnScreen(screen =>
            {
                Ui.Line(screen, 1, "SC10", 39, "25");
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    db.T_STKSQTies.Single(s => s.itmNo == "SC10").stkQty = -6;
                    db.SubmitChanges();
                }
                Ui.Click("جديد")(screen);
                // After New, typing a saved number into textBox_ID loads that invoice.
                Ui.Box<TextBox>(screen, "textBox_ID").Text = number;
                // Column 7 is the quantity column.
                Ui.Type(Ui.Grid(screen), 1, 7, "40");
                Assert.StartsWith("لا يمكن البيع بأكثر من الكمية", Ui.Save(screen));
                Assert.Equal(-6, Ui.StockOf("SC10", 39));
            });
        }

        /// <summary>
        /// With RepInv2 "1", a price of 95 under the item's first-unit price of 100 is put back to
        /// 100, and the due follows at 100.
        /// </summary>
        [Fact]
        public void SaleCar_TheLevelOnePriceRule_PutsBackTheItemsPrice()
        {
            Ui.Item("SC12", 42, 10, 100);
            Ui.FirstUnitPrice("SC12", 13, 100);
            SalePointTests.WithPermissions(p => p.RepInv2 = "1", () => OnScreen(screen =>
            {
                Ui.Line(screen, 1, "SC12", 42, "1");
                Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "95"));
                Assert.Equal(100.0, Ui.Grid(screen).GetData(1, 8));
                Assert.Equal(100, Ui.Box<DoubleInput>(screen, "txtDueAmountLoc").Value);
            }));
        }

        /// <summary>
        /// SC13 is sold three times from two screens: 1 unit, then 2 on a second screen, then 3 on
        /// the first after New. This leaves 10 - 1 - 2 - 3 = 4, so each save books against the
        /// stock as it stands at that save.
        /// </summary>
        [Fact]
        public void SaleCar_TwoOpenInvoices_BookOnTheStockAsItIsNow()
        {
            Ui.Item("SC13", 43, 10, 10);
            OnScreen(first =>
            {
                Ui.Line(first, 1, "SC13", 43, "1");
                Assert.Contains("تم الحفظ", Ui.Save(first));
                // The second screen is opened from the first one's MDI parent, the same main
                // window.
                var second = Car(Ui.Screen<INFrm_SaleCar>((Frm_Main)first.MdiParent));
                Ui.Line(second, 1, "SC13", 43, "2");
                Assert.Contains("تم الحفظ", Ui.Save(second));
                Ui.Click("جديد")(first);
                // New clears the make and type, so Car fills them again before the third sale.
                Ui.Line(Car(first), 1, "SC13", 43, "3");
                Assert.Contains("تم الحفظ", Ui.Save(first));
                Assert.Equal(4, Ui.StockOf("SC13", 43));
            });
        }
    }
}
