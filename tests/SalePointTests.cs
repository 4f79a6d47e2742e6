/*
 * Exercises the point-of-sale screen INFrm_SalePoint through the Ui helper. Tests seed items,
 * categories, printers, accounts or invoices, open the screen from the main window, and check grid
 * cells, box values, the messages collected in Ui.Seen, stock and saved rows. Permission-dependent
 * tests go through WithPermissions, which changes permission row 1 before the screen opens and
 * resets its fields afterwards; the car sales tests use it too. Tests that change SharedSV
 * settings or BranchNumber put them back in finally blocks. Private form fields are reached with
 * reflection.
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
    /// <summary>The point-of-sale invoice, opened from the main window.</summary>
    [Collection("program")]
    public class SalePointTests
    {
        /// <summary>
        /// SP1 gets barcode 6281000000011 in BarCod1. A quantity is typed on row 1 before any item
        /// is there. Leaving the barcode box then puts SP1 on row 1, and with quantity 2 typed
        /// again the payment reads 2 × 20 = 40.
        /// </summary>
        [Fact]
        public void SalePoint_ScansAnItemByItsBarcode()
        {
            Ui.Item("SP1", 1, 10, 20);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "SP1").BarCod1 = "6281000000011";
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Type(Ui.Grid(screen), 1, 7, "2");
                var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
                barcode.Text = "6281000000011";
                // The barcode lookup runs on the box's Leave event, raised here through Ui.Raise.
                Ui.Raise(barcode, "OnLeave", System.EventArgs.Empty);
                Assert.Equal("SP1", Ui.Grid(screen).GetData(1, 1));
                Ui.Type(Ui.Grid(screen), 1, 7, "2");
                Assert.Equal(40, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
            });
        }

        /// <summary>
        /// Selling 2 of 10 leaves 8. After the save the screen moves on to a different number, and
        /// the saved header's SalsManNo is the logged-in user.
        /// </summary>
        [Fact]
        public void SalePoint_SavesTheSaleByItsSalesman_AndStartsTheNext()
        {
            Ui.Item("SP21", 21, 10, 20);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP21", 21, "2");
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(8, Ui.StockOf("SP21", 21));
                Assert.NotEqual(number, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(SharedSV.UserNo, db.StockInvHead(1, number).SalsManNo);
            });
        }
    
        /// <summary>Sets the user's permissions for one test (the screens read them when they open) and puts them back.</summary>
        internal static void WithPermissions(System.Action<T_Permissions> change, System.Action test)
        {
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // change edits the tracked row for permission 1, so SubmitChanges writes whatever
                // it set before the screens read it.
                change(db.Get_PermissionID(1));
                db.SubmitChanges();
            }
            try
            {
                test();
            }
            finally
            {
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_Permissions permission = db.Get_PermissionID(1);
                    // RepInv2 and RepInv4 go back to "0", MaxDiscountSals to 0, and StkRep, SetStr
                    // and FilStr to null, whichever of them change touched. Other fields keep what
                    // change wrote.
                    permission.RepInv2 = permission.RepInv4 = "0";
                    permission.MaxDiscountSals = 0;
                    permission.StkRep = permission.SetStr = permission.FilStr = null;
                    db.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// SP2 has no stock and SP3 has 5. A credit sale without a customer is refused first. After
        /// switching to cash, a line of 1 × SP2 is refused as beyond stock, and its quantity cell
        /// in column 7 is set back to 0.
        /// </summary>
        [Fact]
        public void SalePoint_ValidData_RefusesACreditSaleWithoutCustomer_AndASaleBeyondStock()
        {
            Ui.Item("SP2", 2, 0, 10);
            Ui.Item("SP3", 2, 5, 10);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP3", 2, "1");
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                Assert.Equal("لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل", Ui.Save(screen));
                Ui.Box<CheckBox>(screen, "checkBox_Chash").Checked = true;
                Ui.Line(screen, 2, "SP2", 2, "1");
                Assert.StartsWith("لا يمكن البيع بأكثر من الكمية", Ui.Save(screen));
                Assert.Equal(0, Ui.Grid(screen).GetData(2, 7));
            });
        }

        /// <summary>
        /// The permissions are RepInv2 "2" and MaxDiscountSals 10. A price of 25 under 30 is
        /// refused once and put back. Entering SP4 a second time through the barcode box warns
        /// about a repeated item. A 15% discount is refused and capped at 10.
        /// </summary>
        [Fact]
        public void SalePoint_KeepsTheWholesalePrice_WarnsOnARepeatedItem_AndCapsTheDiscount()
        {
            Ui.Item("SP4", 4, 10, 30);
            WithPermissions(p => { p.RepInv2 = "2"; p.MaxDiscountSals = 10; }, () =>
            {
                Ui.OnScreen<INFrm_SalePoint>(screen =>
                {
                    Ui.Line(screen, 1, "SP4", 4, "1");
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "25"));
                    Assert.Equal("يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                    Assert.Equal(30.0, Ui.Grid(screen).GetData(1, 8));
                    var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
                    // The barcode box is given the item number rather than a barcode.
                    barcode.Text = "SP4";
                    Ui.Run(() => Ui.Raise(barcode, "OnLeave", System.EventArgs.Empty));
                    Assert.Equal("تنبيه .. لقد قمت بأدخال هذا الصنف مسبقاً في هذه الفاتورة", Ui.Seen.Single());
                    Ui.Run(() => Ui.Box<DoubleInput>(screen, "txtDiscountP").Value = 15);
                    Assert.StartsWith("لقد تجاوزت نسبة الخصم المسموحة لك", Ui.Seen.Single());
                    Assert.Equal(10, Ui.Box<DoubleInput>(screen, "txtDiscountP").Value);
                });
            });
        }

        /// <summary>
        /// An invoice of 3 × SP5 is saved, then read back by number through the "قراءة" input,
        /// where it shows as Saved. "تعديل" switches it to Edit. "حذف" deletes it, returning the
        /// stock to 10 and setting IfDel to 1 on the header. A sale SP5R, inserted straight into
        /// the tables, then loads with no message when its number is typed into textBox_ID.
        /// </summary>
        [Fact]
        public void SalePoint_ShowsAnInvoiceReadByNumber_EditsIt_AndDeletesIt()
        {
            Ui.Item("SP5", 5, 10, 10);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP5", 5, "3");
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Ui.Save(screen);
                Ui.Run(() => Ui.Click("قراءة")(screen), Ui.Input(number));
                Assert.Equal("SP5", Ui.Grid(screen).GetData(1, 1));
                Assert.Equal(3.0, Ui.Grid(screen).GetData(1, 7));
                Assert.Equal(FormState.Saved, screen.State);
                Ui.Click("تعديل")(screen);
                Assert.Equal(FormState.Edit, screen.State);
                Ui.Click("حذف")(screen);
                Assert.Equal(10, Ui.StockOf("SP5", 5));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    Assert.Equal(1, db.StockInvHead(1, number).IfDel);
                    var sale = new T_INVHED { InvNo = "SP5R", InvTyp = 1, IfDel = 0, GDat = SharedSV.Gdate };
                    sale.T_INVDETs.Add(new T_INVDET { InvSer = 1, ItmNo = "SP5", ItmUnt = "حبة", ItmUntE = "Piece", StoreNo = 5, Qty = 2, ItmUntPak = 1, RealQty = 2 });
                    db.T_INVHEDs.InsertOnSubmit(sale);
                    db.SubmitChanges();
                }
                Ui.Run(() => Ui.Box<TextBox>(screen, "textBox_ID").Text = "SP5R");
                Assert.Empty(Ui.Seen);
                Assert.Equal(2.0, Ui.Grid(screen).GetData(1, 7));
            });
        }

        /// <summary>
        /// SP6 goes to category 61 and SP7 to 62. For this user, printer Kitchen serves 61 and Bar
        /// serves 62; another user number maps Kitchen to 62. Paying 30 (1 × 10 + 2 × 10) on
        /// network and pressing Enter saves the sale and opens one report per printer, Bar and
        /// Kitchen. A second sale saved with F2 opens no Kitchen page, and SP6's stock goes 10, 9,
        /// 8.
        /// </summary>
        [Fact]
        public void SalePoint_PaysByEnterAndPrintsEachCategoryOnItsNetworkPrinter()
        {
            Ui.Item("SP6", 6, 10, 10);
            Ui.Item("SP7", 6, 10, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_CATEGORies.InsertAllOnSubmit(new[] { new T_CATEGORY { CAT_ID = 61, CAT_No = "61", Arb_Des = "مشروبات" }, new T_CATEGORY { CAT_ID = 62, CAT_No = "62", Arb_Des = "حلويات" } });
                db.T_Items.Single(i => i.Itm_No == "SP6").ItmCat = 61;
                db.T_Items.Single(i => i.Itm_No == "SP7").ItmCat = 62;
                db.SubmitChanges();
                db.ExecuteCommand("INSERT INTO T_Net_Printer (Net_Print_Name, CAT_No, user_no) VALUES ({0}, {1}, {2})", "Kitchen", "61", SharedSV.UserNo);
                db.ExecuteCommand("INSERT INTO T_Net_Printer (Net_Print_Name, CAT_No, user_no) VALUES ({0}, {1}, {2})", "Bar", "62", SharedSV.UserNo);
                // This row belongs to a different user number, so it must not send category 62 to
                // Kitchen for the current user.
                db.ExecuteCommand("INSERT INTO T_Net_Printer (Net_Print_Name, CAT_No, user_no) VALUES ({0}, {1}, {2})", "Kitchen", "62", SharedSV.UserNo + "9");
            }
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP6", 6, "1");
                Ui.Line(screen, 2, "SP7", 6, "2");
                var network = Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc");
                network.Value = 30;
                Ui.Run(() => Ui.Raise(network, "OnKeyDown", new KeyEventArgs(Keys.Return)));
                Assert.Contains("تم الحفظ", Ui.Seen.Single());
                // Report windows are found by title, which is the printer name.
                var printed = Application.OpenForms.OfType<FrmReport>().Where(f => f.Text == "Kitchen" || f.Text == "Bar").ToList();
                Assert.Equal(new[] { "Bar", "Kitchen" }, printed.Select(f => f.Text).OrderBy(t => t));
                // The kitchen's page holds its title, a blank line and the one line of category 61.
                var kitchen = (System.Drawing.Bitmap)Ui.All<PictureBox>(printed.Single(f => f.Text == "Kitchen")).Single().Image;
                // Only the red channel is checked: every pixel with x from 40 to 339 and y from
                // 100 to 114 must have R equal to 255.
                Assert.True(Enumerable.Range(40, 300).All(x => Enumerable.Range(100, 15).All(y => kitchen.GetPixel(x, y).R == 255)));
                printed.ForEach(f => f.Close());
                Assert.Equal(9, Ui.StockOf("SP6", 6));
                Ui.Line(screen, 1, "SP6", 6, "1");
                Ui.Run(() => Ui.Raise(network, "OnKeyDown", new KeyEventArgs(Keys.F2)));
                Assert.Contains("تم الحفظ", Ui.Seen.Single());
                Assert.Empty(Application.OpenForms.OfType<FrmReport>().Where(f => f.Text == "Kitchen"));
                Assert.Equal(8, Ui.StockOf("SP6", 6));
            });
        }
    
        /// <summary>
        /// SP15's first-unit price is 115, and RepInv4 is "1". With prices including tax, typing
        /// 110 is refused with the message about not exceeding the default price, and the cell goes
        /// back to 100.
        /// </summary>
        [Fact]
        public void SalePoint_CapsAPriceThatIncludesTax_AtTheUnitPriceBeforeItsTax()
        {
            Ui.Item("SP15", 15, 10, 100);
            Ui.FirstUnitPrice("SP15", 15, 115);
            WithPermissions(p => p.RepInv4 = "1", () => Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP15", 15, "1");
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "ChkPriceInTax").Value = true;
                Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "110"));
                Assert.Equal("يجب البيع بسعر لا يتجاوز سعر البيع الإفتراضي .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                Assert.Equal(100.0, Ui.Grid(screen).GetData(1, 8));
            }));
        }

        /// <summary>
        /// A sale of 2 × SP9 is saved, then the return switch is turned on and a line entered.
        /// Saving without a referenced sale is refused while AccSupDes and AccCusDes hold the dates
        /// 2000/01/01 and 2099/12/31; both are restored in finally. "إرجاع فاتورة", an OK and a
        /// pick of the sale fill txtRef. The saved return brings the stock to 10 - 2 + 1 = 9 and is
        /// stored as type 3 with RefNo set to the sale.
        /// </summary>
        [Fact]
        public void SalePoint_AReturnNeedsTheSaleItReturns_ChosenByDate_AndIsSavedAsASalesReturn()
        {
            Ui.Item("SP9", 9, 10, 10);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP9", 9, "2");
                string sale = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Ui.Save(screen);
                Ui.Box<DevExpress.XtraEditors.ToggleSwitch>(screen, "switchButtonItem_IsReturn").IsOn = true;
                Ui.Line(screen, 1, "SP9", 9, "1");
                (string from, string to) = (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes);
                (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes) = ("2000/01/01", "2099/12/31");
                try
                {
                    Assert.Equal("لم يتم حفظ الفاتورة يجب اختيار فاتورة البيع المراد ارجاع الاصناف فيها", Ui.Save(screen));
                }
                finally
                {
                    (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes) = (from, to);
                }
                Ui.Run(() => Ui.Click("إرجاع فاتورة")(screen), Ui.Click("OK"), Ui.Pick("InvNo", sale));
                Assert.Equal(sale, Ui.Box<TextBox>(screen, "txtRef").Text);
                Ui.Line(screen, 1, "SP9", 9, "1");
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(9, Ui.StockOf("SP9", 9));
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(sale, db.StockInvHead(3, number).RefNo);
            });
        }

        /// <summary>
        /// Without StkRep, "حركة صنف" is refused with the permissions message. With StkRep holding
        /// '1' at index 8 and one saved sale of SP10, the report lists one move for SP10, and the
        /// shared InvTyp is still 1 afterwards.
        /// </summary>
        [Fact]
        public void SalePoint_ItemMovementReport_NeedsItsPermission_AndListsTheItemsMoves()
        {
            Ui.Item("SP10", 10, 10, 10);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                Ui.Run(() => Ui.Click("حركة صنف")(screen));
                Assert.Equal("لا يمكن اتمام هذه العملية .. الرجاء مراجعة صلاحيات المستخدمين !", Ui.Seen.Single());
            });
            // Eight '0' characters and then '1' set only index 8 of StkRep.
            WithPermissions(p => p.StkRep = new string('0', 8) + "1", () =>
            {
                Ui.OnScreen<INFrm_SalePoint>(screen =>
                {
                    Ui.Line(screen, 1, "SP10", 10, "1");
                    Ui.Save(screen);
                    Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                    int moves = 0;
                    // The report is handled while it is open, so the row count is copied out into
                    // moves.
                    Ui.Run(() => Ui.Click("حركة صنف")(screen), report =>
                    {
                        Ui.All<TextBox>(report).Single().Text = "SP10";
                        Ui.Click("Show")(report);
                        moves = Ui.All<DataGridView>(report).Single().Rows.Count;
                    });
                    Assert.Equal(1, moves);
                    Assert.Equal(1, SharedSV.InvTyp);
                });
            });
        }

        /// <summary>
        /// With '1' at index 33 of SetStr, "ترحيل" and a Relay click post the saved invoice. A
        /// T_GDHEAD row with gdTyp 1 and the invoice's number must then exist.
        /// </summary>
        [Fact]
        public void SalePoint_RelaysASavedInvoiceToTheJournal_WithItsPermission()
        {
            Ui.Item("SP22", 22, 10, 10);
            WithPermissions(p => p.SetStr = new string('0', 33) + "1", () =>
            {
                Ui.OnScreen<INFrm_SalePoint>(screen =>
                {
                    Ui.Line(screen, 1, "SP22", 22, "1");
                    string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                    Ui.Save(screen);
                    Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                    Ui.Run(() => Ui.Click("ترحيل")(screen), Ui.Click("Relay"));
                    using (var db = Cls_EntityConnect.dbBranchCS)
                        Assert.True(db.T_GDHEADs.Any(g => g.gdTyp == 1 && g.gdNo == number));
                });
            });
        }

        /// <summary>
        /// With '1' at index 33 of FilStr, "عميل جديد" opens a form whose first two text boxes take
        /// the account number 1399 and a name. The saved account has level 4.
        /// </summary>
        [Fact]
        public void SalePoint_AddsANewCustomer_WithItsPermission()
        {
            WithPermissions(p => p.FilStr = new string('0', 33) + "1", () =>
            {
                Ui.OnScreen<INFrm_SalePoint>(screen =>
                {
                    Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                    Ui.Run(() => Ui.Click("عميل جديد")(screen), customer =>
                    {
                        // The boxes are taken in form order, so the number goes in the first and
                        // the name in the second.
                        var boxes = Ui.All<TextBox>(customer).ToList();
                        boxes[0].Text = "1399";
                        boxes[1].Text = "عميل نقطة البيع";
                        Ui.Click("Save")(customer);
                    });
                    using (var db = Cls_EntityConnect.dbBranchCS)
                        Assert.Equal(4, db.T_AccDefs.Single(a => a.AccDef_No == "1399").Lev);
                });
            });
        }

        /// <summary>
        /// The "أصناف سريعة" list must show as many rows as T_Items has.
        /// </summary>
        [Fact]
        public void SalePoint_FastItemsListEveryItem()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                int fast = 0;
                Ui.Run(() => Ui.Click("أصناف سريعة")(screen), items => fast = Ui.All<DataGridView>(items).Single().Rows.Count);
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(db.T_Items.Count(), fast);
            });
        }

        /// <summary>
        /// The tile for category 71 lists only SP11. Clicking pictureBox1 opens a search, where
        /// SP11 is picked into row 1. With Seting holding '1' at index 93, the same click opens
        /// SFrm_Search_Items_New, and a pick and an OK put SP11 on row 2; Seting is restored in
        /// finally. A double-click on the grid sets its tool tip to the item's category. Customer
        /// 1398 fills the mobile box and makes the name box read-only.
        /// </summary>
        [Fact]
        public void SalePoint_CategoryTilesListTheirItems_TheSearchAddsAnItem_AndTheCustomerShowsItsMobile()
        {
            Ui.Item("SP11", 11, 10, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_CATEGORies.InsertOnSubmit(new T_CATEGORY { CAT_ID = 71, CAT_No = "71", Arb_Des = "معلبات" });
                T_Item item = db.T_Items.Single(i => i.Itm_No == "SP11");
                item.ItmCat = 71;
                item.BarCod1 = "6281000000110";
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1398", Arb_Des = "عميل", Mobile = "0550000098", Lev = 4, Sts = 0 });
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                var tiles = Ui.Box<DevComponents.DotNetBar.SuperGrid.SuperGridControl>(screen, "CatSuperGrid");
                // The tile row is found by the category's name in cell 1, and the click is raised
                // with that cell's row index.
                var tile = tiles.Rows.Cast<DataGridViewRow>().Single(r => (string)r.Cells[1].Value == "معلبات").Cells[1];
                Ui.Raise(tiles, "OnCellClick", new DataGridViewCellEventArgs(1, tile.RowIndex));
                var items = Ui.Box<DevComponents.DotNetBar.SuperGrid.SuperGridControl>(screen, "superGridControl1");
                Assert.Equal(new[] { "SP11" }, items.Rows.Cast<DataGridViewRow>().Select(r => (string)r.Cells["Itm_No"].Value));

                Ui.Run(() => Ui.Raise(Ui.Box<PictureBox>(screen, "pictureBox1"), "OnClick", System.EventArgs.Empty), Ui.Pick("Itm_No", "SP11"));
                Assert.Equal("SP11", Ui.Grid(screen).GetData(1, 1));
                string seting = SharedSV.Settings_Sys.Seting;
                // Every other flag in Seting reads '0' during this block.
                SharedSV.Settings_Sys.Seting = new string('0', 93) + "1";
                try
                {
                    Ui.Run(() => Ui.Raise(Ui.Box<PictureBox>(screen, "pictureBox1"), "OnClick", System.EventArgs.Empty), search =>
                    {
                        Assert.IsType<SFrm_Search_Items_New>(search);
                        Ui.Pick("Itm_No", "SP11")(search);
                    }, Ui.Click("OK"));
                }
                finally
                {
                    SharedSV.Settings_Sys.Seting = seting;
                }
                Assert.Equal("SP11", Ui.Grid(screen).GetData(2, 1));
                // The double-click is raised for column 1, row 0 of the sale grid.
                Ui.Raise(Ui.Grid(screen), "OnCellDoubleClick", new DataGridViewCellEventArgs(1, 0));
                var tip = (ToolTip)typeof(INFrm_SalePoint).GetField("toolTip1", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(screen);
                Assert.Equal("التصنيف: معلبات", tip.GetToolTip(Ui.Grid(screen)));

                Ui.Box<TextBox>(screen, "txtCustNo").Text = "1398";
                Assert.Equal("0550000098", Ui.Box<TextBox>(screen, "text_Mobile").Text);
                Assert.True(Ui.Box<TextBox>(screen, "txtCustName").ReadOnly);
            });
        }
    
        /// <summary>
        /// The hold slot ORDER_3 in the private dictionary ORDER_ACC and its grid GraidORDER3 are
        /// filled by hand. "3 x" on tab 3 empties both account fields and cuts the grid to one row.
        /// </summary>
        [Fact]
        public void SalePoint_DiscardsAHeldOrder()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                var field = typeof(INFrm_SalePoint).GetField("ORDER_ACC", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
                var held = ((System.Collections.Generic.Dictionary<string, OrderAccounts>)field.GetValue(screen))["ORDER_3"];
                held.ATxt1_D = held.ATag7_C = "1101";
                var grid = Ui.Grid(screen, "GraidORDER3");
                // Two columns and three rows give the discard something to remove; afterwards only
                // one row is left.
                grid.Cols.Count = 2;
                grid.Rows.Count = 3;
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 3;
                Ui.Click("3 x")(screen);
                Assert.Equal(("", ""), (held.ATxt1_D, held.ATag7_C));
                Assert.Equal(1, grid.Rows.Count);
            });
        }

        /// <summary>
        /// Turning the order switch on leaves the first item of the menu's only drop-down disabled
        /// and the next three enabled.
        /// </summary>
        [Fact]
        public void SalePoint_TheOrderSwitch_EnablesTheOrderKinds()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<DevComponents.DotNetBar.SwitchButtonItem>(screen, "switchButtonItem_OrderSts").Value = true;
                var menu = Ui.All<MenuStrip>(screen).Single().Items.OfType<ToolStripMenuItem>().Single().DropDownItems.OfType<ToolStripMenuItem>().Select(i => i.Enabled);
                Assert.Equal(new[] { false, true, true, true }, menu);
            });
        }

        /// <summary>
        /// "إخفاء" on tab 4 hides panel_Table. buttonX2 hides panel_Driver and turns switch_OutSide
        /// on.
        /// </summary>
        [Fact]
        public void SalePoint_HidesTheTableAndDriverPanels_AndMarksAnOutsideOrder()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 4;
                Ui.Click("إخفاء")(screen);
                Assert.False(Ui.Box<Panel>(screen, "panel_Table").Visible);
                Ui.Box<Button>(screen, "buttonX2").PerformClick();
                Assert.False(Ui.Box<Panel>(screen, "panel_Driver").Visible);
                Assert.True(Ui.Box<DevComponents.DotNetBar.SwitchButton>(screen, "switch_OutSide").Value);
            });
        }

        /// <summary>
        /// Checking the bank-commission box enables txtCredit7, and turning on the points switch
        /// enables txtDiscoundPoints.
        /// </summary>
        [Fact]
        public void SalePoint_TheCommissionAndPointsSwitches_OpenTheirBoxes()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<CheckBox>(screen, "checkBox_GaidBankComm").Checked = true;
                Assert.True(Ui.Box<TextBox>(screen, "txtCredit7").Enabled);
                Ui.Box<DevExpress.XtraEditors.ToggleSwitch>(screen, "switchButton_PointActiv").IsOn = true;
                Assert.True(Ui.Box<DoubleInput>(screen, "txtDiscoundPoints").Enabled);
            });
        }

        /// <summary>
        /// Collapsing expandableSplitter1 docks it at the bottom, and clicking bunifuImageButton1
        /// leaves the window Normal.
        /// </summary>
        [Fact]
        public void SalePoint_TheSplitterAndTheWindowButton_ChangeTheView()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                var splitter = Ui.Box<DevComponents.DotNetBar.ExpandableSplitter>(screen, "expandableSplitter1");
                splitter.Expanded = false;
                Assert.Equal(DockStyle.Bottom, splitter.Dock);
                Ui.Raise(Ui.Box<PictureBox>(screen, "bunifuImageButton1"), "OnClick", System.EventArgs.Empty);
                Assert.Equal(FormWindowState.Normal, screen.WindowState);
            });
        }

        /// <summary>
        /// "مزامنة" opens no Clint_Frm_Syn while BranchNumber is "1". With "2" it opens one, and
        /// BranchNumber is reset in finally. Running Sync in that form shows 0 items in its label
        /// before the form is closed.
        /// </summary>
        [Fact]
        public void SalePoint_SyncsTheMissingItems_OnlyInABranchOtherThanTheFirst()
        {
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Box<TabControl>(screen, "superTabControl_Info").SelectedIndex = 2;
                Ui.Click("مزامنة")(screen);
                Assert.Empty(Application.OpenForms.OfType<Clint_Frm_Syn>());
                SharedSV.BranchNumber = "2";
                try
                {
                    Ui.Click("مزامنة")(screen);
                }
                finally
                {
                    SharedSV.BranchNumber = "1";
                }
                var sync = Application.OpenForms.OfType<Clint_Frm_Syn>().Single();
                Ui.Click("Sync")(sync);
                Assert.Equal("0 صنف - items", Ui.All<Label>(sync).Single().Text);
                sync.Close();
            });
        }

        /// <summary>
        /// FirstUnitPrice gives SP12 the barcode 6281000000128 at 25. Under RepInv2 "1", a price of
        /// 5 after scanning is refused with the default-price message. The cell goes back to 25,
        /// and txtTotalAmLoc stays 25.
        /// </summary>
        [Fact]
        public void SalePoint_TheLevelOnePriceRule_PutsBackTheScannedItemsPrice()
        {
            Ui.Item("SP12", 12, 10, 25);
            Ui.FirstUnitPrice("SP12", 12, 25, "6281000000128");
            WithPermissions(p => p.RepInv2 = "1", () =>
            {
                Ui.OnScreen<INFrm_SalePoint>(screen =>
                {
                    var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
                    barcode.Text = "6281000000128";
                    Ui.Raise(barcode, "OnLeave", System.EventArgs.Empty);
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "5"));
                    Assert.Equal("يجب البيع بسعر البيع الإفتراضي .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                    Assert.Equal(25.0, Ui.Grid(screen).GetData(1, 8));
                    Assert.Equal(25, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                });
            });
        }

        /// <summary>
        /// The net is 50.13 + 10 = 60.13. Paying 30 on network and 30.13 in cash adds up to it, and
        /// the save must go through even though sums of doubles can differ from 60.13 in the last
        /// bits. SP14's stock goes from 10 to 9.
        /// </summary>
        [Fact]
        public void SalePoint_PaymentsThatAddUpToTheNetToTheCent_AreTaken()
        {
            Ui.Item("SP13", 13, 10, 50.13);
            Ui.Item("SP14", 13, 10, 10);
            Ui.OnScreen<INFrm_SalePoint>(screen =>
            {
                Ui.Line(screen, 1, "SP13", 13, "1");
                Ui.Line(screen, 2, "SP14", 13, "1");
                Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc").Value = 30;
                Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value = 30.13;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(9, Ui.StockOf("SP14", 13));
            });
        }
    }
}
