/*
 * A list of Win32FileComPort objects that can be addressed by port name. The indexer, Contains and
 * Remove each look for the first entry whose PortName equals the given string by ordinal,
 * case-sensitive comparison.
 */
using System;
using System.Collections.Generic;
using DataNetBase.Communication;

namespace DorbeRio.Communication
{
    class SerialPortList : List<Win32FileComPort>
    {

        /// <summary>
        /// List.Find returns null when no entry has that name, so this indexer returns null rather
        /// than throwing.
        /// </summary>
        public Win32FileComPort this[String COMPort] {
            get {
                return base.Find(delegate (Win32FileComPort SerialConnection) {
                    return (SerialConnection.PortName == COMPort);
                });
            }
        }

        /// <summary>
        /// This is an overload that takes a name. It does not replace the base
        /// Contains(Win32FileComPort), which compares objects.
        /// </summary>
        public bool Contains(String COMPort) {
            return base.Find(delegate (Win32FileComPort SerialConnection) {
                return (SerialConnection.PortName == COMPort);
            }) != null;
        }

        /// <summary>
        /// Remove COM port from the list
        /// </summary>
        /// <param name="COMPort">COM port name, for example "COM2"</param>
        /// <returns>Returns true if port was found</returns>
        public Boolean Remove(String COMPort) {
            Win32FileComPort SerialConnection = base.Find(delegate (Win32FileComPort _SerialConnection) {
                return (_SerialConnection.PortName == COMPort);
            });

            // Only the first matching entry is removed, so any other entries with the same name
            // stay in the list.
            if (SerialConnection != null) {
                base.Remove(SerialConnection);
                return true;
            } else
                return false;
        }

    }


}
