using System;

namespace ValidataSpace
{
    /// <summary>
    /// The user's details sent with a registration, and the licence state of the module whose record this is.
    /// </summary>
    [Serializable()]
    public class UserInformation
    {
        public string Company, Name, Email, Phone, Country, State, City, Zip, Street, Industry, Tag;
        public bool Subscribe;

        internal string ReturnKey;      // activation key the manufacturer gave for this machine
        internal string TrialAnchor;    // start of the trial, encrypted with Crypt.Password.TrialPeriod
        internal bool Confirmed;        // the server was told the registration is in use

        /// <summary>A copy of the details alone, without licence state.</summary>
        internal UserInformation Details()
        {
            UserInformation details = (UserInformation)MemberwiseClone();
            details.ReturnKey = details.TrialAnchor = null;
            details.Confirmed = false;
            return details;
        }
    }
}
