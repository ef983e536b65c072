/*
 * Converts bytes to and from text of 8 characters "0" or "1" per byte. It runs a symmetric cipher
 * over such text. Run builds the key from the password, sets ECB with zero padding, turns the
 * input into bytes, then returns the result as bit text. ProcessAES and ProcessDES pick AES or DES
 * for Run. FileIO reads and writes files as the same bit text.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace ValidataSpace
{
    /// <summary>
    /// The "0"/"1" text that the engines take and give (8 bits a byte, most significant first), and the block
    /// cipher run over it: keyed by the password's bytes, ECB, zero padding (Crypt strips the zeros).
    /// </summary>
    static class BitString
    {
        internal static string FromBytes(byte[] data)
        {
            StringBuilder bits = new StringBuilder(data.Length * 8);
            // Each byte becomes exactly 8 characters, so 5 becomes "00000101".
            foreach (byte b in data) bits.Append(Convert.ToString(b, 2).PadLeft(8, '0'));
            return bits.ToString();
        }

        internal static byte[] ToBytes(string bits)
        {
            // Integer division drops any trailing bits beyond a multiple of 8, so a 20-character
            // string gives 2 bytes.
            byte[] data = new byte[bits.Length / 8];
            for (int i = 0; i < data.Length; i++) data[i] = Convert.ToByte(bits.Substring(i * 8, 8), 2);
            return data;
        }

        internal static string Run(SymmetricAlgorithm cipher, string text, string password, bool IsTextBinary, bool encrypt)
        {
            // The cipher passed in is disposed here, so each caller hands over a new instance.
            using (cipher)
            {
                byte[] key = new byte[cipher.Key.Length];
                byte[] pw = Encoding.UTF8.GetBytes(password);
                // The password's UTF-8 bytes fill the key from the start; extra bytes are cut off
                // and a short password leaves the remaining key bytes zero.
                Array.Copy(pw, key, Math.Min(pw.Length, key.Length));
                cipher.Key = key;
                cipher.Mode = CipherMode.ECB;
                cipher.Padding = PaddingMode.Zeros;
                // Plain text is taken one byte per character, keeping only the low 8 bits of each
                // char.
                byte[] input = IsTextBinary ? ToBytes(text) : Array.ConvertAll(text.ToCharArray(), c => (byte)c);
                ICryptoTransform transform = encrypt ? cipher.CreateEncryptor() : cipher.CreateDecryptor();
                // With zero padding, encryption fills the input up to a whole block, so the result
                // is always a multiple of the block size in bits.
                return FromBytes(transform.TransformFinalBlock(input, 0, input.Length));
            }
        }
    }
}

namespace ValidataSpace.AES
{
    class ProcessAES : CommonProcess
    {
        /// <summary>
        /// A new Aes instance per call, since Run disposes it.
        /// </summary>
        internal override string EncryptionStart(string text, string key, bool IsTextBinary) { return BitString.Run(Aes.Create(), text, key, IsTextBinary, true); }
        internal override string DecryptionStart(string text, string key, bool IsTextBinary) { return BitString.Run(Aes.Create(), text, key, IsTextBinary, false); }
    }

    static class FileIO
    {
        /// <summary>
        /// The whole file is read at once and returned as 8 bit characters per byte.
        /// </summary>
        internal static string FileReadToBinary(string filename) { return BitString.FromBytes(File.ReadAllBytes(filename)); }
        internal static void WriteBinaryToFile(string filename, string binary) { File.WriteAllBytes(filename, BitString.ToBytes(binary)); }
    }
}

namespace ValidataSpace.DES
{
    class ProcessDES : CommonProcess
    {
        internal override string EncryptionStart(string text, string key, bool IsTextBinary) { return BitString.Run(System.Security.Cryptography.DES.Create(), text, key, IsTextBinary, true); }
        internal override string DecryptionStart(string text, string key, bool IsTextBinary) { return BitString.Run(System.Security.Cryptography.DES.Create(), text, key, IsTextBinary, false); }
    }
}
