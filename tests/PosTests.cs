/*
 * Drives the quick point of sale screen. Scan types a code into the barcode box and raises Enter.
 * Each test seeds items, accounts or printers in the branch database before opening the screen.
 * The tests then read totals from the screen's inputs, answer dialogs through Ui.Run with Ui.Pick
 * or Ui.Click, and check the saved invoice head and the store stock.
 */
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.SharedV;
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>The quick point of sale, opened from the main window.</summary>
    [Collection("program")]
    public class PosTests
    {
        /// <summary>
        /// Sets the text and raises OnKeyDown with Return directly, so the screen's own key handler
        /// adds the line the way a scanner's Enter would.
        /// </summary>
        private static void Scan(Form screen, string code)
        {
            var barcode = Ui.Box<TextBox>(screen, "textBox_Barcode");
            barcode.Text = code;
            Ui.Raise(barcode, "OnKeyDown", new KeyEventArgs(Keys.Return));
        }

        [Fact]
        public void Pos_PicksACustomer_SavesTheScannedSalePaidInCash_PrintsItsKitchenTicket_AndStartsANewSale()
        {
            Ui.Item("PS1", 1, 10, 10);
            Ui.Item("PS2", 1, 10, 20);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // PS1 is put in category 81 and given a barcode. A network printer row names
                // "Coffee bar" for category 81 and the current user, so saving a sale with PS1 is
                // expected to open a report window with that title.
                db.T_CATEGORies.InsertOnSubmit(new T_CATEGORY { CAT_ID = 81, CAT_No = "81", Arb_Des = "مشروبات" });
                db.T_Items.Single(i => i.Itm_No == "PS1").ItmCat = 81;
                db.T_Items.Single(i => i.Itm_No == "PS1").BarCod1 = "6281000000071";
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1371", Arb_Des = "زبون المقهى", Mobile = "0551000071", TaxNo = "300071", AccCat = 4, Lev = 4, Sts = 0 });
                db.SubmitChanges();
                db.ExecuteCommand("INSERT INTO T_Net_Printer (Net_Print_Name, CAT_No, user_no) VALUES ({0}, {1}, {2})", "Coffee bar", "81", SharedSV.UserNo);
            }
            Ui.OnScreen<Frm_Pos>(screen =>
            {
                Scan(screen, "6281000000071");
                Scan(screen, "6281000000071");
                Scan(screen, "PS2");
                // Two scans of PS1's barcode and one of PS2's give 2 × 10 + 20 = 40, using the
                // fourth values passed to Ui.Item.
                Assert.Equal(40, Ui.Box<DoubleInput>(screen, "TxtInvTotLocCur").Value);
                // Clicks the "..." button and picks the row whose AccDef_No is 1371 in the dialog
                // that opens. This should fill the customer name and put the number in txtDebit2's
                // Tag.
                Ui.Run(() => Ui.Click("...")(screen), Ui.Pick("AccDef_No", "1371"));
                Assert.Equal("زبون المقهى", Ui.Box<TextBox>(screen, "txtCustName").Text);
                Assert.Equal("1371", Ui.Box<TextBox>(screen, "txtDebit2").Tag);
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                // The ticket window can open after Save returns, so the loop pumps messages with
                // DoEvents for up to 10 seconds. Only then does the test assert that exactly one
                // such window is open, and close it.
                var until = DateTime.Now.AddSeconds(10);
                while (!Application.OpenForms.OfType<FrmReport>().Any(f => f.Text == "Coffee bar") && DateTime.Now < until)
                    Application.DoEvents();
                Assert.Single(Application.OpenForms.OfType<FrmReport>().Where(f => f.Text == "Coffee bar")).Close();
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(1, number);
                    // The whole net of 40 is expected as cash paid, against customer 1371.
                    Assert.Equal(("1371", 40.0, 40.0), (head.CusVenNo, head.InvNet, head.CashPay));
                }
                // The 10 in stock less the two PS1 scans leaves 8.
                Assert.Equal(8, Ui.StockOf("PS1", 1));
                Assert.Empty(Ui.Box<DataGridView>(screen, "DGVSaleItems").Rows);
                // After the save the sale grid is empty and the number box shows the saved number
                // plus one, so a new sale has started.
                Assert.Equal((int.Parse(number) + 1).ToString(), Ui.Box<TextBox>(screen, "textBox_ID").Text);
            });
        }

        [Fact]
        public void Pos_ChargesTheNetworkAccountsBankCommission()
        {
            Ui.Item("PS3", 1, 10, 100);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // The account is flagged BankComm = 1. Its rate of 2 and tax of 15 are set by a
                // raw UPDATE that runs after SubmitChanges, so the row already exists.
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1173", Arb_Des = "بنك مدى", Lev = 4, Sts = 0, BankComm = 1 });
                db.SubmitChanges();
                db.ExecuteCommand("UPDATE T_AccDef SET BankComm_Rate = {0}, BankComm_Tax = {1} WHERE AccDef_No = {2}", 2.0, 15.0, "1173");
            }
            Ui.WithNetworkAccount("1173", main =>
            {
                var screen = Ui.Screen<Frm_Pos>(main);
                Scan(screen, "PS3");
                Ui.Box<DoubleInput>(screen, "doubleInput_NetWorkLoc").Value = 100;
                Ui.Box<SwitchButton>(screen, "switchButton_BankComm").Value = true;
                // With 100 paid by network and the commission switch on, both commission boxes are
                // expected to read 3.45; turning the switch off brings the commission back to 0.
                Assert.Equal(3.45, Ui.Box<DoubleInput>(screen, "txtTotBankComm").Value, 2);
                Assert.Equal(3.45, Ui.Box<DoubleInput>(screen, "txtTotBankCommLoc").Value);
                Ui.Box<SwitchButton>(screen, "switchButton_BankComm").Value = false;
                Assert.Equal(0, Ui.Box<DoubleInput>(screen, "txtTotBankComm").Value);
            });
        }

        [Fact]
        public void Pos_RefusesACreditSaleWithoutACustomer_AndACashSaleToACreditOnlyCustomer_AndAddsATypedCustomer()
        {
            Ui.Item("PS4", 1, 10, 50);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // Account 1374 differs from a plain account by StopInvTyp = 1, and the test
                // expects a cash sale to it to be refused.
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "1374", Arb_Des = "زبون آجل فقط", Lev = 4, Sts = 0, StopInvTyp = 1 });
                db.SubmitChanges();
            }
            Ui.OnScreen<Frm_Pos>(screen =>
            {
                Scan(screen, "PS4");
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                // A credit sale with no customer number is refused first.
                Assert.Equal("لا يمكن حفظ فاتورة آجلة بدون رقم حساب العميل", Ui.Save(screen));
                Ui.Box<CheckBox>(screen, "checkBox_Chash").Checked = true;
                Ui.Box<TextBox>(screen, "txtCustNo").Text = "1374";
                Assert.Equal("لا يمكن إتمام العملية .. وذلك لأن حساب العميل غير مصرح له البيع بالنقدي ", Ui.Save(screen));
                // Clearing the number and typing only a name and mobile leaves a customer with no
                // account. Save then asks a question that Ui.Click("Yes") answers, and the last
                // captured message should report the save.
                Ui.Box<TextBox>(screen, "txtCustNo").Text = "";
                Ui.Box<TextBox>(screen, "txtCustName").Text = "زبون جديد PS4";
                Ui.Box<TextBox>(screen, "text_Mobile").Text = "0551000074";
                Ui.Run(() => Ui.Click("Save")(screen), Ui.Click("Yes"));
                Assert.Contains("تم الحفظ", Ui.Seen.Last());
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_AccDef added = db.T_AccDefs.Single(a => a.Arb_Des == "زبون جديد PS4");
                    Assert.Equal(("0551000074", 4), (added.Mobile, added.Lev));
                    // The new account takes the typed mobile and level 4, and the newest head of
                    // type 1 points to its number.
                    Assert.Equal(added.AccDef_No, db.T_INVHEDs.Where(h => h.InvTyp == 1).OrderByDescending(h => h.InvHed_ID).First().CusVenNo);
                }
            });
        }
    }
}
