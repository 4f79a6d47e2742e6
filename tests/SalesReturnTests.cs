/*
 * Drives the sales return screen from the main window and checks what it shows, what it saves and
 * how it prints. Most tests add an item with Ui.Item, open the screen with Ui.OnScreen or
 * WithCustomer, and type lines into its grid with Ui.Line. Ui.Run answers the modal windows each
 * step opens, and Ui.Save expects exactly one message back. Results are read from the screen's
 * controls and from the branch database, where returns are stored as type 3 heads, stock rows and
 * journal heads. Accounts adds shared customer and account rows once and points the type 3 setting
 * at them; tests that need the customer call it first.
 */
using DevComponents.DotNetBar.Controls;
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
    /// <summary>Sales returns, opened from the main window.</summary>
    [Collection("program")]
    public class SalesReturnTests
    {
        /// <summary>A customer with points and a discount, and the accounts that the return type posts to.</summary>
        private static void Accounts()
        {
            // The check below makes repeated calls do nothing, so every test can call this helper.
            // Rows inserted by an earlier test stay for later ones.
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                if (db.T_AccDefs.Any(a => a.AccDef_No == "1301"))
                    return;
                db.T_AccDefs.InsertAllOnSubmit(new[]
                {
                    new T_AccDef { AccDef_No = "1301", Arb_Des = "عميل المرتجع", Eng_Des = "Return customer", Mobile = "0500000001", TaxNo = "300", MaxDisCust = 10, vColNum1 = 1, TotPoints = 50, AccCat = 4 },
                    new T_AccDef { AccDef_No = "1101", Arb_Des = "الصندوق", Eng_Des = "Cash box" },
                    new T_AccDef { AccDef_No = "4101", Arb_Des = "مردودات المبيعات", Eng_Des = "Sales returns" },
                });
                // Single throws unless exactly one setting row has InvID 3, the type that returns
                // are saved under elsewhere in this class.
                T_INVSETTING setting = db.T_INVSETTINGs.Single(i => i.InvID == 3);
                setting.AccDebit = "4101";
                setting.AccCredit = "1101";
                // The AccCredit1 and AccCredit2 values are kept as written; they are not account
                // numbers of the rows added above.
                setting.AccCredit1 = "***";
                setting.AccCredit2 = "***";
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Item SR1 starts with 5 in store 21 at price 100, so a line of 2 totals 200 and is paid
        /// fully in cash.
        /// </summary>
        [Fact]
        public void SalesReturn_SavesLinesStockAndJournalHead_ListsItAndShowsItAgain()
        {
            Ui.Item("SR1", 21, 5, 100);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                Ui.Line(screen, 1, "SR1", 21, "2");
                // Without payment changes, cash takes the whole net, so txtPaymentLoc equals the
                // total.
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                // A saved return adds its quantity back to stock: 5 plus the returned 2 gives 7.
                Assert.Equal(7, Ui.StockOf("SR1", 21));
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    // The journal head for the return has the same type 3 and the same number as
                    // the invoice. It also holds the total 200 written out in Arabic and English
                    // words.
                    T_GDHEAD head = db.T_GDHEADs.Single(g => g.gdTyp == 3 && g.gdNo == number);
                    Assert.Equal(200, head.gdTot);
                    Assert.Equal("مئتان", head.ArbTaf);
                    Assert.Equal("two hundred", head.EngTaf);
                }
                // New gives the screen the next number; typing the saved number back into
                // textBox_ID then reloads that return.
                Ui.Run(() => Ui.Click("جديد")(screen));
                Assert.NotEqual(number, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                Ui.Box<TextBox>(screen, "textBox_ID").Text = number;
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                Assert.Equal("SR1", Ui.Grid(screen).GetData(1, 1));
                var list = Ui.Box<DevComponents.DotNetBar.SuperGrid.SuperGridControl>(screen, "DGV_Main");
                // The saved return is the last row of the list grid, and its first cell holds the
                // invoice number.
                Assert.Equal(number, list.PrimaryGrid.GetCell(list.Rows.Count - 1, 0).Value);
                Assert.Equal("رقم الفاتورة", list.Columns["InvNo"].HeaderText);

                // Search opens a dialog answered with OK, then a list where the row with this
                // number is picked. The remark then ends with a reference to that invoice number.
                Ui.Run(() => Ui.Click("Search")(screen), Ui.Click("OK"), Ui.Pick("InvNo", number));
                Assert.EndsWith(" فاتورة مبيعات رقم  : " + number, Ui.Box<TextBox>(screen, "txtRemark").Text);
            });
        }
    
        /// <summary>A sales return opened from the main window with a line of item (price 100) and the customer 1301 chosen in the search list.</summary>
        private static INFrm_SalesReturn WithCustomer(Frm_Main main, string item, int store)
        {
            // The item starts with no stock and has price 100. The customer 1301 has MaxDisCust
            // 10, so after the pick the single line totals 90, as the test below checks.
            Accounts();
            Ui.Item(item, store, 0, 100);
            main.Show();
            var screen = Ui.Screen<INFrm_SalesReturn>(main);
            Ui.Line(screen, 1, item, store, "1");
            // The customer search button opens a modal list; Pick chooses row 1301 and closes it
            // through its Choose button.
            Ui.Run(() => Ui.Box<Button>(screen, "button_SrchCustNo").PerformClick(), Ui.Pick("AccDef_No", "1301"));
            return screen;
        }

        [Fact]
        public void SalesReturn_StartsWithTheTypesAccounts()
        {
            // Accounts must run before the screen opens, because the screen reads the type 3
            // accounts when it starts. Each account box keeps the account number in Tag and shows
            // its Arabic name in Text.
            Accounts();
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                Assert.Equal("1101", Ui.Box<TextBox>(screen, "txtCredit1").Tag);
                Assert.Equal("الصندوق", Ui.Box<TextBox>(screen, "txtCredit1").Text);
                Assert.Equal("4101", Ui.Box<TextBox>(screen, "txtDebit1").Tag);
            });
        }

        /// <summary>
        /// Choosing customer 1301 fills the name and mobile from its account row and puts 1301 in
        /// two credit account boxes.
        /// </summary>
        [Fact]
        public void SalesReturn_PicksTheCustomer_WithItsMobileDiscountAndAccounts()
        {
            using (var main = new Frm_Main())
            {
                var screen = WithCustomer(main, "SR2", 22);
                Assert.Equal("عميل المرتجع", Ui.Box<TextBox>(screen, "txtCustName").Text);
                Assert.Equal("0500000001", Ui.Box<TextBox>(screen, "text_Mobile").Text);
                Assert.Equal("1301", Ui.Box<TextBox>(screen, "txtCredit2").Tag);
                Assert.Equal("1301", Ui.Box<TextBox>(screen, "txtCredit3").Tag);
                // The line price of 100 drops to 90 once the customer is chosen.
                Assert.Equal(90, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                main.Close();
            }
        }

        /// <summary>
        /// Ticking credit moves the whole net of 90 to the customer's credit, leaves cash at 0 and
        /// puts 1301 in the credit account box.
        /// </summary>
        [Fact]
        public void SalesReturn_OnCredit_OwesTheNetToTheCustomer()
        {
            using (var main = new Frm_Main())
            {
                var screen = WithCustomer(main, "SR11", 31);
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                Assert.Equal(90, Ui.Box<DoubleInput>(screen, "doubleInput_CreditLoc").Value);
                Assert.Equal(0, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
                Assert.Equal("1301", Ui.Box<TextBox>(screen, "TxtCreditTibg").Tag);
                Assert.Equal("مدفوع :", Ui.Box<Label>(screen, "label6").Text);
                main.Close();
            }
        }

        /// <summary>
        /// Network payment of 30 is taken off the net of 90 when its box loses focus, leaving 60 in
        /// cash. OnLeave is raised directly because setting Value alone does not recompute cash.
        /// </summary>
        [Fact]
        public void SalesReturn_PaidInCashAndByNetwork_IsSavedToTheCustomer()
        {
            using (var main = new Frm_Main())
            {
                var screen = WithCustomer(main, "SR12", 32);
                Ui.Box<CheckBox>(screen, "checkBox_NetWork").Checked = true;
                var network = Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc");
                network.Value = 30;
                Ui.Raise(network, "OnLeave", System.EventArgs.Empty);
                Assert.Equal(60, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);

                // On the fourth tab, the button with text ع puts the chosen customer 1301 into the
                // debit account box before saving.
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 3;
                Ui.Click("ع")(screen);
                Assert.Equal("1301", Ui.Box<TextBox>(screen, "txtDebit1").Tag);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    // The saved head keeps the customer number, IsCash 1 and the network part of
                    // 30.
                    T_INVHED head = db.StockInvHead(3, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                    Assert.Equal("1301", head.CusVenNo);
                    Assert.Equal(1, head.IsCash);
                    Assert.Equal(30, head.NetworkPay);
                }
                main.Close();
            }
        }

        /// <summary>
        /// SR3 has price 10 and no stock, and each saved return of one piece adds 1 to store 23.
        /// </summary>
        [Fact]
        public void SalesReturn_IsFoundByDateOrScannedNumber_CopiedAndRenumbered()
        {
            Ui.Item("SR3", 23, 0, 10);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                var number = Ui.Box<TextBox>(screen, "textBox_ID");
                Ui.Line(screen, 1, "SR3", 23, "1");
                Ui.Save(screen);
                string first = number.Text;
                Ui.Run(() => Ui.Click("جديد")(screen));

                // Loading an existing return through the search dialog leaves the screen in state
                // None, not New.
                Ui.Run(() => Ui.Click("بحث")(screen), Ui.Click("OK"), Ui.Pick("InvNo", first));
                Assert.Equal(first, number.Text);
                Assert.Equal(FormState.None, screen.State);
                Ui.Run(() => Ui.Click("جديد")(screen));
                // Read asks for a number in an input dialog. Non-numeric text and an unknown
                // number each raise a message, answered by the empty action and then closed by
                // Ui.Run. Ui.Seen.Last is that message.
                Ui.Run(() => Ui.Click("قراءة")(screen), Ui.Input("abc"), form => { });
                Assert.Equal(" يجب ان يكون رقم الفاتورة رقمي فقط", Ui.Seen.Last());
                Ui.Run(() => Ui.Click("قراءة")(screen), Ui.Input("9999"), form => { });
                Assert.Equal(" رقم الفاتورة غير موجود في النظام", Ui.Seen.Last());
                Ui.Run(() => Ui.Click("قراءة")(screen), Ui.Input(first));
                Assert.Equal("SR3", Ui.Grid(screen).GetData(1, 1));

                // Repeat copies the shown return into a new one: the lines stay, the number
                // changes and the state becomes New. Saving it adds a second piece, so stock
                // reaches 2.
                Ui.Run(() => Ui.Click("تكرار")(screen));
                Assert.NotEqual(first, number.Text);
                Assert.Equal(FormState.New, screen.State);
                Assert.Equal("SR3", Ui.Grid(screen).GetData(1, 1));
                Ui.Save(screen);
                string copy = number.Text;
                Assert.Equal(2, Ui.StockOf("SR3", 23));

                // In edit mode, the number box's custom button asks for a new number. An existing
                // number is refused with a duplicate message, while 77 renumbers and saves the
                // copy.
                Ui.Click("تعديل")(screen);
                Ui.Run(() => ((TextBoxX)number).ButtonCustom.PerformClick(), Ui.Input(first), form => { });
                Assert.Equal(" رقم الفاتورة مكرر يرجى تغييره", Ui.Seen.Last());
                Ui.Run(() => ((TextBoxX)number).ButtonCustom.PerformClick(), Ui.Input("77"), form => { });
                Assert.Contains("تم الحفظ", Ui.Seen.Last());
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    Assert.Equal("77", db.T_INVHEDs.Single(h => h.InvHed_ID == screen.data_this.InvHed_ID).InvNo);
                    // Renumbering changes the same head row rather than adding one, so no type 3
                    // head keeps the copy's old number.
                    Assert.False(db.T_INVHEDs.Any(h => h.InvTyp == 3 && h.InvNo == copy));
                }
            });
        }

        /// <summary>
        /// The customer holds 50 points and the net is 90. Redeeming 60 points is refused, while 40
        /// points worth 20 is accepted and the total drops to 70.
        /// </summary>
        [Fact]
        public void SalesReturn_RedeemsNoMoreThanTheCustomersPoints_AndTakesThemOffTheTotal()
        {
            Accounts();
            Ui.Item("SR4", 24, 0, 100);
            string seting = SharedSV.Settings_Sys.Seting;
            // The settings string is shared, static state. A string of 69 zeros followed by a 1
            // turns the points switch on, as asserted below, and the finally block restores the
            // old string for later tests.
            SharedSV.Settings_Sys.Seting = new string('0', 69) + "1";
            try
            {
                Ui.OnScreen<INFrm_SalesReturn>(screen =>
                {
                    Ui.Line(screen, 1, "SR4", 24, "1");
                    Ui.Run(() => Ui.Box<Button>(screen, "button_SrchCustNo").PerformClick(), Ui.Pick("AccDef_No", "1301"));
                    Assert.True(Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_PointActiv").Value);
                    Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 4;
                    double held = 0, due = 0;
                    string refused = null;
                    // The exchange button opens the points dialog. This answer fills it, reads its
                    // held points and due amount, and tries OK twice. The first OK runs through a
                    // nested Ui.Run so that its refusal message is captured; the second OK is
                    // accepted and closes the dialog.
                    Ui.Run(() => Ui.Click("استبدال")(screen), points =>
                    {
                        var dialog = (CFrm_CustomerPointData)points;
                        held = dialog.txtPointsHeld.Value;
                        due = dialog.txtDueAmountLoc.Value;
                        dialog.txtDiscoundPoints.Value = 60;
                        dialog.txtDiscoundPointsValue.Value = 20;
                        Ui.Run(() => Ui.Click("OK")(dialog));
                        refused = Ui.Seen.Single();
                        dialog.txtDiscoundPoints.Value = 40;
                        Ui.Click("OK")(dialog);
                    });
                    Assert.Equal((50, 90), (held, due));
                    Assert.Equal("النقاط المستخدمة أكثر من نقاط العميل", refused);
                    // The accepted redemption is copied onto the screen: 40 points, a discount
                    // value of 20, and a total of 90 minus 20.
                    Assert.Equal(40, Ui.Box<DoubleInput>(screen, "txtPointCount").Value);
                    Assert.Equal(20, Ui.Box<DoubleInput>(screen, "txtDiscoundPoints").Value);
                    Assert.Equal(70, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                });
            }
            finally
            {
                SharedSV.Settings_Sys.Seting = seting;
            }
        }

        /// <summary>
        /// Two returns are saved one after the other, the first is shown again, and their rows are
        /// ticked in the list on the sixth tab. Print selected opens one report preview per ticked
        /// return, in list order, each titled with its number.
        /// </summary>
        [Fact]
        public void SalesReturn_PrintsTheTickedReturns_OnThePrinterKindChosen()
        {
            Ui.Item("SR5", 25, 0, 10);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                var numbers = new System.Collections.Generic.List<string>();
                for (int i = 0; i < 2; i++)
                {
                    Ui.Run(() => Ui.Click("جديد")(screen));
                    Ui.Line(screen, 1, "SR5", 25, "1");
                    Ui.Save(screen);
                    numbers.Add(Ui.Box<TextBox>(screen, "textBox_ID").Text);
                }
                Ui.Box<TextBox>(screen, "textBox_ID").Text = numbers[0];
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 5;
                var list = Ui.Box<DevComponents.DotNetBar.SuperGrid.SuperGridControl>(screen, "DGV_Main");
                foreach (DataGridViewRow row in list.Rows)
                    row.Cells["Checked"].Value = numbers.Contains(row.Cells["InvNo"].Value);
                Ui.Click("طباعة المحدد")(screen);
                var previews = Application.OpenForms.OfType<FrmReport>().Where(r => r.Text.StartsWith("مرتجع")).ToList();
                Assert.Equal(numbers.Select(n => "مرتجع مبيعات - Sales return " + n), previews.Select(p => p.Text));
                previews.ForEach(p => p.Close());
                // Printing the ticked returns does not change which return the screen shows.
                Assert.Equal(numbers[0], screen.data_this.InvNo);

                // The printer button opens a dialog; choosing index 1 in its last combo box and
                // saving stores 1 in nTyp of the type 3 setting row.
                Ui.Run(() => Ui.Click("الطابعة")(screen), printer =>
                {
                    Ui.All<ComboBox>(printer).Last().SelectedIndex = 1;
                    Ui.Click("Save")(printer);
                });
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(1, db.T_INVSETTINGs.Single(i => i.InvID == 3).nTyp);
            });
        }

        [Fact]
        public void SalesReturn_IsSavedAfterThePrinterIsChosen()
        {
            Ui.Item("SR8", 28, 0, 10);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                // 1 minus the current index flips between 0 and 1, so the stored kind changes
                // whatever it was before. Saving a return afterwards must still succeed and leave
                // that kind in place.
                int kind = 0;
                Ui.Run(() => Ui.Click("الطابعة")(screen), printer =>
                {
                    var kinds = Ui.All<ComboBox>(printer).Last();
                    kind = kinds.SelectedIndex = 1 - kinds.SelectedIndex;
                    Ui.Click("Save")(printer);
                });
                Ui.Line(screen, 1, "SR8", 28, "1");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(kind, db.T_INVSETTINGs.Single(i => i.InvID == 3).nTyp);
            });
        }

        [Fact]
        public void SalesReturn_AShownReturn_ShowsAndSavesAgainItsPaymentsPointsAndTaxEntry()
        {
            // A line of 100 with 10 points discount gives a net of 90. With credit ticked, 30
            // typed as cash leaves 60 on credit once OnLeave recomputes it.
            Ui.Item("SR9", 29, 0, 100);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                var number = Ui.Box<TextBox>(screen, "textBox_ID");
                Ui.Line(screen, 1, "SR9", 29, "1");
                Ui.Box<DoubleInput>(screen, "txtDiscoundPoints").Value = 10;
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                var cash = Ui.Box<DoubleInput>(screen, "txtPaymentLoc");
                cash.Value = 30;
                Ui.Raise(cash, "OnLeave", System.EventArgs.Empty);
                Ui.Box<CheckBox>(screen, "checkBox_CostGaidTax").Checked = true;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                string first = number.Text;

                // Reloading the saved return must bring back the cash, credit and total split and
                // the ticked tax entry box.
                Ui.Run(() => Ui.Click("جديد")(screen));
                number.Text = first;
                Assert.Equal((30, 60, 90), (cash.Value, Ui.Box<DoubleInput>(screen, "doubleInput_CreditLoc").Value, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value));
                Assert.True(Ui.Box<CheckBox>(screen, "checkBox_CostGaidTax").Checked);
                Ui.Click("تعديل")(screen);
                // Renumbering to 79 saves the return again, and the stored head must keep the net,
                // cash, credit, points value and tax entry flag.
                Ui.Run(() => ((TextBoxX)number).ButtonCustom.PerformClick(), Ui.Input("79"), form => { });
                Assert.Contains("تم الحفظ", Ui.Seen.Last());
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(3, "79");
                    Assert.Equal((90, 30, 60, 10, true), (head.InvNet, head.CashPay, head.CreditPay, head.PointsValue, head.CostGaidTax));
                }
            });
        }

        [Fact]
        public void SalesReturn_SavesTheAccountNumbersOfItsEntryAccounts()
        {
            // Accounts sets the type 3 debit to 4101 and credit to 1101, and a saved return copies
            // those numbers onto its head.
            Accounts();
            Ui.Item("SR10", 30, 0, 10);
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                Ui.Line(screen, 1, "SR10", 30, "1");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(3, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                    Assert.Equal(("4101", "1101"), (head.DebitAcc, head.CreditAcc));
                }
            });
        }

        /// <summary>
        /// The first save records SR6 at 100 and SR7, whose unit is renamed, in store 26. A new
        /// return with SR6 then shows the last price 100 and the unit set by Ui.Item.
        /// </summary>
        [Fact]
        public void SalesReturn_ShowsTheItemsLastPriceAndUnit_AddsTax_RoundsPrices_AndKeepsALockedReturnReadOnly()
        {
            Ui.Item("SR6", 26, 0, 100);
            Ui.Item("SR7", 26, 0, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "SR7").ItmUnt = "كرتون";
                db.T_Items.Single(i => i.Itm_No == "SR6").ItmTax = 15;
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                Ui.Line(screen, 1, "SR6", 26, "1");
                Ui.Line(screen, 2, "SR7", 26, "1");
                Ui.Save(screen);
                Ui.Run(() => Ui.Click("جديد")(screen));
                Ui.Line(screen, 1, "SR6", 26, "1");
                Assert.Equal("100", Ui.Box<TextBox>(screen, "txtLPrice").Text);
                Assert.Equal("حبة", Ui.Box<TextBox>(screen, "txtUnit").Text);

                // With the tax switch on, a price of 100 and the item's tax of 15 give tax 15 and
                // a total of 115.
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_Tax").Value = true;
                Ui.Type(Ui.Grid(screen), 1, 8, "100");
                Assert.Equal(115, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                Assert.Equal(15, Ui.Box<DoubleInput>(screen, "txtTotTax").Value);
                // Tax by net at 5 is applied to the price itself. The price 12.34567 is kept as
                // 12.346, and 12.346 times 1.05 is 12.9633, shown as a total of 12.96.
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_TaxByNet").Value = true;
                Ui.Box<TextBox>(screen, "textBoxItem_TaxByNetValue").Text = "5";
                Ui.Type(Ui.Grid(screen), 1, 8, "12.34567");
                Assert.Equal(12.346, Ui.Grid(screen).GetData(1, 8));
                Assert.Equal(12.96, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);

                var lockSwitch = Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_Lock");
                // Raising OnClick on the lock switch turns it on, and the return is saved locked.
                Ui.Raise(lockSwitch, "OnClick", System.EventArgs.Empty);
                Assert.True(lockSwitch.Value);
                Ui.Save(screen);
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Ui.Run(() => Ui.Click("جديد")(screen));
                Ui.Box<TextBox>(screen, "textBox_ID").Text = number;
                Assert.True(screen.data_this.AdminLock);
                // A locked return that is shown again cannot be edited: Edit leaves the state
                // Saved and Save stays disabled.
                Ui.Click("تعديل")(screen);
                Assert.Equal(FormState.Saved, screen.State);
                Assert.False(Ui.Box<Button>(screen, "Button_Save").Enabled);
            });
        }

        /// <summary>
        /// Two items at 25 and 40 with tax 15: 65 times 1.15 gives 74.75. Paying 20 by network
        /// leaves 54.75 cash, and the saved head keeps all three amounts.
        /// </summary>
        [Fact]
        public void SalesReturn_TheTaxSwitchWorksOutTheTotals_AndThePaymentsAddUpToTheSavedNet()
        {
            Ui.Item("SR13", 33, 0, 25);
            Ui.Item("SR14", 33, 0, 40);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                foreach (T_Item item in db.T_Items.Where(i => i.Itm_No == "SR13" || i.Itm_No == "SR14"))
                    item.ItmTax = 15;
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SalesReturn>(screen =>
            {
                Ui.Line(screen, 1, "SR13", 33, "1");
                Ui.Line(screen, 2, "SR14", 33, "1");
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switchButton_Tax").Value = true;
                Assert.Equal(74.75, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                var network = Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc");
                network.Value = 20;
                Ui.Raise(network, "OnLeave", System.EventArgs.Empty);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(3, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                    Assert.Equal((74.75, 54.75, 20), (head.InvNet, head.CashPay, head.NetworkPay));
                }
            });
        }
    }
}
