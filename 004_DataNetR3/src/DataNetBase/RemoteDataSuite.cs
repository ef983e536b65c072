using System;
using System.Runtime.Serialization;

using Isopoh.Cryptography.Argon2;
using Isopoh.Cryptography.SecureArray;

namespace DataNetBase
{
    /// <summary>
    /// Holds no state or members.
    /// </summary>
    public class RemoteDataSuite
    {
        public RemoteDataSuite()
        {
        }
    }

    /// <summary>
    /// Encapsulates basic user credentials (username, password, and email) required for verifying authorization to use services on a hosted DataSuite server
    /// </summary>
    [Serializable]
    public class RemoteDataSuiteUser : ISerializable
    {
        /// <summary>
        /// Name of the user
        /// </summary>
        public string UserName;
        /// <summary>
        /// Password of the user (not serialized; only its hash is written)
        /// </summary>
        public string UserPassword;
        /// <summary>
        /// Email address of the user
        /// </summary>
        public string UserEmail;
        /// <summary>
        /// Hashed version of the user's password, used for authentication
        /// </summary>
        public string HashedPassword;

        /// <summary>
        /// Default constructor
        /// </summary>
        public RemoteDataSuiteUser()
        {
        }

        /// <summary>
        /// Constructor required by ISerializable implementation
        /// </summary>
        /// <param name="info">SerializationInfo object that contains information about the object being serialized or deserialized</param>
        /// <param name="ctxt">StreamingContext object that contains the source and destination of the serialized stream associated with the object</param>
        public RemoteDataSuiteUser(SerializationInfo info, StreamingContext ctxt)
        {
            // Any missing or mistyped entry is swallowed, leaving that field and all later ones
            // null.
            try {
                UserName = (string)info.GetValue("UserName", typeof(string));
                UserEmail = (string)info.GetValue("UserEmail", typeof(string));
                // UserPassword is not in the stream, so after loading, only VerifyPassword can
                // check a password; saving again keeps the loaded HashedPassword.
                HashedPassword = (string)info.GetValue("HashedPassword", typeof(string));
            }
            catch (Exception) {
            }
        }

        /// <summary>
        /// Callback invoked after the object has been deserialized
        /// </summary>
        /// <param name="ctxt">StreamingContext object that contains the source and destination of the serialized stream associated with the object</param>
        [OnDeserialized]
        public void OnDeserialization(System.Runtime.Serialization.StreamingContext ctxt)
        {
        }

        /// <summary>
        /// Implementation of the requirement of the ISerializable interface
        /// </summary>
        /// <param name="info">SerializationInfo object that contains information about the object being serialized or deserialized</param>
        /// <param name="ctxt">StreamingContext object that contains the source and destination of the serialized stream associated with the object</param>
        public virtual void GetObjectData(SerializationInfo info, StreamingContext ctxt)
        {
            // A failure here is passed on to the caller.
            try {
                info.AddValue("UserName", UserName, typeof(string));
                info.AddValue("UserEmail", UserEmail, typeof(string));
                // The plain password is never written; when it is set, a fresh hash is made on save, with a
                // new random salt, so the stored string differs each time for the same password.
                info.AddValue("HashedPassword", UserPassword != null ? HashPassword(UserPassword) : HashedPassword, typeof(string));
            }
            catch (Exception) {
                throw;
            }
        }

        /// <summary>
        /// Method that creates an Argon2 hash of the user's password
        /// </summary>
        /// <param name="password">String containing the user's password</param>
        /// <returns>Hashed version of the password string</returns>
        public string HashPassword(string password)
        {
            // Argon2id with 3 passes, 65536 KiB (64 MiB) of memory, 1 lane and a 32-byte tag; the
            // returned string carries these settings and the salt, so changing them here still
            // lets older hashes verify.
            return Argon2.Hash(password, 3, 65536, 1, Argon2Type.HybridAddressing, 32, (SecureArrayCall)null);
        }

        /// <summary>
        /// Method that will determine if a supplied password matches the hash stored in the user's object
        /// </summary>
        /// <param name="password">Password string to test</param>
        /// <returns>True if the password matches the stored hash, false otherwise</returns>
        public bool VerifyPassword(string password)
        {
            // The salt and cost settings are read back from HashedPassword itself, so only the
            // typed password is needed here.
            return Argon2.Verify(HashedPassword, password, (SecureArrayCall)null);
        }
    }
}
