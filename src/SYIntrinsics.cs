/*
 * Camera calibration read by GetIntric for one resolution: field of view, coefficients, focal
 * distances, centre point, image size, and the TOF2RGB rotation and translation.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// All four arrays must be allocated at their declared lengths before the struct is passed by
    /// ref, or marshalling throws.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYIntrinsics
    {
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] m_fltFOV;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] m_fltCoeffs;
        public float m_fltFocalDistanceX;
        public float m_fltFocalDistanceY;
        public float m_fltCenterPointX;
        public float m_fltCenterPointY;
        public int m_nWidth;
        public int m_nHeight;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 9)]
        public float[] m_fltTOF2RGBRotate;
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
        public float[] m_fltTOF2RGBTranslation;
    }
}
