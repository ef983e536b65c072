/*
 * Abstract base for a device test run. It holds the device and setup file, builds the
 * setup-and-test dialog, has the subclass load its tests, and gathers their results and logs.
 * Started and Ended stamp the run, and Started also snapshots the device description. A run is
 * saved and loaded as an encrypted serialized file; loading brings back only the setup path, times
 * and description.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using DorbeRio.Devices;
using AuxiliaryLibrary.Tools;
using System.Windows.Forms;
using DorbeRio.Forms.Common.Test;

namespace DorbeRio.Testers.Generic
{
    [Serializable]
    public abstract class Tester:ISerializable
    {
        public static readonly string TEST_FILE_EXTENSION = ".MXTest";
        /// <summary>
        /// Evaluates to "Logger Setup File (*.MXTest)|*.MXTest", the description-and-pattern form
        /// that file dialogs take.
        /// </summary>
        public static readonly string TEST_FILE_FILTER = "Logger Setup File (*" + TEST_FILE_EXTENSION + ")|*" + TEST_FILE_EXTENSION;
        protected const int SLEEP_PERIOD = 400;
        public AutoSetupAndTest AutoSetupAndTestDlg = null;
        protected abstract void loadTests();
        public abstract void ShowDialog(IWin32Window parent);
        public abstract TestTemplate[] GetTesters();
        public MicroXDevice deviceInfo { get; protected set; }
        public string setupFilePath { get; protected set; }
        public DateTime startTime { get; protected set; }
        public DateTime endTime { get; protected set; }

        /// <summary>
        /// Built fresh on each read from the subclass's tests and keyed by test name, so two tests
        /// with the same Text make Dictionary.Add throw.
        /// </summary>
        public Dictionary<string, string> Details
        {
            get 
            {
                Dictionary<string, string> Details = new Dictionary<string, string>();
                foreach (TestTemplate tester in GetTesters())
                    Details.Add(tester.Text, tester.Details);
                return Details;
            }
        }

        /// <summary>
        /// Any test not OK, including one that timed out, makes the run ERROR; with no tests the
        /// run is OK.
        /// </summary>
        public Definitions.General.ResultEnum AllPassed
        {
            get 
            {
                foreach (TestTemplate tester in GetTesters())
                    if (tester.Passed != Definitions.General.ResultEnum.OK)
                        return Definitions.General.ResultEnum.ERROR;
                return Definitions.General.ResultEnum.OK;
            }
        }
        
        public DeviceDescription Description = new DeviceDescription();

        public Tester(MicroXDevice deviceInfo, string setupFilePath)
        {
            this.deviceInfo = deviceInfo;
            this.setupFilePath = setupFilePath;
            // The dialog exists before loadTests runs, so tests created there can reach it through
            // this tester; because loadTests is virtual, the subclass override runs before the
            // subclass's own constructor body.
            AutoSetupAndTestDlg = new AutoSetupAndTest(setupFilePath, deviceInfo, this);
            loadTests();
        }

        /// <summary>
        /// Records the start time and copies the device's current details into Description.
        /// </summary>
        public void Started() { startTime = DateTime.Now; Description.Set(deviceInfo); }
        public void Ended() { endTime = DateTime.Now; }

        public void Save(String path)
        {
            System.IO.Stream str = null;
            try
            {
                // The IO helper is disposed on every path; an invalid file raises an exception
                // that the handler below passes on.
                using (IO ioFile = new IO(path, false))
                {
                    if (ioFile.Valid)
                        ioFile.EncryptAndSerialize<Tester>(this);
                    else
                        throw new Exception("Encountered an error saving " + ioFile.FileName);
                }
            }
            catch (Exception e)
            {
                // Save failures are written to the console and then passed on to the caller.
                Console.Write(e.Message);
                if (str != null)
                    str.Close();
                throw;
            }
        }

        /// <summary>
        /// Any failure is written to the console and yields null instead of an exception, so
        /// callers must check the result.
        /// </summary>
        public static Tester Load(String path)
        {
            Tester tester = null;
            try
            {
                using (IO ioFile = new IO(path, false))
                {
                    if (ioFile.Valid)
                        tester = ioFile.DecryptAndDeserialize<Tester>();
                    else
                        throw new Exception("Encountered an error loading " + ioFile.FileName);
                }
            }
            catch (InvalidCastException e)
            {
                Console.Write(e.Message);
            }
            catch (Exception e)
            {
                Console.Write(e.Message);
            }
            return tester;
        }

        /// <summary>
        /// Neither the device nor the dialog is restored and loadTests is not called, so a loaded
        /// tester has a null deviceInfo and AutoSetupAndTestDlg.
        /// </summary>
        public Tester(SerializationInfo info, StreamingContext ctxt)
        {
            setupFilePath = (string)GetSerializationValue(ref info, "setupFilePath", typeof(string));
            startTime = (DateTime)GetSerializationValue(ref info, "startTime", typeof(DateTime));
            endTime = (DateTime)GetSerializationValue(ref info, "endTime", typeof(DateTime));
            Description = (DeviceDescription)GetSerializationValue(ref info, "Description", typeof(DeviceDescription));
        }

        /// <summary>
        /// A missing entry falls back to a new instance of the type, such as DateTime.MinValue for
        /// the two times.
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
            info.AddValue("setupFilePath", setupFilePath, typeof(string));
            info.AddValue("startTime", startTime, typeof(DateTime));
            info.AddValue("endTime", endTime, typeof(DateTime));
            info.AddValue("Description", Description, typeof(DeviceDescription));
        }        
    }
}
