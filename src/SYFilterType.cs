/*
 * Filter kinds used by filter lists, parameter calls and configuration entries. Values follow
 * declaration order, so the last one, infrared filtering, is 11.
 */
namespace Cyvelin
{
    public enum SYFilterType
    {
        SYFILTERTYPE_NULL = 0,
        SYFILTERTYPE_MEDIAN,
        SYFILTERTYPE_AMPLITUDE,
        SYFILTERTYPE_EDGE,
        SYFILTERTYPE_SPECKLE,
        SYFILTERTYPE_OKADA,
        SYFILTERTYPE_EDGE_MAD,
        SYFILTERTYPE_GAUSS,
        SYFILTERTYPE_EXTRA,
        SYFILTERTYPE_EXTRA2,
        SYFILTERTYPE_EDGE_SOBEL,
        /// <summary>
        /// 红外滤波
        /// </summary>
        SYFILTERTYPE_IR,
    }
}
