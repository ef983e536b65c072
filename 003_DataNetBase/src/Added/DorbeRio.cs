// Members the DorbeRio loggers (010_DorbeRio) call on DataNetBase types.
using System;
using System.Collections.Generic;
using System.Linq;
using DataNetBase.Devices;

namespace DataNetBase.Sensors
{
    public partial class SensorInformation
    {
        public bool ContainsSamples { get { return SampleTimeArray.Count > 0; } }
        public string Text { get { return SensorName; } }
        public float Range { get { return SensorMaximum - SensorMinimum; } }

        public DateTime GetLastSampleTime(bool CalibrationMode)
        {
            if (!CalibrationMode) return LastSampleTime;
            return CalibrationTimeArray.Count > 0 ? CalibrationTimeArray[CalibrationTimeArray.Count - 1] : DateTime.MinValue;
        }

        /// <summary>While an alarm delay runs, the alarm the value is heading for; empty otherwise.</summary>
        public string GetAlarmDelayString(float Value)
        {
            return AlarmDelayWorkerState == AlarmDelayWorkerStateEnum.High || AlarmDelayWorkerState == AlarmDelayWorkerStateEnum.Low ? GetAlarmString(Value) : string.Empty;
        }

        /// <summary>
        /// True when both sensors' last samples (or last time stamps) were taken within a second of
        /// each other and differ by no more than Resolution.
        /// </summary>
        public bool CompareClockAndSample(SensorInformation Other, float Resolution, bool TimeStamp)
        {
            if (!ActiveSensor && !Other.ActiveSensor) return true;
            if (TimeStamp)
            {
                return CompareTimeStamps(LastTimeStamp, Other.LastTimeStamp, Resolution);
            }
            if (!ContainsSamples || !Other.ContainsSamples) return false;
            return Math.Abs((LastSampleTime - Other.LastSampleTime).TotalSeconds) <= 1 && Math.Abs(LastSampleValue - Other.LastSampleValue) <= Resolution;
        }

        /// <summary>True when both time stamps were taken within a second of each other and differ by no more than Resolution.</summary>
        public static bool CompareTimeStamps(Defintions.AnnotatedTimeStamp A, Defintions.AnnotatedTimeStamp B, float Resolution)
        {
            if (A == null || B == null) return false;
            return Math.Abs((A.Time - B.Time).TotalSeconds) <= 1 && Math.Abs(A.Value - B.Value) <= Resolution;
        }

        /// <summary>A value of the logger's input on the user-defined scale (SystemGain, SystemOffset).</summary>
        public float GetUserDefinedValue(float Value, bool Version2) { return Value * SystemGain + SystemOffset; }
        public float FromUserDefinedValue(float Value, bool Version2) { return SystemGain == 0 ? Value : (Value - SystemOffset) / SystemGain; }

        /// <summary>Shows the user-defined sensor with its decimals and its range on its own scale.</summary>
        public void SortOutMinMax(byte NumberOfDecimalPlaces, bool Version2)
        {
            FormatString = "F" + NumberOfDecimalPlaces;
            SensorMinimum = GetUserDefinedValue(SensorMinimum, Version2);
            SensorMaximum = GetUserDefinedValue(SensorMaximum, Version2);
            SortOutMinMax();
        }

        public bool VerifyLowAlarm(string Value) { float f; if (!float.TryParse(Value, out f) || f < SensorMinimum) return false; LowAlarmValue = f; return true; }
        public bool VerifyHighAlarm(string Value) { float f; if (!float.TryParse(Value, out f) || f > SensorMaximum) return false; HighAlarmValue = f; return true; }

        public static SensorInformation Find(SensorInformation SensorInfo, SensorInformation[] List)
        {
            return List.FirstOrDefault(item => SensorInfo.UserDefinedSensor ? SensorInfo.SameUserDefinedSensorType(item) : SensorInfo.SameNonDefinedSensorType(item));
        }
    }

    internal partial class SystemSensorInformation
    {
        /// <summary>
        /// The user-defined scale through the two points the user gave: logger values
        /// DisplayedLogger*Value read as DisplayedUserDefined*Value.
        /// </summary>
        public void CalculateGainOffset(bool Version2)
        {
            float span = DisplayedLoggerSecondValue - DisplayedLoggerFirstValue;
            SystemGain = span == 0 ? 1 : (DisplayedUserDefinedSecondValue - DisplayedUserDefinedFirstValue) / span;
            SystemOffset = DisplayedUserDefinedFirstValue - SystemGain * DisplayedLoggerFirstValue;
        }
    }
}

namespace DataNetBase
{
    public partial class CalibrationParameters
    {
        /// <summary>A linear correction, reading * Gain + Offset, for loggers calibrated that way.</summary>
        public float Gain = 1, Offset;
    }
}

namespace DataNetBase.Devices
{
    public abstract partial class GenericDevice
    {
        /// <summary>Side of a device icon on the map, in pixels.</summary>
        public const int IconBoxSize = 64;
    }

    public partial class SList<T>
    {
        [field: NonSerialized] public event OnItemAddedToListDelegate OnItemAddedToListEvent;
        public new void Add(T item)
        {
            base.Add(item);
            if (OnItemAddedToListEvent != null) OnItemAddedToListEvent(item);
        }
        /// <summary>Hands this list's listeners on to the list that takes its place.</summary>
        public void HandOnListeners(SList<T> next) { if (next != this) { next.OnItemAddedToListEvent += OnItemAddedToListEvent; OnItemAddedToListEvent = null; } }
    }
}

namespace DataNetBase.Communication
{
    internal partial class EmailProfileInformationManager
    {
        [NonSerialized] List<Action<bool>> ReportSentHandlers;

        /// <summary>Asks to be told, once, whether the next report e-mail went out.</summary>
        public void RegisterDevice(Action<bool> ReportSent)
        {
            lock (this) (ReportSentHandlers ?? (ReportSentHandlers = new List<Action<bool>>())).Add(ReportSent);
        }

        void ReportSent(bool Sent)
        {
            Action<bool>[] handlers;
            lock (this) { handlers = ReportSentHandlers == null ? new Action<bool>[0] : ReportSentHandlers.ToArray(); ReportSentHandlers = null; }
            foreach (Action<bool> handler in handlers) handler(Sent);
        }
    }
}
