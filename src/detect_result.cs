/*
 * Packed layouts for detection output: a group holding a model id, a count and up to sixty-four
 * results, each with a label, a box and a confidence.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct detect_result_group_t
    {
        public int id;//模型类型
        public int count;//人脸/骨骼点 数
        /// <summary>
        /// The array always has sixty-four slots for marshalling, whatever count says.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public detect_result_t[] results;
    }

    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct detect_result_t
    {
        public int id;//对象ID（对body是骨骼点id，对face是脸id）
        /// <summary>
        /// ByValTStr with size 16 keeps at most 15 characters plus the terminator.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string name;//标签
        public BOX_RECT box;//检测到的矩形框
        public float prop;//置信度
    }
}
