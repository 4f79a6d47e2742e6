/*
 * Lists the lines of one item on saved documents of type SharedSV.InvType whose IfDel is 0,
 * showing document number, date, quantity, price and amount in a read-only grid each time Show is
 * clicked.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>An item's movement: the lines of the item on the saved documents of type SharedSV.InvType.</summary>
    public partial class RFrm_ItemsTransf : Form
    {
        private TextBox txtItmNo = new TextBox();
        private Button button_Show = new Button { Text = "عرض - Show" };
        private DataGridView dataGridView_Lines = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public RFrm_ItemsTransf()
        {
            Text = "حركة صنف - Item movement";
            Width = 600;
            Height = 400;
            var top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { new Label { Text = "الصنف - Item", AutoSize = true }, txtItmNo, button_Show });
            // The Fill grid is added before the Top panel so the panel is docked first and the
            // grid takes only the space left below it.
            Controls.Add(dataGridView_Lines);
            Controls.Add(top);
            button_Show.Click += (s, e) =>
            {
                // ToList runs the query while the context is still open, because a deferred query
                // bound to the grid would run after the using block has disposed it.
                using (var db = new User_DataDataContext(SharedSV.BranchCS))
                    dataGridView_Lines.DataSource = db.T_INVDETs.Where(d => d.ItmNo == txtItmNo.Text && d.T_INVHED.InvTyp == SharedSV.InvType && d.T_INVHED.IfDel == 0)
                        .Select(d => new { d.T_INVHED.InvNo, d.T_INVHED.GDat, d.Qty, d.Price, d.Amount }).ToList();
            };
        }
    }
}
