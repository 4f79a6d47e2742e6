/*
 * Shows every item's number, Arabic name, first barcode and first price in a read-only grid,
 * ordered by item number and read once from the branch database when the window loads.
 */
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System.Linq;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>The items at a glance: number, name, barcode and price.</summary>
    public partial class FRM_FastItems : Form
    {
        private DataGridView dataGridView_Items = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false };

        public FRM_FastItems()
        {
            Text = "الأصناف السريعة - Fast items";
            Width = 500;
            Height = 400;
            Controls.Add(dataGridView_Items);
            Load += (s, e) =>
            {
                // ToList loads the rows before the using disposes the context, so the grid binds
                // to plain objects, not a live query.
                using (var db = new User_DataDataContext(SharedSV.BranchCS))
                    dataGridView_Items.DataSource = db.T_Items.OrderBy(i => i.Itm_No).Select(i => new { i.Itm_No, i.Arb_Des, i.BarCod1, i.Price1 }).ToList();
            };
        }
    }
}
