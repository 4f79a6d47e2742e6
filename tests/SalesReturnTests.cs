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
        [Fact]
        public void SalesReturn_SavesLinesStockAndJournalHead_ListsItAndShowsItAgain()
        {
            Ui.Item("SR1", 21, 5, 100);
            using (var main = new Frm_Main())
            {
                main.Show();
                var screen = Ui.Screen<INFrm_SalesReturn>(main);
                Ui.Line(screen, 1, "SR1", 21, "2");
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtPaymentLoc").Value);
                Assert.Contains("Saved", Ui.Save(screen));
                Assert.Equal(7, Ui.StockOf("SR1", 21));
                string number = Ui.Box<TextBox>(screen, "textBox_ID").Text;
                using (var db = Cls_EntityConnect.dbBranchCS)
                {
                    T_GDHEAD head = db.T_GDHEADs.Single(g => g.gdTyp == 3 && g.gdNo == number);
                    Assert.Equal(200, head.gdTot);
                    Assert.Equal("مئتان", head.ArbTaf);
                    Assert.Equal("two hundred", head.EngTaf);
                }
                Ui.Run(() => Ui.Click("جديد")(screen));
                Assert.NotEqual(number, Ui.Box<TextBox>(screen, "textBox_ID").Text);
                Ui.Box<TextBox>(screen, "textBox_ID").Text = number;
                Assert.Equal(200, Ui.Box<DoubleInput>(screen, "txtTotalAmLoc").Value);
                Assert.Equal("SR1", Ui.Grid(screen).GetData(1, 1));
                var list = Ui.Box<DevComponents.DotNetBar.SuperGrid.SuperGridControl>(screen, "DGV_Main");
                Assert.Equal(number, list.PrimaryGrid.GetCell(list.Rows.Count - 1, 0).Value);
                Assert.Equal("رقم الفاتورة", list.Columns["InvNo"].HeaderText);
                main.Close();
            }
        }
    }
}
