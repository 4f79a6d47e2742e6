/*
 * Covers the stock document screens opened from the main window: transfer out, transfer in and
 * opening quantities. Each test seeds an item's stock, fills header boxes with Set and lines
 * through the grid, saves, and reads the stock and the stored headers back. Several tests then
 * reload a saved voucher by typing its number into textBox_ID and raising Enter, edit it and save
 * again, which checks how a resave counts the voucher's own old quantity. The tests share the
 * "program" collection, so the permission rows and fiscal-year settings they change are restored
 * in finally blocks.
 */
using C1.Win.C1FlexGrid;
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
    /// <summary>The document screens opened from the main window: entry, save, show again, and their checks.</summary>
    [Collection("program")]
    public class DocumentTests
    {



        /// <summary>
        /// Finds the named control anywhere under the form, nested containers included, and sets
        /// its text. A name with no match makes the [0] index throw, so a renamed box fails the
        /// test at once instead of being skipped.
        /// </summary>
        private static void Set(Form screen, string box, string text)
        {
            screen.Controls.Find(box, true)[0].Text = text;
        }



        /// <summary>
        /// Stock 10 in store 1; sending 4 to store 2 leaves 6, and the stored type-6 header names
        /// store 2 with a real quantity of 4. Reloading the voucher and lowering it to 3 gives 7,
        /// because the first 4 come back before the new 3 go out: 6 + 4 − 3 = 7. A second screen
        /// then meets stock forced to -1.
        /// </summary>
        [Fact]
        public void TransferOut_SavesHeaderLinesAndStock_ShowsTheVoucherByItsNumber_AndEditsIt()
        {
            Ui.Item("OUT1", 1, 10);
            string number = null;
            Ui.OnScreen<INVFrm_TransferOut>(screen =>
            {
                // The number shown by a fresh screen is the one the saved voucher takes, so it is
                // read before saving and used to reload later.
                number = screen.Controls.Find("textBox_ID", true)[0].Text;
                Set(screen, "txtStoreOutNo", "1");
                Set(screen, "txtStoreInOn", "2");
                Ui.Line(screen, 1, "OUT1", null, "4");
                Assert.Equal("صنف OUT1", Ui.Grid(screen).GetData(1, 2));
                Assert.Equal(10.0, Convert.ToDouble(Ui.Grid(screen).GetData(1, 24)));
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(6, Ui.StockOf("OUT1", 1));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(6, number);
                    Assert.Equal("2", head.StoreNoTo);
                    Assert.Equal(4, head.T_INVDETs.Single().RealQty);
                }

                Ui.Click("New")(screen);
                // The ?? "" lets a cleared cell read as null pass the same as an empty string.
                Assert.Equal("", Ui.Grid(screen).GetData(1, 1) ?? "");
                var id = (TextBox)screen.Controls.Find("textBox_ID", true)[0];
                id.Text = number;
                // OnKeyDown is protected on Control, so it is invoked through reflection to
                // deliver the Enter the box would get from the keyboard; the assertions below show
                // that the voucher with that number is loaded.
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(id, new object[] { new KeyEventArgs(Keys.Enter) });
                Assert.Equal("OUT1", Ui.Grid(screen).GetData(1, 1));
                Assert.Equal(4.0, Convert.ToDouble(Ui.Grid(screen).GetData(1, 7)));
                Assert.Equal("1", screen.Controls.Find("txtStoreOutNo", true)[0].Text);

                Ui.Type(Ui.Grid(screen), 1, 7, "3");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(7, Ui.StockOf("OUT1", 1));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    // Stock is set to -1 behind the form: the voucher's own 3 come back once,
                    // giving -1 + 3 = 2 available, so asking for 4 in the next screen must be
                    // refused.
                    db.T_STKSQTies.Single(s => s.itmNo == "OUT1" && s.storeNo == 1).stkQty = -1;
                    db.SubmitChanges();
                }
            });
            Ui.OnScreen<INVFrm_TransferOut>(screen =>
            {
                var id = (TextBox)screen.Controls.Find("textBox_ID", true)[0];
                id.Text = number;
                Ui.Raise(id, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Ui.Type(Ui.Grid(screen), 1, 7, "4");
                Assert.StartsWith("الكمية المدخلة اكبر من الكمية الموجودة", Ui.Save(screen));
            });
        }
    
        /// <summary>
        /// Stock 2. After each refusal only the field it names is corrected, so the next save meets
        /// the next check: missing destination store, 5 &gt; 2, expiry date without batch, batch
        /// without expiry, then a fiscal year of 2000 that today's date lies outside. AccSupDes and
        /// AccCusDes serve as the fiscal year's start and end here.
        /// </summary>
        [Fact]
        public void TransferOut_ValidData_RefusesEachBadVoucherWithItsMessage()
        {
            Ui.Item("VAL1", 1, 2);
            string start = SharedSV.Settings_Sys.AccSupDes, end = SharedSV.Settings_Sys.AccCusDes;
            Ui.OnScreen<INVFrm_TransferOut>(screen =>
            {
                Set(screen, "txtStoreOutNo", "1");
                Ui.Line(screen, 1, "VAL1", null, "1");
                Assert.Contains("You Should Enter The Store", Ui.Save(screen));

                Set(screen, "txtStoreInOn", "2");
                Ui.Type(Ui.Grid(screen), 1, 7, "5");
                Assert.StartsWith("الكمية المدخلة اكبر من الكمية الموجودة", Ui.Save(screen));

                Ui.Type(Ui.Grid(screen), 1, 7, "1");
                // Column 27 takes the expiry date and column 35 the batch number; each is cleared
                // again so the following check sees only its own problem.
                Ui.Type(Ui.Grid(screen), 1, 27, "2030/01/01");
                Assert.StartsWith("لا يمكن حفظ تاريخ الصلاحية بدون رقم التصنيع", Ui.Save(screen));
                Ui.Type(Ui.Grid(screen), 1, 27, "");
                Ui.Type(Ui.Grid(screen), 1, 35, "B9");
                Assert.StartsWith("لا يمكن حفظ رقم التصنيع بدون تاريخ الصلاحية", Ui.Save(screen));
                Ui.Type(Ui.Grid(screen), 1, 35, "");

                SharedSV.Settings_Sys.AccSupDes = "2000/01/01";
                SharedSV.Settings_Sys.AccCusDes = "2000/12/31";
                // The settings are put back in finally, so a failing assertion cannot leave the
                // whole collection outside its fiscal year.
                try
                {
                    Assert.StartsWith("لا يمكن إتمام العملية .. لقد تخطيت السنة المالية", Ui.Save(screen));
                }
                finally
                {
                    SharedSV.Settings_Sys.AccSupDes = start;
                    SharedSV.Settings_Sys.AccCusDes = end;
                }
                // None of the refused saves touched stock; only the final save drops it from 2 to
                // 1.
                Assert.Equal(2, Ui.StockOf("VAL1", 1));
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(1, Ui.StockOf("VAL1", 1));
            });
        }

        /// <summary>
        /// StorePr "3" on user 1 in the dbBranchRt permissions bars store 3, so sending from it is
        /// refused with a message naming the store. The finally block sets StorePr back to null for
        /// the tests that follow.
        /// </summary>
        [Fact]
        public void TransferOut_RefusesAStoreBarredToTheUser()
        {
            Ui.Item("BAR1", 3, 5);
            using (var db = Cls_EntityConnect.dbBranchRt)
            {
                db.T_Permissions.Single(p => p.UsrNo == 1).StorePr = "3";
                db.SubmitChanges();
            }
            try
            {
                Ui.OnScreen<INVFrm_TransferOut>(screen =>
                {
                    Set(screen, "txtStoreOutNo", "3");
                    Set(screen, "txtStoreInOn", "2");
                    Ui.Line(screen, 1, "BAR1", null, "1");
                    Assert.StartsWith("تم حظر استخدام المستودع رقم  [ 3 ]", Ui.Save(screen));
                });
            }
            finally
            {
                using (var db = Cls_EntityConnect.dbBranchRt)
                {
                    db.T_Permissions.Single(p => p.UsrNo == 1).StorePr = null;
                    db.SubmitChanges();
                }
            }
        }

        /// <summary>
        /// Store 4 holds 10; sending 6 to store 5 leaves 4. A receipt of 7 is refused as more than
        /// was sent out. Receiving 6 is accepted, after which store 5 holds 6.
        /// </summary>
        [Fact]
        public void TransferIn_ReceivesNoMoreThanTheSourceStoreSent()
        {
            Ui.Item("IN1", 4, 10);
            using (var main = new Frm_Main())
            {
                main.Show();
                var sent = Ui.Screen<INVFrm_TransferOut>(main);
                Set(sent, "txtStoreOutNo", "4");
                Set(sent, "txtStoreInOn", "5");
                Ui.Line(sent, 1, "IN1", null, "6");
                Assert.Contains("تم الحفظ", Ui.Save(sent));

                // The two stores are swapped on the receipt: it comes out of 5, the destination of
                // the transfer out, and into 4.
                var received = Ui.Screen<INVFrm_TransferIn>(main);
                Set(received, "txtStoreOutNo", "5");
                Set(received, "txtStoreInOn", "4");
                Ui.Line(received, 1, "IN1", null, "7");
                Assert.Contains("أكبر من إجمالي الكمية الفعلية التي تم إخراجها", Ui.Save(received));
                Ui.Type(Ui.Grid(received), 1, 7, "6");
                Assert.Contains("تم الحفظ", Ui.Save(received));
                Assert.Equal(4, Ui.StockOf("IN1", 4));
                Assert.Equal(6, Ui.StockOf("IN1", 5));
                main.Close();
            }
        }

        /// <summary>
        /// Sends 6 from store 8 to store 9 and receives them. The receipt is cleared with New,
        /// reloaded by number, switched with switchButton_TransTyp and lowered to 5. Store 9 then
        /// holds 5, so the resave replaced the first receipt's 6 rather than adding to them.
        /// </summary>
        [Fact]
        public void TransferIn_AShownVoucherFromAnotherBranch_IsEditedAndSaved()
        {
            Ui.Item("IN2", 8, 10);
            using (var main = new Frm_Main())
            {
                main.Show();
                var sent = Ui.Screen<INVFrm_TransferOut>(main);
                Set(sent, "txtStoreOutNo", "8");
                Set(sent, "txtStoreInOn", "9");
                Ui.Line(sent, 1, "IN2", null, "6");
                Assert.Contains("تم الحفظ", Ui.Save(sent));

                var received = Ui.Screen<INVFrm_TransferIn>(main);
                var id = Ui.Box<TextBox>(received, "textBox_ID");
                string number = id.Text;
                Set(received, "txtStoreOutNo", "9");
                Set(received, "txtStoreInOn", "8");
                Ui.Line(received, 1, "IN2", null, "6");
                Assert.Contains("تم الحفظ", Ui.Save(received));
                Ui.Click("New")(received);
                id.Text = number;
                Ui.Raise(id, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Ui.Box<DevComponents.DotNetBar.SwitchButton>(received, "switchButton_TransTyp").Value = true;
                Ui.Type(Ui.Grid(received), 1, 7, "5");
                Assert.Contains("تم الحفظ", Ui.Save(received));
                Assert.Equal(5, Ui.StockOf("IN2", 9));
                main.Close();
            }
        }

        /// <summary>
        /// Opening quantities: grid columns 1, 6, 7, 35 and 27 take item, store, quantity, batch
        /// and expiry, and saving 12 sets store 7 to 12. Reloaded, the quantity reads back from
        /// column 12, the batch from 35, and column 24 shows 0. A second screen reloads the voucher
        /// after its batch has been nulled in the database.
        /// </summary>
        [Fact]
        public void OpeningQuantities_SavesTheStock_AndSetLinesShowsTheSavedVoucher()
        {
            Ui.Item("OPN1", 7, 0);
            string number = null;
            Ui.OnScreen<INFrm_MOpenQuantities>(screen =>
            {
                number = screen.Controls.Find("textBox_ID", true)[0].Text;
                Ui.Type(Ui.Grid(screen), 1, 1, "OPN1");
                Ui.Type(Ui.Grid(screen), 1, 6, "7");
                Ui.Type(Ui.Grid(screen), 1, 7, "12");
                Ui.Type(Ui.Grid(screen), 1, 35, "LOT1");
                Ui.Type(Ui.Grid(screen), 1, 27, "2031/05/01");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(12, Ui.StockOf("OPN1", 7));

                Ui.Click("New")(screen);
                var id = (TextBox)screen.Controls.Find("textBox_ID", true)[0];
                id.Text = number;
                typeof(Control).GetMethod("OnKeyDown", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(id, new object[] { new KeyEventArgs(Keys.Enter) });
                Assert.Equal("OPN1", Ui.Grid(screen).GetData(1, 1));
                Assert.Equal(12.0, Convert.ToDouble(Ui.Grid(screen).GetData(1, 12)));
                Assert.Equal("LOT1", Ui.Grid(screen).GetData(1, 35));
                Assert.Equal(0.0, Convert.ToDouble(Ui.Grid(screen).GetData(1, 24)));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    // Header type 10 with the screen's number holds one line; setting its RunCod
                    // to null checks below that a line without a batch still reloads with no
                    // message shown.
                    db.StockInvHead(10, number).T_INVDETs.Single().RunCod = null;
                    db.SubmitChanges();
                }
            });
            Ui.OnScreen<INFrm_MOpenQuantities>(screen =>
            {
                var id = (TextBox)screen.Controls.Find("textBox_ID", true)[0];
                id.Text = number;
                Ui.Run(() => Ui.Raise(id, "OnKeyDown", new KeyEventArgs(Keys.Enter)));
                Assert.Empty(Ui.Seen);
                Assert.Equal(0.0, Convert.ToDouble(Ui.Grid(screen).GetData(1, 24)));
            });
        }
    }
}
