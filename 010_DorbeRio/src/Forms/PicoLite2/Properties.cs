/*
 * PicoLite2 properties page built on the ML2 page that adds a delayed push-to-run setting.
 * Initialize loads the base values, then the push-run flag and delay time from the PicoLite2
 * status. Validation requires a numeric serial number in production or support mode and caps the
 * comment length. It also requires an averaging choice and an interval of at least the device
 * minimum. RefreshControls allows setup-and-run only when no start option is on, and
 * HandleControlChange clears one start option when the other is set.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Setup;
using DorbeRio.Settings;
using DorbeRio.Devices;
using DorbeRio.Forms.Common.Setup.OptionControls;
using DorbeRio.OpCodes;
using DorbeRio.OpCodes.PicoLite2;
using DataNetBase.Settings;
using DorbeRio.Forms.Common;
using DorbeRio.Forms.ML2.Setup;

namespace DorbeRio.Forms.PicoLite2
{
	/// <summary>
	/// Summary description for Properties.
	/// </summary>
	public class Properties : DorbeRio.Forms.ML2.Setup.Properties
	{

        public Properties(bool MultiSetup, EnableSetupDelegate EnableSetupAndRun, GetNumberOfActiveSensorsDelegate GetNumberOfActiveSensors)
            : base(MultiSetup, EnableSetupAndRun, GetNumberOfActiveSensors)
		{
		    // With several devices set up at once, the serial number and comment boxes are
		    // disabled.
		    if (MultiSetup)
		    {
				SNTextBox.Enabled = CommentTextBox.Enabled = false;                
		    }			
        }
	
		public DorbeRio.OpCodes.PicoLite2.Time RunDelayTime
		{
			// The PUSH_TO_RUN_DELAY slot must hold the PushToRunDelayOption, or this cast fails.
			get {return ((PushToRunDelayOption)optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY]).RunDelayTime;}
			set {((PushToRunDelayOption)optionControls[(int)OptionsEnum.PUSH_TO_RUN_DELAY]).RunDelayTime = value;}
		}
        #region Initialization
        public override void Initialize(MicroXDevice deviceInfo)
        {
            base.Initialize(deviceInfo);
            // Calls the two-argument overload with the device's own OpCodes after the
            // single-argument base initialization.
            Initialize(deviceInfo, deviceInfo.OpCodes);
        }
		
		public override void Initialize(MicroXDevice deviceInfo, DorbeRio.OpCodes.OpCodeList OpCodes)
		{
			// The base receives deviceInfo.OpCodes, while the two lines below read the OpCodes
			// argument.
			base.Initialize(deviceInfo, deviceInfo.OpCodes);			
			PushToRunDelay 			= OpCodes.Status.PushRun;
			// OpCodes.Status must be the PicoLite2 Status type for this cast.
			RunDelayTime			= ((DorbeRio.OpCodes.PicoLite2.Status)OpCodes.Status).PushRunDelayTime;
		}

        protected override bool ValidateSN()
        {
            #region Validate S.N
            // Serial numbers are only checked in production or support mode; otherwise any text
            // passes.
            if (!DorbeRio.Settings.SettingsFile.BaseSettings.ProductionMode && !DorbeRio.Settings.SettingsFile.BaseSettings.SupportMode)
                return true;
            else
            {
                bool SNCut = false;
                try
                {
                    UInt32 t = Convert.ToUInt32(SN);
                    SNCut = true;
                }
                catch (Exception) { }

                // Unlike the ML1 page, text that is not a UInt32 fails here with MSG1348, and
                // numeric text still fails when it is longer than SNLength.
                if (!SNCut)
                {
                    SetupView.Show(this);
                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1348") + MicroLogDevice.SNLength.ToString(),
                        SNTextBox, 2000);
                    return false;
                }
                else if (SN.Length > MicroLogDevice.SNLength
                    & SNCut)
                {
                    SetupView.Show(this);
                    ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1345") + MicroLogDevice.SNLength.ToString(),
                        SNTextBox, 2000);                    
                    return false;
                }
            }
            #endregion

            return true;
        }

        protected override bool ValidateComment()
        {
            // The limit here is MicroLogDevice.CommentLength; a comment of exactly that length
            // passes.
            if (Comment.Length > MicroLogDevice.CommentLength)
            {
                SetupView.Show(this); ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1346") + MicroLogDevice.CommentLength.ToString(), CommentTextBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateAveraging()
        {
            if (AveragingBox.SelectedItem == null)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1349"), AveragingBox, 2000);
                return false;
            }

            return true;
        }

        protected override bool ValidateInterval()
        {
            // The lower bound is the device's MinimumInterval; non-numeric text or a value above
            // 65535 throws from the UInt16 conversion instead of returning false.
            if (Convert.ToUInt16(Interval) < deviceInfo.MinimumInterval)
            {
                SetupView.Show(this);
                ToolTipInfo.Show(DataNetBase.Settings.SettingsFile.BaseSettings.GetString("MSG1350"), IntervalTimeBox, 2000);
                return false;
            }

            return true;
        }
        #endregion

		public override void RefreshControls()
		{
			// Setup-and-run is enabled only when TimerRun, PushToRun and PushToRunDelay are all
			// off; turning on any one of them disables it.
			EnableSetupAndRun(TimerRun == false &&
                PushToRun == false && PushToRunDelay == false);
			
			// Push-to-run and the timer panel are left enabled whatever the options are.
			EnablePushToRun(true);
			EnableTimerPanel(true);
		}

		public override void HandleControlChange(int option)
		{
			// Option 1 and option 2 are kept exclusive: switching one on switches the other
			// off.
			if(option == 1)
			{
				// When option 1 changes, TimerRun stays on only if PushToRunDelay is off; with the
				// delay on, TimerRun is forced false.
				TimerRun = TimerRun && !PushToRunDelay;
			}
			
			if(option == 2)
			{
				// When option 2 changes, PushToRunDelay stays on only if TimerRun is off.
				PushToRunDelay = PushToRunDelay && !TimerRun;
			}
		}

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Properties));
            this.SuspendLayout();
            // 
            // Properties
            // 
            resources.ApplyResources(this, "$this");
            this.Name = "Properties";
            this.ResumeLayout(false);
        }
	}
}
