/*
 * Label that paints itself as a rounded sensor badge over the image of a sibling picture box. On
 * its first paint it searches the parent's controls for a PictureBox and caches both the box and
 * the image SensorButtonControl.GetCenteredImage returns for it. Each paint then copies the slice
 * of that image lying under the label as background, clips to a rounded rectangle, fills it with
 * SensorBackColor, strokes the border and centres the text, dark red while InAlert. The
 * CornerRadius and BorderColor setters invalidate so changes repaint at once.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Color = System.Drawing.Color;

namespace DataNetBase.Sensors
{
    public class RoundedCornerLabel : Label
    {
        private int _cornerRadius = 10;

        private Color _borderColor = Color.Green;
        /// <summary>
        /// A plain field: setting it does not invalidate, so the caller must trigger a repaint.
        /// </summary>
        public Color SensorBackColor = Color.Blue;

        /// <summary>
        /// Leave null so OnPaint finds the picture box itself; the cached resized image is filled
        /// only by that search.
        /// </summary>
        public PictureBox ParentPictureBox = null;
        private System.Drawing.Image ResizedPictureBoxImage;

        public bool IsMoving = false;
        /// <summary>
        /// Read only in OnPaint, and setting it does not invalidate.
        /// </summary>
        public bool InAlert = false;

        public int CornerRadius
        {
            get { return _cornerRadius; }
            set
            {
                _cornerRadius = value;
                Invalidate();
            }
        }

        public Color BorderColor
        {
            get { return _borderColor; }
            set
            {
                _borderColor = value;
                Invalidate();
            }
        }

        /// <summary>
        /// Any exception, including a missing parent or no cached image, is discarded and the label
        /// is left partly drawn.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            try
            {
                DoubleBuffered = true;
                Graphics g = e.Graphics;
                g.SmoothingMode = SmoothingMode.AntiAlias;

                SolidBrush backgroundBrush = new SolidBrush( SensorBackColor);
                Rectangle rect = ClientRectangle;
                // The label's Location in parent coordinates serves as the source rectangle, so a
                // label at (40,60) sized 80x30 copies source pixels 40 to 120 by 60 to 90 to its
                // own (0,0). This lines up only if the cached image matches the parent's
                // coordinates.
                Rectangle selectedRect = new Rectangle(Location, Size);

                var isParentPicture = this.Parent is PictureBox;

                if( ParentPictureBox == null)
                {
                    foreach( Control control in this.Parent.Controls)
                    {
                        if( control is PictureBox)
                        {
                            ParentPictureBox = (PictureBox) control;

                            ResizedPictureBoxImage = SensorButtonControl.GetCenteredImage(ParentPictureBox.Image, ParentPictureBox.Bounds);
                            break;
                        }
                    }
                }

                g.DrawImage( ResizedPictureBoxImage, 0, 0, selectedRect, GraphicsUnit.Pixel);


                using (GraphicsPath path = CreateRoundedRectanglePath(rect, _cornerRadius))
                {
                    {
                        using (Pen pen = new Pen(_borderColor))
                        {
                            // The clip is set before the fill and border so both stay inside the
                            // rounded shape; the 8-pixel pen is centred on the path, so only its
                            // inner 4 pixels show.
                            g.SetClip(path);
                            g.FillRectangle(backgroundBrush, rect);
                            pen.Width = 8;                            
                            g.DrawPath(pen, path);
                        }

                        Color inAlertTextColor = Color.White;
                        if (InAlert)
                            inAlertTextColor = Color.DarkRed;

                        using (SolidBrush textBrush = new SolidBrush( inAlertTextColor))
                        {
                            StringFormat stringFormat = new StringFormat
                            {
                                Alignment = StringAlignment.Center,
                                LineAlignment = StringAlignment.Center
                            };

                            // The text always uses Arial 9, whatever the label's Font is set to.
                            Font regularFont = new Font("Arial", 9);

                            g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                            g.DrawString(Text, regularFont, textBrush, ClientRectangle, stringFormat);
                        }
                    }
                }
            }
            catch( Exception ex)
            {
            }
        }

        /// <summary>
        /// Builds a closed outline of four quarter arcs joined by straight edges. For a 100x40
        /// rectangle with radius 10, each corner arc lies in a 20x20 box at a corner. If twice the
        /// radius exceeds the width or height, the arcs overlap.
        /// </summary>
        private GraphicsPath CreateRoundedRectanglePath(Rectangle rect, int radius)
        {
            GraphicsPath path = new GraphicsPath();

            int diameter = radius * 2;

            // Top left corner
            path.AddArc(rect.Left, rect.Top, diameter, diameter, 180, 90);
            // Top line
            path.AddLine(rect.Left + radius, rect.Top, rect.Right - radius, rect.Top);
            // Top right corner
            path.AddArc(rect.Right - diameter, rect.Top, diameter, diameter, 270, 90);
            // Right line
            path.AddLine(rect.Right, rect.Top + radius, rect.Right, rect.Bottom - radius);
            // Bottom right corner
            path.AddArc(rect.Right - diameter, rect.Bottom - diameter, diameter, diameter, 0, 90);
            // Bottom line
            path.AddLine(rect.Right - radius, rect.Bottom, rect.Left + radius, rect.Bottom);
            // Bottom left corner
            path.AddArc(rect.Left, rect.Bottom - diameter, diameter, diameter, 90, 90);
            // Left line
            path.AddLine(rect.Left, rect.Bottom - radius, rect.Left, rect.Top + radius);

            path.CloseFigure();

            return path;
        }
    }
}
