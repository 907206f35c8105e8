using System;
using ZalmeFen.Device.Interface;
using ZalmeFen.Driver;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// Each member is a distinct bit, so categories can be combined with bitwise OR and tested with
    /// AND. For example, ConnectionStatus|Temperature equals 5.
    /// </summary>
    public enum MDeviceStatusCategories
    {
        /// <summary>None.
        /// </summary>
        None = 0,
        /// <summary>Connection status reported by <see cref="IMwDevice.GetConnectionStatus"/>
        /// </summary>
        ConnectionStatus = 1 << 0,
        /// <summary>Scanning status reported by <see cref="IMwDevice.IsScanning"/>
        /// </summary>
        ScanningStatus = 1 << 1,
        /// <summary>Temperature status reported by <see cref="IMwDevice.IsTemperatureOk"/>
        /// </summary>
        Temperature = 1 << 2,
        /// <summary>Shutter status reported by <see cref="IMwDevice.IsShutterOpen"/>
        /// </summary>
        ShutterStatus = 1 << 3,
        /// <summary>Safety interlock status reported by <see cref="IMwDevice.IsSafetyOk"/>
        /// </summary>
        Interlocks = 1 << 4,
        /// <summary>Device specific status reported by <see cref="IMwDevice.IsDeviceOk"/>
        /// </summary>
        DeviceSpecific = 1 << 5,
        /// <summary>Digital input status reported by <see cref="IMwDevice.DigitalInputStatus"/>
        /// </summary>
        DigitalInputStatus = 1 << 6,
        /// <summary>Digital output status reported by <see cref="IMwDevice.DigitalOutputStatus"/>
        /// </summary>
        DigitalOutputStatus = 1 << 7,
        /// <summary>Analog input status reported by <see cref="IMwDevice.AnalogInputStatus"/>
        /// </summary>
        AnalogInputStatus = 1 << 8,
        /// <summary>Analog output status reported by <see cref="IMwDevice.AnalogOutputStatus"/>
        /// </summary>
        AnalogOutputStatus = 1 << 9,
        /// <summary>Laser position status reported by <see cref="IMwDevice.XYGalvoPosition"/>
        /// </summary>
        LaserPositionStatus = 1 << 10,
        /// <summary>Galvo Position and velocity status
        /// </summary>
        XY2GalvoStatus = 1 << 11,
        /// <summary>Gantry Position and velocity Status
        /// </summary>
        GSBGalvoStatus = 1 << 12,

        /// <summary>Multiple Object Tracking Feedback
        /// </summary>
        MOTF0Position = 1 << 13,
        /// <summary>
        /// Uses bit 14. The next category would take 1 &lt;&lt; 15, so no existing bit is reused.
        /// </summary>
        MOTF1Position = 1 << 14,
    };
}
