/*
 * Empty placeholder class whose constructor does nothing.
 */
namespace DorbeRio.Forms.Common.Calibration
{
    internal class Calibration
    {
        public Calibration()
        {
            
        }
    }
}
