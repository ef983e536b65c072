/*
 * Holds the status texts for a set request and for a reset request, each as idle, success and fail
 * strings read from the settings.
 */
using System.Text;
using DataNetBase.Forms;
using DataNetBase.Settings;

namespace DorbeRio.Messages
{
    public class Calibration
    {
        /// <summary>
        /// Runs once, before either field is first read, so both sets hold the texts the settings
        /// gave at that moment and keep them afterwards.
        /// </summary>
        static Calibration()
        {
            SetMsgs = new ProcessingRequestMessages();
            ResetMsgs = new ProcessingRequestMessages();
            SetMsgs.Idle = SettingsFile.BaseSettings.GetString("MSG1931");
            SetMsgs.Success = SettingsFile.BaseSettings.GetString("MSG1932");
            SetMsgs.Fail = SettingsFile.BaseSettings.GetString("MSG1935");

            ResetMsgs.Idle = SettingsFile.BaseSettings.GetString("MSG1933");
            ResetMsgs.Success = SettingsFile.BaseSettings.GetString("MSG1934");
            ResetMsgs.Fail = SettingsFile.BaseSettings.GetString("MSG1936");
        }
        public static readonly ProcessingRequestMessages SetMsgs;
        public static readonly ProcessingRequestMessages ResetMsgs;
    }
}
