/*
 * Holds a time stamp and two serial numbers for a test result, and reads the device through the
 * Tester it was built with.
 */
using System;
using DorbeRio.Devices;

namespace DorbeRio.Testers.Generic
{
    [Serializable]
    public class TestResultReport
    {
        private Tester tester;
        private MicroXDevice deviceInfo { get { return tester.deviceInfo; } }

        public DateTime TimeStamp { get; protected set; }

        public String SerialNumber { get; protected set; }

        public String ReferenceDeviceSerialNumber { get; protected set; }

        public TestResultReport(Tester tester) { this.tester = tester; }
    }
}
