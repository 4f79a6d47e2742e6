/*
 * Compares the item numbers of the current branch with those of another database and inserts into
 * the branch a copy of each item whose number it lacks. It then shows how many items were added.
 * Items the branch already has are left untouched, so changed names or prices in the source are
 * not carried over.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Brings a branch's items up to date with the main branch (branch 1): the items it lacks are copied.</summary>
    public partial class Clint_Frm_Syn : Form
    {
        private Button button_Syn = new Button { Dock = DockStyle.Top, Text = "مزامنة - Sync" };
        private Label label_Result = new Label { Dock = DockStyle.Fill };

        public Clint_Frm_Syn()
        {
            Text = "مزامنة الفرع - Branch sync";
            Width = 320;
            Height = 160;
            Controls.Add(label_Result);
            Controls.Add(button_Syn);
            button_Syn.Click += button_Syn_Click;
        }

        private void button_Syn_Click(object sender, EventArgs e)
        {
            using (var main = new User_DataDataContext(SharedSV.ConnectionString(SharedSV.DBNo.Replace("DBPROERP", "PROERP") + "_1")))
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                var have = db.T_Items.Select(i => i.Itm_No).ToList();
                // The whole source item table is loaded and filtered in memory against the
                // branch's numbers. Only the fields listed below are copied, so any other item
                // columns take their defaults in the branch.
                var missing = main.T_Items.ToList().Where(i => !have.Contains(i.Itm_No)).ToList();
                foreach (T_Item item in missing)
                    db.T_Items.InsertOnSubmit(new T_Item { Itm_No = item.Itm_No, Arb_Des = item.Arb_Des, Eng_Des = item.Eng_Des, ItmUnt = item.ItmUnt, ItmUntE = item.ItmUntE, ItmCat = item.ItmCat, BarCod1 = item.BarCod1, ItmTax = item.ItmTax, Price1 = item.Price1, Price2 = item.Price2, Price3 = item.Price3, Price4 = item.Price4, Price5 = item.Price5, LastCost = item.LastCost, DefultUnit = item.DefultUnit });
                db.SubmitChanges();
                label_Result.Text = missing.Count + " صنف - items";
            }
        }
    }
}
