/*
 * Hosts setup pages as tabs: each tab wraps one GenericSetupPage that fills it and is named after
 * it, so Show can find it by name. Pages must match the control's ProtocolType. Leaving a tab is
 * cancelled while its page says it cannot lose focus, and ValidateContent checks the pages in tab
 * order. Tab headers are owner-drawn at a fixed size.
 */
using DorbeRio.Forms.Common.Setup;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DorbeRio.Forms.Common
{
    public class TabControl : System.Windows.Forms.TabControl
    {
        public TabControl()
        {
            InitializeComponent();
        }

        private DorbeRio.Settings.ProtocolTypeEnum _ProtocolType;
        public DorbeRio.Settings.ProtocolTypeEnum ProtocolType
        {
            get { return _ProtocolType; }
            set { _ProtocolType = value; }
        }

        public GenericSetupPage[] SetupPages
        {
            get
            {
                // Pages are gathered from each tab's child controls.
                List<GenericSetupPage> TabPagesArray = new List<GenericSetupPage>();

                foreach (TabPage tbpMain in Controls)
                    TabPagesArray.AddRange(tbpMain.Controls.OfType<GenericSetupPage>().ToArray());

                return TabPagesArray.ToArray();
            }
        }

        public void Add(GenericSetupPage SetupTabPage)
        {
            // A page of another protocol type throws; in AddRange the pages before it stay added.
            if(SetupTabPage.ProtocolType != this.ProtocolType)
                throw new Exception("Invalid Protocol Type");

            TabPage mainTabPage = new TabPage();
            mainTabPage.Name = SetupTabPage.Name;
            // The header text gets one leading and five trailing spaces, and the page's image is
            // kept in Tag.
            mainTabPage.Text = " " + SetupTabPage.Text + "     ";
            mainTabPage.Tag = SetupTabPage.Image;
            SetupTabPage.Dock = DockStyle.Fill;
            mainTabPage.Controls.Add(SetupTabPage);

            this.TabPages.Add(mainTabPage);

            this.Invalidate();
        }

        public void AddRange(GenericSetupPage[] SetupTagPages)
        {
            foreach (GenericSetupPage setupPage in SetupTagPages)
            {
                // The back-reference is set before adding, so a page can later bring itself
                // forward with SetupView.Show, as the validators do.
                setupPage.SetupView = this;
                Add(setupPage);
            }
        }

        public bool ValidateContent()
        {
            // Every tab's first control must implement ISetupControl; the first failure stops the
            // check, and a control with no tabs gives true.
            foreach(TabPage tbp in TabPages)
            if(!(tbp.Controls[0] as ISetupControl).ValidateContent())
                return false;

            return true;
        }

        public void Show(GenericSetupPage SetupTabPage)
        {
            this.SelectedTab = TabPages[SetupTabPage.Name];
        }

        private void TabControl_Deselecting(object sender, TabControlCancelEventArgs e)
        {
            // Cancelling the deselect keeps the user on a page whose CanLoseFocus is false.
            e.Cancel = (!(e.TabPage.Controls[0] as GenericSetupPage).CanLoseFocus());
        }

        #region Event Handlers
        protected void SetupTabControl_DrawItem(object sender, DrawItemEventArgs e)
        {
            try
            {
                Graphics g = e.Graphics;
                Brush colorSelectedTab, colorBackground;
                Rectangle DimBackground;
                Rectangle TextBackground;
                Image MyImage = null; //Tag

                TabPage tp = TabPages[e.Index];

                // The tab is filled white when selected, otherwise in the menu-bar color, with its
                // text centered and unwrapped in the top 20 pixels; any drawing exception is
                // swallowed.
                DimBackground = GetTabRect(e.Index);
                TextBackground = new Rectangle(DimBackground.Location, new Size(DimBackground.Size.Width, 20));

                using (colorSelectedTab = new SolidBrush(SystemColors.WindowText))
                {
                    float TabFontSize = 8.25f;
                    Font f = null;
                    StringFormat format = null;
                    Color colorS = (e.State == DrawItemState.Selected) ? Color.White : SystemColors.MenuBar;
                    using (colorBackground = new SolidBrush(colorS))
                    {
                        MyImage = (Image)tp.Tag;
                        f = new System.Drawing.Font("Tahoma", TabFontSize, FontStyle.Regular, GraphicsUnit.Point);
                        format = new StringFormat();
                        format.Alignment = StringAlignment.Center;
                        format.LineAlignment = StringAlignment.Center;
                        format.FormatFlags = StringFormatFlags.NoWrap | StringFormatFlags.LineLimit;

                        g.FillRectangle(colorBackground, DimBackground);
                        g.DrawString(tp.Text, f, colorSelectedTab, TextBackground, new StringFormat(format));
                    }
                }
            }
            catch (Exception) { }
        }
        #endregion

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // SetupTabControl
            // 
            DrawMode = TabDrawMode.OwnerDrawFixed;
            ItemSize = new Size(130, 18);
            Multiline = true;
            SizeMode = TabSizeMode.Fixed;
            DrawItem += SetupTabControl_DrawItem;
            Deselecting += TabControl_Deselecting;
            ResumeLayout(false);
        }
    }
}
