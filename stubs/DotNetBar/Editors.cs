// Stand-ins for DevComponents DotNetBar editors and containers (a vendor library that no registry
// serves): a number box, a tab control and an on/off switch, each a plain WinForms control.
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
