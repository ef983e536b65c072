/*
 * Wraps one cipher process, chosen once at construction, and forwards text requests to it. The
 * file overloads read a file as a bit string, run the same text path with the binary flag set, and
 * write the result to a second file.
 */
using System;
using ValidataSpace.DES;
using System.Security.Cryptography;
using ValidataSpace.AES;
namespace ValidataSpace
{
    class Cryptographer
    {
        private CommonProcess cProcess;

        /// <summary>
        /// Initialize the cryptographer object to either use DES or AES 
        /// </summary>
        internal Cryptographer(Algorithms.Algorithm Algorithm)
        {
			// Any value other than DES selects the AES process.
			if(Algorithm==Algorithms.Algorithm.DES)
			cProcess = new DES.ProcessDES();
			else
			cProcess= new AES.ProcessAES(); 
        }
        #region FileProcessing
        /// <summary>
        /// The source file is only read; the output goes to EncryptedFilename.
        /// </summary>
        internal void EncryptionStart(string filename, string EncryptedFilename, string key)
        {
            string Buffer;

            Buffer = AES.FileIO.FileReadToBinary(filename);
            Buffer = EncryptionStart(Buffer,key, true);
            AES.FileIO.WriteBinaryToFile(EncryptedFilename, Buffer);
        }
        #endregion
        #region TextProcessing
        internal string EncryptionStart(string text, string key, bool IsBinary)
        {
            return cProcess.EncryptionStart(text, key, IsBinary);
        }

        internal void DecryptionStart(string filename, string DecryptedFilename, string key)
        {
            string Buffer;
            Buffer = AES.FileIO.FileReadToBinary(filename);
            Buffer = DecryptionStart(Buffer, key, true);
            AES.FileIO.WriteBinaryToFile(DecryptedFilename, Buffer);
        }

        internal string DecryptionStart(string text, string key, bool IsBinary)
        {
            return cProcess.DecryptionStart(text, key, IsBinary);
        }
        #endregion            
    }
}
