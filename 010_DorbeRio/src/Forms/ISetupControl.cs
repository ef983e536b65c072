/*
 * Internal contract whose ValidateContent reports the control's content check as bool.
 */
using DorbeRio.Devices;

namespace DorbeRio.Forms
{
    internal interface ISetupControl
    {
        bool ValidateContent();
    }
}
