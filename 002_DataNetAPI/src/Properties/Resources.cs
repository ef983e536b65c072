/*
 * Supplies the text and images the assembly asks for: fixed English strings as constants, and
 * images built in code.
 */
using System.Drawing;

namespace DataNetAPI.Properties
{
    // The assembly's resources in their plainest form: English strings and blank images made in code.
    internal static class Resources
    {
        internal const string StringDataDaqAssemblyVersion = "Network ID: ";
        internal const string StringDataDaqBatteryLevel = "Battery level: ";
        internal const string StringDataDaqBatteryLevelUnit = "%";
        internal const string StringDataDaqCommunicationRetries = "Communication retries: ";
        internal const string StringDataDaqNetworkChildren = "children";
        internal const string StringDataUSB910Contacts = "USB910 contacts";
        internal const string StringDeviceStatusInformationDevice = "Device";
        internal const string StringDeviceStatusInformationNetworkID = "Network ID";
        internal const string StringDeviceStatusInformationSerialNumber = "Serial number";
        internal const string StringDevicename = "Device name";
        internal const string StringMiniBoxNoParent = "No parent\r\n";
        internal const string StringMiniBoxParent = "Parent: ";
        internal const string StringOptionsDocumentProperties = ": ";
        internal const string StringSensorRelativeHumidityName = "Relative Humidity";
        internal const string StringSensorRelativeHumidityUnitPercentage = "%RH";
        internal const string StringStatusCommentTextFileFieldName = "Comment: ";
        internal const string StringTrackTrackEvents = " Track events ";
        /// <summary>
        /// Each read builds a new blank 16x16 bitmap, so two reads never return the same object and
        /// each caller owns what it gets.
        /// </summary>
        internal static Bitmap AlarmStrip { get { return new Bitmap(16, 16); } }
        /// <summary>
        /// The icon is made from the handle of a fresh blank 16x16 bitmap on every read.
        /// </summary>
        internal static Icon CoolTrakIcon16px { get { return Icon.FromHandle(new Bitmap(16, 16).GetHicon()); } }
    }
}
