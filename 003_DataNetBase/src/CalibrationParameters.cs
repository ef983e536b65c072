/*
 * Stores calibration data, a gain factor and a zero offset for each of 32 channels, and keeps a
 * list of such sets in a file. CalibrationParameterList writes and reads the whole list through
 * the IO helper's encrypt-and-serialize calls. It reports any failure in a message box instead of
 * throwing. Each CalibrationParameters serializes its two lists under fixed keys. After
 * deserialization it pads the lists back to 32 entries, so files holding fewer channels still load
 * as a full set.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Runtime.Serialization;
using System.IO;
using DataNetBase.Settings;
using DataNetBase.Devices;
using AuxiliaryLibrary.Tools;
using System.Windows.Forms;

namespace DataNetBase
{
    /// <summary>
    /// A serializable list of calibration sets; the serialization constructor passes all work to
    /// the SList base.
    /// </summary>
    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    class CalibrationParameterList : SList<CalibrationParameters>
    {
        public CalibrationParameterList()
        {
        }


        public CalibrationParameterList(SerializationInfo info,StreamingContext ctxt)
            : base(info, ctxt)
            {
            }


        public static void Save(CalibrationParameterList CPL, string FilePathName)
            {
            Stream stream = null;
            try
                {
                // The second argument is false for both saving and loading. The IO object is
                // disposed when the block ends, whether or not the write succeeded.
                using (IO IOObject = new IO(FilePathName, false))
                    {
                    if (IOObject.Valid == true)
                        {
                        IOObject.EncryptAndSerialize(CPL);
                        }
                    else
                        {
                        // Thrown inside the try block so that it reaches the same message box as
                        // write errors.
                        throw new Exception("CalibrationParameterList.Save: Cannot write file " + IOObject.FileName);
                        } // if ...
                    } // using ...
                }
            catch (Exception e)
                {
                if (stream != null)
                    {
                    stream.Close();
                    } // if ...
                // The user sees the localized "Unable_to_save" text followed by the exception
                // message. Save returns normally, so the caller gets no signal that the write
                // failed.
                DialogResult dlgResult = MessageBox.Show(SettingsFile.BaseSettings.GetString("Unable_to_save") + "\n" + e.Message,
                                                         SettingsFile.BaseSettings.ProductName);
				} // catch (Exception e)
            } // public static void Save(CalibrationParameterList CPL, string FilePathName)


        /// <summary>
        /// Returns the list read from the file, or null when the file cannot be opened or its
        /// content cannot be decrypted or deserialized. Callers must check for null.
        /// </summary>
        public static CalibrationParameterList Load(string FilePathName)
            {
            CalibrationParameterList CPL = null;

            try
                {
                using (IO IOObject = new IO(FilePathName, false))
                    {
                    if (IOObject.Valid == true)
                        {
                        CPL = IOObject.DecryptAndDeserialize<CalibrationParameterList>();
                        }
                    else
                        {
                        throw new Exception("CalibrationParameterList.Load: Cannot read file " + IOObject.FileName);
                        } // if ...
                    } // using ...
				} // try
            catch (InvalidCastException e)
                {
                // A cast failure gets its own "Unable_to_load_IE" text; every other error shows
                // "Unable_to_load_E". In both cases CPL stays null.
                DialogResult dlgResult = MessageBox.Show(SettingsFile.BaseSettings.GetString("Unable_to_load_IE") + "\n" + e.Message, 
                                                         SettingsFile.BaseSettings.ProductName);
                } // 
            catch (Exception e)
                {
                DialogResult dlgResult = MessageBox.Show(SettingsFile.BaseSettings.GetString("Unable_to_load_E") + "\n" + e.Message, 
                                                         SettingsFile.BaseSettings.ProductName);
				} // 

            return CPL;
            } // public static CalibrationParameterList Load(string FilePathName)
        } // class CalibrationParameterList



    [Serializable()]
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    [System.ComponentModel.Browsable(false)]
    public partial class CalibrationParameters :
        ISerializable
    {
        /// <summary>
        /// One gain factor per channel, indexed 0 to 31, kept parallel to ZeroArray.
        /// </summary>
        public List<UInt16> FactorArray;
        public List<Int16> ZeroArray;
        /// <summary>
        /// The default factor given to every channel: 0x8000, that is 32768.
        /// </summary>
        public static readonly UInt16 FactorMultiplier = 0x8000;


        public CalibrationParameters()
        {
            this.FactorArray = new List<UInt16>();
            this.ZeroArray = new List<Int16>();

            // All 32 channels are filled, so every index from 0 to 31 is valid on a new object.
            for (int i = 0; i < 32; ++i)
            {
                // For values greater than 0, use 32768 as the factor:
                this.FactorArray.Add(FactorMultiplier); // Gain Factor
                this.ZeroArray.Add(0); // Zero Offset
            } // for (...)
        } // CalibrationParameters()



        /// <summary>
        /// A failing read is only logged and leaves that list null. OnDeserialization then reads
        /// ZeroArray.Count, so both lists must have been restored.
        /// </summary>
        public CalibrationParameters(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                this.FactorArray = (List<UInt16>)info.GetValue("FactorArray", typeof(List<UInt16>));
                this.ZeroArray = (List<Int16>)info.GetValue("ZeroArray", typeof(List<Int16>));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("CalibrationParameters constructor: " + ex.Message);
            }
        } // CalibrationParameters(SerializationInfo info, StreamingContext ctxt)


        /// <summary>
        /// Builds new lists and copies the elements one by one, so later changes to the copy's
        /// lists do not touch this object's lists. The loop runs to FactorArray.Count and indexes
        /// ZeroArray with the same i, so ZeroArray must be at least as long as FactorArray.
        /// </summary>
        public CalibrationParameters GetCopy()
            {
            CalibrationParameters TempCopy = new CalibrationParameters();
            // These replace the 32 default entries the constructor just added, so the copy ends up
            // with exactly the source's element counts.
            TempCopy.FactorArray = new List<UInt16>();
            TempCopy.ZeroArray = new List<Int16>();

            for (int i = 0; i < this.FactorArray.Count; ++i)
                {
                TempCopy.FactorArray.Add(this.FactorArray[i]);
                TempCopy.ZeroArray.Add(this.ZeroArray[i]);
                } // for ...

            return TempCopy;
            } // public CalibrationParameters GetCopy()





        /// <summary>
        /// Pads both lists from ZeroArray's current count up to 32. For example, a file with 16
        /// channels gets 16 more factors of 32768 and 16 zero offsets. The count comes from
        /// ZeroArray only, so both lists must have had the same length. Lists of 32 or more entries
        /// are left unchanged.
        /// </summary>
        [OnDeserialized()]
        public void OnDeserialization(StreamingContext ctxt)
        {
            // This is to update older parameter files:
            for (int i = this.ZeroArray.Count; i < 32; ++i)
            {
                // For values greater than 0, use 32768 as the factor:
                this.FactorArray.Add(FactorMultiplier); // Gain Factor
                this.ZeroArray.Add(0); // Zero Offset
            } // for ...

        } // OnDeserialization(StreamingContext ctxt)





        /// <summary>
        /// Writes the two lists under the same keys the serialization constructor reads; errors are
        /// logged and not rethrown.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("FactorArray", this.FactorArray, typeof(List<UInt16>));
                info.AddValue("ZeroArray", this.ZeroArray, typeof(List<Int16>));
            }
            catch (Exception ex)
            {
                GenericDevice.WriteToLog("GetObjectData: " + ex.Message);
            }
        } // GetObjectData(SerializationInfo info, StreamingContext ctxt)


    } // class CalibrationParameters
} // namespace DataNetBase
