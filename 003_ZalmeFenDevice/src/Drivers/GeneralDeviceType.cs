using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 通用设备类型
    ///</summary>
    [Serializable]
    public enum GeneralDeviceType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// NCG
        /// </summary>
        [Description("NCG")]
        NCG,
        /// <summary>
        /// 温度控制器，思信迪TDAAM-SIT1000
        /// </summary>
        [Description("SIT1000")]
        SIT1000,
        /// <summary>
        /// V640 激光功率控制器
        /// </summary>
        [Description("V640")]
        V640,
        /// <summary>
        /// K100 摄像头PTCD控制器
        /// </summary>
        [Description("BAILEYK")]
        BAILEYK,
        /// <summary>
        /// MD200 角光阑控制器
        /// </summary>
        [Description("MD200")]
        MD200,
        /// <summary>
        /// 日本山武,C7G测湿设备M412  2112S1面形调节系统
        /// </summary>
        [Description("azbilC7G")]
        azbilC7G,
        /// <summary>
        /// 格斯等离子系统
        /// </summary>
        [Description("PLASMA")]
        PLASMA,
        /// <summary>
        /// 2204S4弦高仪改造用
        /// </summary>
        [Description("Navitar")]
        Navitar,
        /// <summary>
        /// 镜筒破空设备
        /// </summary>
        [Description("KOGANEI")]
        KOGANEI,
        /// <summary>
        /// 威胜DTSU666
        /// </summary>
        [Description("DTSU666")]
        DTSU666,
        /// <summary>
        /// defc-ks15a，串口版EFEM气控单元
        /// </summary>
        [Description("DEFKS15A")]
        DEFKS15A,
        /// <summary>
        /// CIP-C1281
        /// </summary>
        [Description("CIPC1281")]
        CIPC1281,
    }



}
