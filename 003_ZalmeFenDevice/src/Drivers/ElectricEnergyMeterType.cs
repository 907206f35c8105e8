using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 电子能源计量表类型
    /// </summary>
    public enum ElectricEnergyMeterType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// PM2100
        /// </summary>
        [Description("PM2100")]
        PM2100

    }


}
