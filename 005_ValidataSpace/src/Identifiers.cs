/*
 * Collects hardware identifiers through WMI queries at construction and turns one of them into a
 * machine-bound license key. The constructor fills the processor, motherboard, disk and network
 * adapter fields, storing ERROR when a query throws and leaving null when it finds nothing. It
 * then marks the object valid if at least two fields are non-null. GetKey builds a string from the
 * module name and the first usable identifier, shortens it with Jumble8, encrypts it with the Key
 * password and strips the commas. GetOldKey follows the same path without the usability checks or
 * the shortening.
 */
using System;
using System.Windows.Forms;
using System.Management;
using ValidataSpace;

namespace ValidataSpace
{
    class Identifiers
    {
        #region Members

        /// <summary>
        /// The marker stored in place of an identifier whose query threw. GetStatus and
        /// GenerateString both test for it.
        /// </summary>
        private static readonly string ERROR = "ERROR";
        /// <summary>
        /// Represents the try-lock identifiers, which i used to create the Key.
        /// Thus, the binding will be done aginst any one of these parameters. 
        /// Only if the try of read failes, we proceed to the next one.
        /// MAC is used as a not-bounding identifier for the user to recognize.
        /// </summary>
        private enum ID { Motherboard, Processor, PhysicalHD, OSHD, MAC };

        /// <summary>
        /// Tag strings indexed by the ID enum, so their order must match Motherboard, Processor,
        /// PhysicalHD, OSHD, MAC. The chosen tag is written into the key string just before the
        /// identifier.
        /// </summary>
        private string[] IDs = { "<MB>", "<P>", "<PHD>", "<OSHD>", "<MAC>" };
        //ID for the Motherboard    
        private string _MotherboardID = null;
        //ID for the Processor
        private string _ProcessorID = null;
        //Physical HD
        private string _PhysicalHDID = null;
        //OSHD - If the user swaps the HD at this point he will invalidate the codeword
        private string _OSHDID = null;
        //Mac address
        private string _MAC = null;
        
        /// <summary>
        /// Holds the comma-separated result of the last Crypt.Encrypt call made by GetKey or
        /// GetOldKey.
        /// </summary>
        internal string KeyCS = null;        
        private bool _Valid = false;
        private string _Key;

        private System.Management.ManagementObjectCollection MBList;
        private System.Management.ManagementObjectCollection PIDList;
        private ManagementObjectSearcher HDs;

        #endregion

        #region Constructors
        /// <summary>
        /// Used for the generation of the main 30-characters key
        /// </summary>
        /// <returns></returns>
        internal string GetKey(string ModuleName)
        {
            ValidataClass.WriteToLog("getkey2");
            try{
			KeyCS = Crypt.Encrypt(this.GenerateString(ModuleName), Crypt.Password.Key, Crypt.Formating.FullKey);
            }
            catch(System.Exception x){
                ValidataClass.WriteToLog("getkey3 err" + x.Message );
            }
            ValidataClass.WriteToLog("getkey3 " + KeyCS);
            // Removes the separators between base-36 blocks, so "ABC,DEF" becomes the single run
            // "ABCDEF".
            _Key = this.KeyCS.Replace(",", "");
            ValidataClass.WriteToLog("getkey4 " + _Key);
            return _Key;

        }
        /// <summary>
        /// Used for the generation of the main 30-characters key
        /// </summary>
        /// <returns></returns>
        internal string GetOldKey(string ModuleName)
        {
            // Uses GenerateOldString, which takes the first non-null identifier even if it is
            // ERROR or short. It also skips Jumble8 before encrypting.
            KeyCS = Crypt.Encrypt(this.GenerateOldString(ModuleName), Crypt.Password.Key, Crypt.Formating.FullKey);
            _Key = this.KeyCS.Replace(",", "");
            return _Key;
        }

