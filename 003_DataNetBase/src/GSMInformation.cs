/*
 * Holds the serial port settings for a GSM connection, including port number, baud rate, timeout
 * and an optional PIN. Custom serialization writes six named values, and the serialization
 * constructor reads them back in the same order, logging any failure instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataNetBase {
	[Serializable(), BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class GSMInformation : ISerializable {
		public bool GSMEnabled;
		public int PortNumber;
		public int BaudRate;
		public int CommTimeout;
		public bool RequiresPin;
		public string PinCode;

		public GSMInformation() { }

		/// <summary>
		/// Leaves RequiresPin false and PinCode null, so a PIN has to be set separately.
		/// </summary>
		public GSMInformation(bool GSMEnabled, int PortNumber, int BaudRate, int CommTimeout) {
			this.GSMEnabled = GSMEnabled;
			this.PortNumber = PortNumber;
			this.BaudRate = BaudRate;
			this.CommTimeout = CommTimeout;
		}

		/// <summary>
		/// PinCode is read first, so if it fails, every later field stays at its default; for
		/// example, GSMEnabled stays false and PortNumber, BaudRate and CommTimeout stay 0.
		/// </summary>
		public GSMInformation(SerializationInfo info, StreamingContext ctxt) {
			try {
				PinCode = (string)info.GetValue("PinCode", typeof(string));
				RequiresPin = (bool)info.GetValue("RequiresPin", typeof(bool));
				GSMEnabled = (bool)info.GetValue("GSMEnabled", typeof(bool));
				PortNumber = (int)info.GetValue("PortNumber", typeof(int));
				BaudRate = (int)info.GetValue("BaudRate", typeof(int));
				CommTimeout = (int)info.GetValue("CommTimeout", typeof(int));
			} catch (Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("GSMInformation Constructor Error: " + e.Message);
			}
		}

		/// <summary>
		/// Empty hook that the formatter calls after deserialization finishes.
		/// </summary>
		[OnDeserialized()]
		public void OnDeserialization(StreamingContext ctxt) {
		}

		/// <summary>
		/// Key names must match those read in the serialization constructor.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			try {
				info.AddValue("PinCode", (object)PinCode, typeof(string));
				info.AddValue("RequiresPin", (object)RequiresPin, typeof(bool));
				info.AddValue("GSMEnabled", (object)GSMEnabled, typeof(bool));
				info.AddValue("PortNumber", (object)PortNumber, typeof(int));
				info.AddValue("BaudRate", (object)BaudRate, typeof(int));
				info.AddValue("CommTimeout", (object)CommTimeout, typeof(int));
			} catch (Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("GSMInformation GetObjecData Error: " + e.Message);
			}
		}

	} // End Class GSMInformation
} // End Namespace DataNetBase
