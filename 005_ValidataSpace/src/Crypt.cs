/*
 * Turns license text into comma-separated base-36 key strings and back, using an AES Cryptographer
 * and one of three fixed passwords. Encrypt passes the text to the cipher, which returns a bit
 * string, and ConvertFromBinary then packs every 64 bits into one base-36 token. Decrypt runs the
 * same path in reverse: ConvertToBinary rebuilds the 64-bit blocks, the cipher decrypts them with
 * the matching password, and ConvertToASCII reads the result eight bits per character. CheckKey
 * works on its own and compares a short MD5 digest prefix instead of decrypting anything.
 */
using System;
using System.Text;
using System.Collections.Generic;
using ValidataSpace.DES;
using System.Security.Cryptography;
using ValidataSpace.AES;

namespace ValidataSpace
{
    /// <summary>
    /// A static helper whose entry points catch their own exceptions and report failure as null or
    /// false instead of throwing.
    /// </summary>
    static class Crypt
    {
        /// <summary>
        /// These are the 3 passwords that we have to pass to the cryptographer object.
        /// The first password is the KEY password (-> used to generate the keyso that the user does not have to insert the long key, he can just input the license number)
        /// The second is used to authenticate the newly generated key as a valid key
        /// The third and only use the trial period. This way we can reset the key and the trial period, or just one of them
        /// </summary>
        private readonly static string[] Passwords = new string[] { "KEY_PASSWORD_PLACEHOLDER", 
                                                                    "VALIDATION_PASSWORD_PLACEHOLDER",                                                           
                                                                    "TRIAL_PASSWORD_PLACEHOLDER" };
        /// <summary>
        /// The block width in bits. ConvertFromBinary cuts the cipher output into 64-character
        /// pieces so that each fits a UInt64, and ConvertToBinary pads every token back to exactly
        /// this width.
        /// </summary>
        private readonly static int BufferSize = 64;
        
        /// <summary>
        /// Procedure for formatting the original binary string to the various Key Schemas
        /// </summary>
        /// <param name="Source">String containing the Binary string</param>
        /// <returns>Key of lenght Key30 -> 30 characters | KeyFull -> various chars</returns>
        static private string ConvertToASCII(string Source)
        {
            ValidataClass.WriteToLog("In ConvASC");
            string returnVal = string.Empty;
            // Reads the bits eight at a time from the front and drops a tail shorter than eight
            // bits. Example: "0100000101000010" gives the codes 65 and 66, so the result is "AB".
            while (Source.Length > 7)
            {
                // Convert.ToInt16 with base 2 throws on any character other than 0 or 1. This
                // method does not catch the exception, so the callers' try blocks handle it.
                returnVal += Convert.ToChar(Convert.ToInt16(Source.Substring(0, 8), 2));
                Source = Source.Substring(8);
            }
            ValidataClass.WriteToLog("In ConvASC WE");

            //Strip out any null characters
            returnVal = returnVal.Replace("\0", "");
            ValidataClass.WriteToLog("In ConvASC ret");
            return returnVal;
        }

