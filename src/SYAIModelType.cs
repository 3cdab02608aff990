/*
 * Kinds of on-device model, numbered from zero by position.
 */
namespace Cyvelin
{
    public enum SYAIModelType
    {
        SYAIMODELTYPE_NULL = 0,
        SYAIMODELTYPE_DETECT,
        SYAIMODELTYPE_FACE,
        SYAIMODELTYPE_POSE
    }
}
