/*
 * Holds the product details and serial number for one licensed module and carries them through
 * custom binary serialization. The public constructor derives RegEntry from the serial-number
 * prefix, while the serialization constructor reads RegEntry back exactly as it was stored.
 * GetObjectData and the serialization constructor use the same seven names, and the two must stay
 * in step for a saved object to load.
 */
using System;
using ValidataSpace;
using System.Runtime.Serialization;

namespace ValidataSpace
{
    /// <summary>
    /// Represents the information about the product as well as the status of the license based on the information at disposal at this time. 
    /// Used to validate the license and as well as the notification to the remote server after the validation has occurred.
    /// </summary>
    [Serializable()]
    public class KeyInformation: ISerializable
    {

        #region Members
        /// <summary>
        /// Not written by GetObjectData, so it is null on every deserialized instance.
        /// </summary>
        private string _ReturnKey;
        private string _SN;  //-- SerialNumber
        private string _Product;   //-- ProductName
        private string _OEM;
        private string _Module;

        private string _Version;

        /// <summary>
        /// There is no Equals or GetHashCode override, so a dictionary keyed by this type compares
        /// references. LicenseFile therefore matches entries by this prefix instead of by key
        /// lookup.
        /// </summary>
        private string _SNPrefix;
        private string _RegEntry;        
        private const string RegAppendix = " Validata";
        #endregion

        #region UncategorizedMembers
        internal string ReturnKey
        {
            get { return this._ReturnKey; }
            set { this._ReturnKey = value; }
        }
        #endregion

        #region Members2
        /// <summary>
        /// Public getters with internal setters let other assemblies read these details while only
        /// this library changes them.
        /// </summary>
        public string SerialNumber
        {
            get { return this._SN; }
            internal set { this._SN = value; }
        }
        public string Product
        {
            get { return this._Product; }
            internal set { this._Product = value; }
        }
        public string OEM
        {
            get { return this._OEM; }
            internal set { this._OEM = value; }
        }
        public string Module
        {
            get { return this._Module; }
            internal set { this._Module = value; }
        }
        public string Version
        {
            get { return this._Version; }
            internal set { this._Version = value; }
        }

        public string SNPrefix
        {
            get { return this._SNPrefix; }
            internal set { this._SNPrefix = value; }
        }
        internal string RegEntry { get { return this._RegEntry; } }
        #endregion

        #region Constructor
        /// <summary>
        /// Constructor for the key-information object
        /// </summary>
        /// <param name="OEM"></param>
        /// <param name="Product"></param>
        /// <param name="Module"></param>
        /// <param name="Version"></param>
        /// <param name="SNPrefix"></param>
        public KeyInformation(string OEM, string Product, string Module, string Version, string SNPrefix)
        {
            // SerialNumber and ReturnKey are not set here and start as null.
            this.OEM = OEM;
            this.Product = Product;
            this.Module = Module;
            this.Version = Version;
            this.SNPrefix = SNPrefix;
            // RegEntry is fixed at construction as the prefix plus RegAppendix. Changing SNPrefix
            // later does not update it.
            this._RegEntry = SNPrefix + RegAppendix;
        }
        #endregion
        #region StoringLoadSerializationStufff 
        /// <summary>
        /// Reads each value under the name GetObjectData used. The catch swallows any failure, so
        /// fields read before it keep their values and the rest stay null.
        /// </summary>
        internal KeyInformation(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                this.OEM = (string)info.GetValue("OEM", typeof(string));
                this.Product = (string)info.GetValue("Product", typeof(string));
                this.Module = (string)info.GetValue("Module", typeof(string));
                this.Version = (string)info.GetValue("Version", typeof(string));
                this.SNPrefix = (string)info.GetValue("SNPrefix", typeof(string));
                this._RegEntry = (string)info.GetValue("_RegEntry", typeof(string));
                this.SerialNumber = (string)info.GetValue("SerialNumber", typeof(string));

            }
            catch (System.Exception) { }
        }

		#region serialization/deserialiation stuff
        /// <summary>
        /// The OnSerializing and OnDeserializing hooks are empty and change no state.
        /// </summary>
        [OnSerializing()]
        internal void OnSerializingdMethod(StreamingContext context)
        {
			
        }
    
		[OnDeserializing()]
        internal void OnDeserializingdMethod(StreamingContext context)
        {
			
        }

        public void OnDeserialization(System.Object sender)
        {
            // Used if we use the method from the equvalent interface
        }
		#endregion
        /// <summary>
        /// The formatter calls this to collect the seven named values. A failure part way through
        /// is swallowed and leaves the remaining values unwritten.
        /// </summary>
        public void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            try
            {
                info.AddValue("OEM", (object)this.OEM, typeof(string));
                info.AddValue("Product", (object)this.Product, typeof(string));
                info.AddValue("Module", (object)this.Module, typeof(string));
                info.AddValue("Version", (object)this.Version, typeof(string));
                info.AddValue("SNPrefix", (object)this.SNPrefix, typeof(string));
                info.AddValue("_RegEntry", (object)this._RegEntry, typeof(string));
                info.AddValue("SerialNumber", (object)this.SerialNumber, typeof(string));

            }
            catch (System.Exception) { }
        }
		
        #endregion
    }
}
