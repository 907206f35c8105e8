/*
 * Stands in for a general device without touching hardware: Open and Close return DriverLibNoError
 * and InitAlarm returns true, and none of them does any other work. It derives from
 * AbstractGeneralCircleDevice and implements IGeneralDevice. Its identity and state members are
 * plain settable properties that keep whatever a caller stores. PO only reinterprets ConnectId, so
 * setting ConnectId is the only way to give PO a value.
 */
using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    public class NullGeneralDevice : AbstractGeneralCircleDevice, IGeneralDevice
    {
        public NullGeneralDevice()
            : base()
        {
        }

        /// <summary>
        /// 设备类型
        /// </summary>
        public Devicetype DeviceType { get; set; } = Devicetype.General;

        /// <summary>
        /// 设备连接对象
        /// </summary>
        public PersistenceObject ConnectId { get; set; }
        /// <summary>
        /// 设备名称
        /// </summary>
        public string DeviceName { get; set; }

        /// <summary>
        /// 显示名
        /// </summary>
        public string DeviceShowName { get; set; }

        /// <summary>
        /// Backing delegate for the explicitly implemented IMwDevice.DeviceAlarmStateChanged.
        /// Because the event is explicit, code must hold an IMwDevice reference to subscribe; a
        /// NullGeneralDevice-typed reference cannot see it.
        /// </summary>
        private Action<long, bool> deviceAlarmStateChanged;
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                this.deviceAlarmStateChanged += value;
            }
            remove
            {
                this.deviceAlarmStateChanged -= value;
            }
        }

        /// <summary>
        /// 设备变化通知
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// 设备通讯超时事件
        /// 当设备通讯多次(CircleTimeoutStopCount)不通讯时,可判定为超时。
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;

        /// <summary>
        /// 设备错误事件
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;

        /// <summary>
        /// 设备通讯消息事件
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;

        /// <summary>
        /// No initializer, so the value is Guid.Empty until a caller assigns one.
        /// </summary>
        public Guid DeviceGuid { get; set; }

        /// <summary>
        /// 设备状态
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; }

        /// <summary>
        /// Open and Close leave this untouched, so it stays false until a caller sets it.
        /// </summary>
        public bool IsOpen { get; set; }

        /// <summary>
        /// Uses an as-cast, so it is null both when ConnectId is null and when ConnectId holds a
        /// PersistenceObject that is not a GeneralDevicePO.
        /// </summary>
        public GeneralDevicePO PO
        {
            get { return this.ConnectId as GeneralDevicePO; }
        }

        public virtual bool InitAlarm() {
            return true;
        }

        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
    }
}
