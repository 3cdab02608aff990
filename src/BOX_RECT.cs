/*
 * Pixel rectangle of one detection, laid out byte-packed to match native memory.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct BOX_RECT
    {
        public int left;
        public int right;
        public int top;
        public int bottom;
    }
}
