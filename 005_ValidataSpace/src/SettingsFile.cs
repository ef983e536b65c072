/*
 * Exposes the process-wide license store, loaded once by a static constructor, together with a
 * helper that fetches localized strings. The first access to any member of this class triggers the
 * load.
 */
using System;
using System.IO;
using System.Text;
using ValidataSpace;
using LocalizationLibrary;
using AuxiliaryLibrary;
using System.Windows.Forms;

namespace ValidataSpace
{
    /// <summary>
    /// This class represents the overall generic settings of the application 
    /// - Not user dependent. Thus, it stores the License File information - user independent, which represents the overall number of user licenses 
    /// making a total for each several software components by which use the overall validata library.
    /// </summary>
    public class SettingsFile
    {
        #region Members        
        /// <summary>
        /// Filled by the static constructor. After a successful load it is never null, because
        /// LoadLicenseFile always assigns an object.
        /// </summary>
        static public LicenseFile LicenseFileInfo = null;
        #endregion
        #region Main
        static SettingsFile()
        {
            try
            {
                // An exception here shows a message box and is rethrown. A static constructor that
                // throws leaves the type unusable, and later accesses raise
                // TypeInitializationException.
                LicenseFile.LoadLicenseFile(ref LicenseFileInfo);
            }
            catch (Exception ex)
            {
                MessageBox.Show("Error loading license " + ex.Message);
                throw ex;
                
            }

         }
        #endregion
        #region LocalizeToFile-Bacth
        /// <summary>
        /// Function able to load a string from a resource file (.Resources.Resx) that has the culture info specified in its name 
        /// (i.e. Words.Resources.Resx means the culture in english).  
        /// </summary>
        /// <param name="str">String that represents the index string that is being scanned to be returned</param>
        /// <returns>The string contained in LocalizationStrings.</returns>
        public static string GetString(string str)
        {
            try
            {
                // A missing resource or any lookup failure yields null, never an exception.
                string tmpStr = LocalizationStrings.GetString(str);
                if (tmpStr == null)
                {
                    return null;
                }
                
                // Resource text stores line breaks as the two-character sequences backslash-n and
                // backslash-r. These become real newline and carriage-return characters.
                tmpStr = tmpStr.Replace(@"\n", "\n");
                tmpStr = tmpStr.Replace(@"\r", "\r");

                return tmpStr;
            }
            catch (Exception)
            {
                return null;
            }
        }
        #endregion
    }
}
