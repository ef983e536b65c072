/*
 * A sensor type that adds nothing to GenericSensor beyond its constructor.
 */
using DorbeRio.Devices;
using DorbeRio.Sensors;

namespace DorbeRio.Sensors.Types
{
    public class Voltage : GenericSensor
    {
        public Voltage(MicroXDevice deviceInfo) : base(deviceInfo)
        {

        }
    }
}
