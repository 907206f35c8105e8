/*
 * Enumerations for DFT parameter values, each labelled by a Description attribute; explicit
 * numbers keep the stored integers fixed.
 */
using ZalmeFen.Device.Drivers;
using System.ComponentModel;

namespace ZalmeFen.Device.DFT
{
    public enum AfdirEnum
    {
        [Description("B超前A为正")]
        APositive = 0,
        [Description("A超前B为正")]
        BPositive = 1,

    }

    public enum EgdaEnum
    {
        [Description("反向")]
        Reverse = 0,
        [Description("正向")]
        Positive = 1,
    }


    /// <summary>
    /// Numbering starts at 1, so 0 is not a named member.
    /// </summary>
    public enum ZEnum
    {
        [Description("DA输出PIMIN")]
        OUTMIN = 1,
        [Description("DA输出PIC")]
        OUTC = 2,

        [Description("采集模式")]
        Sampling = 3,
        [Description("复制模式")]
        Copy = 4
    }
}
