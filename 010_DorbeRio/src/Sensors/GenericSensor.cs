/*
 * Abstract base for sensors that keeps the device passed at construction.
 */
using DorbeRio.Devices;

namespace DorbeRio.Sensors
{
    public abstract class GenericSensor
    {

        private MicroXDevice deviceInfo;

        public GenericSensor(MicroXDevice deviceInfo)
        {
            this.deviceInfo = deviceInfo;
        }
    }
}
