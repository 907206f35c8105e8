using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 点位板卡类型
    /// </summary>
    public enum EnumCardType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// ACS卡之前
        /// </summary>
        [Description("ACS")]
        ACSCard,
        /// <summary>
        /// ACS最新 相机使用DMA模式
        /// </summary>
        [Description("ACSNew")]
        ACSNew,
        /// <summary>
        /// 欧姆龙
        /// </summary>
        [Description("OMRON")]
        PLC,
        /// <summary>
        /// 上海三动
        /// </summary>
        [Description("UMAC")]
        UMAC,
        /// <summary>
        /// Googal card. Descriptions are the text names, so keep each one unique within this enum.
        /// </summary>
        [Description("Googal")]
        Googal,
        /// <summary>
        /// Googal GTS series card, listed separately from Googal.
        /// </summary>
        [Description("GoogalGTS")]
        GoogalGTS,
        /// <summary>
        /// 台达卡
        /// </summary>
        [Description("Delta")]
        Delta,
    }
}
