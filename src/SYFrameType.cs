/*
 * Image kinds inside a frame set, numbered from zero by position.
 */
namespace Cyvelin
{
    public enum SYFrameType
    {
        SYFRAMETYPE_NULL = 0,
        SYFRAMETYPE_RAW,
        SYFRAMETYPE_DEPTH,
        SYFRAMETYPE_IR,
        SYFRAMETYPE_RGB,
        SYFRAMETYPE_AI
    }
}
