// Stand-ins for DevComponents DotNetBar editors and containers (a vendor library that no registry
// serves): a number box, a tab control, an on/off switch and a text box with a button, each a plain
// WinForms control.
using System;
using System.Globalization;
using System.Windows.Forms;

namespace DevComponents.Editors
{
    /// <summary>Stand-in for DotNetBar's DoubleInput: a text box holding an invariant number.</summary>
    public class DoubleInput : TextBox
    {
        public double Value
        {
            get
            {
                double value;
                return double.TryParse(Text, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
            }
            set { Text = value.ToString("0.##", CultureInfo.InvariantCulture); }
        }

        public event EventHandler ValueChanged;

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace DevComponents.DotNetBar
{
    /// <summary>Stand-in for DotNetBar's SuperTabControl: a plain tab control.</summary>
    public class SuperTabControl : TabControl
    {
        public int SelectedTabIndex
        {
            get => SelectedIndex;
            set => SelectedIndex = value;
        }
    }

    /// <summary>Stand-in for DotNetBar's SwitchButton: a check box.</summary>
    public class SwitchButton : CheckBox
    {
        public bool Value
        {
            get => Checked;
            set => Checked = value;
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Stand-in for DotNetBar's TextBoxX: a text box with a small button that raises ButtonCustomClick.</summary>
    public class TextBoxX : System.Windows.Forms.TextBox
    {
        public event System.EventHandler ButtonCustomClick;

        public TextBoxX()
        {
            var button = new System.Windows.Forms.Button { Text = "...", Dock = System.Windows.Forms.DockStyle.Right, Width = 24, Cursor = System.Windows.Forms.Cursors.Default };
            button.Click += (s, e) => ButtonCustomClick?.Invoke(this, e);
            Controls.Add(button);
        }
    }
}
