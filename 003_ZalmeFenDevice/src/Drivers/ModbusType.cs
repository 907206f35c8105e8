using System.Timers;
using ZalmeFen.Device.Interface;
using System.ComponentModel;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.GeneralModbus;
using System.Dynamic;
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// Modbus通讯方式
    /// </summary>
    public enum ModbusType
    {
        /// <summary>
        /// DEMO
        /// </summary>
        [Description("DEMO")]
        DEMO,
        /// <summary>
        /// Normal
        /// </summary>
        [Description("Normal")]
        Normal,
        /// <summary>
        /// TH302
        /// </summary>
        [Description("TH302")]
        TH302,

    }
}
