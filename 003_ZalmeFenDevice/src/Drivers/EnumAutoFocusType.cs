using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 自动聚焦类型
    /// </summary>
    public enum EnumAutoFocusType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// 微科研Mv-OTEM
        /// </summary>
        [Description("Mvotem")]
        Mvotem,
        /// <summary>
        /// 微科研Mv-OTEM5
        /// </summary>
        [Description("Mvotem5")]
        Mvotem5
    }
}
