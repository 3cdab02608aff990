/*
 * Capability groups for the device support queries, numbered by position.
 */
namespace Cyvelin
{
    public enum SYSupportType
    {
        SYSUPPORTTYPE_NULL = 0,
        SYSUPPORTTYPE_DEPTH,
        SYSUPPORTTYPE_RGB,
        SYSUPPORTTYPE_RGBD,
        SYSUPPORTTYPE_RGBDAI
    }
}
