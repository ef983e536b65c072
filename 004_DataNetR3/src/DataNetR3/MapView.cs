/*
 * Declares the map form's static state: background image paths under the all-users settings
 * folder, a FileInfo for the current image, and delegate types taking a control, a device or text.
 */
using System.IO;
using System.Windows.Forms;
using DataNetBase;
using DataNetBase.Devices;
using DataNetBase.Settings;
using DataNetAPI;
using System.Threading;

namespace DataNetR3
{
	public partial class MapView : Form
	{
		private static string BackgroundImageName = SettingsFile.AllUsersPath + "\\BackgroundImage1";
		private static string DefaultBackgroundImageName = SettingsFile.AllUsersPath + "\\BackgroundImage1";
		/// <summary>
		/// Static initializers run in textual order, so BackgroundImageName is already set here;
		/// this FileInfo keeps that path even if the field is later reassigned.
		/// </summary>
		private static FileInfo currentImageFileInfo = new FileInfo(BackgroundImageName);
		#region Delegates For Safe Cross-Thread Calls
		// ReSharper disable UnusedMember.Local
		private delegate void AddRemoveControlToControlsCallback(Control myControl, bool AddDeviceBox);
		private delegate void BringControlToTopCallback(Control myControl);
		private delegate void DisplayDeviceToolTipCallback(GenericDevice GenericDeviceInfo);
		private delegate void MarkOnScreenCallback(DataNetDevice DataNetDeviceInfo);
		private delegate void RefreshBackgroundPictureBoxCallback();
		private delegate void RefreshFormCallback();
		private delegate void SetTextCallback(string text);
		// ReSharper restore UnusedMember.Local
		#endregion
		static object CreatingNewDeviceBox = new object();
	}
}
