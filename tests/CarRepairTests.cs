/*
 * Drives the car repair order form and its point-of-sale variant through the Ui helpers against
 * seeded branch data, checking totals, required fields, stock movement, account pickers and the
 * printed invoice. Each test first calls Parts, which fills the tables at most once per database.
 * Grid rows are filled by typing the item number in column 1, store 14 in column 6 and the
 * quantity in column 7. The expected payments follow from OIL's Price1 of 30. The POS tests open
 * their screen from a shown Frm_Main and close it before it is disposed.
 */
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.SharedV;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>The car repair order and its point-of-sale screen, opened from the main window.</summary>
    [Collection("program")]
    public class CarRepairTests
    {
        private static void Parts()
        {
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // Seeding is skipped once OIL exists, so a database kept between tests is filled
                // only on the first call.
                if (db.T_Items.Any(i => i.Itm_No == "OIL"))
                    return;
                db.T_CATEGORies.InsertOnSubmit(new T_CATEGORY { CAT_ID = 1, CAT_No = "1", Arb_Des = "زيوت" });
                db.GetTable<T_Unit>().InsertAllOnSubmit(new[] { new T_Unit { Unit_ID = 1, Arb_Des = "لتر" }, new T_Unit { Unit_ID = 2, Arb_Des = "علبة" } });
                db.T_Items.InsertAllOnSubmit(new[]
                {
                    new T_Item { Itm_No = "OIL", Arb_Des = "زيت", Eng_Des = "Oil", ItmUnt = "لتر", ItmUntE = "Litre", Price1 = 30, ItmCat = 1, Unit1 = 1, Unit2 = 2, DefultUnit = 1, Price2 = 0, Price3 = 0, Price4 = 0, Price5 = 0 },
                    new T_Item { Itm_No = "FLT", Arb_Des = "فلتر", Eng_Des = "Filter", ItmUnt = "علبة", ItmUntE = "Box", Price1 = 20, ItmCat = 1, Unit1 = 2, DefultUnit = 1, Price2 = 0, Price3 = 0, Price4 = 0, Price5 = 0 },
                });
                // Only OIL gets stock, 40 at store 14, the store typed into column 6; FLT has no
                // stock row.
                db.T_STKSQTies.InsertOnSubmit(new T_STKSQTY { itmNo = "OIL", storeNo = 14, stkQty = 40 });
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1201", Arb_Des = "عميل الصيانة", Eng_Des = "Repair customer", AccCat = 5, Lev = 4, Sts = 0, MaxLemt = 0 });
                db.SubmitChanges();
            }
        }


        [Fact]
        public void CarRepairOrder_NeedsTheCarsMakeAndType_IsPaidInFull_AndTakesItsParts()
        {
            Parts();
            double? before = Ui.StockOf("OIL", 14);
            Ui.OnScreen<CVFrm_CarFixingOrder>(order =>
            {
                Ui.Type(Ui.Grid(order), 1, 1, "OIL");
                Ui.Type(Ui.Grid(order), 1, 6, "14");
                Ui.Type(Ui.Grid(order), 1, 7, "4");
                // 4 litres at Price1 30 gives 120.
                Assert.Equal(120, Ui.Box<DevComponents.Editors.DoubleInput>(order, "txtPaymentLoc").Value);
                // With make and type empty, the first save must be refused with the car makes
                // prompt. The stock check below allows a drop of only 4 in all, so this refused
                // save must move no stock.
                Assert.StartsWith("الرجاء ادخال بعض ماركات السيارات", Ui.Save(order));
                Ui.Box<ComboBox>(order, "CmbCarComp").Text = "تويوتا";
                Ui.Box<ComboBox>(order, "CmbCarType").Text = "كامري";
                Assert.Contains("تم الحفظ", Ui.Save(order));
                Assert.Equal(before - 4, Ui.StockOf("OIL", 14));
                // The saved header is looked up by store 14 and the number the form shows in
                // textBox_ID.
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal("كامري", db.StockInvHead(14, Ui.Box<TextBox>(order, "textBox_ID").Text).CarType);
            });
        }

        /// <summary>A repair POS order opened from the main window with two litres of oil typed in.</summary>
        private static CVFrm_CarFixingPOSOrders Order(Frm_Main main)
        {
            Parts();
            main.Show();
            var pos = Ui.Screen<CVFrm_CarFixingPOSOrders>(main);
            Ui.Type(Ui.Grid(pos), 1, 1, "OIL");
            Ui.Type(Ui.Grid(pos), 1, 6, "14");
            Ui.Type(Ui.Grid(pos), 1, 7, "2");
            return pos;
        }

        [Fact]
        public void CarRepairPosOrder_IsPaidInFull_AndSaved()
        {
            using (var main = new Frm_Main())
            {
                var pos = Order(main);
                Assert.True(SharedSV._IsPOS);
                // 2 litres at Price1 30 gives 60.
                Assert.Equal(60, Ui.Box<DevComponents.Editors.DoubleInput>(pos, "txtPaymentLoc").Value);
                Assert.Contains("تم الحفظ", Ui.Save(pos));
                main.Close();
            }
        }

        [Fact]
        public void CarRepairPosOrder_PicksAnEntryAccount_AndCopiesTheCustomersAccount()
        {
            using (var main = new Frm_Main())
            {
                var pos = Order(main);
                var debit6 = Ui.Box<DevComponents.DotNetBar.Controls.TextBoxX>(pos, "txtDebit6");
                // The box's grandparent is taken as the tab page holding it and selected before
                // its button is clicked.
                Ui.Box<TabControl>(pos, "superTabControl_Info").SelectedTab = (TabPage)debit6.Parent.Parent;
                // The box holds a single button; Ui.Pick is given the row whose AccDef_No is 1201.
                // Afterwards the box is expected to hold the number in Tag and the Arabic name in
                // Text.
                Ui.Run(() => Ui.All<Button>(debit6).Single().PerformClick(), Ui.Pick("AccDef_No", "1201"));
                Assert.Equal("1201", debit6.Tag);
                Assert.Equal("عميل الصيانة", debit6.Text);
                // A second click with no pick given must leave the box's text empty.
                Ui.Run(() => Ui.All<Button>(debit6).Single().PerformClick());
                Assert.Equal("", debit6.Text);

                Ui.Box<TextBox>(pos, "txtCustNo").Text = "1201";
                // With 1201 typed as customer number, the Customer button is expected to copy that
                // account into txtDebit5.
                Ui.Click("Customer")(pos);
                Assert.Equal("1201", Ui.Box<TextBox>(pos, "txtDebit5").Tag);
                Assert.Equal("عميل الصيانة", Ui.Box<TextBox>(pos, "txtDebit5").Text);
                main.Close();
            }
        }

        [Fact]
        public void CarRepairPosOrder_PrintsTheInvoiceWithItsPartsChecklist()
        {
            using (var main = new Frm_Main())
            {
                var pos = Order(main);
                // The print reads its report file beside the program, as the program ships it.
                string report = System.IO.Path.Combine(Application.StartupPath, "Rpt", "ReportsCar", "CarRepInvSal.frx");
                System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(report));
                System.IO.File.Copy(System.IO.Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Rpt", "ReportsCar", "CarRepInvSal.frx"), report, true);
                // The finally step removes the copied Rpt folder and multiple.xml even when
                // printing throws.
                try
                {
                    Ui.Click("Print")(pos);
                }
                finally
                {
                    System.IO.Directory.Delete(System.IO.Path.Combine(Application.StartupPath, "Rpt"), true);
                    System.IO.File.Delete(System.IO.Path.Combine(Application.StartupPath, "multiple.xml"));
                }
                var shown = Application.OpenForms.OfType<FrmReport>().Last();
                Assert.Contains("Car repair invoice", shown.Text);
                var tables = Ui.All<DataGridView>(shown).Select(g => (DataTable)g.DataSource).ToList();
                // Exactly two tables are expected, in this order: the invoice items, then the
                // parts checklist.
                Assert.Equal(new[] { "item", "CatTable" }, tables.Select(t => t.TableName));
                var checklist = tables[1].Rows.Cast<DataRow>().ToList();
                // Oil, which is on the order, must be flagged in its litre row; the filter, which
                // is not ordered, must appear unflagged.
                Assert.True(System.Convert.ToBoolean(checklist.Single(r => (string)r["ItemName"] == "زيت" && (string)r["Type"] == "لتر")["Flage"]));
                Assert.False(System.Convert.ToBoolean(checklist.Single(r => (string)r["ItemName"] == "فلتر")["Flage"]));
                shown.Close();
                main.Close();
            }
        }
    }
}
