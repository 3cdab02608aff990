/*
 * Declares managed P/Invoke bindings for a native depth, IR and RGB camera SDK, along with the
 * structs and enums that cross that boundary. SYSDKInterface holds only extern methods. Each one
 * forwards straight into the native library using cdecl calls and ANSI strings. All but one return
 * an SYErrorCode for the caller to check. The structs use sequential, 1-byte-packed layouts so
 * their fields sit at fixed byte offsets. The enums travel as 4-byte ints whose numbering must
 * match the native side, and nothing in this file enforces any call order.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
namespace Cyvelin
{    
    /// <summary>
    /// This class is stateless apart from the library-name constant. Per-device state lives on the
    /// native side, keyed by the uint device ID taken from SYDeviceInfo. Every bool parameter
    /// marshals by default as a 4-byte Win32 BOOL. Array parameters pass only a pointer to the
    /// first element, so the native code learns no length from the array itself, only from any
    /// count argument.
    /// </summary>
    public static class SYSDKInterface
    {
        /// <summary>
        /// The runtime loader resolves this name on the first call to any extern below, not at
        /// startup. If the library or one of its dependencies cannot be loaded, that first call
        /// throws DllNotFoundException.
        /// </summary>
        private const string SYSDK_DLL = "CyvelinSDK.dll";//必须增加CyvelinSDK.dll以及依赖库到exe目录

        /// <summary>
        /// GetDeviceSN and GetDeviceHWVersion share this pattern. nLength goes by reference so the
        /// native side can both read and overwrite it. The StringBuilder is marshaled as a writable
        /// ANSI buffer sized from its Capacity, so allocate enough capacity before the call. The
        /// native code receives no size information besides nLength.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetSDKVersion(ref Int32 nLength, StringBuilder strSDKVersion);

        /// <summary>
        /// 初始化SDK
        /// </summary>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回SYERRORCODE_FAILED</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode InitSDK();
        /// <summary>
        /// 反初始化SDK
        /// </summary>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回SYERRORCODE_FAILED</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode UnInitSDK();
        /// <summary>
        /// 搜索设备
        /// </summary>
        /// <param name="nCount">返回找到设备的数量</param>
        /// <param name="pDevice">返回找到的设备信息</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回SYERRORCODE_FAILED</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode FindDevice(out Int32 nCount, [In, Out] SYDeviceInfo[] pDevice);

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <param name="deviceInfo">打开的设备信息</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode OpenDevice(ref SYDeviceInfo deviceInfo);
        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <param name="nDeviceID">关闭的设备ID</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode CloseDevice(uint nDeviceID);

        /// <summary>
        /// 查询设备支持的帧数据类型
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nCount">支持的帧数据数量</param>
        /// <param name="pSupportType">支持的帧数据类型</param>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode QueryDeviceSupportFrameType(uint nDeviceID, ref Int32 nCount, [In, Out] SYSupportType[] pSupportType);
        /// <summary>
        /// 查询设备支持某种分辨率
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="supportType">查询帧数据类型</param>
        /// <param name="nCount">支持的分辨率数量</param>
        /// <param name="pResolution">支持的分辨率类型</param>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode QueryDeviceSupportResolution(uint nDeviceID, SYSupportType supportType,ref Int32 nCount, SYResolution[] pResolution);
        /// <summary>
        /// 获取当前流类型
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <returns>当前流类型</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYStreamType GetCurrentStreamType(uint nDeviceID);

        /// <summary>
        /// 开始出流
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="streamType">开始的流类型</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode StartStreaming(uint nDeviceID, SYStreamType streamType);
        /// <summary>
        /// 停止出流
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode StopStreaming(uint nDeviceID);
        /// <summary>
        /// 切换流类型
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="streamType">切换的流类型</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ChangeStreaming(uint nDeviceID, SYStreamType streamType);


        /// <summary>
        /// 设置帧分辨率
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="frameType">帧类型</param>
        /// <param name="resolution">分辨率</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFrameResolution(uint nDeviceID, SYFrameType frameType, SYResolution resolution);
        
        /// <summary>
        /// 获取帧分辨率
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="frameType">帧类型</param>
        /// <param name="resolution">分辨率</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFrameResolution(uint nDeviceID, SYFrameType frameType, ref SYResolution resolution);


        /// <summary>
        /// 获取Depth滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFilter">滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilter(uint nDeviceID, ref bool bFilter);
        /// <summary>
        /// 设置Depth滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFilter">滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFilter(uint nDeviceID, bool bFilter);



        /// <summary>
        /// 获取硬件滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bHardwareFilterMode">硬件滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetHardWareFilterMode(uint nDeviceID, ref bool bHardwareFilterMode);
        /// <summary>
        /// 设置硬件滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bHardwareFilterMode">硬件滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetHardWareFilterMode(uint nDeviceID, bool bHardwareFilterMode);
        /// <summary>
        /// 是否有硬件滤波
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bHardwareFilterMode">硬件滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode HaveHardWareFilterMode(uint nDeviceID, ref bool bHardwareFilterMode);

        /// <summary>
        /// 获取滤波列表
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nCount">滤波个数</param>
        /// <param name="pFilterType">滤波类型列表</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilterList(uint nDeviceID, ref int nCount, SYFilterType[] pFilterType);
        /// <summary>
        /// 设置默认滤波参数
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDefaultFilter(uint nDeviceID);
        /// <summary>
        /// 添加滤波
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="filterType">滤波类型</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode AddFilter(uint nDeviceID, SYFilterType filterType);
        /// <summary>
        /// 删除滤波
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nIndex">滤波在列表中的位置</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode DeleteFilter(uint nDeviceID, Int32 nIndex);
        /// <summary>
        /// 清除滤波
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode ClearFilter(uint nDeviceID);
        /// <summary>
        /// 设置滤波参数
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="filterType">滤波类型</param>
        /// <param name="nParamCount">滤波参数个数</param>
        /// <param name="pFilterParam">滤波参数</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFilterParam(uint nDeviceID, SYFilterType filterType,Int32 nParamCount, IntPtr pFilterParam);
        /// <summary>
        /// 获取滤波参数
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="filterType">滤波类型</param>
        /// <param name="nParamCount">滤波参数个数</param>
        /// <param name="pFilterParam">滤波参数</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFilterParam(uint nDeviceID, SYFilterType filterType, ref Int32 nParamCount, IntPtr pFilterParam);

        /// <summary>
        /// 获取镜像
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bMirror">是否镜像</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetMirror(uint nDeviceID, ref bool bMirror);
        /// <summary>
        /// 设置镜像
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bMirror">是否镜像</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetMirror(uint nDeviceID, bool bMirror);
        /// <summary>
        /// 获取翻转
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFlip">是否翻转</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetFlip(uint nDeviceID, ref bool bFlip);
        /// <summary>
        /// 设置翻转
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFlip">是否翻转</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetFlip(uint nDeviceID, bool bFlip);

        /// <summary>
        /// 获取积分时间
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nIntegralTime">积分时间</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntegralTime(uint nDeviceID, ref Int32 nIntegralTime);
        /// <summary>
        /// 设置积分时间
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nIntegralTime">积分时间</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetIntegralTime(uint nDeviceID, Int32 nIntegralTime);
        /// <summary>
        /// 获取积分时间范围
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="depthResolution">Depth分辨率</param>
        /// <param name="nMin">积分时间最小值</param>
        /// <param name="nMax">积分时间最大值</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntegralTimeRange(uint nDeviceID, SYResolution depthResolution, ref Int32 nMin, ref Int32 nMax);


        /// <summary>
        /// 获取测距范围
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nMin">测距最小值</param>
        /// <param name="nMax">测距最大值</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDistanceMeasureRange(uint nDeviceID, ref int nMin, ref int nMax);
        /// <summary>
        /// 获取测距范围用户配置值
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nMin">测距最小值</param>
        /// <param name="nMax">测距最大值</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDistanceUserRange(uint nDeviceID, ref Int32 nMin, ref Int32 nMax);
        /// <summary>
        /// 设置测距范围
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="nMin">测距最小值</param>
        /// <param name="nMax">测距最大值</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDistanceUserRange(uint nDeviceID, int nMin, int nMax);
        /// <summary>
        /// 获取设备SN
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="strSN">SN</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回失败信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDeviceSN(uint nDeviceID, ref Int32 nLength, StringBuilder strSN);
        /// <summary>
        /// 设置设备SN
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="pstrSN">SN</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回失败信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetDeviceSN(uint nDeviceID, int nLength, string pstrSN);
        /// <summary>
        /// 获取设备硬件版本
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="strHWVersion">硬件版本</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回失败信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDeviceHWVersion(uint nDeviceID, ref Int32 nLength, StringBuilder strHWVersion);

        /// <summary>
        /// pDepth is a raw address, while pColor is a managed byte[]. Byte arrays are blittable, so
        /// the array is pinned for the call and written in place. No buffer size is passed apart
        /// from nCount, so pColor must be large enough for whatever the native side writes for
        /// nCount depth values.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDepthColor(uint nDeviceID, int nCount, IntPtr pDepth, byte[] pColor);
        /// <summary>
        /// Both buffers are caller-supplied addresses, and nothing but nWidth and nHeight describes
        /// their size. They must stay valid and unmoved until the call returns. The default of
        /// false for bUndistort is compiled into every call site that omits the argument.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetDepthPointCloud(uint nDeviceID, int nWidth, int nHeight, IntPtr pDepth, IntPtr pPointCloud, bool bUndistort = false);
        /// <summary>
        /// Because this is declared unsafe, the project must allow unsafe code. Callers must also
        /// pin the source buffers, for example with fixed, for the whole call, since the garbage
        /// collector does not track raw pointers. Source depth is read as 16-bit samples and source
        /// RGB as bytes, each with its own width and height. Both targets share nTargetWidth by
        /// nTargetHeight.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe SYErrorCode GetRGBD(uint nDeviceID, int nSourceDepthWidth, int nSourceDepthHeight, UInt16* pSourceDepth, int nSourceRGBWidth, int nSourceRGBHeight, byte* pSourceRGB, int nTargetWidth, int nTargetHeight, IntPtr pTargetDepth, IntPtr pTargetRGB);

        /// <summary>
        /// The native side writes an address into pFrameData, and the managed code receives only
        /// that pointer. Reading anything behind it requires explicit Marshal copies from native
        /// memory.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetLastFrameData(uint nDeviceID, ref IntPtr pFrameData);

        /// <summary>
        /// The same pinning rule as GetRGBD applies to pSource. nWidth and nHeight are the only
        /// size information given for both pSource and pTarget, and bDepth crosses as a 4-byte
        /// BOOL.
        /// </summary>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern unsafe SYErrorCode Undistort(uint nDeviceID, UInt16* pSource, int nWidth, int nHeight, bool bDepth, IntPtr pTarget);

        /// <summary>
        /// 获取相机内参
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="resolution">分辨率</param>
        /// <param name="intrinsics">SYIntrinsics结构信息</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetIntric(uint nDeviceID, SYResolution resolution, ref SYIntrinsics intrinsics);

        /// <summary>
        /// 获取残影滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFilter">滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode GetTrailFilter(uint nDeviceID, ref bool bFilter);
        /// <summary>
        /// 设置残影滤波开关
        /// </summary>
        /// <param name="nDeviceID">设备ID</param>
        /// <param name="bFilter">滤波开关</param>
        /// <returns>成功返回SYERRORCODE_SUCCESS， 失败返回错误信息</returns>
        [DllImport(SYSDK_DLL, CharSet = CharSet.Ansi, CallingConvention = CallingConvention.Cdecl)]
        public static extern SYErrorCode SetTrailFilter(uint nDeviceID, bool bFilter);
    }
    /// <summary>
    /// Sequential layout with Pack = 1 gives a uint plus an int-sized enum, 8 bytes with no
    /// padding. The struct is blittable, so FindDevice's array can be pinned rather than copied,
    /// and OpenDevice receives a pointer to the caller's copy.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYDeviceInfo
    {
        /// <summary>
        /// This is the value every per-device import below takes as uint nDeviceID.
        /// </summary>
        public uint m_nDeviceID;
        /// <summary>
        /// Stored as a 4-byte int. A native value outside SYDeviceType still casts without error,
        /// so compare it against known members.
        /// </summary>
        public SYDeviceType m_deviceType;
    }

    /// <summary>
    /// Pack = 1 removes padding, so the size follows pointer width: 4 + 4 + 4 = 12 bytes in a
    /// 32-bit process, and 4 + 8 + 4 = 16 in a 64-bit one.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYEventInfo
    {
        /// <summary>
        /// Sits at offset 0, and its value comes from SYEventType.
        /// </summary>
        public SYEventType m_eventType;
        /// <summary>
        /// A native address at offset 4. Reading the data behind it requires Marshal calls.
        /// </summary>
        public IntPtr m_pEventInfo;
        /// <summary>
        /// Sits at offset 4 + IntPtr.Size, which is 8 in a 32-bit process or 12 in a 64-bit one.
        /// </summary>
        public Int32 m_nLength;
    }

    /// <summary>
    /// Same packing rule as above: 4 + pointer + pointer + 4 bytes, which is 16 in 32-bit or 24 in
    /// 64-bit. The field order must stay as declared, because the layout fixes each field's offset.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYFrameData
    {
        /// <summary>
        /// A signed 32-bit count at offset 0.
        /// </summary>
        public Int32 m_nFrameCount;
        /// <summary>
        /// Sits at offset 4 in either bitness, because Pack = 1 skips pointer alignment.
        /// </summary>
        public IntPtr m_pFrameInfo;
        /// <summary>
        /// Sits at offset 4 + IntPtr.Size, which is 8 or 12.
        /// </summary>
        public IntPtr m_pData;
        /// <summary>
        /// Sits at offset 4 + 2 × IntPtr.Size, which is 12 or 20. Renaming the field leaves the
        /// layout unchanged but breaks every caller that uses the name.
        /// </summary>
        public Int32 m_nBuffferLength;
    }

    /// <summary>
    /// 12 bytes in total: the frame type, then height, then width.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYFrameInfo
    {
        /// <summary>
        /// Offset 0, stored as a 4-byte int.
        /// </summary>
        public SYFrameType m_frameType;
        /// <summary>
        /// Height comes before width at offset 4. Swapping these two declarations would transpose
        /// every size read through this struct, so a 640-wide, 480-high frame would read as 480
        /// wide.
        /// </summary>
        public Int32 m_nFrameHeight;
        /// <summary>
        /// Offset 8, the last 4 bytes.
        /// </summary>
        public Int32 m_nFrameWidth;        
    }

    /// <summary>
    /// The two ByValArray fields make this non-blittable, so the marshaler copies it field by field
    /// into a 52-byte native block: 8 + 20 bytes of arrays, 16 bytes for four floats, and 8 bytes
    /// for two ints. GetIntric passes it by ref, so the marshaler copies the result back into the
    /// caller's struct after the call.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYIntrinsics
    {
        /// <summary>
        /// Two floats inlined at offsets 0 through 7.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 2)]
        public float[] m_fltFOV;
        /// <summary>
        /// Five floats inlined at offsets 8 through 27.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 5)]
        public float[] m_fltCoeffs;
        /// <summary>
        /// Offset 28.
        /// </summary>
        public float m_fltFocalDistanceX;
        /// <summary>
        /// Offset 32.
        /// </summary>
        public float m_fltFocalDistanceY;
        /// <summary>
        /// Offset 36.
        /// </summary>
        public float m_fltCenterPointX;
        /// <summary>
        /// Offset 40.
        /// </summary>
        public float m_fltCenterPointY;
        /// <summary>
        /// Offset 44. GetIntric takes an SYResolution, so this width is whatever the native side
        /// reports for that resolution.
        /// </summary>
        public Int32 m_nWidth;
        /// <summary>
        /// Offset 48, ending the struct at 52 bytes.
        /// </summary>
        public Int32 m_nHeight;
    }
    
    /// <summary>
    /// Three packed floats, so each record is 12 bytes with no padding. An array of n records
    /// therefore takes 12n bytes, so 76800 points need 921600 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYPointCloudData
    {
        /// <summary>
        /// Offset 0.
        /// </summary>
        public float m_fltX;
        /// <summary>
        /// Offset 4.
        /// </summary>
        public float m_fltY;
        /// <summary>
        /// Offset 8.
        /// </summary>
        public float m_fltZ;        
    }

    /// <summary>
    /// Values run implicitly from NULL at 0 up to CS40PRO at 7. Appending a member keeps the
    /// existing numbers, but inserting one shifts every later value away from the native numbering.
    /// </summary>
    public enum SYDeviceType
    {
        /// <summary>
        /// Because this is 0, a default SYDeviceInfo reports this type.
        /// </summary>
        SYDEVICETYPE_NULL = 0,//默认值
        /// <summary>
        /// Value 1.
        /// </summary>
        SYDEVICETYPE_CS30_DUAL,
        SYDEVICETYPE_CS30_SINGLE,
        SYDEVICETYPE_CS20_DUAL,
        SYDEVICETYPE_CS20_SINGLE,
        SYDEVICETYPE_CS20_P,
        /// <summary>
        /// Value 6.
        /// </summary>
        SYDEVICETYPE_CS40,
        SYDEVICETYPE_CS40PRO
    }

    /// <summary>
    /// The explicit anchors at 0, 1, 2, 5 and 13 agree with the implicit count, so values run from
    /// 0 to 26 with no gaps or duplicates. Inserting a member between 5 and 13 would make it 13 and
    /// collide with UNKOWNDEVICETYPE. Every import except GetCurrentStreamType returns this type,
    /// so test results against SYERRORCODE_SUCCESS.
    /// </summary>
    public enum SYErrorCode
    {
        /// <summary>
        /// Zero, and the only success value.
        /// </summary>
        SYERRORCODE_SUCCESS = 0,//成功        
        SYERRORCODE_FAILED = 1,//失败

        /// <summary>
        /// Value 2.
        /// </summary>
        SYERRORCODE_DEVICENOTEXIST = 2,//设备不存在
        /// <summary>
        /// Value 3.
        /// </summary>
        SYERRORCODE_DEVICENOTOPENED,//设备未打开
        /// <summary>
        /// Value 4.
        /// </summary>
        SYERRORCODE_UNKOWNRESOLUTION,//未知分辨率

        /// <summary>
        /// Value 5.
        /// </summary>
        SYERRORCODE_DEVICEHANDLEEMPTY = 5,//device handle 指针为null
        SYERRORCODE_SETOUTPUTFORMATFAILED,//设置输出格式失败
        SYERRORCODE_GETSTREAMCTRLFAILED,//获取StreamCtrl失败
        /// <summary>
        /// Value 8.
        /// </summary>
        SYERRORCODE_STARTSTREAMINGFAILED,//开始出流失败

        /// <summary>
        /// Value 9.
        /// </summary>
        SYERRORCODE_COMMUNICATEOBJECTEMPTY,//通信对象为null
        SYERRORCODE_UNKOWNSN,//未知sn
        SYERRORCODE_STRINGLENGTHOUTRANGE,//字符串长度超出限制
        /// <summary>
        /// Value 12, the last value before the explicit 13 anchor.
        /// </summary>
        SYERRORCODE_UNKOWNFRAMETYPE,//未知帧类型

        /// <summary>
        /// Value 13.
        /// </summary>
        SYERRORCODE_UNKOWNDEVICETYPE = 13,//未知设备类型
        SYERRORCODE_DEVICEOBJECTEMPTY,//设备对象为null
        SYERRORCODE_OBSERVEREMPTY,//观察者对象为null
        /// <summary>
        /// Value 16.
        /// </summary>
        SYERRORCODE_OBSERVERNOTFOUND,//观察者未找到

        /// <summary>
        /// Value 17.
        /// </summary>
        SYERRORCODE_COUNTOUTRANGE,//数量超出范围
        SYERRORCODE_UVCINITFAILED,//UVC初始化失败
        SYERRORCODE_UVCFINDDEVICEFAILED,//UVC搜索设备失败
        /// <summary>
        /// Value 20.
        /// </summary>
        SYERRORCODE_NOFRAME,//无图

        /// <summary>
        /// Value 21.
        /// </summary>
        SYERRORCODE_GETAPPFOLDERPATHFAILED,//获取App路径失败
        SYERRORCODE_NOSTREAMING,//未在出流
        SYERRORCODE_RECONSTRUCTIONEMPTY,//重构对象为空
        SYERRORCODE_STREAMINGEXIST,//已经在出流中
        /// <summary>
        /// Value 25.
        /// </summary>
        SYERRORCODE_UNKOWNSTREAMTYPE,//未知流类型

        /// <summary>
        /// Value 26, the highest. A larger native code still casts without error but matches no
        /// member, and Enum.IsDefined detects that.
        /// </summary>
        SYERRORCODE_DATABUFFEREMPTY//数据缓冲区为空

    }

    /// <summary>
    /// Values 0, 1 and 2. This is the type of SYEventInfo.m_eventType.
    /// </summary>
    public enum SYEventType
    {
        /// <summary>
        /// Zero, so a default SYEventInfo carries this type.
        /// </summary>
        SYEVENTTYPE_NULL = 0,
        SYEVENTTYPE_DEVICECONNECT,
        SYEVENTTYPE_DEVICEDISCONNECT
    }
    
    /// <summary>
    /// Values 0 through 9, with EXTRA2 at 9. Passed by value to AddFilter, SetFilterParam and
    /// GetFilterParam, and written into the array given to GetFilterList.
    /// </summary>
    public enum SYFilterType
    {
        /// <summary>
        /// Because this is 0, a freshly allocated SYFilterType[] for GetFilterList starts out
        /// filled with NULL.
        /// </summary>
        SYFILTERTYPE_NULL = 0,
        SYFILTERTYPE_MEDIAN,
        SYFILTERTYPE_AMPLITUDE,
        SYFILTERTYPE_EDGE,
        /// <summary>
        /// Value 4.
        /// </summary>
        SYFILTERTYPE_SPECKLE,
        SYFILTERTYPE_OKADA,
        SYFILTERTYPE_EDGE_MAD,
        SYFILTERTYPE_GAUSS,
        SYFILTERTYPE_EXTRA,
        /// <summary>
        /// Value 9.
        /// </summary>
        SYFILTERTYPE_EXTRA2
    }

    /// <summary>
    /// Values 0 through 4. Taken by SetFrameResolution and GetFrameResolution, and stored as the
    /// first field of SYFrameInfo.
    /// </summary>
    public enum SYFrameType
    {
        /// <summary>
        /// Zero, which is also the frame type of a default SYFrameInfo.
        /// </summary>
        SYFRAMETYPE_NULL = 0,
        SYFRAMETYPE_RAW,
        /// <summary>
        /// Value 2.
        /// </summary>
        SYFRAMETYPE_DEPTH,
        SYFRAMETYPE_IR,
        /// <summary>
        /// Value 4.
        /// </summary>
        SYFRAMETYPE_RGB
    }

    /// <summary>
    /// The member names carry width and height, but only the ordinal crosses the boundary: 320_240
    /// is 1, 640_480 is 2, 960_540 is 3 and 1920_1080 is 4. Code that needs pixel counts must map
    /// them itself, or use the width and height fields of SYIntrinsics or SYFrameInfo.
    /// </summary>
    public enum SYResolution
    {
        /// <summary>
        /// Zero, so a newly allocated SYResolution[] for QueryDeviceSupportResolution starts filled
        /// with it.
        /// </summary>
        SYRESOLUTION_NULL = 0,
        SYRESOLUTION_320_240,
        SYRESOLUTION_640_480,
        SYRESOLUTION_960_540,  
        /// <summary>
        /// Value 4.
        /// </summary>
        SYRESOLUTION_1920_1080
    }

    /// <summary>
    /// Values 0 through 8: RAW 1, DEPTH 2, RGB 3, DEPTHIR 4, DEPTHRGB 5, DEPTHIRRGB 6, RGBD 7 and
    /// RAWRGB 8. GetCurrentStreamType returns this enum directly rather than an SYErrorCode, so its
    /// signature carries no separate failure code.
    /// </summary>
    public enum SYStreamType
    {
        /// <summary>
        /// Zero, the value an unassigned SYStreamType field holds.
        /// </summary>
        SYSTREAMTYPE_NULL = 0,
        SYSTREAMTYPE_RAW,
        SYSTREAMTYPE_DEPTH,
        SYSTREAMTYPE_RGB,
        SYSTREAMTYPE_DEPTHIR,
        SYSTREAMTYPE_DEPTHRGB,
        SYSTREAMTYPE_DEPTHIRRGB,
        SYSTREAMTYPE_RGBD,
        /// <summary>
        /// Value 8, the last member.
        /// </summary>
        SYSTREAMTYPE_RAWRGB 
    }

    /// <summary>
    /// Values 0 through 3. QueryDeviceSupportFrameType fills an [In, Out] array of these, and one
    /// member is passed by value to QueryDeviceSupportResolution.
    /// </summary>
    public enum SYSupportType
    {
        /// <summary>
        /// Zero, so an array allocated for QueryDeviceSupportFrameType starts filled with it.
        /// </summary>
        SYSUPPORTTYPE_NULL = 0,
        SYSUPPORTTYPE_DEPTH,
        SYSUPPORTTYPE_RGB,
        /// <summary>
        /// Value 3.
        /// </summary>
        SYSUPPORTTYPE_RGBD       
    }
}
