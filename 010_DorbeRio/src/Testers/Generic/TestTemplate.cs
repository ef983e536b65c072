/*
 * Base for a single test in a device test run. Subclasses supply the name, whether the user must
 * act, the test body and the detail text. This class tracks the device, releases waiters through a
 * reset event when the device reconnects, records the outcome in Passed and builds a log through
 * Write. Only the outcome, setup path, saved limits and log are serialized; the device, delegates
 * and parent tester are not restored.
 */
using System;
using DorbeRio.Devices;
using System.Runtime.Serialization;
using System.Threading;
using DorbeRio.Forms.Common.Test;
using DorbeRio.Forms.Common;
using DorbeRio.Forms;

namespace DorbeRio.Testers.Generic
{
    [Serializable]
    public abstract class TestTemplate:ISerializable
    {
        protected const int TIMEOUT = 30000;
        protected MicroXDevice deviceInfo;
        protected DataNetBase.Devices.OnDeviceReconnectedDelegate onDeviceReconnectedHandler;
        protected ShowInstructionsDelegate showInstructions;
        protected BoolParameterDelegate onDeviceTestCompleteHandler;
        protected string[] instructions;
        /// <summary>
        /// Starts unsignaled and is set by onDeviceReconnected; nothing in this class resets it, so
        /// once it is set, later waits on it return at once.
        /// </summary>
        protected readonly ManualResetEvent mre = new ManualResetEvent(false);
        public abstract string Text { get; }
        public abstract Boolean RequiresUserInterference { get; }
        public Definitions.General.ResultEnum Passed { get; protected set; }
        public String setupFilePath { get; protected set; }

        protected Tester parentTester { get; set; }
        /// <summary>
        /// Both values are read live from the parent's dialog, so they need parentTester, which the
        /// deserializing constructor leaves null; a restored test has only the saved copies.
        /// </summary>
        protected float resolution { get { return parentTester.AutoSetupAndTestDlg.Resolution; } }
        protected float minBatteryVoltage { get { return parentTester.AutoSetupAndTestDlg.MinBatteryVoltage; } }
        protected float savedResolution { get; set; }
        protected float savedMinBatteryVoltage { get; set; }
        protected string details { get; set; }
        public string Details { get { return details; } }
        protected bool okPressed { get; set; }
        
        protected abstract void fillDetails();
        public TestTemplate(MicroXDevice deviceInfo, string setupFilePath, ShowInstructionsDelegate showInstructions, Tester parentTester)
        {
            this.setupFilePath = setupFilePath;
            this.deviceInfo = deviceInfo;
            this.showInstructions = showInstructions;
            this.parentTester = parentTester;
            // Kept as a field so onDeviceReconnected can pass this same handler to
            // RemoveWaitForDeviceToReconnect.
            onDeviceReconnectedHandler = new DataNetBase.Devices.OnDeviceReconnectedDelegate(onDeviceReconnected);
            onDeviceTestCompleteHandler = new BoolParameterDelegate(onDeviceTestComplete);
        }

        public abstract Definitions.General.ResultEnum testMethod();

        #region Delegate Methods
        protected virtual void onDeviceReconnected(DataNetBase.Devices.GenericDevice deviceInfo)
        {
            // Only a MicroX device with the same serial number counts. The handler is removed from
            // the old device object before the reference is swapped, and then the waiting test is
            // released.
            if (deviceInfo is MicroXDevice && this.deviceInfo.SerialNumber == deviceInfo.SerialNumber)
            {
                this.deviceInfo.RemoveWaitForDeviceToReconnect(onDeviceReconnectedHandler);
                this.deviceInfo = deviceInfo as MicroXDevice;
                mre.Set();
            }
        }
        protected virtual void onDeviceTestComplete(bool passed)
        { }
        
        #endregion Delegate Methods

        #region FormsMethods
        /// <summary>
        /// A timeout marks the test TIMED_OUT and not accepted, then has the subclass fill its
        /// details.
        /// </summary>
        public void userValidationTimedOut()
        {
            Passed = Definitions.General.ResultEnum.TIMED_OUT;
            okPressed = false;
            fillDetails();
        }
        protected void OnOKButtonPressed()
        {
            Passed = Definitions.General.ResultEnum.OK;
            okPressed = true;
            fillDetails();
        }

        #endregion FormsMethods
        
        protected void WriteOperationTimedOut()
        {
            Write("Operation TIMED OUT waiting for user input");
        }
        /// <summary>
        /// The first entry starts the log with no leading line break and each later entry goes on a
        /// new line, so Write("a") then Write("b") gives "a", a newline, then "b".
        /// </summary>
        protected void Write(string log)
        {
            if (details == null)
                details = string.Empty;
            else
                details += System.Environment.NewLine;
            details += log;
        }
        protected void Write(string log, Definitions.General.ResultEnum result)
        {
            Write(log);
            // The verdict is appended with no separator: Write("Step ", OK) gives "Step PASSED",
            // and any result other than OK, including TIMED_OUT, gives "FAILED".
            details += (result == Definitions.General.ResultEnum.OK ? "PASSED" : "FAILED");
        }

        /// <summary>
        /// This public handler only records the press; unlike the protected overload it leaves
        /// Passed and the details untouched.
        /// </summary>
        public virtual void OnOKButtonPressed(object sender, EventArgs e)
        {
            okPressed = true;
        }

        public TestTemplate(SerializationInfo info, StreamingContext ctxt)
        {
            Passed = (Definitions.General.ResultEnum)GetSerializationValue(ref info, "Passed", typeof(Definitions.General.ResultEnum));
            setupFilePath = (string)GetSerializationValue(ref info, "setupFilePath", typeof(string));
            // The keys read here are "savedResolution" and "savedMinBatteryVoltage", as
            // GetObjectData writes them.
            savedResolution= (float)GetSerializationValue(ref info, "savedResolution", typeof(float));
            savedMinBatteryVoltage= (float)GetSerializationValue(ref info, "savedMinBatteryVoltage", typeof(float));
            details = (string)GetSerializationValue(ref info, "details", typeof(string));
        }
        /// <summary>
        /// A value missing from the stream is replaced by a new instance of the type, such as 0 for
        /// a float or the zero value of the result enum.
        /// </summary>
        protected object GetSerializationValue(ref SerializationInfo info, String Name, Type type)
        {
            try
            {
                return info.GetValue(Name, type);
            }
            catch (Exception)
            {
                return Activator.CreateInstance(type);
            }
        }
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("Passed", Passed, typeof(Definitions.General.ResultEnum));
            info.AddValue("RequiresUserInterference", RequiresUserInterference, typeof(Boolean));
            info.AddValue("setupFilePath", setupFilePath, typeof(string));
            info.AddValue("savedResolution", savedResolution, typeof(float));
            info.AddValue("savedMinBatteryVoltage", savedMinBatteryVoltage, typeof(float));
            info.AddValue("details", details, typeof(string));
        }
    }
}
