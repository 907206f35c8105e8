using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 加热器类型
    ///</summary>
    public enum HeaterType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// 欧姆龙温控 
        /// </summary>
        [Description("E5CC")]
        E5CC,
        /// <summary>
        /// PID15v-PWM
        /// </summary>
        [Description("E5CC_T")]
        E5CC_T,
        /// <summary>
        /// 山武,日本,减湿器,度C7G版本 M412  g1700843面形调节系统
        /// </summary>
        [Description("azbilC7GNew")]
        azbilC7GNew,
    }
}
