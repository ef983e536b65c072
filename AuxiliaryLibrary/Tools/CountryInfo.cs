/*
 * Keeps the table of countries and dialing codes, parsed once from a packed string when the class
 * loads, and uses it to split phone numbers. RemoveDialingCode scans every profile for the longest
 * code that prefixes the number and returns that country along with the rest of the number.
 */
using System;
using System.Collections.Generic;

namespace AuxiliaryLibrary.Tools
{
    /// <summary>A country and its international dialing code, for phone numbers written "+code number".</summary>
    public partial class CountryInfo
    {
        public string Country { get; private set; }
        /// <summary>
        /// Stored with its leading "+", or empty, so it can be matched against the number as
        /// written.
        /// </summary>
        public string DialingCode { get; private set; }

        /// <summary>Every country (ITU-T E.164 codes), after an entry with no code for numbers without one.</summary>
        public static readonly List<CountryInfo> Profiles = Load(
            "-|;Afghanistan|93;Albania|355;Algeria|213;Andorra|376;Angola|244;Argentina|54;Armenia|374;Australia|61;" +
            "Austria|43;Azerbaijan|994;Bahrain|973;Bangladesh|880;Belarus|375;Belgium|32;Belize|501;Benin|229;Bhutan|975;" +
            "Bolivia|591;Bosnia and Herzegovina|387;Botswana|267;Brazil|55;Brunei|673;Bulgaria|359;Burkina Faso|226;" +
            "Burundi|257;Cambodia|855;Cameroon|237;Canada|1;Cape Verde|238;Central African Republic|236;Chad|235;Chile|56;" +
            "China|86;Colombia|57;Comoros|269;Congo|242;Congo (DR)|243;Costa Rica|506;Cote d'Ivoire|225;Croatia|385;" +
            "Cuba|53;Cyprus|357;Czech Republic|420;Denmark|45;Djibouti|253;Ecuador|593;Egypt|20;El Salvador|503;" +
            "Equatorial Guinea|240;Eritrea|291;Estonia|372;Eswatini|268;Ethiopia|251;Fiji|679;Finland|358;France|33;" +
            "Gabon|241;Gambia|220;Georgia|995;Germany|49;Ghana|233;Greece|30;Guatemala|502;Guinea|224;Guinea-Bissau|245;" +
            "Guyana|592;Haiti|509;Honduras|504;Hong Kong|852;Hungary|36;Iceland|354;India|91;Indonesia|62;Iran|98;Iraq|964;" +
            "Ireland|353;Israel|972;Italy|39;Japan|81;Jordan|962;Kazakhstan|7;Kenya|254;Korea (South)|82;Kuwait|965;" +
            "Kyrgyzstan|996;Laos|856;Latvia|371;Lebanon|961;Lesotho|266;Liberia|231;Libya|218;Liechtenstein|423;" +
            "Lithuania|370;Luxembourg|352;Macau|853;Madagascar|261;Malawi|265;Malaysia|60;Maldives|960;Mali|223;Malta|356;" +
            "Mauritania|222;Mauritius|230;Mexico|52;Moldova|373;Monaco|377;Mongolia|976;Montenegro|382;Morocco|212;" +
            "Mozambique|258;Myanmar|95;Namibia|264;Nepal|977;Netherlands|31;New Zealand|64;Nicaragua|505;Niger|227;" +
            "Nigeria|234;North Macedonia|389;Norway|47;Oman|968;Pakistan|92;Panama|507;Papua New Guinea|675;Paraguay|595;" +
            "Peru|51;Philippines|63;Poland|48;Portugal|351;Qatar|974;Romania|40;Russia|7;Rwanda|250;San Marino|378;" +
            "Saudi Arabia|966;Senegal|221;Serbia|381;Seychelles|248;Sierra Leone|232;Singapore|65;Slovakia|421;" +
            "Slovenia|386;Somalia|252;South Africa|27;South Sudan|211;Spain|34;Sri Lanka|94;Sudan|249;Suriname|597;" +
            "Sweden|46;Switzerland|41;Syria|963;Taiwan|886;Tajikistan|992;Tanzania|255;Thailand|66;Togo|228;Tunisia|216;" +
            "Turkey|90;Turkmenistan|993;Uganda|256;Ukraine|380;United Arab Emirates|971;United Kingdom|44;" +
            "United States|1;Uruguay|598;Uzbekistan|998;Venezuela|58;Vietnam|84;Yemen|967;Zambia|260;Zimbabwe|263");

        /// <summary>
        /// Entries are split on ';' and each entry on '|'; an entry without '|' throws
        /// IndexOutOfRangeException.
        /// </summary>
        static List<CountryInfo> Load(string Table)
        {
            List<CountryInfo> List = new List<CountryInfo>();
            foreach (string Entry in Table.Split(';'))
            {
                string[] Parts = Entry.Split('|');
                // "Albania|355" becomes Albania with "+355"; "-|" becomes "-" with an empty code.
                List.Add(new CountryInfo { Country = Parts[0], DialingCode = Parts[1] == "" ? "" : "+" + Parts[1] });
            }
            return List;
        }

        /// <summary>
        /// The country whose dialing code starts PhoneNumber: the longest code that matches, the last
        /// listed among equal codes (United States for +1), the entry with no code when none matches.
        /// Rest receives the number without that code.
        /// </summary>
        public static CountryInfo RemoveDialingCode(string PhoneNumber, ref string Rest)
        {
            // Null counts as empty; only outer spaces are trimmed, so "+ 44 20" matches no code.
            string Number = (PhoneNumber ?? "").Trim();
            // The no-code entry starts as the match because every string starts with an empty
            // string, so a number without "+" returns it.
            CountryInfo Found = Profiles[0];
            foreach (CountryInfo Profile in Profiles)
                if (Profile.DialingCode.Length >= Found.DialingCode.Length && Number.StartsWith(Profile.DialingCode, StringComparison.Ordinal))
                    Found = Profile;
            // Text after the code is kept as it is: "+44 20" leaves Rest as " 20", with its space.
            Rest = Number.Substring(Found.DialingCode.Length);
            return Found;
        }
    }
}
