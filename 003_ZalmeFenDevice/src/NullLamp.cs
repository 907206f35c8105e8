using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device
{
    public class NullLamp : IMwLamp
    {
        public PersistenceObject ConnectId { get; set; }

        public string DeviceName { get; private set; }

        public string DeviceShowName { get; set; }

        public Guid DeviceGuid { get; private set; }

        /// <summary>
        /// 光源的通道数为9
        /// </summary>
        public uint ChannelNumber { get; private set; } = 9;

        public Devicetype DeviceType { get; private set; } = Devicetype.Lamp;

        /// <summary>
        /// Has no initializer and is never assigned here, so it keeps the enum's default value;
        /// Open and Close leave it unchanged.
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; }

        public bool IsOpen { get; private set; }

        public LightPO PO => ConnectId as LightPO;
        #region 事件

        /// <summary>
        /// 状态改变事件
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        /// <summary>
        /// 设备超时事件
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        /// <summary>
        /// 设备报错事件
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;
        /// <summary>
        /// 设备事件
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;
        private event Action<long, bool> deviceAlarmStateChanged;
        /// <summary>
        /// Visible only through an IMwDevice reference; add and remove forward to
        /// deviceAlarmStateChanged.
        /// </summary>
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

       public virtual bool InitAlarm()
            => true;

        #endregion
        /// <summary>
        /// 关闭光源
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Close()
        {
            IsOpen = false;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 获取当前亮度
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="intensity"></param>
        /// <returns></returns>
        public DriverLibResult GetIntensity(uint channel, ref int intensity)
        {
            // intensity keeps the caller's value, so after SetIntensity(1, 200) a read that passes
            // in 0 still gets 0.
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 打开光源
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Open()
        {
            IsOpen = true;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 设置光源亮度
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public DriverLibResult SetIntensity(uint channel, int value)
        {
           // Any channel number is accepted, including values at or beyond ChannelNumber, such as
           // 9 or 100.
           return DriverLibResult.DriverLibNoError;
        }
         
        /// <summary>
        /// 软件触发光源ontime时间，ontime单位为:us
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="time"></param>
        /// <returns></returns>
        public DriverLibResult SoftwareTrigger(uint channel, int time)
        {
            // time is ignored, so no on-time pulse of any length is produced.
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 开启关闭光源
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="onOff"></param>
        /// <returns></returns>
        public DriverLibResult Turn(uint channel, bool onOff)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 获取灯的状态
        /// </summary>
        /// <param name="channel"></param>
        /// <param name="onOff"></param>
        /// <returns></returns>
        public DriverLibResult GetState(uint channel, ref bool onOff)
        {
            // onOff is not written, so Turn(0, true) followed by GetState with false passed in
            // still reports false.
            return DriverLibResult.DriverLibNoError;
        }
    }
}
