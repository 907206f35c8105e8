/*
 * Device type enums for barcode scanners, dust collectors, FFUs, IO cards and power supplies, each
 * starting with DEMO = 0. A description lookup such as LaserPO.GetEnumDes returns the Description
 * text, not the member name. The two differ only in EnumIOType.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.ComponentModel;

    [Serializable]
    public enum BarcodeScannerType
    {
        [Description("DEMO")]
        DEMO = 0,

        [Description("MT65")]
        MT65 = 1,

        [Description("GD4500")]
        GD4500 = 2,

        [Description("GFS4400")]
        GFS4400 = 3,

        [Description("COGNEX")]
        COGNEX = 4,

        [Description("VIAWA051")]
        VIAWA051 = 5,

        [Description("IS1741")]
        IS1741 = 6,

        [Description("Wayzim")]
        Wayzim = 7,

        [Description("RFIDReader")]
        RFIDReader = 8,

        [Description("MCR")]
        MCR = 9,

        [Description("GFS4400Tcp")]
        GFS4400Tcp = 10,

        [Description("HIKID800")]
        HIKID800 = 11,

        [Description("SC6500")]
        SC6500 = 12,

        [Description("BCG2000")]
        BCG2000 = 13,

        [Description("SRX100W")]
        SRX100W = 14,
    }

    public enum DustCollectorType
    {
        [Description("DEMO")]
        DEMO = 0,

        [Description("PureHua")]
        PureHua = 1
    }

    #region FFU

    /// <summary>
    /// FFU类型
    /// </summary>
    public enum FFUType
    {
        [Description("DEMO")]
        DEMO = 0,

        /// <summary>
        /// Unnumbered members count on from DEMO = 0, so EFU is 1 and Hefil is 5. Inserting a
        /// member shifts the ones after it.
        /// </summary>
        [Description("EFU")]
        EFU,

        [Description("PureHua")]
        PureHua,

        [Description("AAF")]
        AAF,

        [Description("MayAir")]
        MayAir,

        [Description("Hefil")]
        Hefil
    }

    #endregion FFU

    #region IO

    /// <summary>
    /// Io卡类
    /// </summary>
    public enum EnumIOType
    {
        [Description("DEMO")]
        DEMO = 0,

        /// <summary>
        /// Here the Description appends "IO" to the member name, so a description lookup returns
        /// that text rather than the name. Four of the seven non-DEMO members follow this pattern,
        /// and the other three already end in IO.
        /// </summary>
        [Description("OmronIO")]
        Omron = 1,

        [Description("UmacIO")]
        Umac = 2,

        [Description("AcsIO")]
        Acs = 3,

        [Description("AcsNewIO")]
        AcsNewIO = 4,

        [Description("GvnIO")]
        Gvn = 5,

        [Description("GoogalIO")]
        GoogalIO = 6,

        [Description("DeltaIO")]
        DeltaIO = 7
    }

    #endregion IO

    #region 电源

    public enum EnumPowerType
    {
        [Description("DEMO")]
        DEMO = 0,

        [Description("UTP8000M")]
        UTP8000M = 1,

        [Description("UDP8000M")]
        UDP8000M = 2,

        [Description("IV36")]
        IV36 = 3,

        [Description("UDP6720")]
        UDP6720 = 4,
        /// <summary>
        /// Every value here is explicit, from 0 to 5, so reordering the members keeps their
        /// numbers.
        /// </summary>
        [Description("LW605EC")]
        LW605EC=5,
    }

    #endregion 电源
}
