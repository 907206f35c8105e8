using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// UPS状态
    /// </summary>
    public enum UPSMode
    {
        /// <summary>
        /// 通电
        /// </summary>
        PowerOn,
        /// <summary>
        /// 待机
        /// </summary>
        Standby,
        /// <summary>
        /// 旁路
        /// </summary>
        Bypass,
        /// <summary>
        /// 线路
        /// </summary>
        Line,
        /// <summary>
        /// 电池
        /// </summary>
        Battery,
        /// <summary>
        /// 电池测试
        /// </summary>
        BatteryTest,
        /// <summary>
        /// 故障
        /// </summary>
        Fault,
        /// <summary>
        /// 转换
        /// </summary>
        Converter,
        /// <summary>
        /// 关机
        /// </summary>
        Shutdown
    }
}
