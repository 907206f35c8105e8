using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 高精度光谱仪类型
    /// </summary>
    [Serializable]
    public enum RseeType
    {
        /// <summary>
        /// 矽镭 NPC912M-PLC
        /// </summary>
        NPC,

        /// <summary>
        /// 光功率计探测器
        /// </summary>
        PMC,

        /// <summary>
        /// 光功率计光路
        /// </summary>
        PMA,

        /// <summary>
        /// 红外光闸光路
        /// </summary>
        PMCO,

        /// <summary>
        /// 散斑探测系统
        /// </summary>
        PMD,

        /// <summary>
        /// 实验平台线阵相机
        /// </summary>
        PHSP,

        /// <summary>
        /// 实验平台区阵相机
        /// </summary>
        PHSPRGB,

        /// <summary>
        /// 红外探测单元
        /// </summary>
        AHC,

        /// <summary>
        /// 激光监测系统
        /// </summary>
        PMD3V
    }
}
