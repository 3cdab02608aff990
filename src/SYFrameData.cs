/*
 * Header of the frame set reached through the pointer from GetLastFrameData: the frame count, a
 * pointer to the per-frame descriptions, and a data buffer with its length.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyvelin
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYFrameData
    {
        /// <summary>
        /// 帧总数
        /// </summary>
        public int m_nFrameCount;

        /// <summary>
        /// 帧信息列表
        /// </summary>
        public IntPtr m_pFrameInfo;

        /// <summary>
        /// 数据区
        /// </summary>
        public IntPtr m_pData;

        /// <summary>
        /// 数据内存长度
        /// </summary>
        public int m_nBuffferLength;
    }
}
