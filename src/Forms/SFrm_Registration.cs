using RalteRex.SharedV;
using System;
using System.Windows.Forms;

namespace RalteRex.Forms
{
    /// <summary>Registration: takes an activation number. This build activates no copy, so every number is refused.</summary>
    public partial class SFrm_Registration : Form
    {
        private int LangArEn => Tag is int lang ? lang : 0;
        private TextBox textBox_ActivationNo = new TextBox { Left = 20, Top = 40, Width = 300 };
        private Button button_Activate = new Button { Left = 20, Top = 75, Width = 140, Text = "تفعيل - Activate" };

        public SFrm_Registration()
        {
            Text = "التسجيل - Registration";
            Width = 360;
            Height = 160;
            Controls.Add(new Label { Left = 20, Top = 15, Width = 300, Text = "رقم التفعيل - Activation number" });
            Controls.Add(textBox_ActivationNo);
            Controls.Add(button_Activate);
            button_Activate.Click += button_Activate_Click;
        }

        /// <summary>Only user 1 may enter an activation number.</summary>
        public void disableactivation()
        {
            // Nothing in this form enables them again once locked.
            textBox_ActivationNo.Enabled = false;
            button_Activate.Enabled = false;
        }

        private void button_Activate_Click(object sender, EventArgs e)
        {
            // The typed number is never read, so the reply is the same for any input.
            MessageBox.Show(LangArEn == 0 ? "رقم التفعيل غير صحيح" : "The activation number is not valid", SharedSV.ProdectNam, MessageBoxButtons.OK, MessageBoxIcon.Hand);
        }
    }
}
