/*
 * Callback adding an AnnotatedTimeStamp for a sensor index; returns a bool.
 */
using DataNetBase.Defintions;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes
{
    public delegate bool AddTimeStampDelegate(SensorIndexEnum sensorIndex, AnnotatedTimeStamp annotatedTimeStamp);
}
