/*
 * Serializable pair of line colour and width. The main constructor sets both values. Custom
 * serialization writes them under two keys, and the serialization constructor reads those keys
 * back in the same order, logging any failure instead of throwing.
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
	internal class LinePropertiesInfo : ISerializable {
		public Color LineColor;
		public Int16 LineWidth;

		public LinePropertiesInfo(Color LineColor, Int16 LineWidth) {
			this.LineColor = LineColor;
			this.LineWidth = LineWidth;
		}

		/// <summary>
		/// If LineColor cannot be read, LineWidth is skipped too and stays 0.
		/// </summary>
		public LinePropertiesInfo(SerializationInfo info, StreamingContext ctxt) {
			try {
				LineColor = (Color)info.GetValue("LineColor", typeof(Color));
				LineWidth = (Int16)info.GetValue("LineWidth", typeof(Int16));
			} catch (Exception e) {
				GenericDevice.WriteToLog("Error Retrieving LinePropertiesInfo: " + e.Message);
			}
		}

		/// <summary>
		/// Empty hook called once deserialization of the graph finishes.
		/// </summary>
		[OnDeserialized()]
		public void OnDeserialization(StreamingContext ctxt) {
		}

		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			try {
				info.AddValue("LineColor", (object)LineColor, typeof(Color));
				info.AddValue("LineWidth", (object)LineWidth, typeof(Int16));
			} catch (Exception e) {
				GenericDevice.WriteToLog("Error Serializing LinePropertiesInfo: " + e.Message);
			}
		}

	} // End Class LinePropertiesInfo
} // End Namespace DataNetBase
