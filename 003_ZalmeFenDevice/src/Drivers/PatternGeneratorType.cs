using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 光机PG类型
    ///</summary>
    public enum PatternGeneratorType
    {

        /// <summary>
        /// PG310
        /// </summary>
        [Description("PG310")]
        PG310,

        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// CG513MP
        /// </summary>
        [Description("CG513MP")]
        CG513MP
    }
}
