/*
 * A light source wrapper that forwards to an inner IMwLamp. Identity members and events go
 * straight through. Open and each channel operation first check IsOpen, and when the device is
 * closed they return a not-open or already-open code without calling the driver. Results are
 * passed through IsSuccess, which hands them with the operation and device names to
 * DriverLibCommon.IsSuccess. Close on a closed lamp returns its code directly, without going
 * through IsSuccess.
 */
using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 光源：对底层光源驱动的封装，通道操作前检查设备是否打开，结果经 DriverLibCommon 记录。
    /// </summary>
    public class MwLamp : IMwLamp
    {
        /// <summary>
        /// 与底层对应的设备
        /// </summary>
        private readonly IMwLamp _lampLogic;

        public MwLamp(IMwLamp lamp)
        {
            _lampLogic = lamp;
        }

        /// <summary>
        /// Exposes the wrapped driver object itself.
        /// </summary>
        public IMwLamp Lamp => _lampLogic;

        public PersistenceObject ConnectId
        {
            get => _lampLogic.ConnectId;
            set => _lampLogic.ConnectId = value;
        }

        /// <summary>
        /// PO is null when ConnectId is not a LightPO.
        /// </summary>
        public LightPO PO => ConnectId as LightPO;

        public string DeviceName => _lampLogic.DeviceName;

        public string DeviceShowName
        {
            get => _lampLogic.DeviceShowName;
            set => _lampLogic.DeviceShowName = value;
        }

        public Guid DeviceGuid => _lampLogic.DeviceGuid;

        public Devicetype DeviceType => _lampLogic.DeviceType;

        public DeviceStatus DeviceStatus => _lampLogic.DeviceStatus;

        /// <summary>
        /// IsOpen is false when no inner lamp is set, so the guarded operations return a
        /// closed-device code.
        /// </summary>
        public bool IsOpen => _lampLogic != null && _lampLogic.IsOpen;

        public uint ChannelNumber => _lampLogic.ChannelNumber;

        public event DeviceTimeoutEvent DeviceTimeoutEvent
        {
            add => _lampLogic.DeviceTimeoutEvent += value;
            remove => _lampLogic.DeviceTimeoutEvent -= value;
        }

        public event DeviceErrorEvent DeviceErrorEvent
        {
            add => _lampLogic.DeviceErrorEvent += value;
            remove => _lampLogic.DeviceErrorEvent -= value;
        }

        public event DeviceMessageEvent DeviceMessageEvent
        {
            add => _lampLogic.DeviceMessageEvent += value;
            remove => _lampLogic.DeviceMessageEvent -= value;
        }

        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged
        {
            add => _lampLogic.DeviceStateChanged += value;
            remove => _lampLogic.DeviceStateChanged -= value;
        }

        /// <summary>
        /// This is an explicit interface implementation, so it can only be subscribed through an
        /// IMwDevice reference.
        /// </summary>
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add => _lampLogic.DeviceAlarmStateChanged += value;
            remove => _lampLogic.DeviceAlarmStateChanged -= value;
        }

        public virtual bool InitAlarm()
        {
            return _lampLogic.InitAlarm();
        }

        public DriverLibResult Open()
        {
            if (IsOpen)
            {
                // An already-open lamp is not reopened. The AlreadyOpen code still goes through
                // IsSuccess with the name "Open".
                return IsSuccess(DriverLibResult.DriverLibDeviceAlreadyOpen, "Open");
            }
            return IsSuccess(_lampLogic.Open(), "Open");
        }

        public DriverLibResult Close()
        {
            if (!IsOpen)
            {
                // This path skips IsSuccess, unlike Open's already-open path.
                return DriverLibResult.DriverLibDeviceAlreadyClose;
            }
            return IsSuccess(_lampLogic.Close(), "Close");
        }

        public DriverLibResult Turn(uint channel, bool onOff)
        {
            // The not-open code goes through IsSuccess like a driver result, so it is handled the
            // same way under the name "Turn".
            return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lampLogic.Turn(channel, onOff), "Turn");
        }

        public DriverLibResult GetIntensity(uint channel, ref int intensity)
        {
            // Only the driver writes intensity. When the lamp is closed, the caller's value is
            // left unchanged.
            return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lampLogic.GetIntensity(channel, ref intensity), "GetIntensity");
        }

        public DriverLibResult SetIntensity(uint channel, int value)
        {
            return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lampLogic.SetIntensity(channel, value), "SetIntensity");
        }

        public DriverLibResult GetState(uint channel, ref bool onOff)
        {
            return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lampLogic.GetState(channel, ref onOff), "GetState");
        }

        public DriverLibResult SoftwareTrigger(uint channel, int time)
        {
            return IsSuccess(!IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lampLogic.SoftwareTrigger(channel, time), "SoftwareTrigger");
        }

        /// <summary>
        /// The last argument is always an empty string. The result is whatever
        /// DriverLibCommon.IsSuccess returns for the given code.
        /// </summary>
        private DriverLibResult IsSuccess(DriverLibResult returnCode, string mess)
        {
            return DriverLibCommon.IsSuccess(returnCode, mess, DeviceName, "");
        }
    }
}
