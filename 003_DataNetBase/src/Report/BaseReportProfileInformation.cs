/*
 * Holds the settings of a report profile: temperature unit, header texts, manual date range, email
 * flags and display options, plus the units and contacts the report covers. ReportUnitStruct pairs
 * a unit's serial number with whether it is selected. SensorHistogramInformation derives a sensor
 * histogram's start, end and bin width from the sensor's range. It converts start and end to
 * Fahrenheit when Celsius mode is off.
 */
using System;
using System.Collections.Generic;
using DataNetBase.Devices;

namespace DataNetBase.Report
{
    internal class BaseReportProfileInformation
    {
        public BaseReportProfileInformation(GenericDevice DeviceInfo)
        {
			// A profile built for one device starts with that device's serial number already
			// selected.
			AllUnitsList.Add(new ReportUnitStruct(DeviceInfo.SerialNumber, true));
        }

        /// <summary>A profile that lists no device yet.</summary>
        protected BaseReportProfileInformation() { }

        public bool Celsius = true;
        public string GeneratedBy;
        public string Comment;
        protected internal ReportTypeEnum ReportType = ReportTypeEnum.Manual;
        /// <summary>
        /// MinValue and MaxValue leave the manual range unbounded until a caller narrows it.
        /// </summary>
        public DateTime ManualFromDateTime = DateTime.MinValue;
        public DateTime ManualToDateTime = DateTime.MaxValue;
        public bool AllLoggers = true;
        public bool EmailReviewed = false;
        public bool EmailApproved = false;
        public bool EmailGenerated = true;

		public bool DisplayAlarmLevelsOnReport;

        internal bool DisplayMKT;
		public bool ManualOrder;

        internal List<ReportUnitStruct> AllUnitsList = new List<ReportUnitStruct>();
        public List<BaseContactInformation> ContactList = new List<BaseContactInformation>();
    }

    [Serializable]
    internal class ReportUnitStruct
    {
        internal uint SerialNumber;
        internal bool Selected;
        internal ReportUnitStruct(uint SerialNumber, bool Selected)
        {
            this.SerialNumber = SerialNumber;
            this.Selected = Selected;
        }

      
    }

    [Serializable]
    internal class SensorHistogramInformation
    {


        //From Serialize/Deserialize reference to SystemSensorinformation
        internal short DefinedSensorIndex;
        internal Sensors.SensorTypeEnum SensorType;


        /// <summary>
        /// Not serialized, so this reference is null after deserialization.
        /// </summary>
        [NonSerialized]
        internal Sensors.SystemSensorInformation SensorInfo;


        internal float StartValue;
        internal float BinWidth;
        internal float EndValue;
        /// <summary>
        /// Also not serialized; it comes back as 0 after deserialization.
        /// </summary>
        [NonSerialized]
        internal int RowIndex;
         

        internal SensorHistogramInformation(Sensors.SystemSensorInformation SystemSensorInfo, Boolean CelsiusMode)
        {
            DefinedSensorIndex = SystemSensorInfo.Index; 
            SensorType = SystemSensorInfo.SensorType;

            
            // Only temperature sensors shown in Fahrenheit are converted; for example, a range of
            // -40 to 80 becomes -40 to 176.
            if (SystemSensorInfo.IsTemperatureSensor() && CelsiusMode == false)
            {
                //convert to Fahrenheit
                StartValue = TemperatureConverter.CelsiusToFahrenheit(SystemSensorInfo.SensorMinimum);
                EndValue = TemperatureConverter.CelsiusToFahrenheit(SystemSensorInfo.SensorMaximum );
            }
            else
            {
                StartValue = SystemSensorInfo.SensorMinimum;
                EndValue = SystemSensorInfo.SensorMaximum ;
            }
            // The width is 5% of the sensor's own minimum-to-maximum span, taken before any
            // conversion, so a range of -40 to 80 gives 6 in both modes.
            BinWidth = (float) ((SystemSensorInfo.SensorMaximum - SystemSensorInfo.SensorMinimum) * 0.05);
        }
    }
}
