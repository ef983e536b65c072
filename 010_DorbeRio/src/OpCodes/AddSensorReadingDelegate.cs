/*
 * Callback adding one float reading with timestamp for a sensor; returns bool.
 */
using System;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes
{
    public delegate bool AddSensorReadingDelegate(SensorIndexEnum sensorIndex, float reading, DateTime timeStamp);
}
