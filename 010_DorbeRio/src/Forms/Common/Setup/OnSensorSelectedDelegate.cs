/*
 * Void callback receiving a SensorControl, the one reported as selected.
 */
namespace DorbeRio.Forms.Common.Setup
{
    public delegate void OnSensorSelectedDelegate(SensorControl Sensor);
}
