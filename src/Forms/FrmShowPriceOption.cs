/*
 * Asks whether a return is from customers or to suppliers; OK stores the choice in vSize_, sets
 * vSts_Op and closes the window.
 */
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Asks which kind of document to open: vSize_ is the option chosen, vSts_Op true once OK is pressed.</summary>
    public partial class FrmShowPriceOption : Form
    {
        /// <summary>
        /// Stays false when the window is closed without OK, so a caller can tell a cancel from a
        /// choice.
        /// </summary>
        public bool vSts_Op;
        public int vSize_;
        private RadioButton radioButton_Customers = new RadioButton { Text = "مرتجع من العملاء - Return from customers", AutoSize = true, Checked = true };
        private RadioButton radioButton_Suppliers = new RadioButton { Text = "مرتجع إلى الموردين - Return to suppliers", AutoSize = true };
        private Button button_OK = new Button { Text = "موافق - OK" };

        public FrmShowPriceOption()
        {
            Text = "النوع - Kind";
            Width = 320;
            Height = 160;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.AddRange(new Control[] { radioButton_Customers, radioButton_Suppliers, button_OK });
            Controls.Add(panel);
            button_OK.Click += (s, e) =>
            {
                // Customers starts checked and radio buttons in one panel exclude each other, so
                // one is always checked: 0 means customers, 1 suppliers.
                vSize_ = radioButton_Customers.Checked ? 0 : 1;
                vSts_Op = true;
                Close();
            };
        }
    }
}
