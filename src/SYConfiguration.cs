/*
 * Byte-packed stream setup exchanged with the native configuration calls: stream kind, depth and
 * colour resolutions, frame rate, integral time, mirror, flip and filter settings.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// Each bool marshals as a four-byte Win32 BOOL and each enum as a four-byte int. The ten
    /// filter slots, each holding ten floats, must be allocated at exactly those lengths before the
    /// struct is passed, or marshalling throws.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYConfiguration
    {
        /// <summary>
        /// 图像类型
        /// </summary>
        public SYStreamType m_streamType;

        /// <summary>
        /// 深度分辨率
        /// </summary>
        public SYResolution m_resolutionDepth;

        /// <summary>
        /// RGB分辨率
        /// </summary>
        public SYResolution m_resolutionRGB;

        /// <summary>
        /// 帧率
        /// </summary>
        public int m_nFrameRate;

        /// <summary>
        /// 积分时间
        /// </summary>
        public int m_nIntegralTime;

        /// <summary>
        /// 镜像
        /// </summary>
        public bool m_bMirror;

        /// <summary>
        /// 翻转
        /// </summary>
        public bool m_bFlip;

        /// <summary>
        /// 滤波开关
        /// </summary>
        public bool m_bFilter;

        /// <summary>
        /// 滤波参数
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public SYFilterParam[] m_filterParam;

        /// <summary>
        /// 滤波数量
        /// </summary>
        public int m_nFilterCount;
    }
}
