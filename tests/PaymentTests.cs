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
    /// <summary>Issue orders, their returns and the cost invoice, opened from the main window.</summary>
    [Collection("program")]
    public class PaymentTests
    {
        /// <summary>
        /// Adds representative 3 only when the table lacks it, so calls from several tests add no
        /// duplicate key. It then creates the item through Ui.Item with the given store, quantity
        /// and last cost.
        /// </summary>
        private static void Data(string item, int store, double qty, double lastCost = 0)
        {
            using (var db = Cls_EntityConnect.dbBranchCS)
            {
                if (!db.T_Mndobs.Any(m => m.Mnd_ID == 3))
                    db.T_Mndobs.InsertOnSubmit(new T_Mndob { Mnd_ID = 3, Arb_Des = "سالم", Eng_Des = "Salem" });
                db.SubmitChanges();
            }
            Ui.Item(item, store, qty, 20, lastCost, 0.5);
        }

        private static void ToRepresentative(Form screen, string item, int store, string qty)
        {
            ((ComboBox)screen.Controls.Find("CmbInvSide", true)[0]).SelectedIndex = 0;
            ((ComboBox)screen.Controls.Find("CmbLegate", true)[0]).SelectedValue = 3;
            Ui.Line(screen, 1, item, store, qty);
        }

        [Fact]
        public void IssueOrder_ToARepresentative_TakesStock_AndItsReturnIsLimitedToWhatHeHolds()
        {
            Data("PAY1", 8, 10);
            using (var main = new Frm_Main())
            {
                main.Show();
                var order = Ui.Screen<INFrm_MPaymentOrder>(main);
                ((ComboBox)order.Controls.Find("CmbInvSide", true)[0]).SelectedIndex = 0;
                // Types the item code, store 8 and quantity 4 into columns 1, 6 and 7 with no
                // representative chosen, so Save stops at the representative check first.
                Ui.Type(Ui.Grid(order), 1, 1, "PAY1");
                Ui.Type(Ui.Grid(order), 1, 6, "8");
                Ui.Type(Ui.Grid(order), 1, 7, "4");
                Assert.StartsWith("يجب تحديد المندوب", Ui.Save(order));
                ToRepresentative(order, "PAY1", 8, "11");
                Assert.StartsWith("كمية الصنف المدخلة في السطر [ 1 ] أكبر من الكمية الفعلية الموجودة في المستودع", Ui.Save(order));
                Ui.Type(Ui.Grid(order), 1, 7, "4");
                Assert.Contains("تم الحفظ", Ui.Save(order));
                // The 10 in stock less the 4 issued leaves 6.
                Assert.Equal(6, Ui.StockOf("PAY1", 8));

                var back = Ui.Screen<INFrm_MPaymentOReturn>(main);
                ToRepresentative(back, "PAY1", 8, "5");
                // The representative holds only the 4 issued to him, so a return of 5 is refused;
                // a return of 3 is then accepted and brings store 8 to 6 + 3 = 9.
                Assert.StartsWith("كمية الصنف المدخلة في السطر [ 1 ] أكبر من الكمية الفعلية الذي يمتلكه هذا المندوب", Ui.Save(back));
                Ui.Type(Ui.Grid(back), 1, 7, "3");
                Assert.Contains("تم الحفظ", Ui.Save(back));
                Assert.Equal(9, Ui.StockOf("PAY1", 8));
                main.Close();
            }
        }

        [Fact]
        public void IssueOrder_ToACustomer_NeedsTheCustomerAccount()
        {
            Data("PAY2", 8, 10);
            Ui.OnScreen<INFrm_MPaymentOrder>(order =>
            {
                ((ComboBox)order.Controls.Find("CmbInvSide", true)[0]).SelectedIndex = 1;
                Ui.Type(Ui.Grid(order), 1, 1, "PAY2");
                Ui.Type(Ui.Grid(order), 1, 6, "8");
                Assert.StartsWith("يجب تحديد العميل / المورد", Ui.Save(order));
                // Passes when txtCustNo has the focus or when the form holds no focus at all.
                Assert.True(order.Controls.Find("txtCustNo", true)[0].Focused || !order.ContainsFocus);
            });
        }

        [Fact]
        public void CostInvoice_PricesFromTheChosenCost_ShowsStockPerStore_WarnsOnARepeat_AndMergesIt()
        {
            Data("FCT1", 9, 30, lastCost: 7);
            Data("FCT2", 10, 4);
            string seting = SharedSV.Settings_Sys.Seting;
            // Builds a 38-character setting string with only index 17 set to '1'; the old value is
            // restored in finally so later tests see it unchanged.
            SharedSV.Settings_Sys.Seting = new string('0', 17) + "1" + new string('0', 20);
            try
            {
                Ui.OnScreen<INFrm_Fact>(fact =>
                {
                    var price = (ComboBox)fact.Controls.Find("CmbInvPrice", true)[0];
                    price.SelectedIndex = 1;
                    Ui.Type(Ui.Grid(fact), 1, 1, "FCT1");
                    Assert.Equal(7.0, Convert.ToDouble(Ui.Grid(fact).GetData(1, 8)));
                    var stock = Ui.Grid(fact, "FlxStkQty");
                    // Single finds the one row of the per-store stock grid whose column 0 is "9",
                    // and throws if there is none or more than one.
                    int row9 = Enumerable.Range(1, stock.Rows.Count - 1).Single(r => (string)stock.GetData(r, 0) == "9");
                    Assert.Equal(30.0, Convert.ToDouble(stock.GetData(row9, 1)));

                    Ui.Type(Ui.Grid(fact), 2, 1, "FCT2");
                    // FCT2 was stocked only in store 10, so moving to it leaves store 9's quantity
                    // cell empty.
                    Assert.Null(stock.GetData(row9, 1));
                    price.SelectedIndex = 4;
                    Assert.Equal(0.5, Convert.ToDouble(Ui.Grid(fact).GetData(2, 8)));

                    Ui.Run(() => Ui.Type(Ui.Grid(fact), 2, 1, "FCT1"));
                    Assert.StartsWith("تنبيه .. لقد قمت بأدخال هذا الصنف مسبقاً", Ui.Seen.Single());
                    Assert.Equal(2.0, Convert.ToDouble(Ui.Grid(fact).GetData(1, 7)));
                    Assert.Equal(2.0, Convert.ToDouble(Ui.Grid(fact).GetData(1, 12)));
                    Assert.Equal("", Ui.Grid(fact).GetData(2, 1) ?? "");

                    Ui.Type(Ui.Grid(fact), 2, 1, "FCT2");
                    Ui.Run(() => Ui.Type(Ui.Grid(fact), 1, 1, "FCT2"));
                    Assert.Equal("FCT2", Ui.Grid(fact).GetData(1, 1));
                    Assert.Equal(3.0, Convert.ToDouble(Ui.Grid(fact).GetData(1, 12)));
                    Assert.Equal("", Ui.Grid(fact).GetData(2, 1) ?? "");

                    Assert.Contains("تم الحفظ", Ui.Save(fact));
                });
            }
            finally
            {
                SharedSV.Settings_Sys.Seting = seting;
            }
        }
    }
}
