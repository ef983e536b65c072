/*
 * Represents a named group of contacts that reuses the base name and random ID and adds a list of
 * ContactInformation, serialized as one value under "ContactList". Each member goes through its
 * own serialization, and GetName on a group adds the settings prefix.
 */
namespace DataNetBase
{
    using System;
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using DataNetBase.Devices;

    [Serializable]
    [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
    internal class GroupContactsInformation : BaseContactInformation
    {
        public SList<ContactInformation> ContactList;
        public GroupContactsInformation()
            : base()
        {
            // Starts with an empty list and an empty name, so neither is null.
            this.ContactList = new SList<ContactInformation>();
            this.Name = "";
        }

        public GroupContactsInformation(SList<ContactInformation> ContactList, string GroupName)
            : base()
        {
            // Takes the range from 0 to Count, that is every element of the passed list.
            this.ContactList = ContactList.GetRange(0, ContactList.Count); 
            this.Name = GroupName;
        }

        public GroupContactsInformation(SerializationInfo info, StreamingContext ctxt)
            : base(info, ctxt)
        {
            try
            {
                // If this read fails the error is logged and ContactList stays null, unlike in a
                // group built with a constructor.
                this.ContactList = (SList<ContactInformation>)info.GetValue("ContactList", typeof(SList<ContactInformation>));
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to deserialize Group Contact\n" + ex.Message);
            }
        }
        #region # Serilization #
        [OnDeserialized]
        public void OnDeserialization(StreamingContext ctxt)
        {
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                base.GetObjectData(info, ctxt);
                // Added after the base values, under the same key the deserialization constructor
                // reads.
                info.AddValue("ContactList", this.ContactList, typeof(SList<ContactInformation>));
            }
            catch (Exception ex)
            {
                DataNetBase.Devices.GenericDevice.WriteToLog("Error when trying to serialize Group Contact\n" + ex.Message);
            }
        }
        #endregion
    }
}
