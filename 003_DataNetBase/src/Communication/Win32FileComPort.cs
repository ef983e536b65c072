/*
 * Drives a Windows serial port through kernel32 calls with overlapped I/O and reports failures
 * through the Fault text instead of throwing. Open builds a device path from PortName, purges the
 * driver buffers, saves the port's current DCB and writes a fresh 8-bit, no-parity DCB using
 * BaudRate and StopBits; Close writes the saved DCB back before it releases the handle. Read and
 * WriteData each create an event and pin the buffer for one call, then wait 5 s or 10 s before
 * they cancel. The static helpers match VID/PID in the registry's device enumeration tree and
 * filter the COMPortInfo list to the ports they find.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text.RegularExpressions;
using System.Security.Cryptography;
using System.Text;

using System.Runtime.InteropServices;
using Microsoft.Win32;

using AuxiliaryLibrary;
using static DataNetBase.Settings.SettingsFile;

namespace DataNetBase.Communication
{
    class Win32FileComPort
    {
        /// <summary>
        /// Open checks for these two codes to produce its two specific fault messages.
        /// </summary>
        internal const uint ERROR_FILE_NOT_FOUND = 2;
        internal const uint ERROR_ACCESS_DENIED = 5;
        internal const uint ERROR_IO_PENDING = 997;
        /// <summary>
        /// Marks a closed port or a failed open; it is compared as new IntPtr(-1) throughout.
        /// </summary>
        internal const int INVALID_HANDLE_VALUE = -1; // (==-1) 
        /// <summary>
        /// Makes ReadFile and WriteFile asynchronous, so each of them must be given an OVERLAPPED
        /// with an event; Read and WriteData build one for every call.
        /// </summary>
        internal const uint FILE_FLAG_OVERLAPPED = 0x40000000;
        internal const uint OPEN_EXISTING = 3;
        internal const uint GENERIC_READ = 0x80000000; // (==2147483648)
        internal const uint GENERIC_WRITE = 0x40000000;
        internal const uint READ_WRITE = GENERIC_READ | GENERIC_WRITE; //(==0xC0000000)
        internal const uint FILE_ATTRIBUTE_NORMAL = 128;
        internal const ulong STATUS_WAIT_0 = 0x0;
        /// <summary>
        /// Evaluates to 0, which WaitForSingleObject returns when the event was signalled within
        /// the timeout.
        /// </summary>
        internal const ulong WAIT_OBJECT_0 = ((STATUS_WAIT_0) + 0);
        /// <summary>
        /// These flags are always combined in one call: abort pending transfers and empty both
        /// driver queues.
        /// </summary>
        internal const uint PURGE_TXABORT = 0x0001;
        internal const uint PURGE_RXABORT = 0x0002;
        internal const uint PURGE_TXCLEAR = 0x0004;
        internal const uint PURGE_RXCLEAR = 0x0008;
        /// <summary>
        /// Copied unchanged into DCB.stopBits; the default 0 is the Win32 code for one stop bit.
        /// </summary>
        public byte StopBits;

        /// <summary>
        /// Fields follow the Win32 DCB order so the struct marshals directly, and dcbLength must
        /// hold Marshal.SizeOf(DCB) before SetCommState.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct DCB
        {
            internal Int32 dcbLength;
            internal Int32 baudRate;
            /// <summary>
            /// Holds the packed DCB flag bits. Only fBinary (bit 0) is set, so the port state
            /// written to the device has every other flag cleared.
            /// </summary>
            internal Int32 bitfield;
            internal Int16 wReserved;
            internal Int16 xonLim;
            internal Int16 xoffLim;
            internal Byte byteSize;
            internal Byte prtyByte;
            internal Byte stopBits;
            internal Byte xonChar;
            internal Byte xoffChar;
            internal Byte errorChar;
            internal Byte eofChar;
            internal Byte evtChar;
            internal Int16 wReserved1;
        }

        /// <summary>
        /// Receives queue counts from ClearCommError; only cbInQue is read, in GetInBufferCount.
        /// </summary>
        protected internal struct COMMSTAT
        {
            internal uint bitfield;
            internal uint cbInQue;
            internal uint cbOutQue;
        }



        /// <summary>
        /// The driver signals hEvent when a pending transfer finishes; offsets stay zero, as they
        /// have no meaning for a comm device.
        /// </summary>
        protected internal unsafe struct OVERLAPPED
        {
            internal nuint internalLow;
            internal nuint internalHigh;
            internal uint offset;
            internal uint offsetHigh;
            internal IntPtr hEvent;

        }

        /// <summary>
        /// Holds zero until the first Open (see Uninitialized), a live handle while open, and -1
        /// after a failed open or a close.
        /// </summary>
        private IntPtr handle;
        /// <summary>
        /// Only failure paths write this, so it keeps the last error after later successful calls.
        /// </summary>
        private string fault;
        public string PortName;

        //Glavne vrijednosti porta prije Load-a i poziva SetSettings-a
        private Win32FileComPort.DCB dcbMasterInitState;

        //Vrijednosti porta kako smo ih podesili
        private Win32FileComPort.DCB dcbPortState;

        #region External Functions
        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern IntPtr CreateFile(string lpFileName, uint dwDesiredAccess, uint dwShareMode, IntPtr lpSecurityAttributes, uint dwCreationDisposition, uint dwFlagsAndAttributes, IntPtr hTemplateFile);

        [DllImport("kernel32.dll")]
        private static extern bool CloseHandle(IntPtr hObject);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern unsafe bool ReadFile(
                                                        IntPtr hFile,
                                                        [Out] byte[] lpBuffer,
                                                        uint nNumberOfBytesToRead,
                                                        out UInt32 nNumberOfBytesRead,
                                                        ref OVERLAPPED lpOverlapped
                                                      );

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern unsafe bool WriteFile(
                                                        IntPtr fFile,
                                                        byte[] lpBuffer,
                                                        uint nNumberOfBytesToWrite,
                                                        out UInt32 lpNumberOfBytesWritten,
                                                        ref OVERLAPPED lpOverlapped
                                                      );

        [DllImport("kernel32.dll")]
        private static extern bool CancelIo(IntPtr hFile);

        [DllImport("kernel32.dll")]
        private static extern unsafe bool PurgeComm(IntPtr hFile, uint flags);

        [DllImport("kernel32.dll")]
        private static extern bool TransmitCommChar(IntPtr hFile, byte cChar);

        [DllImport("kernel32.dll")]
        private static extern bool GetCommState(IntPtr hFile, ref DCB lpDCB);

        [DllImport("kernel32.dll")]
        private static extern unsafe bool SetCommState(IntPtr hFile, [In] ref DCB lpDCB);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern unsafe IntPtr CreateEvent(IntPtr lpEventAttributes, bool bManualReset, bool bInitialState, string lpName);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern uint WaitForSingleObject(IntPtr hHandle, uint dwMilliseconds);

        [DllImport("kernel32.dll", SetLastError = true)]
        private static extern unsafe bool GetOverlappedResult(IntPtr hFile, ref OVERLAPPED lpOverlapped, out UInt32 nNumberOfBytesTransferred, bool bWait);

        [DllImport("kernel32.dll")]
        private static extern bool ClearCommError(IntPtr hFile, out UInt32 lpErrors, IntPtr lpStat);

        [DllImport("kernel32.dll")]
        private static extern bool ClearCommError(IntPtr hFile, out UInt32 lpErrors, out COMMSTAT cs);
        #endregion

        /// <summary>
        /// Used by Open when it builds the DCB; SetSettings replaces it.
        /// </summary>
        public int BaudRate = 115200;

        public Win32FileComPort()
        {
        }

        /// <summary>
        /// Does nothing and returns false without setting Fault when the handle is -1. It first
        /// re-reads dcbMasterInitState from the port, so a later Close restores the state in effect
        /// at that moment.
        /// </summary>
        public bool SetSettings(int baud)
        {
            if (handle != new IntPtr(INVALID_HANDLE_VALUE))
            {
                if (GetCommState(handle, ref dcbMasterInitState) == false)
                {
                    SetFault("GetCommState");
                    return false;
                }

                // BaudRate is stored before SetCommState, so a later Open uses the new rate even
                // if this call fails.
                BaudRate = baud;
                // The DCB is built fresh, so every field other than dcbLength, the binary flag,
                // baud, parity, byte size and stop bits is zero: no flow control, DTR and RTS off.
                dcbPortState = new DCB();
                // Same DCB as the one built in Open; both must change together or a reopen gives a
                // different configuration.
                dcbPortState.dcbLength = Marshal.SizeOf(typeof(DCB));
                dcbPortState.bitfield = 1; // fBinary
                dcbPortState.baudRate = BaudRate;
                dcbPortState.prtyByte = 0;
                dcbPortState.byteSize = 8;
                dcbPortState.stopBits = StopBits;
                if (SetCommState(handle, ref dcbPortState) == false)
                {
                    SetFault("SetCommState");
                    return false;
                }
                return true;
            }
            return false;
        }

        //COMport
        public bool Open(string portName)
        {
            PortName = portName;
            return Open();
        }

        public bool Open()
        {
            // The "\\.\" prefix forms a device path such as \\.\COM12, which is needed for ports
            // above COM9. Share mode 0 requests exclusive access, which is why a port held
            // elsewhere fails with ERROR_ACCESS_DENIED.
            handle = CreateFile("\\\\.\\" + PortName, READ_WRITE, 0, IntPtr.Zero, OPEN_EXISTING, FILE_ATTRIBUTE_NORMAL | FILE_FLAG_OVERLAPPED, IntPtr.Zero);
            if (handle == new IntPtr(INVALID_HANDLE_VALUE))
            {
                // Valid here only because CreateFile is declared with SetLastError = true and no
                // other P/Invoke call comes in between.
                int error = Marshal.GetLastWin32Error();
                if (error == ERROR_ACCESS_DENIED)
                {
                    fault = "The port \"" + PortName + "\" is already in use by another application.";
                    return false;
                }
                if (error == ERROR_FILE_NOT_FOUND)
                {
                    fault = "The port \"" + PortName + "\" does not exist. ";
                    return false;
                }
                // Any other error goes into Fault with its numeric code.
                SetFault("CreateFile", error);
                return false;
            }

            //obrisi sve bufere porta
            bool ok = PurgeComm(handle, PURGE_TXABORT | PURGE_RXABORT | PURGE_TXCLEAR | PURGE_RXCLEAR);

            dcbMasterInitState = new DCB();
            // Saves the port's own configuration so Close can restore it.
            if (GetCommState(handle, ref dcbMasterInitState) == false)
            {
                SetFault("GetCommState");
                CloseHandle(handle);
                // Closing and resetting to -1 leaves the object reporting not open, so a
                // half-opened port is never used.
                handle = new IntPtr(INVALID_HANDLE_VALUE);
                return false;
            }
            dcbPortState = new DCB();
            dcbPortState.dcbLength = Marshal.SizeOf(typeof(DCB));
            dcbPortState.bitfield = 1; // fBinary
            dcbPortState.baudRate = BaudRate;
            dcbPortState.prtyByte = 0;
            dcbPortState.byteSize = 8;
            dcbPortState.stopBits = StopBits;
            if (SetCommState(handle, ref dcbPortState) == false)
            {
                SetFault("SetCommState");
                CloseHandle(handle);
                handle = new IntPtr(INVALID_HANDLE_VALUE);
                return false;
            }

            //obrisi sve bufere porta
            PurgeComm(handle, PURGE_TXABORT | PURGE_RXABORT | PURGE_TXCLEAR | PURGE_RXCLEAR);

            // Returns true only after CreateFile, GetCommState and SetCommState have all
            // succeeded.
            return true;
        }

        public bool Close()
        {
            bool ok;
            // Returns false without setting Fault when the port is already closed or an open
            // failed.
            if (handle == new IntPtr(INVALID_HANDLE_VALUE))
                return false;

            // Restores the saved state; a failure is recorded but the handle is still closed.
            ok = SetCommState(handle, ref dcbMasterInitState);
            if (ok == false)
            {
                SetFault("SetCommState");
            }

            ok = CloseHandle(handle);
            if (ok == false)
            {
                SetFault("CloseHandle");
                return false;
            }
            // Reset only after CloseHandle succeeds; on failure the old handle value stays in
            // place.
            handle = new IntPtr(INVALID_HANDLE_VALUE);
            return true;
        }

        public bool IsOpen()
        {
            // Compares only with -1, so a never-opened instance (handle zero) also returns true
            // here; Uninitialized tells that case apart.
            return (handle != new IntPtr(INVALID_HANDLE_VALUE));
        }

        /// <summary>
        /// Returns how many received bytes are queued in the driver, or 0 when the port is closed or
        /// was never opened (no driver call then: on Mono it throws, every poll).
        /// </summary>
        public UInt32 GetInBufferCount()
        {
            UInt32 temp;
            COMMSTAT ct = new COMMSTAT();

            if (handle == new IntPtr(INVALID_HANDLE_VALUE) || handle == IntPtr.Zero)
                return 0;
            // Besides filling the queue counts, ClearCommError clears any pending communication
            // error, which would otherwise halt I/O on the port.
            ClearCommError(handle, out temp, out ct);
            return (UInt32)ct.cbInQue;
        }

        /// <summary>
        /// Returns true when the read completes at once or within 5 s; nRead holds the number of
        /// bytes actually received.
        /// </summary>
        public bool Read(byte[] buf, uint nToRead, out UInt32 nRead)
        {
            bool readOK = false;

            OVERLAPPED osReader = new OVERLAPPED();

            // Auto-reset, unsignalled and unnamed, it is used for this one read and closed before
            // the method returns.
            osReader.hEvent = CreateEvent(IntPtr.Zero, false, false, null);
            // Pinned because the driver may fill the buffer after ReadFile returns; it is released
            // only after the transfer has finished or been cancelled.
            GCHandle pin = GCHandle.Alloc(buf, GCHandleType.Pinned);

            if (ReadFile(handle, buf, nToRead, out nRead, ref osReader) == false)
            {
                int lastError = Marshal.GetLastWin32Error();
                if (lastError == ERROR_IO_PENDING)
                {
                    // For example, 10 bytes arriving 200 ms into the wait set readOK, and the
                    // GetOverlappedResult call below then sets nRead to 10.
                    if (WaitForSingleObject(osReader.hEvent, 5 * 1000) == WAIT_OBJECT_0)
                    {
                        readOK = true;
                    }
                    else
                    {
                        CancelIo(handle);
                        // Waiting for the cancelled read to finish ensures the driver no longer
                        // uses buf or osReader when they are freed.
                        GetOverlappedResult(handle, ref osReader, out nRead, true);
                    }
                }
                // Runs on every path where ReadFile did not finish at once, including errors other
                // than pending, and sets the final nRead.
                GetOverlappedResult(handle, ref osReader, out nRead, false);
            }
            else
            {
                readOK = true;
            }

            CloseHandle(osReader.hEvent);
            pin.Free();

            return readOK;
        }

        /// <summary>
        /// Returns true only if all nToSend bytes go out within 10 s.
        /// </summary>
        public bool WriteData(byte[] buf, uint nToSend, out UInt32 nSent)
        {
            bool WriteComOk = false;
            OVERLAPPED osWriter = new OVERLAPPED();

            osWriter.hEvent = CreateEvent(IntPtr.Zero, false, false, null);
            GCHandle pin = GCHandle.Alloc(buf, GCHandleType.Pinned);
            if (WriteFile(handle, buf, nToSend, out nSent, ref osWriter) == false)
            {
                int error = Marshal.GetLastWin32Error();
                if (error == ERROR_IO_PENDING)
                {
                    if (WaitForSingleObject(osWriter.hEvent, 10 * 1000) == WAIT_OBJECT_0)
                    {
                        // A signalled event alone is not enough; the overlapped result must also
                        // report success.
                        if (GetOverlappedResult(handle, ref osWriter, out nSent, false) == true)
                        {
                            WriteComOk = true;
                        }
                    }
                    else
                    {
                        CancelIo(handle);
                        // Blocks until the cancelled write has stopped, so buf can be unpinned
                        // safely.
                        GetOverlappedResult(handle, ref osWriter, out nSent, true);
                    }
                }
            }
            else
            {
                WriteComOk = true;
            }


            // A short write fails even if the call succeeded; for example, 12 of 20 bytes sent
            // returns false.
            if (nSent != nToSend)
            {
                WriteComOk = false;
            }
            CloseHandle(osWriter.hEvent);
            pin.Free();
            return WriteComOk;
        }

        /// <summary>
        /// Any exception, such as a null array reaching .Length, becomes a false result.
        /// </summary>
        public bool WriteData(byte[] ByteArray)
        {
            try
            {

                if (this.IsOpen() == false) /* isHandleValid */
                {
                    return false;
                }

                // Throws away unread received bytes and pending output before sending, so a reply
                // read afterwards holds only data that arrives after this write.
                bool flush = PurgeComm(handle, PURGE_RXCLEAR | PURGE_TXCLEAR | PURGE_RXABORT | PURGE_TXABORT);

                UInt32 sent;
                bool isWritten = WriteData(ByteArray, (uint)ByteArray.Length, out sent);

                // The result depends only on the byte count, so a timed-out write that still sent
                // everything counts as success.
                if (sent != ByteArray.Length)
                {
                    return false;
                }

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        internal bool Flush()
        {
            if (PurgeComm(handle, PURGE_RXCLEAR | PURGE_TXCLEAR | PURGE_RXABORT | PURGE_TXABORT) == false)
            {
                SetFault("PurgeComm");
                return false;
            }
            return true;
        }

        /// <summary>
        /// CancelIo cancels only I/O started by the calling thread, so it does not stop a Read that
        /// is blocked on another thread.
        /// </summary>
        internal bool Cancel()
        {
            if (CancelIo(handle) == false)
            {
                SetFault("CancelIo");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Must run right after the failing call, because GetLastWin32Error returns the most recent
        /// error recorded by a P/Invoke.
        /// </summary>
        private void SetFault(string who)
        {
            fault = who +  BaseSettings.GetString("failed with error code ") + Marshal.GetLastWin32Error();//"failed with error code "
        }

        /// <summary>
        /// Used when the code was already read, as in Open.
        /// </summary>
        private void SetFault(string who, int err)
        {
            fault = who + BaseSettings.GetString("failed with error code ") + err; //"failed with error code "
        }

        internal IntPtr Handle
        {
            get { return handle; }
        }

        public string Fault
        {
            get { return fault; }
        }
        public bool Uninitialized
        {
            get
            {
                // True only before the first Open, since every later handle value is either a real
                // handle or -1.
                return (handle == new IntPtr(0));
            }
        }

        /// <summary>
        /// Closes, then reopens with the stored PortName and settings. A failed close forces the
        /// handle to -1 so Open still runs, and the result comes from IsOpen, not from Open's
        /// return value.
        /// </summary>
        public bool Reconnect()
        {
            bool rez;

            rez = Close();
            if (rez == false) handle = new IntPtr(INVALID_HANDLE_VALUE);
            while (IsOpen()) Thread.Sleep(100);
            Open(PortName);
            return IsOpen();
        }

        public static List<string> ComPortNames(String VID, String PID)
        {
            // VID and PID are inserted unescaped, and each .+ needs at least one character. For
            // VID 0403 and PID 6001, a bare "VID_0403&PID_6001" fails to match, because nothing
            // sits between the VID digits and "&PID" and nothing follows the PID.
            string IDRegex = String.Format(@"(?i)VID_{0}.+&PID_{1}(.+)$", VID, PID);
            Regex ID = new Regex(IDRegex, RegexOptions.IgnoreCase);

            List<string> comports = new List<string>();

            RegistryKey rk1 = Registry.LocalMachine;
            RegistryKey rk2 = rk1.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum");
            // Walks three key levels under Enum: enumerator, device ID matched by the regex, then
            // instance, whose Device Parameters key supplies PortName.
            foreach (String s3 in rk2.GetSubKeyNames())
            {
                RegistryKey rk3 = rk2.OpenSubKey(s3);
                foreach (String s in rk3.GetSubKeyNames())
                {
                    if (ID.Match(s).Success)
                    {
                        RegistryKey rk4 = rk3.OpenSubKey(s);
                        foreach (String s2 in rk4.GetSubKeyNames())
                        {
                            RegistryKey rk5 = rk4.OpenSubKey(s2);
                            RegistryKey rk6 = rk5.OpenSubKey("Device Parameters");
                            // A matching instance with no Device Parameters key leaves rk6 null,
                            // and is skipped.
                            if (rk6 != null)
                                comports.Add((string)rk6.GetValue("PortName"));
                        }
                    }
                }
            }

            // Each matching instance adds one entry, so the same port name can appear more than
            // once.
            return comports;
        }

        /// <summary>
        /// This method will return a list with names and descriptions,
        /// It will filter ports by given VID and PID
        /// VID=0403
        /// PID=6001
        /// </summary>
        /// <returns>collection of com port info objects</returns>
        public static List<COMPortInfo> GetAvaliableComPorts(string VID, string PID)
        {
            // With no registry match this returns an empty list without calling
            // COMPortInfo.GetCOMPortsInfo.
            List<COMPortInfo> list = new List<COMPortInfo>();
            List<string> comports = ComPortNames(VID, PID);

            if (comports.Count > 0)
            {
                list = COMPortInfo.GetCOMPortsInfo();

                /*Add descriptions back but will limit the search to found com ports*/
                for (int i = 0; i < list.Count; i++)
                {
                    // Removes in place and steps i back so the item that shifts into slot i is
                    // checked next. For example, [COM1, COM3, COM4] filtered by [COM4] removes
                    // COM1, then COM3 at the same index, and keeps COM4.
                    if (!comports.Contains(list[i].Name))
                    {
                        list.RemoveAt(i);
                        i--;
                    }
                }
            }

            return list;
        }
    }

}
