using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    ///<summary>
    /// 光源类型
    ///</summary>
    [Serializable]
    public enum LightType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// OPT
        /// </summary>
        [Description("OPT")]
        OPT,
        /// <summary>
        /// DKZ04
        /// </summary>
        [Description("DKZ")]
        DKZ,
        /// <summary>
        /// 明锐理想LC-300A
        /// </summary>
        [Description("LC")]
        LC,
        /// <summary>
        /// 明锐理想LC
        /// </summary>
        [Description("LC_51_61")]
        LC_51_61,
        /// <summary>
        /// VLE
        /// </summary>
        [Description("VLELight")]
        VLELight,
        /// <summary>
        /// Moran light. HF4 and HF5 below have no Description, so a lookup by Description does not
        /// find them.
        /// </summary>
        [Description("Moran")]
        Moran,
        /// <summary>
        /// HF4的通讯方式方式是LCSPRINT控制器的通讯方式无关，HF4可以与任何控制器组合来使用
        /// </summary>
        HF4,
        /// <summary>
        /// HF5的通讯方式方式是LCSPRINT控制器的通讯方式无关，HF5可以与任何控制器组合来使用
        /// </summary>
        HF5,
        /// <summary>
        /// VLRB
        /// </summary>
        [Description("VLRB")]
        VLRB,
        /// <summary>
        /// VLRW
        /// </summary>
        [Description("VLRW")]
        VLRW,
        /// <summary>
        /// 泌溪ECX/SRO-CA-MINXI())
        /// </summary>
        [Description("Minxi")]
        Minxi,
        /// <summary>
        /// 思科尔SCV48504C-00025####-0006##############-40##-40##
        /// </summary>
        [Description("SCV48504C")]
        SCV48504C,
        /// <summary>
        /// DKZ6X
        /// </summary>
        [Description("DKZ6X")]
        DKZ6X,
        /// <summary>
        /// PD2
        /// </summary>
        [Description("PD2")]
        PD2,
        ///<summary>
        /// IPD-0P8A
        ///</summary>
        [Description("IPD_0P8A")]
        IPD_0P8A,
        /// <summary>
        /// DKZ8X
        /// </summary>
        [Description("DKZ8X")]
        DKZ8X,
        /// <summary>
        /// 威雅科技照明
        /// </summary>
        [Description("WeiYa")]
        WeiYa,
        /// <summary>
        /// VLE定制热沉铜板 用铜板做热沉的VLE-1500LH
        /// </summary>
        [Description("VLDDY")]
        VLDDY,
        /// <summary>
        /// VLE_2024定制伸出支架线夹 VLE-15000H-1L-667D
        /// </summary>
        [Description("VLE2024")]
        VLE2024,
        /// <summary>
        /// 光频 附加2个高亮光源 VLE-H
        /// </summary>
        [Description("LFP")]
        LFP,
        /// <summary>
        /// 精亮光电 冷光源
        /// </summary>
        [Description("JLDDC")]
        JLDDC,
        /// <summary>
        /// 迈思微光源ThorLabs观察镜头光源配套SOLIS系列
        /// </summary>
        [Description("A20980")]
        A20980,
        /// <summary>
        /// 2206改造
        /// </summary>
        [Description("Rsee")]
        Rsee,
        /// <summary>
        /// 将明锐理想LC环形光源分为4个通道
        /// </summary>
        [Description("DPS4TD")]
        DPS4TD,
        /// <summary>
        /// QNSZ8T光源，八通道
        /// </summary>
        [Description("QNSZ8T")]
        QNSZ8T,
        /// <summary>
        /// 2406SP飞行台光源，四通道
        /// </summary>
        [Description("GKI4LHW")]
        GKI4LHW,
        /// <summary>
        /// 2024年10月光频光源
        /// </summary>
        [Description("MPD5")]
        MPD5,
        /// <summary>
        /// 安捷伦飞行台荧光灯主机RJ45光源
        /// </summary>
        [Description("AFRJLACC")]
        AFRJLACC,
        /// <summary>
        /// 单机台
        /// </summary>
        [Description("VLQH")]
        VLQH
    }
}
