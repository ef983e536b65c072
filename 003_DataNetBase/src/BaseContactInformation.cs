/*
 * Holds the name and numeric ID shared by single contacts and contact groups, and stores both
 * under the keys "Name" and "ContactID" through custom serialization. Objects built with a
 * constructor get a random nonzero ID from one Random shared by all instances. Deserialized
 * objects take their ID from the stream instead. Subclasses extend both the deserialization
 * constructor and GetObjectData, calling the base first.
 */
namespace DataNetBase
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;

    [Serializable]
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal class BaseContactInformation : ISerializable
    {
        private string _Name;
        private int _ContactID;

        public BaseContactInformation()
        {
            this.GenerateNewID();
        }

        /// <summary>
        /// GenerateNewID is not called here, so the ID comes only from the stream; if a read
        /// throws, the error is logged and any field not yet read stays null or 0.
        /// </summary>
        public BaseContactInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                this.Name = (string)info.GetValue("Name", typeof(string));
                this.ContactID = (int)info.GetValue("ContactID", typeof(int));
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to deserialize BaseContactInformation\n" + ex.Message);
            }
        }

        private static Random r = new Random();
        public string Name
        {
            get { return this._Name; }
            set { this._Name = value; }
        }

        public int ContactID
        {
            get { return this._ContactID; }
            set { this._ContactID = value; }
        }

        /// <summary>
        /// Group instances get a prefix looked up from settings in front of the name; every other
        /// instance returns Name unchanged.
        /// </summary>
        public string GetName
        {
            get
            {
                if (this is GroupContactsInformation)
                    return DataNetBase.Settings.SettingsFile.BaseSettings.GetString("GruopTag") + this.Name;
                return this.Name;
            }
        }

        /// <summary>
        /// Only fills an ID that is still 0. Next(1, int.MaxValue) returns 1 to int.MaxValue - 1,
        /// so the loop body runs once for a fresh object, and an existing nonzero ID is left alone.
        /// </summary>
        public void GenerateNewID()
        {
            while (this.ContactID == 0)
                this.ContactID = r.Next(1, int.MaxValue);
        }
        #region # Serialization #
        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        /// <summary>
        /// The key names and types written here must match the ones read in the deserialization
        /// constructor.
        /// </summary>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("Name", this.Name, typeof(string));
                info.AddValue("ContactID", this.ContactID, typeof(int));
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to serialize Contact\n" + ex.Message);
            }
        }
        #endregion
    }
}
