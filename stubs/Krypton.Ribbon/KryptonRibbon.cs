// Stand-in for Krypton's KryptonRibbon: a control docked at the top that shows the quick access buttons,
// the tab headers and the selected tab's groups as tool strips.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Krypton.Toolkit;

namespace Krypton.Ribbon
{
    public class RibbonFileAppButton { public bool AppButtonVisible { get; set; } = true; public bool FormCloseBoxVisible { get; set; } }
    public class RibbonStyles { public PaletteBackStyle BackStyle { get; set; } public PaletteBackStyle BackInactiveStyle { get; set; } }

    public class KryptonRibbonQATButtonCollection : KryptonRibbonCollection<KryptonRibbonQATButton>
    {
        public void AddRange(Component[] buttons) { foreach (KryptonRibbonQATButton b in buttons) Add(b); }
    }

    /// <summary>
    /// Settings for the palette, the minimize button, design helper mode and user changes are only
    /// stored here, and neither RibbonContexts nor the application button is shown, whereas
    /// Krypton's ribbon draws all of these.
    /// </summary>
    public class KryptonRibbon : Control, ISupportInitialize
    {
        readonly ToolStrip qatStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        readonly ToolStrip tabStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        readonly ToolStrip groupStrip = new ToolStrip { GripStyle = ToolStripGripStyle.Hidden, Dock = DockStyle.Top };
        KryptonRibbonTab selectedTab;
        QATLocation qatLocation;
        bool minimizedMode, initializing;

        public KryptonRibbon()
        {
            Dock = DockStyle.Top;
            // Docked last-added first: the QAT on top, then the tab headers, then the groups.
            Controls.Add(groupStrip);
            Controls.Add(tabStrip);
            Controls.Add(qatStrip);
        }

        public event EventHandler MinimizedModeChanged;
        /// <summary>
        /// Adding tabs, groups or buttons to these collections does not redraw the strips in this
        /// stub. They catch up only at the next Rebuild, which runs from EndInit, control creation
        /// or setting SelectedTab, QATLocation or MinimizedMode. Krypton's ribbon updates on each
        /// change.
        /// </summary>
        public KryptonRibbonCollection<KryptonRibbonTab> RibbonTabs { get; } = new KryptonRibbonCollection<KryptonRibbonTab>();
        public KryptonRibbonCollection<KryptonRibbonContext> RibbonContexts { get; } = new KryptonRibbonCollection<KryptonRibbonContext>();
        public KryptonRibbonQATButtonCollection QATButtons { get; } = new KryptonRibbonQATButtonCollection();
        public RibbonFileAppButton RibbonFileAppButton { get; } = new RibbonFileAppButton();
        public RibbonStyles RibbonStyles { get; } = new RibbonStyles();
        public PaletteRibbonRedirect StateCommon { get; } = new PaletteRibbonRedirect();
        public PaletteRibbonRedirect StateNormal { get; } = new PaletteRibbonRedirect();
        public PaletteRibbonRedirect StateTracking { get; } = new PaletteRibbonRedirect();
        public PaletteMode PaletteMode { get; set; }
        public bool InDesignHelperMode { get; set; }
        public bool ShowMinimizeButton { get; set; } = true;
        public bool QATUserChange { get; set; } = true;

        public QATLocation QATLocation { get => qatLocation; set { qatLocation = value; Rebuild(); } }
        public KryptonRibbonTab SelectedTab { get => selectedTab; set { selectedTab = value; Rebuild(); } }
        public bool MinimizedMode
        {
            get => minimizedMode;
            set { if (minimizedMode == value) return; minimizedMode = value; Rebuild(); MinimizedModeChanged?.Invoke(this, EventArgs.Empty); }
        }

        public void BeginInit() { initializing = true; }
        public void EndInit() { initializing = false; Rebuild(); }

        protected override void OnCreateControl() { base.OnCreateControl(); Rebuild(); }

        // Lays the strips out again from the tabs, groups and buttons.
        void Rebuild()
        {
            if (initializing) return;
            SuspendLayout();
            qatStrip.Items.Clear();
            foreach (var b in QATButtons) qatStrip.Items.Add(b.Button);
            bool qatShown = qatLocation != QATLocation.Hidden && QATButtons.Count > 0;
            qatStrip.Visible = qatShown;
            Controls.SetChildIndex(qatStrip, qatLocation == QATLocation.Below ? 0 : 2);
            Controls.SetChildIndex(groupStrip, qatLocation == QATLocation.Below ? 1 : 0);

            tabStrip.Items.Clear();
            foreach (var tab in RibbonTabs)
            {
                var t = tab;
                if (t.Header.Tag == null)
                {
                    t.Header.Tag = this;
                    t.Header.Click += (s, e) => SelectedTab = t;
                    t.Header.DoubleClick += (s, e) => MinimizedMode = !MinimizedMode;
                }
                t.Header.Checked = t == selectedTab;
                tabStrip.Items.Add(t.Header);
            }

            groupStrip.Items.Clear();
            if (selectedTab != null)
                foreach (var group in selectedTab.Groups)
                {
                    if (!group.Visible) continue;
                    if (groupStrip.Items.Count > 0) groupStrip.Items.Add(new ToolStripSeparator());
                    groupStrip.Items.Add(group.Label);
                    // Only KryptonRibbonGroupLines containers reach the strip in this stub, unlike
                    // Krypton's ribbon, which also lays out its triple and cluster containers.
                    foreach (var container in group.Items)
                        if (container.Visible && container is KryptonRibbonGroupLines lines)
                            foreach (var item in lines.Items)
                                groupStrip.Items.Add(item is KryptonRibbonGroupButton button ? button.BuildItem() : item.Item);
                }
            groupStrip.Visible = !minimizedMode;
            ResumeLayout(true);
            Height = tabStrip.PreferredSize.Height + (qatShown ? qatStrip.PreferredSize.Height : 0)
                + (minimizedMode ? 0 : groupStrip.PreferredSize.Height);
        }
    }
}
