/*
 * Event data that carries the GenericLogger an event concerns.
 */
using System;

namespace DataNetBase.Devices
{
    public class GenericLoggerEventArgs : EventArgs
    {
        public GenericLogger GenericLoggerInfo;
        public GenericLoggerEventArgs(GenericLogger GenericLoggerInfo) { this.GenericLoggerInfo = GenericLoggerInfo; }
    }
}
