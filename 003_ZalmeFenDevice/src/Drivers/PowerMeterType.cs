using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 能量计类型
    ///</summary>
    [Serializable]
    public enum PowerMeterType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// 大昕Integra
        /// </summary>
        [Description("Integra")]
        Integra,
        /// <summary>
        /// 大昕Lynk
        /// </summary>
        [Description("Lynk")]
        Lynk,
        /// <summary>
        /// 精压
        /// </summary>
        [Description("CSPlugR")]
        CSPlugR
    }
}
