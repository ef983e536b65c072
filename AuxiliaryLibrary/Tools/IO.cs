/*
 * Saves one object graph to a file and loads it back. EncryptAndSerialize writes a fresh AES IV
 * and then the BinaryFormatter output through an encrypting CryptoStream; DecryptAndDeserialize
 * reads the IV back first and decrypts the rest. Both derive the same key from a fixed phrase and
 * salt, so any instance can read what any other wrote. Valid is set only in the constructor, and
 * the read and write methods do not consult it.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using System.Security.Cryptography;

namespace AuxiliaryLibrary.Tools
{
    /// <summary>
    /// Reads and writes one object graph to a file: BinaryFormatter, then AES (key derived from a fixed
    /// phrase, random IV written at the head of the file).
    /// </summary>
    public partial class IO : IDisposable
    {
        static readonly byte[] Salt = { 0x41, 0x75, 0x78, 0x4C, 0x69, 0x62, 0x49, 0x4F };
        /// <summary>
        /// Changing the phrase, the salt or the iteration count changes the key, and files already
        /// written can then no longer be read.
        /// </summary>
        const string Phrase = "AuxiliaryLibrary.Tools.IO";

        public string FileName { get; private set; }

        /// <summary>True when the folder of FileName exists (it is created first when CreateDirectory is set).</summary>
        public bool Valid { get; private set; }

        public IO(string FileName) : this(FileName, true) { }

        public IO(string FileName, bool CreateDirectory)
        {
            this.FileName = FileName;
            try
            {
                // A relative name is resolved against the current directory; a bad path throws and
                // is caught below, leaving Valid false.
                string Folder = Path.GetDirectoryName(Path.GetFullPath(FileName));
                if (CreateDirectory && !Directory.Exists(Folder))
                    Directory.CreateDirectory(Folder);
                Valid = Directory.Exists(Folder);
            }
            catch (Exception)
            {
                Valid = false;
            }
        }

        static Aes CreateCipher()
        {
            Aes Cipher = Aes.Create();
            using (Rfc2898DeriveBytes Key = new Rfc2898DeriveBytes(Phrase, Salt, 1000))
                Cipher.Key = Key.GetBytes(32);
            return Cipher;
        }

        public void EncryptAndSerialize<T>(T Obj)
        {
            using (Aes Cipher = CreateCipher())
            using (FileStream File = new FileStream(FileName, FileMode.Create, FileAccess.Write))
            {
                // The IV is written unencrypted ahead of the data because decryption needs it
                // first.
                File.Write(Cipher.IV, 0, Cipher.IV.Length);
                using (CryptoStream Crypto = new CryptoStream(File, Cipher.CreateEncryptor(), CryptoStreamMode.Write))
                    new BinaryFormatter().Serialize(Crypto, Obj);
            }
        }

        public T DecryptAndDeserialize<T>()
        {
            using (Aes Cipher = CreateCipher())
            using (FileStream File = new FileStream(FileName, FileMode.Open, FileAccess.Read))
            {
                // The AES block size is 128 bits, so this reads the 16 bytes written ahead of the
                // data.
                byte[] IV = new byte[Cipher.BlockSize / 8];
                if (File.Read(IV, 0, IV.Length) != IV.Length)
                    throw new IOException("File too short: " + FileName);
                Cipher.IV = IV;
                using (CryptoStream Crypto = new CryptoStream(File, Cipher.CreateDecryptor(), CryptoStreamMode.Read))
                    return (T)new BinaryFormatter().Deserialize(Crypto);
            }
        }

        /// <summary>
        /// There is nothing to release, since every stream is opened and closed within a single
        /// call.
        /// </summary>
        public void Dispose() { }
    }
}
