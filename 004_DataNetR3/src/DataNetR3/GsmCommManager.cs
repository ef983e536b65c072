/*
 * Sends SMS through a serial GSM modem using text-mode AT commands. Settings are read from the
 * shared GSM settings each time they are needed. TryToConnect opens the port, wakes the modem,
 * enters the PIN if one is required and switches to text mode. Send then writes the number and the
 * text for each contact. Connection changes and every outcome are reported through two events
 * rather than return values, so callers learn about failures only through InfoMessageEvent. Port
 * is the only state, and the caller must connect before SendSMS or SendTestSMS can reach a modem.
 */
using System;
using System.IO.Ports;
using DataNetBase;

namespace DataNetR3
{
    /// <summary>
    /// Sends the alarm SMS through a GSM modem on the COM port of the GSM settings, with plain
    /// text-mode AT commands.
    /// </summary>
    internal class GsmCommManager
    {
        internal delegate void GSMConnectionStatusChangedEventHandler(object sender, GSMConnectionStatusEventArgs e);
        internal delegate void InfoMessageEventHandler(object sender, InfoMessageEventArgs e);
        internal event GSMConnectionStatusChangedEventHandler GSMConnectionStatusChangedEvent;
        internal event InfoMessageEventHandler InfoMessageEvent;
        /// <summary>
        /// True only while Send is talking to the modem; the finally block clears it even when a
        /// write throws.
        /// </summary>
        internal bool Busy { get; private set; }
        private SerialPort Port;

        /// <summary>
        /// Read from the shared settings on every access, so a change to the settings is picked up
        /// on the next connect.
        /// </summary>
        private GSMInformation GSMInfo { get { return SettingsFile.BaseSettings.GSMInfo; } }

        internal void InitializeGSM(GSMInformation Info)
        {
            // Closing first means a repeated initialize always drops the old port before a new one
            // is opened.
            CloseGSM();
            TryToConnect();
        }

        internal void TryToConnect()
        {
            // When GSM is off or unset, no port is made, and later sends only report "no GSM
            // modem".
            if (GSMInfo == null || !GSMInfo.GSMEnabled) return;
            try
            {
                // A CommTimeout of 0 or less falls back to 3000 ms. A PortNumber of 3 opens
                // "COM3".
                Port = new SerialPort("COM" + GSMInfo.PortNumber, GSMInfo.BaudRate) { ReadTimeout = GSMInfo.CommTimeout > 0 ? GSMInfo.CommTimeout : 3000, NewLine = "\r" };
                Port.Open();
                // The replies are never inspected, so reaching Status(true) means only that no
                // write threw; a missing port or a refused open lands in the catch.
                Command("AT");
                // The PIN must go in before text mode is selected, because a locked SIM typically
                // refuses later commands.
                if (GSMInfo.RequiresPin) Command("AT+CPIN=" + GSMInfo.PinCode);
                Command("AT+CMGF=1");
                Status(true);
            }
            catch (Exception ex)
            {
                Info("GSM modem not connected: " + ex.Message);
                CloseGSM();
            }
        }

        /// <summary>
        /// Every command is terminated with a carriage return. The method then waits a fixed 300 ms
        /// and returns whatever bytes have arrived, which can be a partial reply or nothing at all.
        /// </summary>
        private string Command(string Text)
        {
            Port.Write(Text + "\r");
            System.Threading.Thread.Sleep(300);
            return Port.ReadExisting();
        }

        internal void SendSMS(SMSMessageInformation Message)
        {
            // Contacts are sent one after another on the calling thread. A write exception stops
            // the loop for the contacts that remain.
            foreach (ContactInformation Contact in Message.SMSContactList)
                Send(Contact.PhoneNumber, Message.SMSMessage);
        }

        internal void SendTestSMS(ContactInformation Contact)
        {
            Send(Contact.PhoneNumber, SettingsFile.BaseSettings.ProductName + " test SMS");
        }

        private void Send(string PhoneNumber, string Text)
        {
            // With no open port the send is reported and skipped without throwing.
            if (Port == null || !Port.IsOpen) { Info("SMS to " + PhoneNumber + " not sent: no GSM modem"); return; }
            Busy = true;
            try
            {
                Command("AT+CMGS=\"" + PhoneNumber + "\"");
                // Character 26 (Ctrl-Z) ends the message body in text mode. The modem's reply
                // after 300 ms is passed on as the info message.
                Info("SMS to " + PhoneNumber + ": " + Command(Text + (char)26));
            }
            finally { Busy = false; }
        }

        internal bool IsGSMCOMPort(string PortName)
        {
            // Compares the full port name, so "COM3" matches only when this manager opened port 3.
            return Port != null && Port.IsOpen && Port.PortName == PortName;
        }

        internal void DisconnectGSM()
        {
            CloseGSM();
        }

        internal void CloseGSM()
        {
            // Captured before Dispose, so Status(false) fires only when a connected port is
            // actually being closed.
            bool WasOpen = Port != null && Port.IsOpen;
            if (Port != null) Port.Dispose();
            Port = null;
            if (WasOpen) Status(false);
        }

        private void Status(bool Connected)
        {
            if (GSMConnectionStatusChangedEvent != null) GSMConnectionStatusChangedEvent(this, new GSMConnectionStatusEventArgs(Connected));
        }

        private void Info(string Message)
        {
            if (InfoMessageEvent != null) InfoMessageEvent(this, new InfoMessageEventArgs(Message, false));
        }
    }
}
