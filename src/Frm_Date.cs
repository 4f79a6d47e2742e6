using System.Windows.Forms;

namespace RalteRex
{
    /// <summary>Asks for a date range: from txtMFromDate to txtMToDate; OK hands them back.</summary>
    public partial class Frm_Date : Form
    {
        public DateTimePicker txtMFromDate = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd" };
        public DateTimePicker txtMToDate = new DateTimePicker { Format = DateTimePickerFormat.Custom, CustomFormat = "yyyy/MM/dd" };
        /// <summary>
        /// This DialogResult closes the form with OK without a handler, and AcceptButton gives
        /// Enter the same effect.
        /// </summary>
        private Button button_OK = new Button { Text = "موافق - OK", DialogResult = DialogResult.OK };

        public Frm_Date()
        {
            Text = "الفترة - Period";
            Width = 420;
            Height = 120;
            // The range starts one month back and ends now, the time both pickers are created
            // with.
            txtMFromDate.Value = txtMFromDate.Value.AddMonths(-1);
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { new Label { Text = "من - From", AutoSize = true }, txtMFromDate, new Label { Text = "إلى - To", AutoSize = true }, txtMToDate, button_OK });
            Controls.Add(panel);
            AcceptButton = button_OK;
        }
    }
}
