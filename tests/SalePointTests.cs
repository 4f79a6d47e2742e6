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
        [Fact]
        public void SalePoint_ScansAnItem_RefusesAnUnpaidSale_SavesAndStartsTheNext()
        {
            Ui.Item("SP1", 1, 10, 20);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_Items.Single(i => i.Itm_No == "SP1").BarCod1 = "6281000000011";
                db.SubmitChanges();
            }
            using (var main = new Frm_Main())
            {
                main.Show();
                var screen = Ui.Screen<INFrm_SalePoint>(main);
                var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
                barcode.Text = "6281000000011";
                Ui.Raise(barcode, "OnLeave", System.EventArgs.Empty);
                Assert.Equal("SP1", Ui.Grid(screen).GetData(1, 1));
                Ui.Type(Ui.Grid(screen), 1, 7, "2");
                Assert.Equal(40, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Assert.Contains("Saved", Ui.Save(screen));
                Assert.Equal(8, Ui.StockOf("SP1", 1));
                Assert.NotEqual(number, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal(SharedSV.UserNo, db.StockInvHead(1, number).SalsManNo);
                main.Close();
            }
        }
    
        /// <summary>Sets the user's permissions for one test (the screens read them when they open) and puts them back.</summary>
        private static void WithPermissions(System.Action<T_Permissions> change, System.Action test)
        {
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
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
                    permission.RepInv2 = permission.RepInv4 = "0";
                    permission.MaxDiscountSals = 0;
                    permission.StkRep = permission.SetStr = permission.FilStr = null;
                    db.SubmitChanges();
                }
            }
        }

        [Fact]
        public void SalePoint_ValidData_RefusesACreditSaleWithoutCustomer_AndASaleBeyondStock()
        {
            Ui.Item("SP2", 2, 0, 10);
            Ui.Item("SP3", 2, 5, 10);
            using (var main = new Frm_Main())
            {
                main.Show();
                var screen = Ui.Screen<INFrm_SalePoint>(main);
                Ui.Line(screen, 1, "SP3", 2, "1");
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                Assert.Equal("لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل", Ui.Save(screen));
                Ui.Box<CheckBox>(screen, "checkBox_Chash").Checked = true;
                Ui.Line(screen, 2, "SP2", 2, "1");
                Assert.StartsWith("لا يمكن البيع بأكثر من الكمية", Ui.Save(screen));
                Assert.Equal(0, Ui.Grid(screen).GetData(2, 7));
                main.Close();
            }
        }

        [Fact]
        public void SalePoint_KeepsTheWholesalePrice_WarnsOnARepeatedItem_AndCapsTheDiscount()
        {
            Ui.Item("SP4", 4, 10, 30);
            WithPermissions(p => { p.RepInv2 = "2"; p.MaxDiscountSals = 10; }, () =>
            {
                using (var main = new Frm_Main())
                {
                    main.Show();
                    var screen = Ui.Screen<INFrm_SalePoint>(main);
                    Ui.Line(screen, 1, "SP4", 4, "1");
                    Ui.Run(() => Ui.Type(Ui.Grid(screen), 1, 8, "25"));
                    Assert.Equal("يجب البيع بسعر الجملة .. راجع صلاحيات المستخدمين", Ui.Seen.Single());
                    Assert.Equal(30.0, Ui.Grid(screen).GetData(1, 8));
                    var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
                    barcode.Text = "SP4";
                    Ui.Run(() => Ui.Raise(barcode, "OnLeave", System.EventArgs.Empty));
                    Assert.Equal("تنبيه .. لقد قمت بأدخال هذا الصنف مسبقاً في هذه الفاتورة", Ui.Seen.Single());
                    Ui.Run(() => Ui.Box<DoubleInput>(screen, "txtDiscountP").Value = 15);
                    Assert.StartsWith("لقد تجاوزت نسبة الخصم المسموحة لك", Ui.Seen.Single());
                    Assert.Equal(10, Ui.Box<DoubleInput>(screen, "txtDiscountP").Value);
                    main.Close();
                }
            });
        }

        [Fact]
        public void SalePoint_ShowsAnInvoiceReadByNumber_EditsIt_AndDeletesIt()
        {
            Ui.Item("SP5", 5, 10, 10);
            using (var main = new Frm_Main())
            {
                main.Show();
                var screen = Ui.Screen<INFrm_SalePoint>(main);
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
                    Assert.Equal(1, db.StockInvHead(1, number).IfDel);
                main.Close();
            }
        }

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
            }
            using (var main = new Frm_Main())
            {
                main.Show();
                var screen = Ui.Screen<INFrm_SalePoint>(main);
                Ui.Line(screen, 1, "SP6", 6, "1");
                Ui.Line(screen, 2, "SP7", 6, "2");
                var network = Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc");
                network.Value = 30;
                Ui.Run(() => Ui.Raise(network, "OnKeyDown", new KeyEventArgs(Keys.Return)));
                Assert.Contains("Saved", Ui.Seen.Single());
                var printed = Application.OpenForms.OfType<FrmReport>().Where(f => f.Text == "Kitchen" || f.Text == "Bar").ToList();
                Assert.Equal(new[] { "Bar", "Kitchen" }, printed.Select(f => f.Text).OrderBy(t => t));
                printed.ForEach(f => f.Close());
                Assert.Equal(9, Ui.StockOf("SP6", 6));
                main.Close();
            }
        }
    }
}
