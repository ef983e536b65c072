/*
 * Sets up the client side of license registration: an XML-RPC proxy for the licensing server and
 * the machine's hardware identifiers. The interface declares the three remote calls, and Response
 * mirrors the struct that the registration call returns. The constructor creates the proxy,
 * applies the timeout and any URL override, then gathers the identifiers and throws if too few are
 * present.
 */
using System;
using CookComputing.XmlRpc;
using System.Windows.Forms;
using System.Threading;

namespace ValidataSpace
{
    /// <summary>
    /// Represents the Instance of the Validata Client
    /// </summary>
    public class ValidataCommunication
    {
        /// <summary>
        /// XmlRpc Server implementation of the corresponding XMLProcessInfo Interface on the client side
        /// </summary>
        [XmlRpcUrl("https://licensing.example/validata/process_user_data.php")]
        public interface IProcessInfo : IXmlRpcProxy
        {
            /// <summary>
            /// Registers a user by sending the serial number, the key, the contact details and
            /// Subscribe as an int. It returns a Response holding either the new key or an error.
            /// </summary>
            [XmlRpcMethod("ProcessUserInfo")]
            Response ProcessUserInfo(
                string SN,
                string Key,
                string Company,
                string Name,
                string Email,
                string Phone,
                string Country,
                string State,
                string City,
                string Zip,
                string Street,
                string Version,
                string Industry,
                int Subscribe,
                string Tag
            );

            /// <summary>
            /// Sends the serial number and key to the server and expects no return value.
            /// </summary>
            [XmlRpcMethod("UserRegistrationConfirmed")]
            void UserRegistrationConfirmed(
                string SN,
                string Key
            );
          
            /// <summary>
            /// Queries the server with a serial number and returns its integer answer.
            /// </summary>
            [XmlRpcMethod("SnIsActive")]
            int SNIsActive(
                string SN
            );
        }

        /// <summary>
        /// Represents the response of a query at the remote server 
        /// </summary>
        public struct Response
        {
            /// <summary>
            /// The license key returned by the server for the registered user. 
            /// </summary>
            public string newKey;
            /// <summary>
            /// Eventual error that has occurred during the server is processing time - e.g. "Connection Error", "Key already exists" etc.
            /// </summary>
            public string errorMsg;
            /// <summary>
            /// Error Code. If errorCode = 0 there has been no error and processing of the data was successful 
            /// </summary>
            public int errorCode;
        }

        #region Members
        /// <summary>
        /// Created in the constructor. Its Url differs from the attribute's when the environment
        /// override is set.
        /// </summary>
        public IProcessInfo Proxy;
        internal Identifiers IDInfo = null;

        /// <summary>
        /// A public slot for a Response; the constructor does not fill it.
        /// </summary>
        public Response Result;
        #endregion

        /// <summary>
        /// Constructor for the client object. 
        /// </summary>
        /// <exception cref="Exception">Exceptions is IDInfo is not valid, or MessageBox in case the initialization failed</exception>
        public ValidataCommunication()
        {
            ValidataClass.InitLog();
            ValidataClass.WriteToLog("Validation Started 4");
            try
            {
                //Create the actual copy of the server
                Proxy = XmlRpcProxyGen.Create<IProcessInfo>();
                // The proxy measures Timeout in milliseconds, so a call gives up after ten
                // seconds.
                Proxy.Timeout = 10000;
                // The setting VALIDATA_URL (environment) points the proxy at another licence server, e.g. the stand-in.
                if (!string.IsNullOrEmpty(Environment.GetEnvironmentVariable("VALIDATA_URL"))) Proxy.Url = Environment.GetEnvironmentVariable("VALIDATA_URL");
                //Initialize Identifiers
                IDInfo = new Identifiers();
                // Identifiers counts ERROR as present, so this check fails only when fewer than
                // two identifier fields are non-null.
                if (!IDInfo.Valid)
                {
                    throw new Exception("Invalid IDInfo: " + IDInfo.InvalidErrorMsg);
                }
            }
            catch (System.Exception ex)
            {
                // Every failure shows a message box and is then rethrown, so code that creates
                // this object must still catch the exception.
                MessageBox.Show("Error in ValidataCommunication " + ex.Message);
                throw ex;
            } 
        }
    }
}
