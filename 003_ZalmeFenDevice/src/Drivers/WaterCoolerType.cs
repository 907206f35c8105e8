using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 水冷机类型
    ///</summary>
    [Serializable]
    public enum WaterCoolerType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// SMC
        /// </summary>
        [Description("SMC")]
        SMC,
        /// <summary>
        /// DOLUYO
        /// </summary>
        [Description("DOLUYO")]
        DOLUYO,
        /// <summary>
        /// CoolingStyle
        /// </summary>
        [Description("CoolingStyle")]
        CoolingStyle,
        /// <summary>
        /// 思科尔Chiller
        /// </summary>
        [Description("Chiller")]
        Chiller
    }
}
