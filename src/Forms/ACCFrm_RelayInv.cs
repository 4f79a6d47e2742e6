/*
 * Lists the non-deleted type-1 invoice numbers that no type-1 journal head carries as its gdNo,
 * and on the button inserts one head per such number, then empties the list. The list and the
 * relay each work out this set again from the database, each in its own data context. The relay
 * therefore acts on the database as it is at the click, not on what the list shows.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Relays the point-of-sale invoices that have no journal head yet: each gets its head (type 1, its number and net).</summary>
    public partial class ACCFrm_RelayInv : Form
    {
        private ListBox listBox_Invoices = new ListBox { Dock = DockStyle.Fill };
        private Button button_Relay = new Button { Dock = DockStyle.Bottom, Text = "ترحيل - Relay" };

        public ACCFrm_RelayInv()
        {
            Text = "ترحيل الفواتير - Relay invoices";
            Width = 360;
            Height = 300;
            Controls.Add(listBox_Invoices);
            Controls.Add(button_Relay);
            Load += (s, e) => listBox_Invoices.Items.AddRange(Unrelayed().ToArray());
            button_Relay.Click += button_Relay_Click;
        }

        private System.Collections.Generic.List<string> Unrelayed()
        {
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                var relayed = db.T_GDHEADs.Where(g => g.gdTyp == 1).Select(g => g.gdNo).ToList();
                // The invoice numbers are fetched first and then filtered in memory against the
                // relayed numbers, so invoices 5 and 6 with an existing head 5 give only 6.
                return db.T_INVHEDs.Where(h => h.InvTyp == 1 && h.IfDel == 0).Select(h => h.InvNo).ToList().Where(no => !relayed.Contains(no)).ToList();
            }
        }

        private void button_Relay_Click(object sender, EventArgs e)
        {
            using (var db = new User_DataDataContext(SharedSV.BranchCS))
            {
                foreach (string no in Unrelayed())
                {
                    T_INVHED head = db.StockInvHead(1, no);
                    db.T_GDHEADs.InsertOnSubmit(new T_GDHEAD { gdTyp = 1, gdNo = no, gdGDate = head.GDat, gdHDate = head.HDat, gdTot = head.InvNet, gdLok = false, gdUser = SharedSV.UserNumber, gdUserNam = SharedSV.UserNameA, DATE_MODIFIED = DateTime.Now });
                }
                db.SubmitChanges();
            }
            listBox_Invoices.Items.Clear();
        }
    }
}
