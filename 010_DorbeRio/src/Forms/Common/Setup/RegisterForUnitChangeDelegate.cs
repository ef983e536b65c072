/*
 * Void callback receiving the SensorControl to register for unit changes.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void RegisterForUnitChangeDelegate(SensorControl SensorCtrl);
}
