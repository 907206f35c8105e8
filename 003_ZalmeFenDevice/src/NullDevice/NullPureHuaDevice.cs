/*
 * Device double of type FFU that keeps two fan speeds in memory. SetFanVelocity writes the high or
 * low slot chosen by the mode, and ReadFanVelocity reads the same slot back; both return true.
 * Open, Close, InitAlarm and Switch report success and change nothing. The status members stay
 * UnConnected and not open.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.NullDevice
{
    public class NullPureHuaDevice : IPureHua
    {
        #region IMwDevice 成员

        public PersistenceObject ConnectId { get; set; }
        public string DeviceName => "";
        public bool IsOpen => false;
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public virtual bool InitAlarm() {
            return true;
        }
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }
        public string DeviceShowName { get; set; }
        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
        #endregion

        #region IPureHua 成员

        public FFUPO PO => this.ConnectId as FFUPO;

        /// <summary>
        /// Not linked to any fan method; it returns only what was last stored, which is 0 by
        /// default.
        /// </summary>
        public ushort PressData { get; set; }

        public ushort FanHighVelocity { get; set; }

        public ushort FanLowVelocity { get; set; }

        public bool SetFanVelocity(ushort velocity, ModeSwitch modeSwitch)
        {
            // Any ModeSwitch value other than High writes FanLowVelocity. For example,
            // SetFanVelocity(1200, ModeSwitch.High) followed by ReadFanVelocity with High gives
            // 1200, while the low slot keeps its earlier value, which is 0 on a new instance.
            if (modeSwitch == ModeSwitch.High)
                FanHighVelocity = velocity;
            else
                FanLowVelocity = velocity;
            return true;
        }

        /// <summary>
        /// velocity is passed by ref, so the caller's variable must be initialized before the call;
        /// its incoming value is then overwritten.
        /// </summary>
        public bool ReadFanVelocity(ref ushort velocity, ModeSwitch modeSwitch)
        {
            velocity = modeSwitch == ModeSwitch.High ? FanHighVelocity : FanLowVelocity;
            return true;
        }

        /// <summary>
        /// The flag and mode arguments are ignored; fan speeds and status stay as they were.
        /// </summary>
        public bool Switch(bool flag, ModeSwitch modeSwitch = ModeSwitch.Low)
        {
            return true;
        }

        public event Action<object, StateMode> StateChange;

        #endregion
        public Guid DeviceGuid { get;} = Guid.NewGuid();
        public Devicetype DeviceType { get; } = Devicetype.FFU;
        /// <summary>
        /// Get-only with an initializer, so it reads UnConnected for the object's whole life.
        /// </summary>
        public DeviceStatus DeviceStatus { get; } = DeviceStatus.UnConnected;
    }
}
