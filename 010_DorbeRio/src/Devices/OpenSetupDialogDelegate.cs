/*
 * Void callback given an array of GenericSetup objects plus an Autorun flag.
 */
using DorbeRio.Forms.Common;

namespace DorbeRio.Devices
{
    public delegate void OpenSetupDialogDelegate(GenericSetup[] GenericSetups, bool Autorun);
}
