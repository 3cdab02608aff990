/*
 * Result codes returned by most native calls. Zero means success and every other value is a
 * failure reason, so callers compare against SYERRORCODE_SUCCESS rather than testing for one
 * particular failure. Only the first member has an explicit value, so each member's number is its
 * position in the list.
 */
namespace Cyvelin
{
    /// <summary>
    /// Because the values are implicit, inserting, removing or reordering a member renumbers
    /// everything after it, and the managed names then disagree with the integers the native
    /// library returns; new codes belong at the end. A native value beyond the last member still
    /// converts to this enum without error, so an unknown code shows as a bare number rather than a
    /// name. For example, SYERRORCODE_FAILED is 1 and SYERRORCODE_NOFRAME is 20.
    /// </summary>
    public enum SYErrorCode
    {
        /// <summary>
        /// 执行成功
        /// </summary>
        SYERRORCODE_SUCCESS = 0,
        /// <summary>
        /// 执行失败
        /// </summary>
        SYERRORCODE_FAILED,
        /// <summary>
        /// 设备不存在
        /// </summary>
        SYERRORCODE_DEVICENOTEXIST,
        /// <summary>
        /// 设备句柄为空
        /// </summary>
        SYERRORCODE_DEVICENOTOPENED,
        /// <summary>
        /// 未知分辨率
        /// </summary>
        SYERRORCODE_UNKOWNRESOLUTION,
        /// <summary>
        /// 设备句柄为空
        /// </summary>
        SYERRORCODE_DEVICEHANDLEEMPTY,
        /// <summary>
        /// 设置USB输出失败
        /// </summary>
        SYERRORCODE_SETOUTPUTFORMATFAILED,
        /// <summary>
        /// 获取数据流失败
        /// </summary>
        SYERRORCODE_GETSTREAMCTRLFAILED,
        /// <summary>
        /// 开启数据流输出失败
        /// </summary>
        SYERRORCODE_STARTSTREAMINGFAILED,
        /// <summary>
        /// 内存管理对象为空
        /// </summary>
        SYERRORCODE_COMMUNICATEOBJECTEMPTY,
        /// <summary>
        /// 未知序列号
        /// </summary>
        SYERRORCODE_UNKOWNSN,
        /// <summary>
        /// 字符串长度超出范围
        /// </summary>
        SYERRORCODE_STRINGLENGTHOUTRANGE,
        /// <summary>
        /// 未知图像类型
        /// </summary>
        SYERRORCODE_UNKOWNFRAMETYPE,
        /// <summary>
        /// 未知设备类型
        /// </summary>
        SYERRORCODE_UNKOWNDEVICETYPE,
        /// <summary>
        /// 设备管理对象为空
        /// </summary>
        SYERRORCODE_DEVICEOBJECTEMPTY,
        /// <summary>
        /// 观察者对象为空
        /// </summary>
        SYERRORCODE_OBSERVEREMPTY,
        /// <summary>
        /// 未找到观察者
        /// </summary>
        SYERRORCODE_OBSERVERNOTFOUND,
        /// <summary>
        /// 数量超出范围
        /// </summary>
        SYERRORCODE_COUNTOUTRANGE,
        /// <summary>
        /// UVC初始化失败
        /// </summary>
        SYERRORCODE_UVCINITFAILED,
        /// <summary>
        /// UVC未能寻找到设备
        /// </summary>
        SYERRORCODE_UVCFINDDEVICEFAILED,
        /// <summary>
        /// 当前无数据
        /// </summary>
        SYERRORCODE_NOFRAME,
        /// <summary>
        /// 无法获取SDK目录
        /// </summary>
        SYERRORCODE_GETAPPFOLDERPATHFAILED,
        /// <summary>
        /// 无数据流
        /// </summary>
        SYERRORCODE_NOSTREAMING,
        /// <summary>
        /// 点云计算类为空
        /// </summary>
        SYERRORCODE_RECONSTRUCTIONEMPTY,
        /// <summary>
        /// 输出类型已存在
        /// </summary>
        SYERRORCODE_STREAMINGEXIST,
        /// <summary>
        /// 未知输出类型
        /// </summary>
        SYERRORCODE_UNKOWNSTREAMTYPE,
        /// <summary>
        /// 数据缓存为空
        /// </summary>
        SYERRORCODE_DATABUFFEREMPTY,
        /// <summary>
        /// 重复的处理请求
        /// </summary>
        SYERRORCODE_REPEATED,
        /// <summary>
        /// 固件版本过低
        /// </summary>
        SYERRORCODE_FIRMWARE_VERSION_TOO_LOW,
        /// <summary>
        /// 批量升级中
        /// </summary>
        SYERRORCODE_PBDOWNLOADING,
        /// <summary>
        /// 数值超出范围
        /// </summary>
        SYERRORCODE_VALUEOUTOFRANGE,
        /// <summary>
        /// 执行成功：SYERRORCODE_SUCCESS 的别名
        /// </summary>
        SYERROR_CODE_NONE = SYERRORCODE_SUCCESS,
    }
}
