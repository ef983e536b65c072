/*
 * Defines the text encryption and decryption contract that each cipher process implements for
 * Cryptographer.
 */
namespace ValidataSpace
{
    abstract class CommonProcess
    {
        internal abstract string EncryptionStart(string text, string key, bool IsTextBinary);
        internal abstract string DecryptionStart(string text, string key, bool IsTextBinary);
    }
}
