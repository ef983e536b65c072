/*
 * Holds the settings for sending e-mail notifications: server name, port and timeout, login and
 * TLS options, credentials and sender address. The parameterless constructor sets a 30 timeout and
 * port 25 and leaves the rest at defaults. Custom serialization writes ten named values and the
 * serialization constructor reads the same names, logging any failure instead of throwing.
 */
using System;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace DataNetBase {
	[Serializable(), BrowsableAttribute(false), EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class EMailSettingsInformation : ISerializable {
		public bool SendEMailNotifications;
		public string ServerName;
		public int ServerTimeout;
		public int ServerPort;
		public bool AuthLogin;
		public string UserName;
		public string Password;
		public bool UseSSL;
		public bool UseStartTls;
		public string FromAddress;

		/// <summary>
		/// Only ServerTimeout and ServerPort get non-default starting values; the flags are false
		/// and the strings null until set.
		/// </summary>
		public EMailSettingsInformation() {
			ServerTimeout = 30;
			ServerPort = 25;
		}

		/// <summary>
		/// The reads follow the write order, and an exception skips every later key; if UseSSL were
		/// missing, UseSSL, AuthLogin, the port, timeout and all four strings would stay at
		/// default, with ServerTimeout and ServerPort at 0 rather than 30 and 25 because this
		/// constructor does not set them.
		/// </summary>
		public EMailSettingsInformation(SerializationInfo info, StreamingContext ctxt) {
			try {
				SendEMailNotifications = (bool)info.GetValue("SendEMailNotifications", typeof(bool));
				UseStartTls = (bool)info.GetValue("UseStartTls", typeof(bool));
				UseSSL = (bool)info.GetValue("UseSSL", typeof(bool));
				AuthLogin = (bool)info.GetValue("AuthLogin", typeof(bool));
				ServerTimeout = (int)info.GetValue("ServerTimeout", typeof(int));
				ServerPort = (int)info.GetValue("ServerPort", typeof(int));
				ServerName = (string)info.GetValue("ServerName", typeof(string));
				UserName = (string)info.GetValue("UserName", typeof(string));
				Password = (string)info.GetValue("Password", typeof(string));
				FromAddress = (string)info.GetValue("FromAddress", typeof(string));
			} catch(Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("EMailSettingsInformation Constructor Error: " + e.Message);
			}
		}

		/// <summary>
		/// Empty hook that the formatter calls once deserialization of the graph finishes.
		/// </summary>
		[OnDeserialized()]
		public void OnDeserialization(StreamingContext ctxt) {
		}

		/// <summary>
		/// Key names here must match those read by the serialization constructor, or the value is
		/// lost on load.
		/// </summary>
		public void GetObjectData(SerializationInfo info, StreamingContext ctxt) {
			try {
				info.AddValue("SendEMailNotifications", (object)SendEMailNotifications, typeof(bool));
				info.AddValue("UseStartTls", (object)UseStartTls, typeof(bool));
				info.AddValue("UseSSL", (object)UseSSL, typeof(bool));
				info.AddValue("AuthLogin", (object)AuthLogin, typeof(bool));
				info.AddValue("ServerTimeout", (object)ServerTimeout, typeof(int));
				info.AddValue("ServerPort", (object)ServerPort, typeof(int));
				info.AddValue("ServerName", (object)ServerName, typeof(string));
				info.AddValue("UserName", (object)UserName, typeof(string));
				info.AddValue("Password", (object)Password, typeof(string));
				info.AddValue("FromAddress", (object)FromAddress, typeof(string));
			} catch (Exception e) {
				DataNetBase.Devices.GenericDevice.WriteToLog("EMailSettingsInformation GetObjectData Error: " + e.Message);
			}
		}

	} // End Class EMailSettingsInformation
} // End Namespace DataNetBase
