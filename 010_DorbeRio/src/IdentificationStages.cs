/*
 * Identification stages; Initialize and NoReplay are aliases of NewDeviceFound, value zero.
 */
using DataNetBase.Sensors;

namespace DorbeRio
{
    public enum IdentificationStages { NewDeviceFound, PerformDownload, Identified, Initialize = NewDeviceFound, NoReplay = NewDeviceFound };
}
