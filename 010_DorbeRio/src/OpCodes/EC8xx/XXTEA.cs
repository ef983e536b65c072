using System;

namespace DorbeRio.OpCodes.EC8xx
{
    /// <summary>
    /// XXTEA (corrected block TEA) over 32-bit little-endian words, as the MicroAir expects its
    /// Wi-Fi password; the data is zero-padded to whole words (at least two).
    /// </summary>
    public static class XXTEA
    {
        const uint Delta = 0x9E3779B9;

        public static byte[] Encrypt(byte[] Data, byte[] Key)
        {
            uint[] v = ToWords(Data, Math.Max(2, (Data.Length + 3) / 4)), k = ToWords(Key, 4);
            int n = v.Length;
            uint z = v[n - 1], y, sum = 0, e;
            for (int rounds = 6 + 52 / n; rounds > 0; rounds--)
            {
                sum += Delta;
                e = (sum >> 2) & 3;
                for (int p = 0; p < n; p++)
                {
                    y = v[(p + 1) % n];
                    z = v[p] += ((z >> 5 ^ y << 2) + (y >> 3 ^ z << 4)) ^ ((sum ^ y) + (k[(p & 3) ^ (int)e] ^ z));
                }
            }
            byte[] result = new byte[n * 4];
            Buffer.BlockCopy(v, 0, result, 0, result.Length);
            return result;
        }

        static uint[] ToWords(byte[] Data, int Count)
        {
            uint[] words = new uint[Count];
            Buffer.BlockCopy(Data, 0, words, 0, Math.Min(Data.Length, Count * 4));
            return words;
        }
    }
}
