/*
 * Stream combinations used by StartStreaming, ChangeStreaming, GetCurrentStreamType and
 * configurations. Each value is its position, so RGBD is 7 and RGBDAI is 9.
 */
namespace Cyvelin
{
    public enum SYStreamType
    {
        SYSTREAMTYPE_NULL = 0,
        SYSTREAMTYPE_RAW,
        SYSTREAMTYPE_DEPTH,
        SYSTREAMTYPE_RGB,
        SYSTREAMTYPE_DEPTHIR,
        SYSTREAMTYPE_DEPTHRGB,
        SYSTREAMTYPE_DEPTHIRRGB,
        SYSTREAMTYPE_RGBD,
        SYSTREAMTYPE_RAWRGB,
        SYSTREAMTYPE_RGBDAI
    }
}
