/*
 * Builds one shared ImageList in the static constructor, holding the error, OK and timeout images
 * at indexes 0, 1 and 2, in that order, for showing results.
 */
using System.Windows.Forms;
using DataNetBase;

namespace DorbeRio.Definitions.General
{
    public static class StaticResources
    {
        public readonly static ImageList ResultImageList;
        static StaticResources()
        {
            ResultImageList = new ImageList();
            ResultImageList.Images.Add(DorbeRio.Properties.Resources.Error);
            ResultImageList.Images.Add(DorbeRio.Properties.Resources.OK);
            ResultImageList.Images.Add(DorbeRio.Properties.Resources.Timeout);
        }
        
    }//End StaticResources


    
}//End NameSpace