        internal string GetKey8Z(string ModuleName)
        {
            ValidataClass.WriteToLog("Key8Z "+ ModuleName);
            // Keeps the first eight key characters and appends Z. A key shorter than eight
            // characters makes Substring throw ArgumentOutOfRangeException.
            return this.GetKey(ModuleName).Substring(0, 8) + "Z";
        }
        /// <summary>
        /// Validate identifiers constructor. This is called when the application is launched 
        /// and validates the user license. 
        /// </summary>
        internal Identifiers()
        {
            ValidataClass.WriteToLog("Get Identifiers");
            // Each query method writes only its own fields, so the order of these calls does not
            // change the result.
            this.GetProcessorId();
            this.GetMotherboardId();
            this.GetHardDriveID();
            this.GetMacAddress();

            //We have a minimum of x identifiers that need to be not null, otherwise
            //The user is declare illegal 
            if (!CheckMinimumNotNull(2))
            {
                this._Valid = false;
                return;
            }

            //Validity is to be swapped to true
            this._Valid = true;
            
            
        }
        #endregion
        /// <summary>
        /// Instantiate the PID object used in codeword generation.
        /// </summary>
        private void GetProcessorId()
        {
            try
            {
                ManagementObjectSearcher mbs = new ManagementObjectSearcher("Select * From Win32_processor");
                PIDList = mbs.Get();

                // With several processors the loop overwrites the field, so the last instance's
                // ProcessorID is kept.
                foreach (ManagementObject mo in PIDList)
                {
                    ProcessorID = mo["ProcessorID"].ToString();
                }
            }
            catch
            {
                // Any failure, including a missing property whose null value throws on ToString,
                // records ERROR.
                ProcessorID = ERROR;
            }

        }

        /// <summary>
        /// Instantiate the MB object used in codeword generation
        /// </summary>
        private void GetMotherboardId()
        {
            try
            {
                ManagementObjectSearcher mbs = new ManagementObjectSearcher("Select * From Win32_BaseBoard");

                MBList = mbs.Get();

                // With several baseboard instances the last serial number wins. A null
                // SerialNumber throws on ToString and records ERROR.
                foreach (ManagementObject mo in MBList)
                {
                    MotherboardID = mo["SerialNumber"].ToString();
                }
            }
            catch
            {
                MotherboardID = ERROR;
            }

        }

