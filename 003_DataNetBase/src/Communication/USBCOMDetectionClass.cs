/*
 * Watches Windows device-change messages on an existing window handle and raises an event with the
 * port name when a COM port device arrives or is removed. Any arrival or removal, of any device
 * type, also sets the change flag on usbUtils.
 */
using System;
using System.IO.Ports;
using System.ComponentModel;
using System.Security.Permissions;

using System.Windows.Forms;
using System.Runtime.InteropServices;
using AuxiliaryLibrary;


namespace DataNetBase.Communication
{    
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
    internal class USBCOMDetectionClass : NativeWindow
    {
        /// <summary>
        /// Windows WM_DEVICECHANGE message number.
        /// </summary>
        private const int WmDeviceChange = 0x0219;

        // USB device events
        public event USBCOMPortDetectionEventHandler USBCOMPortWasDetectedEvent;
        public event USBCOMPortDetectionEventHandler USBCOMPortWasDisonnectedEvent;

        // Watches for units in firmware-update (DFU) mode.
        internal readonly USBUtils usbUtils = new USBUtils();

        /// <summary>
        /// AssignHandle subclasses the given window, so its messages pass through WndProc below.
        /// </summary>
        public USBCOMDetectionClass(IntPtr NewHandle)
        {
            DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("USBDetectionClass -  Constructor");

            AssignHandle(NewHandle);
        }

        [PermissionSet(SecurityAction.Demand, Name = "FullTrust")]
        protected override void WndProc(ref Message aMessage)
        {
            if (aMessage.Msg == WmDeviceChange)
            {
                // The WParam value identifies what is occurring.
                IntPtr PIntVariable = aMessage.WParam;
                Structures.DeviceEvent CurrentEvent = (Structures.DeviceEvent)PIntVariable.ToInt32();

                if (CurrentEvent == Structures.DeviceEvent.Arrival || CurrentEvent == Structures.DeviceEvent.RemoveComplete)
                {
                    usbUtils.usbNodeChangeDetected = true;
                    // LParam points to a broadcast header whose type field tells which structure
                    // follows; only port structures are read further.
                    Structures.BroadcastHeader Bh = (Structures.BroadcastHeader)Marshal.PtrToStructure(aMessage.LParam, typeof(Structures.BroadcastHeader));
                    if (Bh.Type == Structures.DeviceType.Port)
                    {
                        // The dbc_name buffer contains the friendly name of the port.
                        string ComPort = Marshal.PtrToStringUni(new IntPtr(aMessage.LParam.ToInt64() + Marshal.SizeOf(typeof(Structures.DEV_BROADCAST_PORT_Fixed))));
                        // An arrival raises the detected event and a completed removal raises the
                        // disconnected event, each only if a handler is attached.
                        if (CurrentEvent == Structures.DeviceEvent.Arrival)
                        {
                            DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("WndProc() - Device finished installation, COM port available: " + ComPort);
                            if (USBCOMPortWasDetectedEvent != null)
                            {
                                this.USBCOMPortWasDetectedEvent(ComPort);
                            }
                        }
                        else
                        {
                            DataNetBase.Settings.SettingsFile.WriteToDisconnectionsLog("WndProc() - Device is being removed, COM port no longer available: " + ComPort);

                            if (USBCOMPortWasDisonnectedEvent != null)
                            {
                                this.USBCOMPortWasDisonnectedEvent(ComPort);
                            }
                        }
                    }

                }
            }
            // Every message, handled or not, goes on to the default window processing.
            base.WndProc(ref aMessage);
        }
    }


}
