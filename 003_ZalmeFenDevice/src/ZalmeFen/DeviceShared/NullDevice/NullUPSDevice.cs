/*
 * UPS device that reaches no hardware. Open and Close report no error, InitAlarm succeeds, and
 * IsOpen stays false with DeviceStatus UnConnected. The voltage, frequency and load properties are
 * plain stored values that start at 0 and change only when something sets them, and Mode starts at
 * its enum's default.
 */
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.DeviceShared.NullDevice
{
    public class NullUPSDevice : IMwDevice, IUPSPower
    {
        public Devicetype DeviceType { get; } = Devicetype.UPSPower;

        public DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;

        public PersistenceObject ConnectId { get ; set ; }
        public string DeviceName => "";

        public string DeviceShowName { get ; set ; }
        public bool IsOpen => false;
        /// <summary>
        /// Each instance gets a fresh Guid when it is created.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        /// <summary>
        /// Set values are returned unchanged, and nothing reads them from a device.
        /// </summary>
        public double InputFrequency { get ; set ; }
        public double OutputFrequency { get ; set ; }
        public double PositiveVoltage { get ; set ; }
        public double NegatveVoltage { get ; set ; }
        public double OutputVoltage { get ; set ; }
        public double InputVoltage { get ; set ; }
        public double RPhaseLoad { get ; set ; }
        public double SPhaseLoad { get ; set ; }
        public double TPhaseLoad { get ; set ; }
        public double WholePhaseLoad { get ; set ; }

        public UPSMode Mode { get; set; }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;

        public event Action<string> PowerStateChanged;

        /// <summary>
        /// Nothing was opened, so closing only reports success.
        /// </summary>
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool InitAlarm()
        {
            return true;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
    }
}
