using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 读卡器类型
    /// </summary>
    public enum CardReaderType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// PUA扫码器
        /// </summary>
        [Description("PUACardReader")]
        PUACardReader,
        /// <summary>
        /// Pegasus伪卡
        /// </summary>
        [Description("PegasusCardReader")]
        PegasusCardReader
    }





}
