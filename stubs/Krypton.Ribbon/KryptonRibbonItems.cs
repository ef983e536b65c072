// Stand-in for the Krypton Ribbon's tabs, groups, lines, buttons, text box, quick access buttons and contexts:
// each keeps its settings and shows as a tool strip item that raises the program's events.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Krypton.Toolkit;

namespace Krypton.Ribbon
{
    public class KryptonRibbonCollection<T> : Collection<T>
    {
        public void AddRange(T[] items) { foreach (var item in items) Add(item); }
    }

    public class KryptonRibbonContext : Component { }

    public class KryptonRibbonTab : Component
    {
        internal readonly ToolStripButton Header = new ToolStripButton { DoubleClickEnabled = true };
        public KryptonRibbonCollection<KryptonRibbonGroup> Groups { get; } = new KryptonRibbonCollection<KryptonRibbonGroup>();
        public string Text { get => Header.Text; set => Header.Text = value; }
        public bool Visible { get => visible; set { visible = value; Header.Available = value; } }
        bool visible = true;
    }

    public class KryptonRibbonGroup : Component
    {
        public KryptonRibbonCollection<KryptonRibbonGroupContainer> Items { get; } = new KryptonRibbonCollection<KryptonRibbonGroupContainer>();
        internal readonly ToolStripLabel Label = new ToolStripLabel { ForeColor = SystemColors.GrayText };
        public string TextLine1 { get => Label.Text; set => Label.Text = value; }
        /// <summary>
        /// The ribbon in this stub never reads MinimumWidth and sizes each group to its items,
        /// whereas Krypton keeps the group at least this wide.
        /// </summary>
        public int MinimumWidth { get; set; }
        public bool Visible { get; set; } = true;
    }

    public abstract class KryptonRibbonGroupContainer : Component
    {
        public bool Visible { get; set; } = true;
    }

    public class KryptonRibbonGroupLines : KryptonRibbonGroupContainer
    {
        public KryptonRibbonCollection<KryptonRibbonGroupItem> Items { get; } = new KryptonRibbonCollection<KryptonRibbonGroupItem>();
    }

    public abstract class KryptonRibbonGroupItem : Component
    {
        internal abstract ToolStripItem Item { get; }
        public bool Visible { get => visible; set { visible = value; if (Item != null) Item.Available = value; } }
        bool visible = true;
    }

    // Push and Check are tool strip buttons (Check toggles Checked when clicked), DropDown shows the
    // KryptonContextMenu, Split raises Click from its button and shows the menu from its arrow.
    public class KryptonRibbonGroupButton : KryptonRibbonGroupItem
    {
        ToolStripItem item;
        GroupButtonType buttonType;
        string textLine1 = "";
        bool isChecked, enabled = true;
        Image imageSmall;

        public event EventHandler Click;
        public GroupButtonType ButtonType { get => buttonType; set { buttonType = value; item = null; } }
        public string TextLine1 { get => textLine1; set { textLine1 = value; Refresh(); } }
        public Image ImageSmall { get => imageSmall; set { imageSmall = value; Refresh(); } }
        public bool Enabled { get => enabled; set { enabled = value; Refresh(); } }
        public bool Checked
        {
            get => item is ToolStripButton b ? b.Checked : isChecked;
            set { isChecked = value; Refresh(); }
        }
        public KryptonContextMenu KryptonContextMenu { get; set; }

        internal override ToolStripItem Item => item;

        // Makes (or fills) the tool strip item for the current ButtonType and settings.
        internal ToolStripItem BuildItem()
        {
            if (item == null)
            {
                switch (buttonType)
                {
                    case GroupButtonType.DropDown:
                        item = new ToolStripDropDownButton();
                        break;
                    case GroupButtonType.Split:
                        var split = new ToolStripSplitButton();
                        split.ButtonClick += (s, e) => Click?.Invoke(this, e);
                        item = split;
                        break;
                    default:
                        var button = new ToolStripButton { CheckOnClick = buttonType == GroupButtonType.Check };
                        button.CheckedChanged += (s, e) => isChecked = button.Checked;
                        button.Click += (s, e) => Click?.Invoke(this, e);
                        item = button;
                        break;
                }
                item.TextImageRelation = TextImageRelation.ImageAboveText;
                if (item is ToolStripDropDownItem dd)
                    dd.DropDown.Opening += (s, e) => { if (KryptonContextMenu != null && !KryptonContextMenu.RaiseOpening()) e.Cancel = true; };
            }
            if (item is ToolStripDropDownItem drop && KryptonContextMenu != null) KryptonContextMenu.Fill(drop.DropDownItems);
            Refresh();
            return item;
        }

        void Refresh()
        {
            if (item == null) return;
            item.Text = textLine1;
            item.Image = imageSmall;
            item.DisplayStyle = item.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.ImageAndText;
            item.Enabled = enabled;
            item.Available = Visible;
            if (item is ToolStripButton b) b.Checked = isChecked;
        }
    }

    public class KryptonRibbonGroupTextBox : KryptonRibbonGroupItem
    {
        readonly ToolStripTextBox box = new ToolStripTextBox();
        public KryptonRibbonGroupTextBox()
        {
            box.KeyDown += (s, e) => KeyDown?.Invoke(this, e);
            box.TextChanged += (s, e) => TextChanged?.Invoke(this, e);
        }
        public event KeyEventHandler KeyDown;
        public event EventHandler TextChanged;
        public string Text { get => box.Text; set => box.Text = value; }
        public bool AcceptsReturn { get => box.AcceptsReturn; set => box.AcceptsReturn = value; }
        /// <summary>
        /// This stub fixes the box at this size with AutoSize off, where Krypton treats the value
        /// as the least size the text box may take.
        /// </summary>
        public Size MinimumSize { get => minimumSize; set { minimumSize = value; box.AutoSize = false; box.Size = value; } }
        Size minimumSize;
        internal override ToolStripItem Item => box;
    }

    public class KryptonRibbonQATButton : Component
    {
        internal readonly ToolStripButton Button = new ToolStripButton();
        string toolTipTitle;
        public KryptonRibbonQATButton() { Button.Click += (s, e) => Click?.Invoke(this, e); }
        public event EventHandler Click;
        public Image Image { get => Button.Image; set { Button.Image = value; Refresh(); } }
        public string ToolTipTitle { get => toolTipTitle; set { toolTipTitle = value; Refresh(); } }
        public bool Enabled { get => Button.Enabled; set => Button.Enabled = value; }

        // Shows its image, or its tooltip title where it has none.
        void Refresh()
        {
            Button.Text = toolTipTitle;
            Button.ToolTipText = toolTipTitle;
            Button.DisplayStyle = Button.Image == null ? ToolStripItemDisplayStyle.Text : ToolStripItemDisplayStyle.Image;
        }
    }
}
