/*
 * Drives the purchase return, supplier quotation and customer quotation screens. Each test checks
 * Save's messages, the saved head and lines read through StockInvHead with types 4, 8 and 7, and
 * the store stock. Several tests change shared state, such as SharedSV.Settings_Sys fields, the
 * thread culture, a file under the startup folder's Script folder or current-user registry keys,
 * and undo it in finally, because the collection shares one program state. Items are seeded
 * through Ui.Item, and supplier accounts directly in the branch database.
 */
using RalteRex.DbClasses;
using RalteRex.DbClasses.linqC;
using RalteRex.Forms;
using RalteRex.SharedV;
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace RalteRex.Tests
{
    /// <summary>Purchase returns and the two quotations, opened from the main window.</summary>
    [Collection("program")]
    public class QuotationTests
    {



        [Fact]
        public void PurchaseReturn_PaysByTheChosenMode_TakesStockBack_AndRefusesBadPayments()
        {
            // PR1 gets 20 units in store 11, which the return of 3 below brings down to 17.
            Ui.Item("PR1", 11, 20, 10, 6);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // Account 2202 differs from 2201 only by StopInvTyp = 1, and the test expects a
                // cash return to it to be refused.
                db.T_AccDefs.InsertAllOnSubmit(new[]
                {
                    new T_AccDef { AccDef_No = "2201", Arb_Des = "مورد", Lev = 4, Sts = 0, MaxLemt = 0 },
                    new T_AccDef { AccDef_No = "2202", Arb_Des = "مورد نقدي ممنوع", Lev = 4, Sts = 0, MaxLemt = 0, StopInvTyp = 1 },
                });
                db.SubmitChanges();
            }
            Ui.OnScreen<INFrm_PuchaesReturn>(screen =>
            {
                Ui.Line(screen, 1, "PR1", 11, "3");
                Ui.Type(Ui.Grid(screen), 1, 8, "10.1");
                Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                // Marking the return as credit puts the whole net, 3 × 10.1 = 30.3, in the credit
                // amount.
                Assert.Equal(30.3, Ui.Box<DevComponents.Editors.DoubleInput>(screen, "doubleInput_CreditLoc").Value);
                // On credit with no supplier account, Save refuses before any other check.
                Assert.StartsWith("لا يمكن حفظ فاتورة آجلة بدون رقم حساب المورد", Ui.Save(screen));

                Ui.Box<CheckBox>(screen, "checkBox_Chash").Checked = true;
                Ui.Box<TextBox>(screen, "txtCustNo").Text = "2202";
                // Switching to cash moves the full 30.3 into the cash payment box.
                Assert.Equal(30.3, Ui.Box<DevComponents.Editors.DoubleInput>(screen, "txtPaymentLoc").Value);
                Assert.StartsWith("لا يمكن إتمام العملية .. وذلك لأن حساب المورد غير مصرح له الشراء بالنقدي", Ui.Save(screen));

                Ui.Box<TextBox>(screen, "txtCustNo").Text = "2201";
                Ui.Box<DevComponents.Editors.DoubleInput>(screen, "txtPaymentLoc").Value = 20;
                // Cash of 20 against a net of 30.3 is refused. Cash of 10.1 plus 20.2 by network
                // adds up to 30.3 and is accepted.
                Assert.StartsWith("يجب ان يكون مجموع المدفوعات النقدية والآجلة مساوية لصافي الفاتورة", Ui.Save(screen));
                Ui.Box<DevComponents.Editors.DoubleInput>(screen, "txtPaymentLoc").Value = 10.1;
                Ui.Box<DevComponents.Editors.DoubleInput>(screen, "doubleInput_NetWorkLoc").Value = 20.2;
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                Assert.Equal(17, Ui.StockOf("PR1", 11));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(4, screen.Controls.Find("textBox_ID", true)[0].Text);
                    // The head is expected to be saved as cash, with 20.2 by network and supplier
                    // 2201.
                    Assert.Equal(1, head.IsCash);
                    Assert.Equal(20.2, head.NetworkPay);
                    Assert.Equal("2201", head.CusVenNo);
                }

                // Keeps both date settings and the culture, then narrows the range to the year
                // 2000 under ar-SA, so Save is refused with the fiscal year message. All three
                // values are restored in finally even if the assert fails.
                var (from, to, culture) = (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes, Thread.CurrentThread.CurrentCulture);
                (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes) = ("2000/01/01", "2000/12/31");
                Thread.CurrentThread.CurrentCulture = new CultureInfo("ar-SA");
                try
                {
                    Assert.StartsWith("لا يمكن إتمام العملية .. لقد تخطيت السنة المالية", Ui.Save(screen));
                }
                finally
                {
                    (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes, Thread.CurrentThread.CurrentCulture) = (from, to, culture);
                }
            });
        }

        [Fact]
        public void SupplierQuotation_NeedsItsRepresentativeWhenTheSettingSaysSo_SplitsLotsWithItsScript_AndMovesNoStock()
        {
            // Puts 5 units of SQ1 in store 12; the quotation must leave them untouched.
            Ui.Item("SQ1", 12, 5, 10, 6);
            string seting = SharedSV.Settings_Sys.Seting;
            var (from, to, lines) = (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes, SharedSV.Settings_Sys.LineOfInvoices);
            string script = Path.Combine(Application.StartupPath, "Script", "SecriptStons.dll");
            // Sets only index 7 of a 38-character setting string to '1', and opens the date range
            // with LineOfInvoices set to 3. Every changed value is restored in finally.
            SharedSV.Settings_Sys.Seting = new string('0', 7) + "1" + new string('0', 30);
            (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes, SharedSV.Settings_Sys.LineOfInvoices) = ("2000/01/01", "2099/12/31", 3);
            try
            {
                Ui.OnScreen<INFrm_SuppQutation>(screen =>
                {
                    Ui.Line(screen, 1, "SQ1", 12, "1250");
                    // With that setting in force and no representative chosen, Save is refused.
                    // The original setting is then put back so the next save can pass.
                    Assert.StartsWith("يجب تحديد المندوب", Ui.Save(screen));
                    SharedSV.Settings_Sys.Seting = seting;

                    // Writes an empty file at Script\SecriptStons.dll under the startup folder
                    // before saving; the folder is deleted in finally.
                    Directory.CreateDirectory(Path.GetDirectoryName(script));
                    File.WriteAllText(script, "");
                    Assert.Contains("تم الحفظ", Ui.Save(screen));
                    // The single line of 1250 is saved as three lines of 500, 500 and 250 with
                    // LineOfInvoices at 3, and store 12 still holds 5.
                    Assert.Equal(new[] { 500.0, 500.0, 250.0 }, Enumerable.Range(1, 3).Select(r => Convert.ToDouble(Ui.Grid(screen).GetData(r, 7))));
                    Assert.Equal(5, Ui.StockOf("SQ1", 12));
                });
            }
            finally
            {
                SharedSV.Settings_Sys.Seting = seting;
                (SharedSV.Settings_Sys.AccSupDes, SharedSV.Settings_Sys.AccCusDes, SharedSV.Settings_Sys.LineOfInvoices) = (from, to, lines);
                Directory.Delete(Path.GetDirectoryName(script), true);
            }
        }

        [Fact]
        public void SupplierQuotation_OnCredit_IsSaved_EachLotWithItsOwnQuantityAndAmount()
        {
            // SQ2 starts with no stock in store 15, so the credit quotation is saved with nothing
            // on hand.
            Ui.Item("SQ2", 15, 0, 2);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                db.T_AccDefs.InsertOnSubmit(new T_AccDef { AccDef_No = "2203", Arb_Des = "مورد آجل", Lev = 4, Sts = 0, MaxLemt = 0 });
                db.SubmitChanges();
            }
            // Creates the same empty script file before the screen opens, and removes it in
            // finally.
            string script = Path.Combine(Application.StartupPath, "Script", "SecriptStons.dll");
            Directory.CreateDirectory(Path.GetDirectoryName(script));
            File.WriteAllText(script, "");
            try
            {
                Ui.OnScreen<INFrm_SuppQutation>(screen =>
                {
                    Ui.Box<TextBox>(screen, "txtCustNo").Text = "2203";
                    Ui.Box<CheckBox>(screen, "checkBox_Credit").Checked = true;
                    Ui.Line(screen, 1, "SQ2", 15, "700");
                    Assert.Contains("تم الحفظ", Ui.Save(screen));
                    using (var db = Cls_EntityConnect.dbBranchCS)
                    {
                        T_INVHED head = db.StockInvHead(8, screen.Controls.Find("textBox_ID", true)[0].Text);
                        Assert.Equal(0, head.IsCash);
                        // The 700 is split into lots of 500 and 200. Each amount is the quantity ×
                        // 2 (1000 and 400), where 2 is the fourth value given to Ui.Item. IsCash 0
                        // marks the head as credit.
                        Assert.Equal(new[] { (500.0, 1000.0), (200.0, 400.0) }, head.T_INVDETs.OrderBy(d => d.InvSer).Select(d => (d.RealQty ?? 0, d.Amount ?? 0)));
                    }
                });
            }
            finally
            {
                Directory.Delete(Path.GetDirectoryName(script), true);
            }
        }

        [Fact]
        public void CustomerQuotation_IsSaved()
        {
            Ui.Item("CQ1", 13, 5, 10, 6);
            Ui.OnScreen<INVFrm_CustQutation>(screen =>
            {
                Ui.Box<TextBox>(screen, "txtCustNo").Text = "1101";
                Ui.Line(screen, 1, "CQ1", 13, "2");
                // A customer quotation moves no stock, so store 13 keeps its 5.
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                    Assert.Equal("1101", db.StockInvHead(7, screen.Controls.Find("textBox_ID", true)[0].Text).CusVenNo);
                Assert.Equal(5, Ui.StockOf("CQ1", 13));
            });
        }

        [Fact]
        public void CustomerQuotation_IsRefused_WhenTheCopyIsFlaggedAsRemote()
        {
            Ui.Item("CQ2", 14, 5, 10, 6);
            // Creates the first key and writes vRemotly = 1 under the second. With both present,
            // Save is expected to show no message and save no head. Both trees are deleted in
            // finally.
            Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\PROFHRDW\ItIntel").Dispose();
            using (var flag = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(@"Software\PRF ANd Setting\WinSystemOperation"))
                flag.SetValue("vRemotly", "1");
            try
            {
                Ui.OnScreen<INVFrm_CustQutation>(screen =>
                {
                    Ui.Line(screen, 1, "CQ2", 14, "2");
                    string number = screen.Controls.Find("textBox_ID", true)[0].Text;
                    Ui.Run(() => Ui.Click("Save")(screen));
                    Assert.Empty(Ui.Seen);
                    using (var db = Cls_EntityConnect.dbBranchCS)
                        Assert.Equal(0, db.StockInvHead(7, number).InvHed_ID);
                });
            }
            finally
            {
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\PRF ANd Setting\WinSystemOperation", false);
                Microsoft.Win32.Registry.CurrentUser.DeleteSubKeyTree(@"Software\PROFHRDW", false);
            }
        }

        [Fact]
        public void CustomerQuotation_StartsWithTheTypesAccounts_AndSavesAnAccountRetypedOnAShownQuotation()
        {
            Ui.Item("CQ3", 15, 5, 10);
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                // Invoice type 7's setting gets debit 1701 and credit 4701, which the screen
                // should show by name when it opens.
                db.T_AccDefs.InsertAllOnSubmit(new[] { new T_AccDef { AccDef_No = "1701", Arb_Des = "عملاء العروض" }, new T_AccDef { AccDef_No = "4701", Arb_Des = "مبيعات العروض" }, new T_AccDef { AccDef_No = "4702", Arb_Des = "مبيعات أخرى" } });
                T_INVSETTING setting = db.T_INVSETTINGs.Single(i => i.InvID == 7);
                (setting.AccDebit, setting.AccCredit) = ("1701", "4701");
                db.SubmitChanges();
            }
            Ui.OnScreen<INVFrm_CustQutation>(screen =>
            {
                var (number, credit) = (Ui.Box<TextBox>(screen, "textBox_ID"), Ui.Box<TextBox>(screen, "txtCredit1"));
                Assert.Equal(("عملاء العروض", "مبيعات العروض"), (Ui.Box<TextBox>(screen, "txtDebit1").Text, credit.Text));
                Ui.Line(screen, 1, "CQ3", 15, "2");
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                string saved = number.Text;
                // New clears the screen. Typing the saved number and raising Enter reloads that
                // quotation, whose credit box shows the account name again.
                Ui.Click("New")(screen);
                number.Text = saved;
                Ui.Raise(number, "OnKeyDown", new KeyEventArgs(Keys.Enter));
                Assert.Equal("مبيعات العروض", credit.Text);
                // Typing 4702 and raising OnLeave sets the new credit account. Saving the shown
                // quotation then stores debit 1701 and credit 4702 on the same head.
                credit.Text = "4702";
                Ui.Raise(credit, "OnLeave", EventArgs.Empty);
                Assert.Contains("تم الحفظ", Ui.Save(screen));
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_INVHED head = db.StockInvHead(7, saved);
                    Assert.Equal(("1701", "4702"), (head.DebitAcc, head.CreditAcc));
                }
            });
        }
    }
}
