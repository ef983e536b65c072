/*
 * Holds an inclusive byte range; start 4 and end 7 give Size 4.
 */
using System;

namespace DorbeRio.OpCodes
{
    [Serializable]
    class SpareBytes
    {
        private int start, end;
        public int Size { get { return end - start + 1; } }
        public SpareBytes(int start, int end)
        { this.start = start; this.end = end; }
    }
}
