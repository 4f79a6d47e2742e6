// Stand-in for DevExpress's ToggleSwitch (a vendor library that no registry serves): a check box that
// is on or off and raises Toggled when it changes.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ToggleSwitch : CheckBox
    {
        public bool IsOn
        {
            get => Checked;
            set => Checked = value;
        }

        public event EventHandler Toggled
        {
            add => CheckedChanged += value;
            remove => CheckedChanged -= value;
        }
    }
}
