using System;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 红外测距仪类型
    ///</summary>
    [Serializable]
    public enum RangeFinderType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// 欧姆龙
        /// </summary>
        [Description("OmronRangeFinder")]
        OmronRangeFinder
    }
}
