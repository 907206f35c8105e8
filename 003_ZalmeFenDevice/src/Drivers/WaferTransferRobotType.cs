using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 机械手类型
    /// </summary>
    public enum WaferTransferRobotType
    {
        /// <summary>
        /// Demo robot. It is value 0 and is the default for an unset field.
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// 尼得科机械手
        /// </summary>
        [Description("Nidec")]
        Nidec
    }
}
