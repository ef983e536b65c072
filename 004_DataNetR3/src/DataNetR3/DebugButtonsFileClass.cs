/*
 * Defines one debug-button record (name, opcode, parameter text) and a container for a list of
 * them. The container is saved and loaded as XML in DebugButtonsFile.dbf under the shared
 * all-users settings path. Loading falls back to an empty list, while saving overwrites the file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Xml.Serialization;
using DataNetBase;

namespace DataNetR3
{
    /// <summary>
    /// Public fields and a parameterless constructor let XmlSerializer build and fill instances. A
    /// new record starts with empty strings and opcode 0.
    /// </summary>
    [Serializable()]
    public class DebugButtonInformation
    {
        public string Name;
        public byte OPCode;
        public string ParametersString;

        public DebugButtonInformation()
        {
            this.Name = "";
            this.OPCode = 0;
            this.ParametersString = "";
        }

        public DebugButtonInformation(string Name, byte OPCode, string ParametersString)
        {
            this.Name = Name;
            this.OPCode = OPCode;
            this.ParametersString = ParametersString;
        }
    }

    [Serializable()]
    public class DebugButtonsFileClass
    {
        public List<DebugButtonInformation> DebugButtonInfoList = new List<DebugButtonInformation>();

        public DebugButtonsFileClass()
        {
        }

        /// <summary>
        /// A missing file, or any exception while opening or deserializing it, gives an empty
        /// container instead of an error.
        /// </summary>
        public static DebugButtonsFileClass LoadDebugButtonsFile()
        {
            try
            {
                FileInfo SettingsFileInfo = new FileInfo(DataNetBase.Settings.SettingsFile.AllUsersPath + "\\DebugButtonsFile.dbf");
                if (SettingsFileInfo.Exists)
                {
                    XmlSerializer xs = new XmlSerializer(typeof(DebugButtonsFileClass));
                    Stream stream = SettingsFileInfo.OpenRead();
                    XmlReader reader = XmlReader.Create(stream);
                    DebugButtonsFileClass DebugButtonsFile = (DebugButtonsFileClass)xs.Deserialize(reader);
                    reader.Close();
                    stream.Close();
                    
                    return DebugButtonsFile;
                }
            }
            catch (Exception)
            {
                return new DebugButtonsFileClass();
            }
            return new DebugButtonsFileClass();
        }

        public static void SaveDebugButtonsFile(DebugButtonsFileClass DebugButtonsFile)
        {
            XmlSerializer xs = new XmlSerializer(typeof(DebugButtonsFileClass));
            // FileMode.Create replaces any existing file, and FileShare.None locks it while
            // writing. Exceptions are not caught here, so they reach the caller.
            Stream stream = new FileStream(DataNetBase.Settings.SettingsFile.AllUsersPath + "\\DebugButtonsFile.dbf",
               FileMode.Create, FileAccess.Write, FileShare.None);
            xs.Serialize(stream, DebugButtonsFile);
            stream.Close();
        }
    }
}
