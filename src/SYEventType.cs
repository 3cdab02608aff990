/*
 * Event kinds carried in SYEventInfo: device connected or disconnected.
 */
namespace Cyvelin
{
    public enum SYEventType
    {
        SYEVENTTYPE_NULL = 0,
        SYEVENTTYPE_DEVICECONNECT,
        SYEVENTTYPE_DEVICEDISCONNECT,
    }
}
