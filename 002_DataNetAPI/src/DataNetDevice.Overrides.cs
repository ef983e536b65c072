/*
 * Fills in the DataNetBase device members for a DataNet device. It builds a four-part firmware
 * version from the numeric firmware value and pushes the icon, antenna and battery state to the
 * device's icon box. Downloading, sensor setup and the setup wizard go to the device's own methods
 * or its coordinator.
 */
using System;
using DataNetBase.Devices;
using DataNetBase.DeviceIconBox;

namespace DataNetAPI
{
    // The members of DataNetDevice's DataNetBase bases that the device had no body for.
    public partial class DataNetDevice
    {
        public override Version FullFirmwareVersion
        {
            get { return new Version((int)FirmwareVersion, (int)Math.Round(FirmwareVersion * 100) % 100, 0, 0); }
        }

        /// <summary>
        /// Does nothing while no icon box is attached. Role is checked before run state: a
        /// coordinator, substitute receiver or repeater shows only online or grayed out, and only a
        /// plain logger shows stopped, alarm or running, with the PA picture for DNL910PA and
        /// DNL920PA.
        /// </summary>
        internal override void UpdateIconState()
        {
            if (DeviceIconBox == null)
                return;
            BackgroundStatesEnum State;
            bool PA = DeviceType == DeviceTypeEnum.DNL910PA || DeviceType == DeviceTypeEnum.DNL920PA;
            if (IsCoordinatorOrSubstituteReceiver())
                State = Offline ? BackgroundStatesEnum.ReceiverIconGrayedOut : BackgroundStatesEnum.ReceiverIconOnline;
            else if (IsRepeater)
                State = Offline ? BackgroundStatesEnum.RepeaterIconGrayedOut : BackgroundStatesEnum.RepeaterIconOnline;
            else if (Offline || !StatusRun)
                State = BackgroundStatesEnum.LoggerStopped;
            else if (AlarmStatus)
                State = PA ? BackgroundStatesEnum.LoggerRunningAlarmPA : BackgroundStatesEnum.LoggerRunningAlarm;
            else
                State = PA ? BackgroundStatesEnum.LoggerRunningNoAlarmPA : BackgroundStatesEnum.LoggerRunningNoAlarm;
            // An offline device passes reception 0, so its antenna state comes from 0 and not from
            // the last Reception.
            DeviceIconBox.UpdateIconState(State, GetAntennaState(Offline ? (byte)0 : Reception), DeviceIconBox.GetBatteryState(BatteryLevel), false);
        }

        internal override APIResult Download()
        {
            return DownloadUnsentData();
        }

        internal override void PopulateSensorInfo()
        {
            // With no coordinator the device's sensors are left as they are.
            if (MyCoordinator != null)
                MyCoordinator.SetDeviceSensors(this);
        }

        internal override void StartInitialSetupWizard()
        {
            OpenSetupDialog();
        }

        // DataNet devices keep no configuration file: WhatCanDeviceDo never offers saving or loading one.
        internal override void SaveDeviceConfiguration() { }
        internal override void LoadDeviceConfiguration() { }
    }
}