        /// <summary>
        /// Gets the hard drive serial number.
        ///   /// </summary>
        private void GetHardDriveID()
        {
            //There are two methods used in this function that return the Physical and the 
            //OS HD serial number. There have been cases of the OS method returning an
            //empty string - and this is why i gave precedence to the Physical method.
            try
            {
                HDs = new ManagementObjectSearcher("SELECT * FROM Win32_DiskDrive");

                // Both disk fields are reset first, so if no disks are found they stay null rather
                // than keeping an earlier value.
                string x = null;
                OSHDID = null;
                PhysicalHDID = x;
                foreach (ManagementObject mo in HDs.Get())
                {
                    try
                    {
                        // Once ToString returns, x is non-null, so the first disk whose
                        // SerialNumber reads without throwing ends the loop. A disk with a null
                        // SerialNumber throws, records ERROR, and lets the loop try the next disk.
                        OSHDID = x = mo["SerialNumber"].ToString();
                        if (x != null) break;
                    }
                    catch
                    {
                        OSHDID = ERROR;
                    }
                }

                //Searching for the Physical HD
                HDs = new ManagementObjectSearcher("SELECT * FROM Win32_PhysicalMedia");
                foreach (ManagementObject mo in HDs.Get())
                {
                    try
                    {
                        // Win32_PhysicalMedia follows the same first-readable-serial rule and
                        // fills PhysicalHDID. GenerateString prefers that value over the processor
                        // ID.
                        PhysicalHDID = x = mo["SerialNumber"].ToString();
                        if (x != null) break;
                    }
                    catch
                    {
                        PhysicalHDID = ERROR;
                    }
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Gets the Mac Adress
        /// </summary>
        private void GetMacAddress()
        {
            try
            {
                ManagementClass mcMAC = new ManagementClass("Win32_NetworkAdapterConfiguration");
                ManagementObjectCollection mocMAC = mcMAC.GetInstances();
                string MacAddress = String.Empty;
                foreach (ManagementObject mo in mocMAC)
                {
                    // Only the first adapter with IPEnabled true supplies the address. Later
                    // adapters are still visited so that each one is disposed.
                    if (MacAddress == String.Empty)
                    {
                        if ((bool)mo["IPEnabled"] == true) MacAddress = mo["MacAddress"].ToString();
                    }
                    mo.Dispose();
                }
                // Colons are removed, so 00:1A:2B:3C:4D:5E becomes 001A2B3C4D5E. With no
                // IP-enabled adapter, MAC is the empty string, not null.
                MAC = MacAddress.Replace(":", "");
            }
            catch
            {
                // A null IPEnabled value fails the unboxing cast to bool and records ERROR.
                MAC = ERROR;
            }
        }

        /// <summary>
        /// Generic get for fields that return the status of this information
        /// </summary>
        /// <param name="id">Target field for inquiry</param>
        /// <returns>X if that is missing, ERROR if we could not obtain the info, V if the info is valid</returns>
        private string GetStatus(string id)
        {
            // Null maps to X, the ERROR marker maps to ERROR, and anything else, including an
            // empty string, maps to V.
            if (id == null)
                return "X";
            if (id == ERROR)
                return ERROR;
            return "V";
        }
        /// <summary>
        /// Member function that checks the minimum number of identifiers that can't be null in the structure at any given time
        /// </summary>
        /// <param name="Min">Minimum number of informations to be validated</param>
        /// <returns>true if there are passing the validation, false otherwise</returns>
        private bool CheckMinimumNotNull(int Min)
        {
            int counter = 0;
            
            // Only null counts as missing. ERROR markers and an empty MAC each add one, so the
            // constructor's threshold of two can be met by fields whose queries failed.
            if (this.ProcessorID != null) counter++;
            if (this.MotherboardID != null) counter++;
            if (this.PhysicalHDID != null) counter++;
            if (this.OSHDID != null) counter++;
            if (this.MAC != null) counter++;
            return (counter >= Min);            
        }

        /// <summary>
        /// Calculates the codeword, our main key
        /// </summary>
        /// <returns>Codeword, i.e. main key</returns>
        /// <exception cref="Exception"></exception>
        private string GenerateString(string ModuleName)
        {
            ValidataClass.WriteToLog("Generate 0");
            ValidataClass.WriteToLog("M: " + this.MotherboardID + " PH: " + this.PhysicalHDID + " PID: " + this.ProcessorID);
            // The module name always starts the string.
            string ret = ModuleName;
            // An identifier is used only if it is non-null, at least eight characters long, and
            // free of "error" in any letter case. The checks run motherboard, then physical disk,
            // then processor, and only the first to pass is appended. Example: module "M" with
            // motherboard serial "ABCDEFGH" gives "M<MB>ABCDEFGH;", which is 14 characters.
            if (this.MotherboardID != null && this.MotherboardID.Length >= 8  && !this.MotherboardID.ToLower().Contains("error"))
            {
                ValidataClass.WriteToLog("Generate M");
                ret += this.IDs[(int)Identifiers.ID.Motherboard] + this.MotherboardID + ";";
            }
            else if (this.PhysicalHDID != null && this.PhysicalHDID.Length >= 8 && !this.PhysicalHDID.ToLower().Contains("error"))
            {
                ValidataClass.WriteToLog("Generate H");
                ret += this.IDs[(int)Identifiers.ID.PhysicalHD] + this.PhysicalHDID + ";";
            }
            else if (this.ProcessorID != null  && this.ProcessorID.Length >= 8 && !this.ProcessorID.ToLower().Contains("error"))
            {
                ValidataClass.WriteToLog("Generate P");
                ret += this.IDs[(int)Identifiers.ID.Processor] + this.ProcessorID + ";";
            }
            // When no identifier passes, only the module name is jumbled and encrypted, so the key
            // does not depend on the machine.
            ValidataClass.WriteToLog("Jumble");
            return Jumble8(ret);
        }
        /// <summary>
        /// Calculates the codeword, our main key (old algorithm)
        /// </summary>
        /// <returns>Codeword, i.e. main key</returns>
        /// <exception cref="Exception"></exception>
        private string GenerateOldString(string ModuleName)
        {
            // Unlike GenerateString, this accepts any non-null identifier, ERROR included, and
            // returns the string without shortening it.
            string ret = ModuleName;
            if (this.MotherboardID != null)
            {
                ret += this.IDs[(int)Identifiers.ID.Motherboard] + this.MotherboardID + ";";
            }
            else if (this.PhysicalHDID != null)
            {
                ret += this.IDs[(int)Identifiers.ID.PhysicalHD] + this.PhysicalHDID + ";";
            }
            else if (this.ProcessorID != null )
            {
                ret += this.IDs[(int)Identifiers.ID.Processor] + this.ProcessorID + ";";
            }
           
            return ret;
        }

        /// <summary>
        ///     Cutted and removes if the key is too long.
        /// </summary>
        /// <param name="ret">Codeword, i.e. the long string before Jumble8</param>
        /// <returns>Codeword, after Jumble8 has been applied</returns>
        private string Jumble8(string ret)
        {
            ValidataClass.WriteToLog("Jumble   " + ret + " L:"+ ret.Length.ToString());
            #region Reize the string here
            System.Char[] temp;
            temp = ret.ToCharArray();
            // The string is reversed before sampling, so sampling starts from the end of the
            // original.
            System.Array.Reverse(temp);
            ret = new string(temp);

            String tempStr5 = String.Empty;
            // The step is the length divided by eight in whole numbers, at least one, and sampling
            // starts at index 0. Example: 14 characters gives step 1 and keeps all 14 reversed
            // characters, while 20 characters gives step 2 and keeps indices 0, 2, ..., 18, which
            // is ten characters. Input of eight or more characters therefore yields 8 to 15
            // characters, and shorter input comes back whole, only reversed.
            int total = ret.Length / 8;
            if (total < 1)
                total = 1;
            ValidataClass.WriteToLog("Jumble loop " + total.ToString());
            for (int k = 0; k < ret.Length; k += total)
            {

                tempStr5 += ret[k];

            }
            ValidataClass.WriteToLog("Jumble loop end");
            return tempStr5;
            #endregion
        }

        #region Members 2
        //Getters - setters
        /// <summary>
        /// MotherboardID determines the nature of the process, making the licence file time-based or attached to a particular machine
        /// This means that if also the codeword will depend on the MB.
        /// </summary>
        internal string MotherboardID { get { return this._MotherboardID; } set { this._MotherboardID = value; } }
        internal string ProcessorID { get { return this._ProcessorID; } set { this._ProcessorID = value; } }
        internal string PhysicalHDID { get { return this._PhysicalHDID; } set { this._PhysicalHDID = value; } }
        internal string OSHDID { get { return this._OSHDID; } set { this._OSHDID = value; } }
        internal string MAC { get { return this._MAC; } set { this._MAC = value; } }
        /// <summary>
        /// Set only by the constructor. Callers read it to decide whether the machine has enough
        /// identifiers.
        /// </summary>
        internal bool Valid { get { return this._Valid; } }     
        /// <summary>
        /// Builds one status per identifier from GetStatus, with a leading space, for example "
        /// &lt;P: V&gt; &lt;M: ERROR&gt; &lt;Ph: X&gt; &lt;OSHD: V&gt; &lt;MAC: V&gt;". The client
        /// constructor puts this text into the exception it throws.
        /// </summary>
        internal string InvalidErrorMsg
        {
            get
            {

                try
                {
                    return
                            "" + " " + "<P: " + GetStatus(this.ProcessorID) + ">" +
                            " " + "<M: " + GetStatus(this.MotherboardID) + ">" +
                            " " + "<Ph: " + GetStatus(this.PhysicalHDID) + ">" +
                            " " + "<OSHD: " + this.GetStatus(this.OSHDID) + ">" +
                            " " + "<MAC: " + this.GetStatus(this.MAC) + ">";
                }
                catch (System.Exception e)
                {
                    return "ERR: " + e.Message;
                }
            }
        }
        #endregion
    }
}
