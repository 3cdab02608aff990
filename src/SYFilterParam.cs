/*
 * One filter entry inside SYConfiguration: a filter kind and up to ten float parameters.
 */
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// m_paramValue must hold exactly ten floats for marshalling, even when m_nParamCount is
    /// smaller.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYFilterParam
    {
        /// <summary>
        /// 滤波类型
        /// </summary>
        public SYFilterType m_FilterType;

        /// <summary>
        /// 参数
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 10)]
        public float[] m_paramValue;

        /// <summary>
        /// 参数数量
        /// </summary>
        public int m_nParamCount;
    }
}
