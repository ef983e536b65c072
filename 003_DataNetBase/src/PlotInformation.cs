/*
 * Extends the stored plot settings with runtime data: X/Y sample arrays, timestamp arrays and the
 * logger the plot belongs to. Setting the logger copies its serial number into SerialNumber, and
 * setting the sensor copies the minimum display range for its sensor type. ResizeArrays keeps the
 * array lengths in line with a requested size and with the sensor's timestamp count.
 */
using System;
using System.ComponentModel;

using DataNetBase.Sensors;
using DataNetBase.Devices;

namespace DataNetBase {
	[BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class PlotInformation : BasePlotInformation {
		public Double[] XDataArray;
		public Double[] YDataArray;
		public double[] TimeStampXDataArray;
		public double[] TimeStampYDataArray;
		private GenericLogger PlotLoggerInfo;

		/// <summary>
		/// ResizeArrays runs while PlotSensorInfo is still null, so the timestamp arrays start
		/// null. Setting LoggerInfo to null then sets SerialNumber to 0.
		/// </summary>
		public PlotInformation(int ArraySize) {
			ResizeArrays(ArraySize);
			SensorInfo = null;
			LoggerInfo = null;
		}

		public DataNetBase.Sensors.SensorInformation SensorInfo {
			get {
				return PlotSensorInfo;
			}
			// When GetSystemSensorInfo returns null for the sensor type, MinimumRangeToDisplay
			// keeps its old value. Setting null only clears the field.
			set {
				PlotSensorInfo = value;
				if (PlotSensorInfo != null) {
					SystemSensorInformation SysSensorInfo = SensorInformation.GetSystemSensorInfo(PlotSensorInfo.SensorType);
					if (SysSensorInfo != null) {
						MinimumRangeToDisplay = SysSensorInfo.MinimumRangeToDisplay;
					}
				}
			}
		}

		public GenericLogger LoggerInfo {
			get {
				return PlotLoggerInfo;
			}
			// A null logger resets SerialNumber to 0; otherwise SerialNumber follows the logger's
			// serial number.
			set {
				PlotLoggerInfo = value;
				if (PlotLoggerInfo == null) {
					SerialNumber = 0;
				} else {
					SerialNumber = LoggerInfo.SerialNumber;
				}
			}
		}

		/// <summary>
		/// Only a change in size allocates new arrays, so ResizeArrays(100) on 100-element arrays
		/// keeps their contents, while a size of 0 or less sets both arrays to null. Only
		/// XDataArray's length is checked, and YDataArray is reallocated with it. The timestamp
		/// arrays follow TimeStampArray.Count: for example, 5 timestamps give two 5-element arrays,
		/// and no sensor or no timestamps gives null.
		/// </summary>
		public void ResizeArrays(int ArraySize) {
			if (ArraySize > 0) {
				if (XDataArray == null || XDataArray.Length != ArraySize) {
					XDataArray = new Double[ArraySize];
					YDataArray = new Double[ArraySize];
				}
			} else {
				XDataArray = null;
				YDataArray = null;
			}
			if (PlotSensorInfo != null && PlotSensorInfo.TimeStampArray != null && PlotSensorInfo.TimeStampArray.Count > 0) {
				if (TimeStampXDataArray == null || PlotSensorInfo.TimeStampArray.Count != TimeStampXDataArray.Length) {
					TimeStampXDataArray = new double[PlotSensorInfo.TimeStampArray.Count];
					TimeStampYDataArray = new double[PlotSensorInfo.TimeStampArray.Count];
				}
			} else {
				TimeStampXDataArray = null;
				TimeStampYDataArray = null;
			}
		}

		public override void OnDeserialization(Object sender) {
			base.OnDeserialization(sender);
		}

	} // End Class PlotInformation
} // End Namespace DataNetBase
