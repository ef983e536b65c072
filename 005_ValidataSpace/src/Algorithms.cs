/*
 * Lists the two cipher choices a Cryptographer can be built with: DES or AES.
 */
namespace ValidataSpace
{
    /// <summary>
    /// Class used to express the algorithms in the recursive call to Decipher and Encipher
    /// </summary>
    class Algorithms
    {
        internal enum Algorithm
        {
            DES,
            AES
        }
    };
}
