/*
 * A laser device built on AbstractLaser whose connect, enable, transmit, open and close calls all
 * report success without doing anything. Its parameter properties (Current, Power, Frequence,
 * Gate, Mode and Temperature) have no setter or initializer here, so they stay null. State returns
 * an empty string. The identity and status properties are plain settable auto-properties, so
 * whatever a caller assigns is simply kept.
 */
using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.GeneralLaser;
using ZalmeFen.Device.GeneralLaser.Interface;
using ZalmeFen.Device.Model;

using DeviceStatus = ZalmeFen.Device.Model.DeviceStatus;
using Timer = System.Timers.Timer;
using ZalmeFen.Device.Communications;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空激光器
    /// </summary>
    public class NullLaser : AbstractLaser, ILaser
    {
        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event.
        /// </summary>
        private event Action<long, bool> deviceAlarmStateChanged;
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                deviceAlarmStateChanged += value;
            }
            remove
            {
                deviceAlarmStateChanged -= value;
            }
        }

        /// <summary>
        /// Virtual no-op that reports success; a derived class can replace it.
        /// </summary>
        public virtual bool InitAlarm()
        {
            return true;
        }

        #region 公开属性
        public override ILaserParam<double> Current { get; }

        public event DeviceErrorEvent DeviceErrorEvent;

        public event DeviceMessageEvent DeviceMessageEvent;
        public override AbstractLaserPower Power { get; }
        public override ILaserParam<int> Frequence { get; }
        public override ILaserParam<Enum> Gate {get;}
        public override ILaserParam<Enum> Mode { get; }
        public override ILaserState<double> Temperature { get;}
        #endregion

        /// <summary>
        /// 设备的唯一标识符
        /// </summary>
        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 设备简称
        /// </summary>
        public string DeviceShowName { get; set; }

        /// <summary>
        /// 设备GUID
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// 设备类型
        /// </summary>
        public Devicetype DeviceType { get; set; } = Devicetype.Laser;

        /// <summary>
        /// 设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary>
        /// 激光器PO
        /// </summary>
        public LaserPO PO
        {
            // Null unless ConnectId holds a LaserPO.
            get { return ConnectId as LaserPO; }
        }


        /// <summary>
        /// Open and Close do not set this; it changes only when a caller assigns it.
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// Not assigned anywhere in this class.
        /// </summary>
        protected override IComHelper Controller { get; set; }

        /// <summary>
        /// 设备通讯状态委托
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// Leaves IsOpen and DeviceStatus untouched, as Open does.
        /// </summary>
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public override bool Connect()
        {
            return true;
        }

        /// <summary>
        /// The timeout is ignored by both Enable and Disable, and both return true at once.
        /// </summary>
        public bool Disable(int timeout)
        {
            return true;
        }

        public override bool DisConnect()
        {
            return true;
        }

        public bool Enable(int timeout)
        {
            return true;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Always the empty string, whatever calls came before.
        /// </summary>
        public override string State()
        {
            return "";
        }

        public bool StopTransmit()
        {
            return true;
        }

        /// <summary>
        /// No emission state is kept, so StopTransmit before Transmit also returns true.
        /// </summary>
        public bool Transmit()
        {
            return true;
        }
    }
}
