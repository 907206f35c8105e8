using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 激光器类型
    /// </summary>
    [Serializable]
    public enum LaserType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// PI
        /// </summary>
        [Description("PI")]
        PI,
        /// <summary>
        /// 新函数
        /// </summary>
        [Description("PI2")]
        PI2,
        /// <summary>
        /// 高斯激光器
        /// </summary>
        [Description("Gauss")]
        Gauss,
        /// <summary>
        /// 高斯激光 MSD系列，高斯和IDSC合并
        /// </summary>
        [Description("GaussMSD")]
        GaussMSD,
        /// <summary>
        /// PYD系列，COOLTECH IDSC
        /// </summary>
        [Description("GaussPYD")]
        GaussPYD,
        /// <summary>
        /// PicoYLGreen  激光器
        /// </summary>
        [Description("PicoYLGreen")]
        PicoYLGreen,
        /// <summary>
        /// AVIA
        /// </summary>
        [Description("AVIA")]
        AVIA,
        /// <summary>
        /// 川通激光器
        /// </summary>
        [Description("Trumpf")]
        Trumpf,
        /// <summary>
        /// Second Trumpf driver, separate from Trumpf. Values are positional, so add new lasers
        /// only at the end of the enum.
        /// </summary>
        [Description("Trump2Laser")]
        Trump2Laser,
        /// <summary>
        /// 猎户座激光器
        /// </summary>
        [Description("OrionLaser")]
        OrionLaser,
        /// <summary>
        /// 光纤激光器
        /// </summary>
        [Description("IPGE")]
        IPGE,
        /// <summary>
        /// InnoAOC激光器
        /// </summary>
        [Description("InnoAOC")]
        InnoAOC,
        /// <summary>
        /// 相干激光器
        /// </summary>
        [Description("CoherentLaser")]
        CoherentLaser,
        /// <summary>
        /// 光谷光电激光器 光光模块和32通道功分器驱动控制仓
        /// </summary>
        [Description("SpTalon")]
        SpTalon,
        /// <summary>
        /// 合肥聚星光电 105激光器
        /// </summary>
        [Description("PIDALaser")]
        PiDALasaer,
        /// <summary>
        /// PIDALaser以2021年4月27日之后的驱动板
        /// </summary>
        [Description("PI2021")]
        PiLasaer2021,
        /// <summary>
        /// 合肥泰哥 217激光器
        /// </summary>
        [Description("TangorLaser")]
        TangorLaser,
        /// <summary>
        /// 北京镭光迅创 GRACE激光器
        /// </summary>
        [Description("Grace")]
        Grace,
        /// <summary>
        /// 中科微至GXP激光器
        /// </summary>
        [Description("GxpLaser")]
        Gxp,
        /// <summary>
        /// 大恒图像
        /// </summary>
        [Description("FLP8L")]
        FLP8L,
        /// <summary>
        /// 高斯 PS系列
        /// </summary>
        [Description("GaussPS")]
        GaussPS,
        /// <summary>
        /// 高斯 PS系列第二版SDK
        /// </summary>
        [Description("GaussPS2")]
        GaussPS2,
        /// <summary>
        /// 国产高光谱激光器
        /// </summary>
        [Description("SMATLas")]
        SMATLas,
        /// <summary>
        /// 中科瞬成
        /// </summary>
        [Description("CSOL")]
        CSOL,
        /// <summary>
        /// 相干 常州 COHERENT
        /// </summary>
        [Description("CARBIDE")]
        CARBIDE,
        /// <summary>
        /// YOGO
        /// </summary>
        [Description("Torchlight")]
        Torchlight,
        /// <summary>
        /// BLAZER 
        /// </summary>
        [Description("BLAZER")]
        BLAZER,
        /// <summary>
        /// CSO2 超光速，杭州奥创光子
        /// 连接方式采用socket
        /// </summary>
        [Description("OuLing")]
        OuLing,
        /// <summary>
        /// Second Orion driver, separate from OrionLaser. Several members (GQucik, PiDALasaer)
        /// differ in spelling from their Description. Code that looks them up by text must use the
        /// Description, and code using the member name must keep it exactly as written.
        /// </summary>
        [Description("Orion2Laser")]
        Orion2Laser,
        /// <summary>
        /// GQucik
        /// </summary>
        [Description("GQuick")]
        GQucik,
        /// <summary>
        /// SpTalon三代微型激光器
        /// </summary>
        [Description("SpTalonMicro")]
        SpTalonMicro,
        /// <summary>
        /// 长春新产
        /// </summary>
        [Description("FORMULAUltra")]
        FORMULAUltra,
        /// <summary>
        /// 谱源光电
        /// </summary>
        [Description("MonacaP")]
        MonacaP,

        /// <summary>
        /// OPC激光单元
        /// </summary>
        [Description("OPC2LaserUnit")]
        OPC2LaserUnit,
    }
}
