using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 电控类型
    ///</summary>
    public enum ElectricalType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,

        /// <summary>
        /// DFT
        /// </summary>
        [Description("DFT")]
        DFT,

        /// <summary>
        /// HS71
        /// </summary>
        [Description("HS71")]
        HS71,

    }


}
