/*
 * Borderless WinForms base form that draws its own title bar, one-pixel frame and themed controls.
 * The constructor removes the native border; a derived form then calls ApplyCustomForm once its
 * child controls exist, which reloads sizes and positions from the form's resources, adds a close
 * button and walks the control tree attaching owner-draw handlers. WndProc paints the title bar
 * over the window after activation and text messages, and answers hit tests so the top 30 pixels
 * act as a caption. A button's pressed state lives in its Tag, set by the mouse handlers and read
 * by the button paint handler.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Resources;
using System.Threading;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using Color = System.Drawing.Color;
using DataNetBase;
using DataNetBase.Devices;
using System.Globalization;


namespace DataNetBase.Forms
{
    /// <summary>
    /// The colour fields below are the one theme source every paint handler reads, so changing one
    /// recolours every owner-drawn control.
    /// </summary>
    public class CustomForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// HitTest, PaintTitleBar and OnMouseDown use the literal 30, not this field, so changing
        /// the field alone moves neither the drawn bar nor the drag band.
        /// </summary>
        public static int TitleBarHeight = 30;

        private Color ThemeColor = Color.FromArgb(255, 0, 0, 0);
        private Color ThemeBackColor = Color.FromArgb(255, 237, 237, 237);
        private Color ThemeFrameColor = Color.FromArgb(255, 208, 208, 208);
        private Color TitleColor = Color.FromArgb(255, 2, 95, 172);
        private Color TitleTextColor = Color.FromArgb(255, 255, 255, 255);
        private Color ThemeControlColor = Color.FromArgb(255, 2, 95, 172);
        private Color ThemeControlDisabledColor = Color.FromArgb(255, 158, 181, 193);
        private Color ThemeControlCheckColor = Color.FromArgb(255, 255, 255, 255);
        private Color ButtonColor = Color.FromArgb(255, 2, 95, 172);
        private Color ButtonTextColor = Color.FromArgb(255, 255, 255, 255);

        /// <summary>
        /// Win32 message and hit-test codes; of the HT values, HitTest only ever returns HTCAPTION.
        /// </summary>
        private const int WM_NCHITTEST = 0x0084;
        private const int HTCAPTION = 0x2;
        private const int HTLEFT = 10;
        private const int HTRIGHT = 11;
        private const int HTTOP = 12;
        private const int HTTOPLEFT = 13;
        private const int HTTOPRIGHT = 14;
        private const int HTBOTTOM = 15;
        private const int HTBOTTOMLEFT = 16;
        private const int HTBOTTOMRIGHT = 17;
        private const int WM_NCPAINT = 0x0085;
        private const int WM_NCACTIVATE = 0x0086;
        private const int WM_SETTEXT = 0x000C;
        private const int WM_ACTIVATE = 0x0006;
        /// <summary>
        /// GetDCEx flags; DCX_WINDOW asks for a DC covering the whole window rather than just the
        /// client area.
        /// </summary>
        private const UInt32 DCX_WINDOW = 0x00000001;
        private const UInt32 DCX_CACHE = 0x00000002;
        private const UInt32 DCX_LOCKWINDOWUPDATE = 0x00000400;
        private const UInt32 DCX_INTERSECTRGN = 0x00000080;
        /// <summary>
        /// Geometry set by ApplyCustomForm; PaintTitleBar later moves the button to its own
        /// position on every title repaint.
        /// </summary>
        Rectangle CloseButtonRect = new Rectangle();
        /// <summary>
        /// One close button per form; its "x" text also marks that ApplyCustomForm has already set
        /// it up and added it.
        /// </summary>
        System.Windows.Forms.Button CloseButton = new Button();
        const int WM_LBUTTONDOWN = 0x0201;
        const int WM_RBUTTONDOWN = 0x0204;

        /// <summary>
        /// Client size read from the derived form's resources by ApplyDefaultLayout.
        /// </summary>
        private Size _defaultFormSize;

        /// <summary>
        /// GetDCEx is used by WndProc to draw outside the client area; each DC obtained there must
        /// be handed back with ReleaseDC.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern IntPtr GetWindowDC(IntPtr hWnd);
        [DllImport("user32.dll")]
        private static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);
        [DllImport("user32.dll")]
        private static extern IntPtr GetDCEx(IntPtr hWnd, IntPtr hrgnClip, uint flags);

        /// <summary>
        /// ResizeRedraw makes the whole form repaint on resize so the frame and title bar stretch
        /// with it; the 1-pixel padding keeps docked children off the frame OnPaint draws.
        /// </summary>
        public CustomForm()
        {
            Text = "Custom Title Bar";
            FormBorderStyle = FormBorderStyle.None;
            DoubleBuffered = true;
            SetStyle(ControlStyles.ResizeRedraw, true);
            Padding = new Padding(1); // Custom frame

            ControlBox = false;
            FormBorderStyle = FormBorderStyle.None;
            MouseDown += CustomForm_MouseDown;

        }

        /// <summary>
        /// Must run after the designer has created the child controls, since both the layout reload
        /// and the theming walk only reach controls already present. A second call skips the
        /// close-button setup but re-runs SetAllControlsCustomDraw, which subscribes every handler
        /// again.
        /// </summary>
        public void ApplyCustomForm(System.Windows.Forms.Control control)
        {
            this.ApplyDefaultLayout();

            // Close button sits 20 pixels in from the right edge; for a 300-pixel-wide form that
            // gives X = 280, a 15x15 square at Y = 25.
            CloseButtonRect.X = Width - 20;
            CloseButtonRect.Y = 25;
            CloseButtonRect.Width = 15;
            CloseButtonRect.Height = 15;
            // The text guard keeps the button from being configured and added to Controls more
            // than once.
            if( CloseButton.Text != "x")
            {
                CloseButton.Left = CloseButtonRect.X;
                CloseButton.Top = CloseButtonRect.Y;
                CloseButton.Width = CloseButtonRect.Width;
                CloseButton.Height = CloseButtonRect.Height;
                CloseButton.Text = "x";
                CloseButton.FlatAppearance.BorderSize = 0;
                Font oldFont = CloseButton.Font;
                // Keeps the button's font family but forces 12-point bold.
                CloseButton.Font = new Font(oldFont.Name, 12, FontStyle.Bold);
                CloseButton.Visible = true;
                // With DialogResult set, clicking the button closes a form shown through
                // ShowDialog and returns Cancel.
                CloseButton.DialogResult = DialogResult.Cancel;
                Controls.Add(CloseButton);
            }

            SetAllControlsCustomDraw( this);
        }

        /// <summary>
        /// Re-applies the designer layout from the derived form's embedded resources: the resource
        /// base name is the form type's full name, loaded from the assembly named after the first
        /// namespace segment. The form size and each top-level control's Location and Size are
        /// restored from the invariant-culture entries.
        /// </summary>
        private void ApplyDefaultLayout()
        {
            // The UI culture is saved here and restored in finally.
            var culture = Thread.CurrentThread.CurrentUICulture;
            try
            {
                var asms = Assembly.GetExecutingAssembly();

                var formFullName = this.GetType().FullName; //DataNetR3.UpdateForms.UpdateFormMD16
                // For a type named "A.B.Form1" this yields assembly "A" and resource base name
                // "A.B.Form1".
                var formBaseName = formFullName.Split('.')[0];

                // One namespace root is redirected to a different assembly name, so its forms'
                // resources are looked up there.
                if (formBaseName == "DataNetR3")
                    formBaseName = "DataSuite";

                var asm = Assembly.Load(formBaseName);
                var resources = new ResourceManager(formFullName, asm);

                // A missing "$this.ClientSize" entry makes this unboxing cast throw, and the catch
                // below then leaves the whole layout unchanged.
                _defaultFormSize = (Size)resources.GetObject("$this.ClientSize", CultureInfo.InvariantCulture);
                Size = _defaultFormSize;

                // Invariant culture only, creating the set if needed and falling back to parent
                // cultures.
                var set = resources.GetResourceSet(CultureInfo.InvariantCulture, true, true);
                // Only direct children of the form are reset; nested controls keep their current
                // layout.
                foreach (Control ctrl in Controls)
                {
                    var locationId = ctrl.Name + ".Location";
                    var sizeId = ctrl.Name + ".Size";

                    // apply location
                    if (set.GetObject(locationId) is Point)
                    {
                        var location = (Point)set.GetObject(locationId);
                        // Dock is copied from the form before Location is set, because layout
                        // overrides the Location of a docked control.
                        ctrl.Dock = this.Dock;
                        
                        ctrl.Location = location;
                        Console.WriteLine($"Applied location for {ctrl.Name}: {location}" );
                        GenericDevice.WriteToLog( $"Applied location for {ctrl.Name}: {location}{this.Name}");
                    }

                    // apply size
                    if (set.GetObject(sizeId) is Size)
                    {
                        var size = (Size)set.GetObject(sizeId);
                        ctrl.Size = size;
                        Console.WriteLine($"Applied size for {ctrl.Name}: {size}");

                    }
                }
            }
            catch (Exception ex)
            {
                var message = ex.Message;
            }
            finally
            {
                Thread.CurrentThread.CurrentUICulture = culture;
            }
        }


        /// <summary>
        /// Recursive, depth-first walk that themes a control and all its descendants. Nothing
        /// guards against repeat subscriptions, so each call on the same tree adds another copy of
        /// every handler.
        /// </summary>
        public void SetAllControlsCustomDraw(Control control)
        {
            control.MouseDown += CustomForm_MouseDown;

            // Populate control colors.
            BackColor = ThemeBackColor;
            control.BackColor = ThemeBackColor;
            control.ForeColor = ThemeColor;
            if (control is CheckBox)
            {
                CheckBox checkBox = control as CheckBox;
                checkBox.Paint += CustomCheckBoxPaint;
            }
            if (control is RadioButton)
            {
                RadioButton radioButton = control as RadioButton;
                radioButton.Paint += CustomRadioButtonPaint;
            }
            if (control is TabControl)
            {
                TabControl tabControl = control as TabControl;
                tabControl.Appearance = TabAppearance.Normal;
                tabControl.DrawItem += CustomTabControlDrawItem;
                // OwnerDrawFixed is what makes the TabControl raise DrawItem for
                // CustomTabControlDrawItem.
                tabControl.DrawMode = TabDrawMode.OwnerDrawFixed;

                // Fixed size mode makes every tab 140x30 regardless of its title length.
                tabControl.SizeMode = TabSizeMode.Fixed;
                Size itemSize = tabControl.ItemSize;

                itemSize.Width = 140;
                itemSize.Height = 30;
                tabControl.ItemSize = itemSize;
            }
            if (control is Button)
            {
                Button button = control as Button;
                button.Paint += CustomButtonPaint;
                button.MouseDown += CustomButtonMouseDown;
                button.MouseUp += CustomButtonMouseUp;
            }

            // Do children.
            if (control.HasChildren)
            {
                foreach (Control child in control.Controls)
                {
                    SetAllControlsCustomDraw(child);
                }
            }
        }

        /// <summary>
        /// The base handler runs first so that Windows finishes its own drawing before the title
        /// bar is painted over it. On NCHITTEST the base result is replaced, so only the caption
        /// band or -1 is reported and none of the resize codes.
        /// </summary>
        protected override void WndProc(ref System.Windows.Forms.Message m)
        {
            base.WndProc(ref m);

            if ((m.Msg == WM_NCPAINT || m.Msg == WM_NCACTIVATE || m.Msg == WM_SETTEXT || m.Msg == WM_ACTIVATE) && Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // The returned DC covers the whole window, so PaintTitleBar draws in window
                // coordinates starting at the outer top-left corner.
                IntPtr dc = GetDCEx(m.HWnd, IntPtr.Zero, DCX_CACHE | DCX_CACHE | DCX_INTERSECTRGN | DCX_LOCKWINDOWUPDATE | DCX_WINDOW);
                if (dc != IntPtr.Zero)
                {
                    using (Graphics g = Graphics.FromHdc(dc))
                    {
                        PaintTitleBar(g);
                    }
                    // The Graphics is disposed by the using block before the DC it wraps is
                    // released.
                    ReleaseDC(m.HWnd, dc);
                }
            }

            if (m.Msg == WM_NCHITTEST)
            {
                // The hit point comes from the current cursor position converted to client
                // coordinates.
                System.Drawing.Point point = PointToClient(Cursor.Position);
                m.Result = (IntPtr)HitTest(point);
            }
        }

        /// <summary>
        /// A point at Y = 12 gives HTCAPTION; Y = 31 gives -1. X is never checked, so the band
        /// spans the full width.
        /// </summary>
        private int HitTest(Point point)
        {
            if (point.Y <= 30) return HTCAPTION;
            return -1;
        }

        /// <summary>
        /// Called from both WndProc and OnPaint: fills a 30-pixel band across the full width, draws
        /// Text at (10, 10) in the form's font, then moves the close button to Width - 20, Y = 8,
        /// replacing the Y = 25 set by ApplyCustomForm.
        /// </summary>
        private void PaintTitleBar(Graphics g)
        {
            Color color = TitleColor;
            using (Brush b = new SolidBrush(color))
            {
                g.FillRectangle(b, 0, 0, Width, 30);
            }

            string title = Text;
            using (Brush b = new SolidBrush(TitleTextColor))
            {
                g.DrawString(title, Font, b, new PointF(10, 10));
            }

            CloseButton.Left = this.Width - 20;
            CloseButton.Top = 8;
        }
        /// <summary>
        /// A left press inside the band releases mouse capture and passes message 0xA1 with
        /// HTCAPTION as its argument straight through this form's WndProc.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left && HitTest(e.Location) == HTCAPTION)
            {
                // Drag the form
                this.Capture = false;
                System.Windows.Forms.Message m = Message.Create(this.Handle, 0xA1, new IntPtr(HTCAPTION), IntPtr.Zero);
                WndProc(ref m);
            }
        }
        /// <summary>
        /// The frame rectangle is one pixel smaller than the form so its right and bottom edges
        /// stay visible: a 300x200 form gets a rectangle from (0,0) to (299,199). Any exception
        /// while painting is discarded.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                base.OnPaint(e);

                Rectangle rect = new Rectangle();
                rect.Width = this.Width - 1;
                rect.Height = this.Height - 1;
                Pen framePen = new Pen(ThemeFrameColor);
                e.Graphics.DrawRectangle(framePen, rect);

                PaintTitleBar(e.Graphics);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Paints over the native check box: the whole client area is filled with the theme
        /// background, then a 15x15 box is drawn at the origin in the control or disabled colour, a
        /// 2-pixel tick from (3,7) to (7,11) to (12,3) when checked, and the text at X = 20,
        /// aligned to the top edge.
        /// </summary>
        public void CustomCheckBoxPaint(object sender, PaintEventArgs e)
        {
            CheckBox checkBox = sender as CheckBox;
            if (checkBox == null) return;

            Color colorTheme = ThemeColor;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect = checkBox.ClientRectangle;
            Point location = new Point(0, 0);
            bool isChecked = checkBox.Checked;
            bool isEnabled = checkBox.Enabled;

            using (Brush brush = new SolidBrush(ThemeBackColor))
            {
                g.FillRectangle(brush, rect);
            }

            Pen borderPen = new Pen(ThemeBackColor);
            Brush fillBrush = new SolidBrush(ThemeControlColor);
            if (!isEnabled)
                fillBrush = new SolidBrush(ThemeControlDisabledColor);

            g.FillRectangle(fillBrush, location.X, location.Y, 15, 15);

            if (isChecked)
            {
                Color checkColor = ThemeControlCheckColor;
                Pen checkPen = new Pen(checkColor);
                checkPen.Width = 2;
                g.DrawLine(checkPen, location.X + 3, location.Y + 7, location.X + 7, location.Y + 11);
                g.DrawLine(checkPen, location.X + 7, location.Y + 11, location.X + 12, location.Y + 3);
            }

            Color foreColor = ThemeColor;
            TextRenderer.DrawText(g, checkBox.Text, checkBox.Font,
                new Point(location.X + 20, location.Y), foreColor);
        }

        /// <summary>
        /// Same layout as the check box, but round: a 15-pixel circle at the origin and, when
        /// checked, a 9-pixel dot inset by 3, which centres it since 3 + 9 + 3 = 15. The background
        /// uses the form's BackColor and the text the radio button's own ForeColor.
        /// </summary>
        private void CustomRadioButtonPaint(object sender, PaintEventArgs e)
        {
            RadioButton radioButton = sender as RadioButton;
            if (radioButton == null) return;

            Color colorTheme = ThemeColor;

            Graphics g = e.Graphics;
            g.SmoothingMode = SmoothingMode.AntiAlias;

            Rectangle rect = radioButton.ClientRectangle;
            Point location = new Point(0, 0);
            bool isChecked = radioButton.Checked;
            bool isEnabled = radioButton.Enabled;
            using (Brush brush = new SolidBrush(this.BackColor))
            {
                g.FillRectangle(brush, rect);
            }

            using (Pen borderPen = new Pen(ThemeColor))
            {
                if (isEnabled)
                    g.FillEllipse(new SolidBrush(ThemeControlColor), location.X, location.Y, 15, 15);
                else
                    g.FillEllipse(new SolidBrush(ThemeControlDisabledColor), location.X, location.Y, 15, 15);
                if (isChecked)
                {
                    g.FillEllipse(new SolidBrush(ThemeControlCheckColor), location.X + 3, location.Y + 3, 9, 9);
                }
            }

            TextRenderer.DrawText(g, radioButton.Text, radioButton.Font,
                new Point(location.X + 20, location.Y), radioButton.ForeColor);
        }

        /// <summary>
        /// A negative Index is returned from early, which covers DrawItem calls that have no item
        /// to draw; otherwise the item's ToString text is drawn over a theme-background fill.
        /// </summary>
        private void CustomComboBoxDrawItem(object sender, DrawItemEventArgs e)
        {
            ComboBox comboBox = sender as ComboBox;
            if (comboBox == null || e.Index < 0) return;

            Color colorTheme = ThemeColor;

            Graphics g = e.Graphics;
            e.DrawBackground();

            Color brushColor = ThemeBackColor;
            using (Brush brush = new SolidBrush(brushColor))
            {
                g.FillRectangle(brush, e.Bounds);
            }

            brushColor = ThemeColor;
            using (Brush brush = new SolidBrush(brushColor))
            {
                g.DrawString(comboBox.Items[e.Index].ToString(),
                    e.Font, brush, e.Bounds);
            }
        }

        /// <summary>
        /// The selected tab is filled with the control colour and labelled in ButtonTextColor;
        /// other tabs use the theme background and ThemeColor. Titles are centred both ways within
        /// the tab bounds.
        /// </summary>
        public void CustomTabControlDrawItem(object sender, DrawItemEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            if (tabControl == null || e.Index < 0) return;

            Color color = ThemeBackColor;
            Graphics g = e.Graphics;
            Rectangle rect = e.Bounds;

            if (tabControl.SelectedIndex == e.Index)
                color = ThemeControlColor;

            using (Brush b = new SolidBrush(color))
            {
                g.FillRectangle(b, rect);
            }

            string title = tabControl.TabPages[e.Index].Text;
            Color foreColor = ThemeColor;
            if (tabControl.SelectedIndex == e.Index)
                foreColor = ButtonTextColor;

            using (Brush b = new SolidBrush(foreColor))
            {
                g.DrawString(title, e.Font, b, rect,
                    new StringFormat()
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center
                    });
            }
        }

        /// <summary>
        /// Fills the whole client area with a fixed light blue rather than a theme colour.
        /// </summary>
        private void CustomTabControlPaint(object sender, PaintEventArgs e)
        {
            TabControl tabControl = sender as TabControl;
            e.Graphics.FillRectangle(Brushes.LightBlue, tabControl.ClientRectangle);
        }

        /// <summary>
        /// The fill is the pressed colour while Tag is true, otherwise ButtonColor, and the
        /// disabled colour overrides both. An image is scaled down only when it is larger than the
        /// button, keeping its aspect ratio, and is centred; without an image the text is centred
        /// instead.
        /// </summary>
        private void CustomButtonPaint(object sender, PaintEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;

            Graphics g = e.Graphics;
            Rectangle rect = button.ClientRectangle;

            // Tag must be null or a bool here; any other value makes the cast throw.
            bool isTemporarily = button.Tag != null && (bool)button.Tag;
            Color pressedColor = Color.FromArgb(255, 0, 69, 107);

            Color color = isTemporarily ? pressedColor : ButtonColor;

            if (!button.Enabled) color = ThemeControlDisabledColor;
            using (Brush b = new SolidBrush(color))
            {
                g.FillRectangle(b, rect);
            }

            // Buttons with a zero border size, such as the close button, get no outline.
            if (button.FlatAppearance.BorderSize > 0)
            {
                using (Pen p = new Pen(ThemeColor))
                {
                    g.DrawRectangle(p, 0, 0, rect.Width - 1, rect.Height - 1);
                }
            }

            if (button.Image != null)
            {
                int width = button.Image.Width;
                int height = button.Image.Height;
                if (button.Image.Width > button.Width || button.Image.Height > button.Height)
                {
                    // Example: a 200x100 image on a 50x40 button gives ar = 2.0 and far = 1.25, so
                    // it is fitted to the width: 50x25, drawn at x = 0 and y = (40 - 25) / 2 = 7.
                    float ar = (float)button.Image.Width / (float)button.Image.Height;
                    float far = (float)button.Width / (float)button.Height;
                    if (ar > far)
                    {
                        width = button.Width;
                        height = (int)(button.Width / ar);
                    }
                    else
                    {
                        height = button.Height;
                        width = (int)(button.Height * ar);
                    }
                }
                int x = (button.Width - width) / 2;
                int y = (button.Height - height) / 2;

                // The disabled path passes only the position, so the image is drawn at its own
                // size rather than the scaled one.
                if (button.Enabled)
                    g.DrawImage(button.Image, x, y, width, height);
                else
                    ControlPaint.DrawImageDisabled(g, button.Image, x, y, BackColor);
            }
            else
            {
                using (Brush b = new SolidBrush(ButtonTextColor))
                {
                    StringFormat stringFormat = new StringFormat
                    {
                        Alignment = StringAlignment.Center,
                        LineAlignment = StringAlignment.Center
                    };

                    g.DrawString(button.Text, button.Font, b, rect, stringFormat);
                }
            }
        }

        /// <summary>
        /// Marks the button pressed and repaints it; the Tag is reset on mouse up.
        /// </summary>
        private void CustomButtonMouseDown(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;
            button.Tag = true;
            button.Invalidate();
        }

        private void CustomButtonMouseUp(object sender, MouseEventArgs e)
        {
            Button button = sender as Button;
            if (button == null) return;
            button.Tag = false;
            button.Invalidate();
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.ClientSize = new System.Drawing.Size(284, 593);
            this.Name = "CustomForm";
            this.ResumeLayout(false);
        }

        private void CustomForm_MouseDown(object sender, MouseEventArgs e)
        {
        }
    }
}
