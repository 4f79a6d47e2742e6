/*
 * Shows a customer's held points and the amount due, takes the points to use and the discount they
 * give, and on OK checks both before marking the form done. The customer number, name and due
 * amount boxes are public and read-only, and nothing here fills them. They must therefore be set
 * from outside before the form loads. Load reads the held points for whatever number txtCustNo
 * holds at that moment.
 */
using DevComponents.Editors;
using RalteRex.DbClasses.linqC;
using RalteRex.SharedV;
using System;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>
    /// Redeems a customer's loyalty points on a document: shows the points the customer holds, takes
    /// the points used (txtDiscoundPoints) and the amount they take off (txtDiscoundPointsValue),
    /// and sets IsDone when both are within what is held and due.
    /// </summary>
    public partial class CFrm_CustomerPointData : Form
    {
        public TextBox txtCustNo = new TextBox { ReadOnly = true };
        public TextBox txtCustName = new TextBox { ReadOnly = true, Width = 200 };
        public DoubleInput txtDueAmountLoc = new DoubleInput { ReadOnly = true };
        public DoubleInput txtPointsHeld = new DoubleInput { ReadOnly = true };
        public DoubleInput txtDiscoundPoints = new DoubleInput();
        public DoubleInput txtDiscoundPointsValue = new DoubleInput();
        public bool IsDone;
        private Button button_OK = new Button { Text = "موافق - OK" };

        public CFrm_CustomerPointData(bool forSale, bool edit, int invHedId, double pointsValue)
        {
            Text = "نقاط العميل - Customer points";
            Width = 320;
            Height = 300;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { txtCustNo, txtCustName, new Label { Text = "المستحق - Due", AutoSize = true }, txtDueAmountLoc, new Label { Text = "النقاط المتاحة - Points held", AutoSize = true }, txtPointsHeld,
                new Label { Text = "النقاط المستخدمة - Points used", AutoSize = true }, txtDiscoundPoints, new Label { Text = "قيمة الخصم - Discount", AutoSize = true }, txtDiscoundPointsValue, button_OK });
            Controls.Add(panel);
            Load += (s, e) =>
            {
                // A customer whose points total is null shows 0 points held.
                using (var db = new User_DataDataContext(SharedSV.BranchCS))
                    txtPointsHeld.Value = db.StockAccDefWithOutBalance(txtCustNo.Text).TotPoints ?? 0;
            };
            button_OK.Click += button_OK_Click;
        }

        private void button_OK_Click(object sender, EventArgs e)
        {
            bool arabic = !(Tag is int lang) || lang == 0;
            // Equal values pass: 50 held and 50 used is accepted, while 51 used fails.
            if (txtDiscoundPoints.Value > txtPointsHeld.Value)
            {
                MessageBox.Show(arabic ? "النقاط المستخدمة أكثر من نقاط العميل" : "The points used are more than the customer holds", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // The points used are never turned into a value here; the discount is checked only
            // against the amount due, not against the points entered.
            if (txtDiscoundPointsValue.Value > txtDueAmountLoc.Value)
            {
                MessageBox.Show(arabic ? "قيمة الخصم أكبر من المستحق" : "The discount is more than the amount due", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // IsDone is set only on this path, so a form closed any other way leaves it false.
            IsDone = true;
            Close();
        }
    }
}
