/*
 * One point of a point cloud, stored as three packed floats in twelve bytes.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYPointCloudData
    {
        public float m_fltX;
        public float m_fltY;
        public float m_fltZ;
    }
}