        /// <summary>
        ///     This is the exact inverse function of ConvertToBinary.
        ///     It is used to convert the decrypted KEY & Anchor/Trial period from
        ///     binary to decimal, which in our case means from string to string.
        /// </summary>
        /// <param name="BinaryForm">A string of key in binary form</param>
        /// <returns>A string of key in decimal form</returns>
        static private string ConvertFromBinary(string BinaryForm)
        {
            try
            {
                // Splitting is greedy and the remainder is always added. A 128-character input
                // gives two 64-character pieces, and a 130-character input gives two full pieces
                // plus a 2-character one.
                List<string> vectorCutted = new List<string>();

                string s = BinaryForm;
                while (s.Length > BufferSize)
                {
                    vectorCutted.Add(s.Substring(0, BufferSize));
                    s = s.Substring(BufferSize);
                }
                vectorCutted.Add(s);

                string returnString = "";
                foreach (string cCurrent in vectorCutted)
                {
                    UInt64 cInt;
                    // Each piece is read as an unsigned binary number. A character other than 0 or
                    // 1 throws, which lands in the catch and makes the whole result null.
                    cInt = Convert.ToUInt64(cCurrent, 2);
                    char[] cCharArray = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                    string cConvertedToDecimalString = "";
                    // Digits come out least significant first and are prepended, so the string
                    // reads most significant first. The do-while makes a zero block yield "0"
                    // rather than an empty token. Example: "100100" is 36, which gives 36 % 36 = 0
                    // and then 1 % 36 = 1, so the token is "10".
                    do
                    {
                        cConvertedToDecimalString = cCharArray[cInt % (UInt64)cCharArray.Length] + cConvertedToDecimalString;
                        // Divides by 36 to match the 36 symbols in the digit table.
                        cInt /= 36;

                    } while (cInt != 0);

                    returnString += cConvertedToDecimalString + ",";
                }
                // Drops the comma added after the last token, so three blocks become "A,B,C" and
                // not "A,B,C,".
                return returnString.Substring(0, (returnString.Length - 1));
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        ///     This is used to convert the text i want to encrypt in a binary string.
        ///     The final string will be a sequence of 64-bit binary blocks
        /// </summary>
        /// <param name="OtherForm">A string containing the text we want to encrypt</param>
        /// <param name="Format">Format that the caller specifies by using the enum Crypt.Formating</param>
        /// <returns>A string of key in binary form</returns>
        static private string ConvertToBinary(String OtherForm, Crypt.Formating Format)
        {
            string[] myStr;

            // The tokens are the comma-separated base-36 numbers that ConvertFromBinary produces.
            // An input without commas is treated as a single token.
            myStr = OtherForm.Split(new Char[] { ',' });
            string binaryString = "";
            string charValues = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            int countbinarystring = 0;
            ValidataClass.WriteToLog("In CONV2BIN");

            try
            {
                for (int c = 0; c < myStr.Length; c++)
                {

                    // Reversing puts the least significant digit at index 0, so position i is
                    // weighted by 36 to the power i.
                    char[] chars = myStr[c].ToCharArray();
                    Array.Reverse(chars);

                    UInt64 INTVal = 0;
                    for (int i = 0; i < chars.Length; i++)
                    {
                        // IndexOf is case-sensitive and returns -1 for anything outside 0-9 and
                        // A-Z, such as a lowercase letter. The negative product then makes
                        // Convert.ToUInt64 throw OverflowException, which is caught and makes the
                        // result null. Example: "10" reversed is "01", which gives 0 + 1*36 = 36.
                        int power = charValues.IndexOf(chars[i]);
                        INTVal = INTVal + (Convert.ToUInt64(power * Math.Pow(36, i)));
                    }

                    // A token whose value is zero adds no block to the output. This includes an
                    // empty token from a doubled or trailing comma.
                    if (INTVal != 0)
                    {
                        string INTStr = "";
                        // Collects the binary digits least significant first, so 36 becomes
                        // "001001".
                        while (INTVal != 0)
                        {
                            UInt64 rem = (INTVal % 2);
                            INTStr += Convert.ToString(rem);
                            INTVal /= 2;
                        }

                        //Add Padding... 
                        INTStr = INTStr.PadRight(BufferSize, '0');
                        //Reverse the string....
                        char[] temp;

                        // The digits are padded on the right and then reversed, which moves the
                        // zeros to the front. This gives a fixed 64-bit block with the most
                        // significant bit first; 36 ends up as 58 zeros followed by "100100".
                        temp = INTStr.ToCharArray();

                        Array.Reverse(temp);

                        INTStr = new string(temp);

                        binaryString += INTStr;
                        countbinarystring++;
                    }
                }
                ValidataClass.WriteToLog("Out CONV2BIN");
                return binaryString;
            }
            catch(Exception)
            {
                return null;
            }
        }

        /// <summary>
        ///     Function that starts the encryption based on the formatting and the password chosen.
        /// </summary>
        /// <param name="StringToEncrypt">The clear sequence of numbers that is the KEY</param>
        /// <param name="Password">One of the three passwords - see definition above, in the header of the class</param>
        /// <returns>The key, either fullKey or key30</returns>
        static internal string Encrypt(string StringToEncrypt, Crypt.Password Password)
        {
			// Callers that do not name a format get FullKey.
			return Encrypt(StringToEncrypt, Password, Crypt.Formating.FullKey);
        }
		
		static internal string Encrypt(string StringToEncrypt, Crypt.Password Password, Crypt.Formating Format)
        {
            ValidataClass.WriteToLog("Enc");
            try
            {
                //You can use DES or AES algorithm by indicating the target enum from the inner type Crypt.Algorithm
                Cryptographer Cr = new Cryptographer(Algorithms.Algorithm.AES);
                ValidataClass.WriteToLog("Enc start");
                // Passwords is indexed by the enum value, so the Password members must keep the
                // array's order: Key 0, Validation 1, TrialPeriod 2. The false flag tells the
                // cipher that its input is plain text, not a bit string.
                string BinaryString = Cr.EncryptionStart(StringToEncrypt, Passwords[(int)Password], false);
                ValidataClass.WriteToLog("Enc convert");
                // The value returned to the caller is this comma-separated base-36 form of the
                // cipher's bit string. The steps that follow leave it unchanged.
                string result = ConvertFromBinary(BinaryString);
                ValidataClass.WriteToLog("Dec Start");
                string bla = Cr.DecryptionStart(BinaryString, Passwords[(int)Password], true);
                ValidataClass.WriteToLog("Dec ASC");
                ConvertToASCII(bla);
                ValidataClass.WriteToLog("Dec BIN");
                string blo = ConvertToBinary(result, Format);
                ValidataClass.WriteToLog("Dec Start2");
                string bli = Cr.DecryptionStart(blo, Passwords[(int)Password], true);
                ValidataClass.WriteToLog("Dec ASC2");
                ConvertToASCII(bli);
                ValidataClass.WriteToLog("Dec ASC3 " + result);
                return result;
            }
            catch (Exception)
            {
                // Any failure in the cipher or the conversions returns null rather than throwing,
                // so callers must test the result for null.
                ValidataClass.WriteToLog("Dec Exc");
                return null;
            }
		}

        /// <summary>
        ///     Function that starts the decryption based on the formatting and the password chosen. If one of these two parameter
        ///     is incorrect an exception is thrown in the caller function, in which it is caught. The return of the function is, 
        ///     therefore, null.
        /// </summary>
        /// <param name="Key">The encrypted string (KEY)</param>
        /// <param name="Password">One of the three passwords - see definition above, in the header of the class</param>
        /// <returns>The decrypted key, in string form</returns>
        static internal string Decrypt(string Key, Crypt.Password Password)
        {
			// Defaults to FullKey, the same default as Encrypt, so a key made with the defaults
			// decodes with the defaults.
			return Decrypt(Key, Password, Crypt.Formating.FullKey);
        }

		static internal string Decrypt(string Key, Crypt.Password Password, Crypt.Formating Format)
        {
            string s;
			try{
			ValidataClass.WriteToLog("Decrypt");
                //You can use DES or AES algorithm by indicating the target enum from the inner type Crypt.Algorithm
				//Note that the same type will also be selected in the call to Encrypt
                Cryptographer Cr = new Cryptographer(Algorithms.Algorithm.AES);
			// A key containing characters outside 0-9 and A-Z makes ConvertToBinary return null
			// before decryption begins. The cipher is then told that its input is already a bit
			// string, the counterpart of the false flag used when encrypting.
			ValidataClass.WriteToLog("Decrypt BIN");

                //I first restore the binary string by the format
                string blo = ConvertToBinary(Key, Format);
                //...and then I decrypt it accordingly to the password
                s = Cr.DecryptionStart(blo, Passwords[(int)Password], true);
			ValidataClass.WriteToLog("Decrypt Conv ASC");

                //I convert the decrypted binary string to ascii to display it right
                s = ConvertToASCII(s);
            }
            catch (Exception)
            {
                // Every failure along this path ends as a null return, the same contract as
                // Encrypt.
                s = null;
            }
            return s;
        }

		/// <summary>
		/// Hashes Key with MD5 over its bytes in the platform default encoding and writes the
		/// 16-byte digest as 32 lowercase hex digits. returnKey is accepted only if it equals the
		/// first 12 of them. The comparison is ordinal and case-sensitive, so an uppercase
		/// returnKey never matches, and a null Key makes GetBytes throw, which returns false.
		/// </summary>
		static internal bool CheckKey(string returnKey, string Key) {
            try
            {
                //compute hash from the bytes of text
                byte[] hash = System.Security.Cryptography.MD5.Create().ComputeHash(System.Text.Encoding.Default.GetBytes(Key));

                StringBuilder strBuilder = new StringBuilder();
                for (int i = 0; i < hash.Length; i++)
                {
                    //change it into 2 hexadecimal digits
                    //for each byte
                    strBuilder.Append(hash[i].ToString("x2"));
                }
                if (returnKey == strBuilder.ToString().Substring(0, 12))
                    return true;
                return false;
            }
            catch (Exception)
            {
                return false;
            }
        }
        /// <summary>
        /// Represent the string formatting as:
        /// - Key30: the usual string of 30 characters used as a key
        /// - FullKey: all the binary has been converted in ascii, the key can be greater than 30 chars
        /// - Binary: does not comply to ascii format. stays in binary form
        /// </summary>
        internal enum Formating
        {
            Key30,
            FullKey,
            Binary
        };
        /// <summary>
        /// Represents 3 different passwords used in the application:
        /// - Key is the password used to generate the user specific key (not returnKey)
        /// - Validation is used to validate a user entered KEY. At the time of validation of a user-entered key,
        /// since this key is all encrypted, it needs to be DEcrypted with a specific password. It should be noted
        /// that an incorrect password does not result in an exception
        /// - TrialPeriod for the trial period
        /// </summary>
        internal enum Password
        {
            /// <summary>
            /// These values index the Passwords array directly, so adding or reordering members
            /// changes which password is used.
            /// </summary>
            Key,
            Validation,
            TrialPeriod
        };
    }
}
