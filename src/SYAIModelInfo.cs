/*
 * Describes a model handed to native code: its kind, two threshold values, and a pointer to the
 * model bytes with their length.
 */
using System;
using System.Runtime.InteropServices;

namespace Cyvelin
{
    /// <summary>
    /// The pointer must reference unmanaged or pinned memory holding m_nFileLength bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Pack = 1)]
    public struct SYAIModelInfo
    {
        /// <summary>
        /// 模型类型
        /// </summary>
        public SYAIModelType m_modelType;

        /// <summary>
        /// 侦测阈值
        /// </summary>
        public float m_fltNMS;

        /// <summary>
        /// 识别阈值
        /// </summary>
        public float m_fltBox;

        /// <summary>
        /// 模型数据
        /// </summary>
        public IntPtr m_pFileData;

        /// <summary>
        /// 模型长度
        /// </summary>
        public int m_nFileLength;
    }
}
