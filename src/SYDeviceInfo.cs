/*
 * Identifies one camera found by the native search: its UInt32 ID, model type, USB location and IP
 * address.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// The USB port list is an inline array of seven entries, so an array of these structs cannot
    /// be pinned and is copied across the call, which is why FindDevice marks its array [Out, In].
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYDeviceInfo
    {
        /// <summary>
        /// 设备ID
        /// </summary>
        public uint m_nDeviceID;
        /// <summary>
        /// 设备类型
        /// </summary>
        public SYDeviceType m_deviceType;
        /// <summary>
        /// USB总线
        /// </summary>
        public uint m_nUsbBus;
        /// <summary>
        /// USB端口列表
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 7)]
        public uint[] m_nUsbPorts;
        /// <summary>
        /// USB端口数
        /// </summary>
        public uint m_nUsbPortsNumber;
        /// <summary>
        /// USB设备地址
        /// </summary>
        public uint m_nUsbDeviceAddress;
        /// <summary>
        /// IP地址
        /// </summary>
        public uint m_nIPAddress;
    }
}
