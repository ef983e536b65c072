/*
 * Declares delegate shapes, an event enum, an SMTP settings holder and SoftwareSuite, a list of
 * Software entries that share one OEM and one product. Entries enter only through the suite's own
 * Add, which quietly drops any entry whose OEM or product differs from the suite's or is null.
 * Lookups use List.Find with a predicate and return the first match in list order, or null.
 * Entries can be found by three codes, by a byte module code or by a version string.
 * RegisterForEvent passes a delegate on to the entries held when it is called.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Windows.Forms;

#endregion
namespace SoftwareSpace
{
    public delegate bool BoolMethodDelegate(Form parent);
    public delegate void OEMizeStringDelegate(ref string rawString);
    public delegate bool OpenRegistrationDialogDelegate(Software SoftwareInfo);


    public enum SoftwareEventEnum {
        TrialStarted,
        ModuleRegistered,
        /// <summary>
        /// This alias has the same underlying value as ModuleRegistered, so the two compare equal
        /// and can't be told apart at run time.
        /// </summary>
        ValidataModuleRegistered = ModuleRegistered
    }



    public class SMTPSettings {
        private string _Name = null;
        private string _Username = null;
        private string _Password = null;
        private string _Server = null;
        private string _From = null;
        private int _Port = 0;
        private int _TimeOut = 0;
        private bool _SSL = false;
        private bool _RequireAuthentication = false;

        /// <summary>
        /// Only the array references are readonly, so callers can still change their elements.
        /// </summary>
        public readonly string[] SubjectStrings;
        public readonly string[] BodyStrings;

        public string Name { get { return _Name; } set { _Name = value; } }
        public string Username { get { return _Username; } set { _Username = value; } }
        public string Password { get { return _Password; } set { _Password = value; } }
        public string Server { get { return _Server; } set { _Server = value; } }
        public string From { get { return _From; } set { _From = value; } }
        public int Port { get { return _Port; } set { _Port = value; } }
        public int TimeOut { get { return _TimeOut; } set { _TimeOut = value; } }
        public bool SSL { get { return _SSL; } set { _SSL = value; } }
        public bool RequireAuthentication { get { return _RequireAuthentication; } set { _RequireAuthentication = value; } }

        public SMTPSettings(string[] SubjectStrings, string[] BodyStrings) {
            this.SubjectStrings = SubjectStrings;
            this.BodyStrings = BodyStrings;
        }
    }


    public class SoftwareSuite: List<Software> {
        public string WebSite {
            get {
                // Uses the first entry's site, or an empty string when the suite is empty.
                if (Count > 0) return this[0].WebSite;
                else return string.Empty;
            }
        }

        public List<SoftwareDescription> Editions {
            get {
                // Builds a new list on each read, in suite order, so changing it doesn't change
                // the suite.
                List<SoftwareDescription> returnList = new List<SoftwareDescription>();

                foreach (Software element in this)
                    returnList.Add(element.Description);

                return returnList;
            }
        }

        ItemDescription _OEM = null;
        public ItemDescription OEM { get { return _OEM; } protected set { _OEM = value; } }

        ItemDescription _Product = null;
        public ItemDescription Product { get { return _Product; } protected set { _Product = value; } }

        public SoftwareSuite(ItemDescription OEM, ItemDescription Product) {
            this.OEM = OEM;
            this.Product = Product;
        }

        /// <summary>
        /// This hides List.Add rather than overriding it, so a call through a List&lt;Software&gt;
        /// reference skips these checks. The null checks throw and the catch swallows the
        /// exception, so a rejected entry just isn't added. The == comparisons test reference
        /// equality unless ItemDescription overloads the operator.
        /// </summary>
        new public void Add(Software SoftwareInfo) {
            try {
                if ((OEM == null) || (SoftwareInfo.Description.OEM == null)) throw new Exception("OEM cannot be null");
                if ((Product == null) || (SoftwareInfo.Description.Product == null)) throw new Exception("Product cannot be null");

                if ((SoftwareInfo.Description.OEM == OEM) && (SoftwareInfo.Description.Product == Product)) base.Add(SoftwareInfo);
            } catch (Exception) { }
        }

        public Software Find(string OEMCode, string ProductCode, string ModuleCode) {
            return Find((Suite) => { return ((Suite.Description.OEM.Code == OEMCode) && (Suite.Description.Product.Code == ProductCode) && (Suite.Description.Module.Code == ModuleCode)); });
        }


        public Software Get(byte moduleByteCode) {
            // Renders the byte as uppercase hex padded to two digits, e.g. 10 gives "0A" and 255
            // gives "FF".
            string moduleCode = moduleByteCode.ToString("X").PadLeft(2, '0');

            // An entry also matches when the hex code equals the suite's product code, whatever
            // its module code is.
            Software returnValue = Find((Suite) => { return ((Suite.Description.OEM == OEM) && (Suite.Description.Product == Product) && ((Suite.Description.Module.Code == moduleCode) || (moduleCode == Product.Code))); });

            return returnValue;
        }

        public Software Find(string VersionString) {
            // For "Tool (01.02.03)" this gives "(01.02.03)", then the next line drops the first
            // and last characters to get "01.02.03". With no '(' present, IndexOf returns -1 and
            // Substring throws.
            VersionString = VersionString.Substring(VersionString.IndexOf('('));
            VersionString = VersionString.Substring(1, VersionString.Length - 2);
            string[] codes = VersionString.Split('.');
            string oemCode = codes[0];
            string productCode = codes[1];
            string moduleCode = codes[2];

            Software returnValue = Find(oemCode, productCode, moduleCode);

            return returnValue;
        }

        public void RegisterForEvent(SoftwareEventEnum eventType, Delegate method) {
            // Entries added after this call don't receive the delegate.
            foreach (Software element in this)
                element.RegisterForEvent(eventType, method);
        }
    }
}
