/*
 * Shows one software entry as a WinForms dock tile. The constructor takes the entry's images and
 * name. The Image setter stores a copy with a white reflection underneath, made by
 * Reflector.DrawReflection, and OnPaint writes the display name over it. A mouse click calls
 * Activate, which calls the SwitchTo callback with the entry unless this tile is the static
 * Selected one; this runs under a lock shared by every tile. Disposing clears Selected if it
 * points at this tile and stops the mouse timer. BmpImage re-encodes the current image as PNG so
 * WPF hosts can show it.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Windows.Media.Imaging;

namespace DockControls
{
    public partial class DockItem : UserControl, IDisposable
    {
        public SwitchToDelegate SwitchTo = null;
        public SoftwareSpace.Software SoftwareInfo = null;
        private Image ImageInstance = null;
        private Timer MouseTimer = null;
        /// <summary>
        /// Icon size. The control itself is 9 pixels larger each way.
        /// </summary>
        internal static readonly Size OriginalSize = new Size(64, 64);
        /// <summary>
        /// Shared by all tiles. RotatingPanel.Select sets it, and Activate reads it to skip
        /// switching to the entry that is already shown.
        /// </summary>
        public static DockItem Selected = null;
        internal static bool IsClosing = false;
      
        /// <summary>
        /// Static, so Activate and Dispose on different tiles take turns over Selected.
        /// </summary>
        private static Object Lock = new Object();

        public string DisplayName { get { return SoftwareInfo.Description.Module.DisplayName; } }
        public DockItem(SoftwareSpace.Software SoftwareInfo, SwitchToDelegate SwitchToRef)
        {
            InitializeComponent();
            this.SoftwareInfo = SoftwareInfo;
            SwitchTo = new SwitchToDelegate(SwitchToRef);
            // Goes through the Image setter, so the stored image is the reflected one, which is
            // taller than the source. UnselectedImage below keeps the raw source instead.
            Image = SoftwareInfo.Image;
            SelectedImage = SoftwareInfo.SelectedImage;
            UnselectedImage = SoftwareInfo.Image;
            // RotatingPanel's indexer looks tiles up by this Name; if two tiles share a prefix,
            // the first one wins.
            Name = SoftwareInfo.SNPrefix;
        }

        private void DockItem_Load(object sender, EventArgs e)
        {

        }
        private void OnFrameChanged(object o, EventArgs e)
        {
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            DrawString(e, DisplayName);     
            base.OnPaint(e);
        }
        private void DrawString(PaintEventArgs e, string drawString)
        {
            Font drawFont = new System.Drawing.Font("Tahoma", 7, FontStyle.Regular);
            SolidBrush drawBrush = new SolidBrush(Color.Gray);
            // A fixed point near the bottom of the 64-pixel icon area. Text wider than the control
            // is clipped at its bounds.
            PointF drawPoint = new PointF(0, 55);
            StringFormat drawFormat = new StringFormat();
            e.Graphics.DrawString(drawString, drawFont, drawBrush, drawPoint);
            drawFont.Dispose();
            drawBrush.Dispose();
        }

        private bool Grows
        {
            get { return _Grows; }
            set { _Grows = value; }
        }
        public BitmapImage BmpImage
        {
            get
            {
                MemoryStream memory = new MemoryStream();
                Image.Save(memory, ImageFormat.Png);
                // Save leaves the stream at its end, so it is rewound for BitmapImage to read the
                // PNG from the start. Each get builds a new stream and a new BitmapImage.
                memory.Position = 0;
                BitmapImage retval = new BitmapImage();

                retval.BeginInit();
                retval.StreamSource = memory;
                retval.EndInit();

                return retval;
            }
        }
        public Image Image
        {
            get
            {
                try
                {
                    return ImageInstance;
                }
                catch (Exception e) { return null; }
            }
            set
            {
                // Any failure is swallowed and the previous image is kept. For example, a null
                // value makes DrawReflection throw.
                try
                {
                    ImageInstance = Reflector.DrawReflection(value, Color.White, 90);
                    Invalidate();
                }
                catch (Exception e)
                { }
            }
        }

        public Image SelectedImage
        {
            get { return _SelectedImage; }
            set { _SelectedImage = value; }
        }
        public Image UnselectedImage
        {
            get { return _UnselectedImage; }
            set { _UnselectedImage = value; }
        }

        private void DockItem_MouseClick(object sender, MouseEventArgs e)
        {
            Activate();

        }

        public void Activate()
        {
            lock(Lock)
            {
                // Clicking the tile that is already selected does nothing.
                if (SwitchTo != null && DockItem.Selected != this)
                {
                    SwitchTo(SoftwareInfo);
                }

            }
        }

        void IDisposable.Dispose()
        {
            lock(Lock)
            {
                if (DockItem.Selected == this)
                    DockItem.Selected = null;
                MouseTimer.Enabled = false;

            }
            base.Dispose();
        }

        public static void Closing(object sender, FormClosingEventArgs e)
        {
            IsClosing = true;
        }
        private System.ComponentModel.BackgroundWorker AnimationWorker;
        private Image _SelectedImage = null;
        private Image _UnselectedImage = null;
        private bool _Grows;
    }
}
