using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 洁净度传感器类型
    /// </summary>
    [Serializable]
    public enum PariticalCounterType
    {
        /// <summary>
        /// APC尘埃粒子计数器（台商3306）
        /// </summary>
        [Description("APC")]
        APC,
      
    }



}
