using System.Windows.Forms;

namespace GetInputSpace
{
    /// <summary>Asks the user for one line of text.</summary>
    public class GetINputDaialug : Form
    {
        private TextBox textBox_Value = new TextBox { Width = 300 };
        private Button button_OK = new Button { Text = "موافق - OK", DialogResult = DialogResult.OK };

        private GetINputDaialug(string prompt, string title)
        {
            Text = title;
            Width = 340;
            Height = 140;
            var panel = new FlowLayoutPanel { Dock = DockStyle.Fill };
            panel.Controls.AddRange(new Control[] { new Label { Text = prompt, AutoSize = true }, textBox_Value, button_OK });
            Controls.Add(panel);
            AcceptButton = button_OK;
        }

        /// <summary>Shows the question; the text typed, or "" when the window is closed without OK.</summary>
        public static string mostrar(string prompt, string title)
        {
            using (var dialog = new GetINputDaialug(prompt, title))
                return dialog.ShowDialog() == DialogResult.OK ? dialog.textBox_Value.Text.Trim() : "";
        }
    }
}
