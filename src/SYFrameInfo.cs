/*
 * Describes one frame in the frame set: its image kind, height and width.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// Height comes before width here, so reading the fields by position would swap them.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYFrameInfo
    {
        /// <summary>
        /// 图像类型
        /// </summary>
        public SYFrameType m_frameType;

        /// <summary>
        /// 高度
        /// </summary>
        public int m_nFrameHeight;

        /// <summary>
        /// 宽度
        /// </summary>
        public int m_nFrameWidth;
    }
}
