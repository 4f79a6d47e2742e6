// Stand-ins for DevComponents DotNetBar editors and containers (a vendor library that no registry
// serves): number boxes, a tab control, an on/off switch, a text box with a button and a combo box,
// each a plain WinForms control.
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

        public bool IsInputReadOnly
        {
            get => ReadOnly;
            set => ReadOnly = value;
        }

        private System.ComponentModel.CancelEventHandler buttonClearClick;

        /// <summary>Raised by the box's clear button ("x", shown once a handler is attached); unless cancelled the value goes back to 0.</summary>
        public event System.ComponentModel.CancelEventHandler ButtonClearClick
        {
            add
            {
                if (buttonClearClick == null)
                {
                    var button = new Button { Text = "x", Dock = DockStyle.Right, Width = 20, Cursor = Cursors.Default };
                    button.Click += (s, e) =>
                    {
                        var cancel = new System.ComponentModel.CancelEventArgs();
                        buttonClearClick?.Invoke(this, cancel);
                        if (!cancel.Cancel)
                            Value = 0;
                    };
                    Controls.Add(button);
                }
                buttonClearClick += value;
            }
            remove => buttonClearClick -= value;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            ValueChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    /// <summary>Stand-in for DotNetBar's IntegerInput: a text box holding a whole number.</summary>
    public class IntegerInput : TextBox
    {
        public int Value
        {
            get => int.TryParse(Text, out int value) ? value : 0;
            set => Text = value.ToString(CultureInfo.InvariantCulture);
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

    /// <summary>Stand-in for DotNetBar's ExpandableSplitter: a splitter that is expanded or collapsed.</summary>
    public class ExpandableSplitter : Splitter
    {
        private bool expanded = true;

        public bool Expanded
        {
            get => expanded;
            set
            {
                expanded = value;
                ExpandedChanged?.Invoke(this, new ExpandedChangeEventArgs());
            }
        }

        public event EventHandler<ExpandedChangeEventArgs> ExpandedChanged;

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Expanded = !Expanded;
        }
    }

    public class ExpandedChangeEventArgs : EventArgs
    {
    }

    /// <summary>Stand-in for DotNetBar's SwitchButtonItem, the switch of a bar: a switch button.</summary>
    public class SwitchButtonItem : SwitchButton
    {
    }

    /// <summary>Stand-in for DotNetBar's SwitchButton: a check box.</summary>
    public class SwitchButton : CheckBox
    {
        public bool Value
        {
            get => Checked;
            set => Checked = value;
        }

        public bool IsReadOnly
        {
            get => !AutoCheck;
            set => AutoCheck = !value;
        }

        public event EventHandler ValueChanged
        {
            add => CheckedChanged += value;
            remove => CheckedChanged -= value;
        }
    }
}

namespace DevComponents.DotNetBar.Controls
{
    /// <summary>Stand-in for DotNetBar's TextBoxX: a text box with a small button that raises ButtonCustomClick.</summary>
    public class TextBoxX : System.Windows.Forms.TextBox
    {
        public event System.EventHandler ButtonCustomClick;

        public System.Windows.Forms.Button ButtonCustom { get; } = new System.Windows.Forms.Button { Text = "...", Dock = System.Windows.Forms.DockStyle.Right, Width = 24, Cursor = System.Windows.Forms.Cursors.Default };

        public TextBoxX()
        {
            ButtonCustom.Click += (s, e) => ButtonCustomClick?.Invoke(this, e);
            Controls.Add(ButtonCustom);
        }
    }

    /// <summary>Stand-in for DotNetBar's ComboBoxEx: a plain combo box.</summary>
    public class ComboBoxEx : System.Windows.Forms.ComboBox
    {
    }
}
