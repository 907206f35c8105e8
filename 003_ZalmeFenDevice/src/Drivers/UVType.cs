using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// UV类型
    /// </summary>
    public enum UVType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// UVTouch
        /// </summary>
        [Description("UVTouch")]
        UVTouch,
        /// <summary>
        /// UVRaw
        /// </summary>
        [Description("UVRaw")]
        UVRaw,
   }
}
