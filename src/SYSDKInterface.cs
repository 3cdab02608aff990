/*
 * Declares the native camera library's entry points for calls from C#. Every function uses the C
 * calling convention, and all except GetCurrentStreamType report their outcome as an SYErrorCode.
 * Results come back through ref and out parameters, through caller-supplied arrays and
 * StringBuilder buffers, or through raw pointers. Calls after OpenDevice take a UInt32 device ID,
 * the same type as SYDeviceInfo.m_nDeviceID. Bool parameters marshal as four-byte Win32 BOOL
 * values and strings as ANSI text, the platform defaults when no marshalling is specified.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Cyvelin
{
    /// <summary>
    /// Holds no state. Each method forwards directly to the native export of the same name, so the
    /// managed signature has to match the native one exactly, including parameter order and sizes;
    /// a convention mismatch unbalances the stack.
    /// </summary>
    public static class SYSDKInterface
    {
        /// <summary>
        /// The runtime loads this library on the first call, not at startup. If the library cannot
        /// be found, that call throws DllNotFoundException, and a missing export throws
        /// EntryPointNotFoundException.
        /// </summary>
        const string SYSDK_DLL = "CyvelinSDK.dll";


        /// <summary>
        /// The StringBuilder's capacity must be at least nLength characters. nLength is passed by
        /// reference, so the native side can write a value back into it.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetSDKVersion(ref Int32 nLength, StringBuilder strSDKVersion);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode InitSDK();
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode UnInitSDK();
        /// <summary>
        /// pDevice is copied out and back because SYDeviceInfo holds an inline array and cannot be
        /// pinned; without [Out], the entries the native side fills would never reach the caller.
        /// The caller allocates the array before the call.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode FindDevice(out int nCount, [Out, In]SYDeviceInfo[] pDevice);
        /// <summary>
        /// deviceInfo is passed by ref, so it is copied in and back, and any field the native side
        /// changes is visible to the caller afterwards.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode OpenDevice(ref SYDeviceInfo deviceInfo);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode CloseDevice(UInt32 nDeviceID);
        /// <summary>
        /// nCount travels both in and out by reference, next to the caller-allocated SYSupportType
        /// array.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode QueryDeviceSupportFrameType(UInt32 nDeviceID, ref int nCount, [Out, In] SYSupportType[] pSupportType);
        /// <summary>
        /// The resolutions returned depend on supportType, so each support type has to be queried
        /// separately.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode QueryDeviceSupportResolution(UInt32 nDeviceID, SYSupportType supportType, ref int nCount, SYResolution[] pResolution);
        /// <summary>
        /// Returns the stream type itself rather than an SYErrorCode, so this call gives no status
        /// code to check.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYStreamType GetCurrentStreamType(UInt32 nDeviceID);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode StartStreaming(UInt32 nDeviceID, SYStreamType streamType);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode StopStreaming(UInt32 nDeviceID);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ChangeStreaming(UInt32 nDeviceID, SYStreamType streamType);
        /// <summary>
        /// Resolution is set per SYFrameType, so depth and colour each take their own call.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFrameResolution(UInt32 nDeviceID, SYFrameType frameType, SYResolution resolution);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFrameResolution(UInt32 nDeviceID, SYFrameType frameType, ref SYResolution resolution);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilter(UInt32 nDeviceID, ref bool bFilter);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFilter(UInt32 nDeviceID, bool bFilter);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetHardWareFilterMode(UInt32 nDeviceID, ref bool bHardwareFilterMode);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetHardWareFilterMode(UInt32 nDeviceID, bool bHardwareFilterMode);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode HaveHardWareFilterMode(UInt32 nDeviceID, ref bool bHardwareFilterMode);
        /// <summary>
        /// nCount is passed by reference next to a caller-allocated array of SYFilterType values.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilterList(UInt32 nDeviceID, ref int nCount, SYFilterType[] pFilterType);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDefaultFilter(UInt32 nDeviceID);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode AddFilter(UInt32 nDeviceID, SYFilterType filterType);
        /// <summary>
        /// nIndex is an Int32 position, unlike AddFilter, which takes an SYFilterType.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode DeleteFilter(UInt32 nDeviceID, Int32 nIndex);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ClearFilter(UInt32 nDeviceID);
        /// <summary>
        /// pFilterParam is a raw pointer, so the caller allocates unmanaged or pinned memory (for
        /// example with Marshal.AllocHGlobal), fills in nParamCount values, and keeps that memory
        /// valid for the whole call.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFilterParam(UInt32 nDeviceID, SYFilterType filterType, Int32 nParamCount, IntPtr pFilterParam);
        /// <summary>
        /// nParamCount is passed by reference, so it can carry a value in and a count back out; the
        /// caller supplies the buffer behind pFilterParam.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilterParam(UInt32 nDeviceID, SYFilterType filterType, ref Int32 nParamCount, IntPtr pFilterParam);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetMirror(UInt32 nDeviceID, ref bool bMirror);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetMirror(UInt32 nDeviceID, bool bMirror);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFlip(UInt32 nDeviceID, ref bool bFlip);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFlip(UInt32 nDeviceID, bool bFlip);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntegralTime(UInt32 nDeviceID, ref Int32 nIntegralTime);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetIntegralTime(UInt32 nDeviceID, Int32 nIntegralTime);
        /// <summary>
        /// The range is tied to a depth resolution, so a range read for one resolution does not
        /// describe another.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntegralTimeRange(UInt32 nDeviceID, SYResolution depthResolution, ref Int32 nMin, ref Int32 nMax);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDistanceMeasureRange(UInt32 nDeviceID, ref Int32 nMin, ref Int32 nMax);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDistanceUserRange(UInt32 nDeviceID, ref Int32 nMin, ref Int32 nMax);
        /// <summary>
        /// No managed check is made on nMin and nMax; any validation, and its SYErrorCode, comes
        /// from the native side.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDistanceUserRange(UInt32 nDeviceID, Int32 nMin, Int32 nMax);
        /// <summary>
        /// As with GetSDKVersion, the StringBuilder needs capacity for nLength characters, and
        /// nLength may be written back.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDeviceSN(UInt32 nDeviceID, ref Int32 nLength, StringBuilder strSN);
        /// <summary>
        /// pstrSN is marshalled as a null-terminated ANSI copy, and its length is passed separately
        /// in nLength.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDeviceSN(UInt32 nDeviceID, Int32 nLength, string pstrSN);
        /// <summary>
        /// Same buffer pattern as GetDeviceSN: the capacity must cover nLength, and nLength is
        /// passed by reference.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDeviceHWVersion(UInt32 nDeviceID, ref Int32 nLength, StringBuilder strHWVersion);
        /// <summary>
        /// pDepth is a raw pointer that the caller keeps unmanaged or pinned during the call;
        /// pColor is a managed byte array that the marshaller passes as a pointer.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDepthColor(UInt32 nDeviceID, Int32 nCount, IntPtr pDepth, byte[] pColor);
        /// <summary>
        /// pPointCloud points to caller memory for the output. SYPointCloudData is twelve bytes, so
        /// if one point is written per pixel, a 640 by 480 frame needs 640 × 480 × 12 = 3,686,400
        /// bytes. bUndistort defaults to false when it is omitted.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDepthPointCloud(UInt32 nDeviceID, Int32 nWidth, Int32 nHeight, IntPtr pDepth, IntPtr pPointCloud, bool bUndistort = false);
        /// <summary>
        /// Declared unsafe, so callers need an unsafe context and must pin the source arrays with
        /// fixed for the whole call. Depth is passed as 16-bit values and colour as bytes. The
        /// source sizes are given separately from the target size, and bTOFtoRGB defaults to true
        /// when it is omitted.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern SYErrorCode GetRGBD(UInt32 nDeviceID, Int32 nSourceDepthWidth, Int32 nSourceDepthHeight, UInt16* pSourceDepth, Int32 nSourceRGBWidth, Int32 nSourceRGBHeight, byte* pSourceRGB, Int32 nTargetWidth, Int32 nTargetHeight, IntPtr pTargetDepth, IntPtr pTargetRGB, bool bTOFtoRGB = true);
        /// <summary>
        /// pFrameData receives a native pointer, not a managed struct, so the SYFrameData header
        /// has to be read from it, for example with Marshal.PtrToStructure.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetLastFrameData(UInt32 nDeviceID, ref IntPtr pFrameData);
        /// <summary>
        /// The source is typed as 16-bit values for both settings of bDepth, and it must stay
        /// pinned during the call; pTarget is output memory supplied by the caller.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static unsafe extern SYErrorCode Undistort(UInt32 nDeviceID, UInt16* pSource, Int32 nWidth, Int32 nHeight, bool bDepth, IntPtr pTarget);
        /// <summary>
        /// intrinsics is passed by ref and copied both ways, so its four arrays must already have
        /// their declared lengths of 2, 5, 9 and 3.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntric(UInt32 nDeviceID, SYResolution resolution, ref SYIntrinsics intrinsics);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetTrailFilter(UInt32 nDeviceID, ref bool bFilter);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetTrailFilter(UInt32 nDeviceID, bool bFilter);
        /// <summary>
        /// The address is a single UInt32, the same form as SYDeviceInfo.m_nIPAddress.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ChangeDeviceIP(UInt32 nDeviceID, UInt32 nIP);
        /// <summary>
        /// The depth and IR images are raw pointers covering nWidth by nHeight pixels, and the
        /// caller keeps them valid during the call.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode IRFilter(UInt32 nDeviceID, IntPtr pDepth, IntPtr pIR, int nWidth, int nHeight, int nThreshold);
        /// <summary>
        /// SetFrameRate takes a UInt32 by value, while GetFrameRate writes its value back through
        /// ref.
        /// </summary>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFrameRate(UInt32 nDeviceID, UInt32 nFrameRate);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFrameRate(UInt32 nDeviceID, ref UInt32 nFrameRate);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetTemperature(UInt32 nDeviceID, ref float fTemperature);
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode IsFrameRateEnabled(UInt32 nDeviceID, ref bool bEnabled);
        /// <summary>
        /// 解析配置文件
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="pFileName">文件名</param>
        /// <param name="configuration">配置</param>
        /// <returns></returns>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ParseConfiguration(UInt32 nDeviceID, string pFileName, ref SYConfiguration configuration);
        /// <summary>
        /// 使用配置开始获取图像
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="configuration">配置</param>
        /// <returns></returns>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode StartStreamingWithConfiguration(UInt32 nDeviceID, ref SYConfiguration configuration);
        /// <summary>
        /// 导出配置文件
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nStringLength">文件名字符个数</param>
        /// <param name="pFileName">文件名</param>
        /// <returns></returns>
        [DllImport(SYSDK_DLL, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ExportConfiguration(UInt32 nDeviceID, Int32 nStringLength, StringBuilder pFileName);
    }
}
