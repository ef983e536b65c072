using System;
using System.Runtime.Serialization;
using DataNetBase.Settings;
using DataNetBase.Sensors;
using DorbeRio.Devices;

namespace DorbeRio.Testers.PicoLite
{
    /// <summary>
    /// Writes the setup file and the serial number from the test dialog to the unit, then waits for
    /// the unit's status to confirm it.
    /// </summary>
    [Serializable]
    public class Setup : Generic.TestTemplate, ISerializable
    {
        /// <summary>
        /// The unit has 10 seconds to report status after setup.
        /// </summary>
        private const int SETUP_TIMEOUT = 10000;
        StatusReceivedDelegate statusReceivedHandler;

        public override string Text
        {
            get { return SettingsFile.BaseSettings.GetString("MSG032"); }
        }

        public override bool RequiresUserInterference
        {
            get { return false; }
        }

        public Setup(MicroXDevice deviceInfo, string setupFilePath, Forms.Common.Test.ShowInstructionsDelegate showInstructions, Tester parentTester)
            : base(deviceInfo, setupFilePath, showInstructions, parentTester)
        {
            Initialize();
        }

        /// <summary>
        /// Also called from the deserialization constructor so the handler exists on restored
        /// objects.
        /// </summary>
        private void Initialize()
        {
            statusReceivedHandler = new StatusReceivedDelegate(deviceInfo_StatusReceivedEvent);
        }

        public override Definitions.General.ResultEnum testMethod()
        {
            instructions = new string[] { SettingsFile.BaseSettings.GetString("MSG1925") };

            showInstructions(instructions);

            // The handler is attached only if setup was accepted; a rejected setup fails with no
            // wait.
            if (deviceInfo.Setup(parentTester.AutoSetupAndTestDlg.SerialNumber, setupFilePath, true))
            {
                deviceInfo.StatusReceivedEvent += statusReceivedHandler;

                if (mre.WaitOne(SETUP_TIMEOUT))
                    Passed = Definitions.General.ResultEnum.OK;
                else
                {
                    Passed = Definitions.General.ResultEnum.TIMED_OUT;

                }
            }
            else
                Passed = Definitions.General.ResultEnum.ERROR;

            fillDetails();

            return Passed;
        }

        protected override void fillDetails()
        {
            switch (Passed)
            {
                case Definitions.General.ResultEnum.ERROR:
                    Write("ERROR. Sensor alarm enabled");
                    break;
                case Definitions.General.ResultEnum.OK:
                    Write("PASSED. Sensor alarm disabled.");
                    break;
                case Definitions.General.ResultEnum.TIMED_OUT:
                    WriteOperationTimedOut();
                    break;
            }
        }

        /// <summary>
        /// Runs once per setup: the handler removes itself on the status that reads the requested
        /// serial back.
        /// </summary>
        private void deviceInfo_StatusReceivedEvent()
        {
            // The wait is released only when the serial read back matches the one requested; a
            // status asked for before the serial was written (the setup's acknowledgement can come
            // before the serial number is queued) is passed over.
            if (deviceInfo.SerialNumber.ToString() == parentTester.AutoSetupAndTestDlg.SerialNumber)
            {
                deviceInfo.StatusReceivedEvent -= statusReceivedHandler;
                mre.Set();
            }
            else
                mre.Reset();
        }

        #region ISerializable Members

        // Constructor
        public Setup(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            Initialize();
        }

        // Populate the SerializationInfo with data in a base class
        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            base.GetObjectData(info, ctxt);
        }

        #endregion
    }
}
