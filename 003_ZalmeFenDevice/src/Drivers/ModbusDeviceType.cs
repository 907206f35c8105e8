using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// Modbus类型
    /// </summary>
    public enum ModbusDeviceType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// TH302
        /// </summary>
        [Description("TH302")]
        TH302, 
        /// <summary>
        /// E5CC over Modbus. This is a separate enum from HeaterType.E5CC, even though the text is
        /// the same.
        /// </summary>
        [Description("E5CC")]
        E5CC
    }
}
