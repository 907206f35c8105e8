using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 测距仪类型
    ///</summary>
    [Serializable]
    public enum DiastimeterType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// CHR
        /// </summary>
        [Description("CHRocodile")]
        CHRocodile,
        /// <summary>
        /// ZW7000
        /// </summary>
        [Description("ZW7000")]
        ZW7000,
        /// <summary>
        /// 上潘LKG5000
        /// </summary>
        [Description("LKG5000")]
        LKG5000,
        /// <summary>
        /// 邦纳UB2000-30GM-I-V1-RT-US
        /// </summary>
        [Description("Banner")]
        Banner,
        /// <summary>
        /// 思科尔1002（RJ45通信）
        /// </summary>
        [Description("GPACON")]
        GPACON,
        /// <summary>
        /// 基恩士CF4000（RJ45通信）
        /// </summary>
        [Description("CF4000")]
        CF4000,
        /// <summary>
        /// 基恩士G7XL63（RJ45通信）
        /// </summary>
        [Description("G7XL63")]
        G7XL63,
        /// <summary>
        /// 基恩士CL3000（2206先进二期（RS通信）
        /// </summary>
        [Description("CL3000")]
        CL3000
    }



}
