using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 六维类型
    ///</summary>
    public enum HexapodType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// PI 650.53
        /// </summary>
        [Description("PI")]
        PI,
    }
}
