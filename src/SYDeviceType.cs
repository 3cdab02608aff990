/*
 * Camera models the native library reports, numbered from zero, so member order has to match the
 * native list.
 */
namespace Cyvelin
{
    public enum SYDeviceType
    {
        SYDEVICETYPE_NULL = 0,
        SYDEVICETYPE_CS30_DUAL,
        SYDEVICETYPE_CS30_SINGLE,
        SYDEVICETYPE_CS20_DUAL,
        SYDEVICETYPE_CS20_SINGLE,
        SYDEVICETYPE_CS20_P,
        SYDEVICETYPE_CS40,
        SYDEVICETYPE_CS40PRO
    }
}
