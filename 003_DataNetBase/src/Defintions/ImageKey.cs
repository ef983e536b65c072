using System.Drawing;

namespace DataNetBase.Defintions
{
    /// <summary>
    /// A tree view image and the index it is shown under.
    /// </summary>
    public class ImageKey
    {
        public int Key;
        public Image Image;
        public ImageKey(int Key, Image Image) { this.Key = Key; this.Image = Image; }
    }
}
