/*
 * Internal contract returning a setup sensor list as an untyped ArrayList.
 */
using System.Collections;

namespace DorbeRio.Forms.Common.Calibration
{
    internal interface ICalibration
    {
        ArrayList GetSetupSensorList();
    }
}
