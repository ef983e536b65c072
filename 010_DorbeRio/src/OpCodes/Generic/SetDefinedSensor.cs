/*
 * Abstract OpCode that holds an external sensor description in ExternalSensorInfo and declares
 * eight populate steps for subclasses. Each step receives the report index by reference, so all of
 * them share one write position. Nothing here assigns ExternalSensorInfo; it is set from within
 * the assembly.
 */
using System;
using DorbeRio.Settings;
using DorbeRio.Devices;
using DataNetBase.Sensors;

namespace DorbeRio.OpCodes.Generic
{
    [Serializable]
    public abstract class SetDefinedSensor : OpCode
    {
        internal SystemSensorInformation ExternalSensorInfo { get; set; }

        public SetDefinedSensor(MicroXDevice deviceInfo, ProtocolTypeEnum ProtocolType) :
            base(deviceInfo, ProtocolType)
        {
        }

        protected abstract void PopulateStartValue(ref int Index);
        protected abstract void PopulateStepValue(ref int Index);
        protected abstract void PopulateName(ref int Index);
        protected abstract void PopulateUnit(ref int Index);
        protected abstract void PopulateDisplayedValues(ref int Index);
        protected abstract void PopulatePCValues(ref int Index);
        protected abstract void PopulateDefinedValues(ref int Index);
        protected abstract void PopulateCustomUnitName(ref int index);
    }
}
