/*
 * Event notice from native code: the event kind, plus a pointer and a byte length for its payload.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// The payload is unmanaged memory, reachable only through Marshal calls.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYEventInfo
    {
        /// <summary>
        /// 事件类型
        /// </summary>
        public SYEventType m_eventType;

        /// <summary>
        /// 设备信息
        /// </summary>
        public IntPtr m_pEventInfo;

        /// <summary>
        /// 设备信息长度
        /// </summary>
        public int m_nLength;
    }
}
