using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 照度计类型
    /// </summary>
    public enum LightMeterType
    {
        /// <summary>
        /// UVLight
        /// </summary>
        [Description("UVLight")]
        UVLight
    }
}
