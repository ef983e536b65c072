/*
 * A panel that lays its children out in one horizontal row through MacDockFlowLayout and scrolls
 * that row one child at a time on arrow keys. AdvanceScrollByControl keeps Index and
 * PreviousScrollValue between calls, so each result depends on the scroll position left by its own
 * earlier calls. The children are expected to share one width, as HorizontalSize assumes.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Layout;

namespace DockControls {
    public class MacDock:System.Windows.Forms.Panel{
        /// <summary>
        /// The count times the first child's width, with margins ignored. With no children,
        /// Controls[0] throws.
        /// </summary>
        public int HorizontalSize { get { return Controls.Count * Controls[0].Size.Width; } }
        private MacDockFlowLayout layoutEngine = null;
        private int
            Index = 0,
            PreviousScrollValue = 0;
        public MacDock()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Created once on first access and reused for every layout pass.
        /// </summary>
        public override LayoutEngine LayoutEngine
        {
            get
            {
                if (layoutEngine == null)
                    layoutEngine = new MacDockFlowLayout();
                return layoutEngine;
            }
        }

        public void Add(System.Windows.Forms.Control Ctrl)
        {
            this.Controls.Add(Ctrl);
        }

        internal bool AdvanceScrollByControl(Keys e)
        {
            // Left steps back one child; any other key steps forward.
            int NextIndex = this.Index + (e == Keys.Left ? -1 : 1);

            System.Drawing.Point TargetPoint = new System.Drawing.Point();
            // Walks in the chosen direction until it finds a child whose scroll target differs
            // from the last one, so children that need no scrolling are passed over. Reaching
            // either end returns false and leaves Index unchanged.
            while (NextIndex < this.Controls.Count && NextIndex > -1)
            {
                TargetPoint = this.ScrollToControl(this.Controls[NextIndex]);
                if(TargetPoint.X != PreviousScrollValue)
                {
                    if (Index == NextIndex)
                    {
                        return false;
                    }
                    // The X of ScrollToControl's result is the negated scroll position, hence the
                    // sign change.
                    this.HorizontalScroll.Value = -TargetPoint.X;
                    this.Refresh();
                    Console.WriteLine(
                        "Moved " + e.ToString()
                            + "(X: " + TargetPoint.X + " %%"
                                + this.PreviousScrollValue + ")"
                                + "\r\nIndex: " + (object)Index + "\tNextIndex: " + NextIndex);
                    // Recorded so the next call starts from this child and compares against this
                    // position.
                    PreviousScrollValue = TargetPoint.X;
                    Index = NextIndex;
                    return true;
                }
                else
                    NextIndex += e == Keys.Left ? -1 : 1;
            }
            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
          
            this.SuspendLayout();
            // 
            // MacDock
            //
            this.ResumeLayout(false);
        }
    }
    
    /// <summary>
    /// Lays children out in one row at the top. If every child fits at its width plus both side
    /// margins, the row is centred. For example, 5 children 64 wide with a margin of 3 in a width
    /// of 500 take 350 and start at 250 - 175 = 75. Otherwise the row starts at the left edge.
    /// </summary>
    public class MacDockFlowLayout : LayoutEngine
    {   public override bool Layout(object container, LayoutEventArgs layoutEventArgs)
        {
            Control c = (container as Control);
            Point nextControlLocation;
            Rectangle displayRectangle = c.DisplayRectangle;
            int
                controlCount = c.Controls.Count;
            Size DefaultSize = DockItem.OriginalSize;
            Padding PaddingObj = (c.Controls.Count > 0) ? c.Controls[0].Margin : new Padding();
            int rowWidth = c.Controls.Cast<Control>().Sum(x => x.Width + x.Margin.Horizontal);
            // The comparison is strict: a row exactly as wide as the display area counts as not
            // fitting and starts at the left edge.
            bool FitsCompletely =
                (rowWidth < displayRectangle.Width);

            if (!FitsCompletely)
            {
                DefaultSize = new Size(
                    displayRectangle.Width / controlCount - PaddingObj.All, DefaultSize.Height);
                nextControlLocation = displayRectangle.Location;
            }
            else
            {
                nextControlLocation = new Point(
                    (displayRectangle.Location.X + (displayRectangle.Width / 2)
                        - (rowWidth / 2)),
                    displayRectangle.Location.Y);
            }
            foreach (Control ctrl in c.Controls)
            {
                // Hidden children take no place here but are still counted in rowWidth, so they
                // still shift the centring.
                if (ctrl.Visible == false)
                    continue;

                Padding padding = ctrl.Margin;

                // The left and top margins shift each child in. Y is reset after every child so
                // the top margins do not add up along the row.
                nextControlLocation.Offset(padding.Left, ctrl.Margin.Top);

                ctrl.Location = nextControlLocation;

                if (ctrl.AutoSize)
                {
                    // AutoSize children are resized to their preferred size before their width is
                    // used to advance X.
                    ctrl.Size = ctrl.GetPreferredSize(displayRectangle.Size);
                }
                nextControlLocation.X += ctrl.Width + ctrl.Margin.Right;
                nextControlLocation.Y = displayRectangle.Y;
            }

            // False tells the parent that it does not need to lay itself out again.
            return false;

        }
    }
}
