/*
 * Returns a new 24-bit bitmap that holds the source image, with a faded, vertically mirrored copy
 * of its bottom strip underneath, drawn over a background colour. Reflectivity, as a fraction of
 * 255, sets both the strip height relative to the image height and how faint the strip's top is.
 * SwitchToDelegate is the callback type DockItem uses to report which entry to switch to.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace DockControls
{
    public class Reflector
    {
        public static Image DrawReflection
                        (
                            Image _Image, Color _BackgroundColor, int _Reflectivity
                        )
        {
            // With a 64-pixel image and reflectivity 90, as DockItem passes: 64 + (int)(64 *
            // 0.353) = 64 + 22 = 86 rows.
            int totalImageHeight
                    = (int)(_Image.Height)
                        + (int)((_Image.Height) * (_Reflectivity / 255f));

            // A 24-bit format has no alpha, so transparent parts of the source show the cleared
            // background colour.
            Bitmap reflectionImage
                = new Bitmap
                        (_Image.Width, totalImageHeight, PixelFormat.Format24bppRgb);

            reflectionImage.SetResolution
                (_Image.HorizontalResolution, _Image.VerticalResolution);

            using (Graphics canvas = System.Drawing.Graphics.FromImage(reflectionImage))
            {
                canvas.Clear(_BackgroundColor);

                canvas.DrawImage(_Image, new Point(0, 0));

                canvas.InterpolationMode = InterpolationMode.HighQualityBicubic;

                Rectangle reflectionImageRegion
                    = new Rectangle
                            (
                                0,
                                _Image.Size.Height,
                                _Image.Size.Width,
                                _Image.Size.Height
                            );

                // This gives the same 22 rows in the example. It must be at least 1, since a
                // Bitmap of zero height cannot be created.
                int reflectionHeight = (_Image.Height * _Reflectivity) / 255;

                Image partialReflectionImage = new Bitmap(_Image.Width, reflectionHeight);

                Graphics buffer = Graphics.FromImage(partialReflectionImage);
                try
                {
                    // Copies the bottom reflectionHeight rows of the source into the buffer; in
                    // the example these are rows 42 to 63.
                    buffer.DrawImage
                        (
                            _Image,
                            new Rectangle
                                    (
                                        0, 0,
                                        partialReflectionImage.Width,
                                        partialReflectionImage.Height
                                    ), 0,
                            _Image.Height - partialReflectionImage.Height,
                            partialReflectionImage.Width,
                            partialReflectionImage.Height,
                            GraphicsUnit.Pixel
                        );
                }
                finally
                { if (buffer != null)((IDisposable)buffer).Dispose(); }

                // Rotating 180 degrees and flipping X amounts to a vertical flip, so the row
                // nearest the image's bottom edge ends up on top.
                partialReflectionImage.RotateFlip(RotateFlipType.Rotate180FlipX);

                Rectangle finalRefImgRegion
                    = new Rectangle
                            (
                                reflectionImageRegion.X,
                                reflectionImageRegion.Y,
                                reflectionImageRegion.Width,
                                (reflectionImageRegion.Height * _Reflectivity) / 255
                            );
                // Placed directly under the source at y = image height, and 22 rows tall in the
                // example.
                canvas.DrawImage(partialReflectionImage, finalRefImgRegion);

                // At 90 degrees the gradient runs downward, from the background colour at alpha
                // 255 - 90 = 165 to the opaque background, so the mirrored strip fades out toward
                // the bottom.
                LinearGradientBrush blender
                    = new LinearGradientBrush
                            (
                                finalRefImgRegion,
                                Color.FromArgb(255 - _Reflectivity, _BackgroundColor),
                                _BackgroundColor,
                                90, false
                            );

                canvas.FillRectangle(blender, finalRefImgRegion);
            }

            return reflectionImage;
        }
    }

    public delegate void SwitchToDelegate(SoftwareSpace.Software SoftwareInfo);
}
