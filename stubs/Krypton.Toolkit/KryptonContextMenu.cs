// Stand-in for Krypton's context menu classes: the menu shows its items as a Windows Forms drop-down menu.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Krypton.Toolkit
{
    public abstract class KryptonContextMenuItemBase : Component
    {
        public object Tag { get; set; }
        internal abstract IEnumerable<ToolStripItem> ToolStripItems();
    }

    public class KryptonContextMenuCollection : Collection<KryptonContextMenuItemBase>
    {
        public void AddRange(KryptonContextMenuItemBase[] items) { foreach (var item in items) Add(item); }
    }

    // A group of entries, with its Text as a heading when it has one.
    public class KryptonContextMenuItems : KryptonContextMenuItemBase
    {
        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
        public string Text { get; set; } = "";
        internal override IEnumerable<ToolStripItem> ToolStripItems()
        {
            if (!string.IsNullOrEmpty(Text)) yield return new ToolStripLabel(Text) { Font = new Font(SystemFonts.MenuFont, FontStyle.Bold) };
            foreach (var item in Items)
                foreach (var tsi in item.ToolStripItems()) yield return tsi;
        }
    }

    public class KryptonContextMenuItem : KryptonContextMenuItemBase
    {
        readonly ToolStripMenuItem item = new ToolStripMenuItem();
        public KryptonContextMenuItem() { item.Click += (s, e) => Click?.Invoke(this, e); }
        public event EventHandler Click;
        public string Text { get => item.Text; set => item.Text = value; }
        public bool Checked { get => item.Checked; set => item.Checked = value; }
        public bool CheckOnClick { get => item.CheckOnClick; set => item.CheckOnClick = value; }
        internal override IEnumerable<ToolStripItem> ToolStripItems() { yield return item; }
    }

    public class KryptonContextMenuCheckBox : KryptonContextMenuItemBase
    {
        readonly ToolStripMenuItem item = new ToolStripMenuItem { CheckOnClick = true };
        public string Text { get => item.Text; set => item.Text = value; }
        public bool Checked { get => item.Checked; set => item.Checked = value; }
        internal override IEnumerable<ToolStripItem> ToolStripItems() { yield return item; }
    }

    public class KryptonContextMenu : Component
    {
        public KryptonContextMenuCollection Items { get; } = new KryptonContextMenuCollection();
        public event CancelEventHandler Opening;

        // Raises Opening; false when a handler cancels it.
        internal bool RaiseOpening()
        {
            var e = new CancelEventArgs();
            Opening?.Invoke(this, e);
            return !e.Cancel;
        }

        // Puts the menu's entries into a drop-down, a separator between groups.
        internal void Fill(ToolStripItemCollection target)
        {
            // This stub turns the entries into plain ToolStrip items, so the menu looks like any
            // Windows Forms menu, whereas Krypton draws its own popup styled by its palette.
            target.Clear();
            foreach (var group in Items)
            {
                if (target.Count > 0) target.Add(new ToolStripSeparator());
                foreach (var tsi in group.ToolStripItems()) target.Add(tsi);
            }
        }
    }
}
