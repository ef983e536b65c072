/*
 * Records a sensor index, a reading and a time stamp for an alarm, all given at construction and
 * settable afterwards.
 */
using System;

namespace DorbeRio.Sensors
{
    public class AlarmData
    {
        public Int32 SensorIndex { get; set; }
        public float Reading { get; set; }
        public DateTime TimeStamp { get; set; }

        public AlarmData(Int32 SensorIndex, float Reading, DateTime TimeStamp)
        {
            this.SensorIndex = SensorIndex;
            this.Reading = Reading;
            this.TimeStamp = TimeStamp;
        }
    }
}
