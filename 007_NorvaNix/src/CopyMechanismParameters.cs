/*
 * Holds the settings CopyMechanism needs: the process id to wait for, the executable path and a
 * map from source directories to destination paths. It persists them to a file with
 * BinaryFormatter. Save writes through GetObjectData and Load reads back through the serialization
 * constructor, so the key names used in those two members must stay identical. Both Save and Load
 * catch every exception and write its message to the console; Load then returns null so the caller
 * can tell that loading failed.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace NorvaNix
{
    /// <summary>
    /// Parameters used to create the CopyMechanism Class
    /// </summary>
    [Serializable]
    public class CopyMechanismParameters : System.Runtime.Serialization.ISerializable
    {
        /// <summary>
        /// Path of the application executable
        /// </summary>
        public string AppFilePath { get; set; }

        /// <summary>
        /// Id of the process to wait for
        /// </summary>
        public int AppProcessId { get; set; }

        /// <summary>
        /// Directories to create/copy
        /// </summary>
        public Dictionary<DirectoryInfo, string> Directories { get; set; }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="AppProcessId"></param>
        /// <param name="AppFilePath"></param>
        /// <param name="Directories"></param>
        public CopyMechanismParameters(int AppProcessId, string AppFilePath, Dictionary<DirectoryInfo, string> Directories)
        {
            // Stores the values as given, including the caller's dictionary reference.
            this.AppProcessId = AppProcessId;
            this.Directories = Directories;
            this.AppFilePath = AppFilePath;
        }

        /// <summary>
        /// Saves object to provided uri
        /// </summary>
        /// <param name="Path"></param>
        public void Save(string Path)
        {
            try
            {
                // FileMode.Create replaces any existing file at Path, so each Save fully rewrites
                // the settings.
                FileStream fs = new FileStream(Path, FileMode.Create);

                // Construct a BinaryFormatter and use it to serialize the data to the stream.
                BinaryFormatter formatter = new BinaryFormatter();
                // Because the class implements ISerializable, the formatter takes the field values
                // from GetObjectData rather than from the auto-property backing fields.
                formatter.Serialize(fs, this);
                fs.Close();

            } catch (Exception o)
                { System.Console.WriteLine(o.Message); }
        }

        /// <summary>
        /// Loads the settings
        /// </summary>
        /// <param name="Path"></param>
        public static CopyMechanismParameters Load(string Path)
        {
            try
            {
                FileInfo fi = new FileInfo(Path);
                // A missing file throws inside the try, so a missing file and unreadable content
                // both end in the same catch, with a null result.
                if ( fi.Exists )
                {
                    FileStream fs = new FileStream(Path, FileMode.Open, FileAccess.Read);

                    // Construct a BinaryFormatter and use it to deserialize the data from the stream.
                    BinaryFormatter formatter = new BinaryFormatter();
                    // The cast throws if the file holds another type; that exception is caught
                    // below and also yields null.
                    return (CopyMechanismParameters)formatter.Deserialize(fs);

                } else
                    throw new Exception(fi.FullName + " not found.");

            }
            catch (Exception o)
            { System.Console.WriteLine(o.Message); return null; }
        }

        /// <summary>
        /// Constructor required for deserialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public CopyMechanismParameters(SerializationInfo info, StreamingContext ctxt)
        {
            // GetValue throws a SerializationException if a key written by GetObjectData is
            // absent, so renaming a key on only one side makes Load return null.
            AppProcessId = (int)info.GetValue("AppProcessId", typeof(int));
            AppFilePath = (string)info.GetValue("AppFilePath", typeof(string));
            Directories = (Dictionary<System.IO.DirectoryInfo, string>)info.GetValue("Directories", typeof(Dictionary<System.IO.DirectoryInfo, string>));
        }

        /// <summary>
        /// Required for serialization
        /// </summary>
        /// <param name="info"></param>
        /// <param name="ctxt"></param>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            info.AddValue("AppProcessId", AppProcessId, typeof(int));
            info.AddValue("AppFilePath", AppFilePath, typeof(string));
            // The whole dictionary is stored, including its DirectoryInfo keys, and restored as a
            // single value under "Directories".
            info.AddValue("Directories", Directories, typeof(Dictionary<System.IO.DirectoryInfo, string>));
        }
    }
}
