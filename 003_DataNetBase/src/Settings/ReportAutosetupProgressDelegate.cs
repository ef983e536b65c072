/*
 * Progress callback taking a device, its Autosetup status, and whether to increase a counter.
 */
using DataNetBase.Devices;

namespace DataNetBase.Settings
{
    public delegate void ReportAutosetupProgressDelegate(GenericDevice deviceInfo, Autosetup.StatusEnum status, bool increaseCounter);
}
