using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace SoftwareSpace
{
    /// <summary>
    /// Names and code of an OEM, a product or a module. DisplayName falls back to CustomName, then FullName.
    /// </summary>
    public class ItemDescription
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string FullName { get; set; }
        public string CustomName { get; set; }

        string _DisplayName = null;
        public string DisplayName { get { return _DisplayName ?? CustomName ?? FullName; } set { _DisplayName = value; } }

        public ItemDescription() { }

        public ItemDescription(string Code, string Name, string FullName)
        {
            this.Code = Code;
            this.Name = Name;
            this.FullName = FullName;
        }
    }

    /// <summary>
    /// Which OEM, product and module an edition is.
    /// </summary>
    public class SoftwareDescription
    {
        public ItemDescription OEM { get; set; }
        public ItemDescription Product { get; set; }
        public ItemDescription Module { get; set; }

        public SoftwareDescription()
        {
            Module = new ItemDescription();
        }
    }

    /// <summary>
    /// Help file per culture. DefaultHelpFileRelativePath is the file of the current UI culture (then its parents,
    /// then English, then the first one), with a leading separator to append to the program's folder.
    /// </summary>
    public class HelpFile
    {
        readonly Dictionary<CultureInfo, string> Files;

        public HelpFile(Dictionary<CultureInfo, string> Files)
        {
            this.Files = Files;
        }

        public string DefaultHelpFileRelativePath
        {
            get
            {
                string file;
                for (CultureInfo c = Thread.CurrentThread.CurrentUICulture; c.Name != string.Empty; c = c.Parent)
                    if (Files.TryGetValue(c, out file)) return @"\" + file;
                if (Files.TryGetValue(new CultureInfo("en-US"), out file)) return @"\" + file;
                foreach (string first in Files.Values) return @"\" + first;
                return null;
            }
        }
    }

    /// <summary>
    /// The FTP account that firmware and updates are fetched from.
    /// </summary>
    public class FTPAccount
    {
        public string Server { get; set; }
        public string Username { get; set; }
        public string Password { get; set; }
    }
}
