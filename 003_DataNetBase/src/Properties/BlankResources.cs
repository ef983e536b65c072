/*
 * Serves blank images in place of stored ones: a ResourceManager whose every lookup returns a new
 * 16x16 bitmap, and Resources properties that ask for each image by name.
 */
using System.Drawing;
using System.Globalization;
using System.Resources;

namespace DataNetBase.Properties
{
    /// <summary>
    /// The images behind Resources and LoggerStatesResource are not shipped: every lookup gets a blank
    /// 16x16 bitmap.
    /// </summary>
    internal class BlankResourceManager : ResourceManager
    {
        public override object GetObject(string name) { return GetObject(name, null); }
        /// <summary>
        /// Name and culture are ignored and each call returns a new bitmap, so an unknown name
        /// never yields null.
        /// </summary>
        public override object GetObject(string name, CultureInfo culture) { return new Bitmap(16, 16); }
    }

    internal partial class Resources
    {
        /// <summary>
        /// Each property passes its own name and the class's resourceCulture, and every read is a
        /// separate lookup.
        /// </summary>
        internal static Bitmap lock_open { get { return (Bitmap)ResourceManager.GetObject("lock_open", resourceCulture); } }
        internal static Bitmap lock_close { get { return (Bitmap)ResourceManager.GetObject("lock_close", resourceCulture); } }
        internal static Bitmap muted { get { return (Bitmap)ResourceManager.GetObject("muted", resourceCulture); } }
        internal static Bitmap unmuted { get { return (Bitmap)ResourceManager.GetObject("unmuted", resourceCulture); } }
        internal static Bitmap MicroLog { get { return (Bitmap)ResourceManager.GetObject("MicroLog", resourceCulture); } }
        internal static Bitmap MicroLite { get { return (Bitmap)ResourceManager.GetObject("MicroLite", resourceCulture); } }
        internal static Bitmap MicroAir { get { return (Bitmap)ResourceManager.GetObject("MicroAir", resourceCulture); } }
    }
}
