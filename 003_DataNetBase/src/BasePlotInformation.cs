/*
 * Holds the display settings of one plot (scale limits, sample extremes, autoscale flag, colour,
 * width, minimum range to display, serial number and sensor information) and stores them through
 * custom serialization. The serialization constructor reads the same ten keys that GetObjectData
 * writes, so the two lists must change together when a field is added or renamed. Both methods
 * catch any exception, log its message through GenericDevice.WriteToLog and return normally, so a
 * bad or missing value does not stop the surrounding load or save. PlotInformation derives from
 * this class, and GraphInformation copies PlotInformation values into plain instances of it for
 * storage.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Drawing;

using DataNetBase.Sensors;
using DataNetBase.Devices;

namespace DataNetBase {
	[Serializable()]
	[EditorBrowsableAttribute(EditorBrowsableState.Never), BrowsableAttribute(false)]
	internal class BasePlotInformation : ISerializable, IDeserializationCallback {
		protected UInt32 _SerialNumber;
		protected Double _ScaleMinimum;
		protected Double _ScaleMaximum;
		protected Double _MinimumSample;
		protected Double _MaximumSample;
		protected Boolean _Autoscale;
		protected Color _PlotColor;
		protected Int16 _PlotWidth;
		protected Double _MinimumRangeToDisplay;
		/// <summary>
		/// Public field rather than a property; PlotInformation.SensorInfo wraps it and also
		/// updates MinimumRangeToDisplay when it is set.
		/// </summary>
		public SensorInformation PlotSensorInfo;

		/// <summary>
		/// Leaves every field at its default: zeros, false, Color.Empty and a null PlotSensorInfo.
		/// </summary>
		public BasePlotInformation() {
		}

		/// <summary>
		/// Reads keys in the order they were written, and the first failing read skips the rest;
		/// for example, if PlotColor is absent, PlotWidth, MinimumRangeToDisplay and PlotSensorInfo
		/// stay 0, 0 and null while the earlier fields keep their loaded values.
		/// </summary>
		public BasePlotInformation(SerializationInfo info, StreamingContext ctxt) {
			try {
				SerialNumber = (UInt32)info.GetValue("SerialNumber", typeof(UInt32));
				ScaleMinimum = (Double)info.GetValue("ScaleMinimum", typeof(Double));
				ScaleMaximum = (Double)info.GetValue("ScaleMaximum", typeof(Double));
				MinimumSample = (Double)info.GetValue("MinimumSample", typeof(Double));
				MaximumSample = (Double)info.GetValue("MaximumSample", typeof(Double));
				Autoscale = (Boolean)info.GetValue("Autoscale", typeof(Boolean));
				PlotColor = (Color)info.GetValue("PlotColor", typeof(Color));
				PlotWidth = (Int16)info.GetValue("PlotWidth", typeof(Int16));
				MinimumRangeToDisplay = (Double)info.GetValue("MinimumRangeToDisplay", typeof(Double));
				PlotSensorInfo = (Sensors.SensorInformation)info.GetValue("PlotSensorInfo", typeof(SensorInformation));
			} catch (Exception e) {
				GenericDevice.WriteToLog("BasePlotInformation Constructor Error: " + e.Message);
			}
		}

		public UInt32 SerialNumber {
			get {
				return _SerialNumber;
			}
			set {
				_SerialNumber = value;
			}
		}

		public Double ScaleMinimum {
			get {
				return _ScaleMinimum;
			}
			set {
				_ScaleMinimum = value;
			}
		}

		public Double ScaleMaximum {
			get {
				return _ScaleMaximum;
			}
			set {
				_ScaleMaximum = value;
			}
		}

		public Double MinimumSample {
			get {
				return _MinimumSample;
			}
			set {
				_MinimumSample = value;
			}
		}

		public Double MaximumSample {
			get {
				return _MaximumSample;
			}
			set {
				_MaximumSample = value;
			}
		}

		public Boolean Autoscale {
			get {
				return _Autoscale;
			}
			set {
				_Autoscale = value;
			}
		}

		public Color PlotColor {
			get {
				return _PlotColor;
			}
			set {
				_PlotColor = value;
			}
		}

		public Int16 PlotWidth {
			get {
				return _PlotWidth;
			}
			set {
				_PlotWidth = value;
			}
		}

		public Double MinimumRangeToDisplay {
			get {
				return _MinimumRangeToDisplay;
			}
			set {
				_MinimumRangeToDisplay = value;
			}
		}

		/// <summary>
		/// Empty virtual hook run after the object graph is loaded; PlotInformation overrides it
		/// and calls this base version.
		/// </summary>
		public virtual void OnDeserialization(Object sender) {
		}

		/// <summary>
		/// Writes the key names the serialization constructor expects; PlotSensorInfo is added as a
		/// nested object, so the formatter serializes it along with this one.
		/// </summary>
		public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			try {
				info.AddValue("SerialNumber", (object)SerialNumber, typeof(UInt32));
				info.AddValue("ScaleMinimum", (object)ScaleMinimum, typeof(Double));
				info.AddValue("ScaleMaximum", (object)ScaleMaximum, typeof(Double));
				info.AddValue("MinimumSample", (object)MinimumSample, typeof(Double));
				info.AddValue("MaximumSample", (object)MaximumSample, typeof(Double));
				info.AddValue("Autoscale", (object)Autoscale, typeof(Boolean));
				info.AddValue("PlotColor", (object)PlotColor, typeof(Color));
				info.AddValue("PlotWidth", (object)PlotWidth, typeof(Int16));
				info.AddValue("MinimumRangeToDisplay", (object)MinimumRangeToDisplay, typeof(Double));
				info.AddValue("PlotSensorInfo", (object)PlotSensorInfo, typeof(SensorInformation));
			} catch (Exception e) {
				GenericDevice.WriteToLog("BasePlotInformation GetObjectData Error: " + e.Message);
			}
		}

	} // End Class BasePlotInformation
} // End Namespace DataNetBase
