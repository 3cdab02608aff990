/*
 * Resolution choices named width_height. Values follow declaration order, not image size.
 */
namespace Cyvelin
{
    public enum SYResolution
    {
        SYRESOLUTION_NULL = 0,
        SYRESOLUTION_320_240,
        SYRESOLUTION_640_480,
        SYRESOLUTION_960_540,
        SYRESOLUTION_1920_1080,
        SYRESOLUTION_1600_1200,
        SYRESOLUTION_800_600,
    }
}
