// Stand-in for DevComponents DotNetBar's radial menu (a vendor library that no registry serves):
// a button that opens its items as a drop-down list and raises ItemClick with the clicked item.
using System;
using System.Collections.ObjectModel;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public class RadialMenu : Button
    {
        public RadialMenu()
        {
            Items = new RadialMenuItemCollection(this);
        }

        public RadialMenuItemCollection Items { get; }

        public event EventHandler ItemClick;

        internal void OnItemClick(RadialMenuItem item)
        {
            ItemClick?.Invoke(item, EventArgs.Empty);
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            var menu = new ContextMenuStrip { RightToLeft = RightToLeft };
            foreach (RadialMenuItem item in Items)
            {
                var entry = new ToolStripMenuItem(item.Text) { Name = item.Name, Enabled = item.Enabled };
                entry.Click += (s, a) => item.RaiseClick();
                menu.Items.Add(entry);
            }
            menu.Show(this, 0, Height);
        }
    }

    public class RadialMenuItemCollection : Collection<RadialMenuItem>
    {
        private readonly RadialMenu owner;

        internal RadialMenuItemCollection(RadialMenu owner)
        {
            this.owner = owner;
        }

        public void AddRange(RadialMenuItem[] items)
        {
            foreach (RadialMenuItem item in items)
                Add(item);
        }

        protected override void InsertItem(int index, RadialMenuItem item)
        {
            item.Owner = owner;
            base.InsertItem(index, item);
        }
    }

    public class RadialMenuItem : System.ComponentModel.Component
    {
        internal RadialMenu Owner;

        public string Name { get; set; }

        public string Text { get; set; }

        public bool Enabled { get; set; } = true;

        /// <summary>Clicks the item: its menu raises ItemClick.</summary>
        public void RaiseClick()
        {
            Owner?.OnItemClick(this);
        }
    }

    /// <summary>Stand-in for DotNetBar's bubble bar button: a plain button.</summary>
    public class BubbleButton : Button
    {
    }
}
