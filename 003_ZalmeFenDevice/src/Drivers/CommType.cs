using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 通讯方式
    /// </summary>
    [Serializable]
    public enum CommType
    {
        /// <summary>
        /// 网口
        /// </summary>
        Ethernet,
        /// <summary>
        /// 串口
        /// </summary>
        COM,
        /// <summary>
        /// USB
        /// </summary>
        USB
    }
}
