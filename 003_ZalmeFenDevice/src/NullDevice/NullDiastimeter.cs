/*
 * A rangefinder device implementing IDiastimeter, IDiastimeterExpand and IMwDevice with no
 * hardware behind it. Open and Close only switch IsOpen and DeviceStatus and return
 * DriverLibNoError. Connect, Start, Stop and the configuration setters return without effect, and
 * both GetLastSample overloads report a distance of 0. PO is derived from ConnectId, so it stays
 * null until a DiastimeterPO is assigned there.
 */
using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// 示空测距仪设备
    /// </summary>
    public class NullDiastimeter : IDiastimeter, IDiastimeterExpand, IMwDevice
    {
        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event; handlers added
        /// through the interface are stored here.
        /// </summary>
        event Action<long, bool> deviceAlarmStateChanged;
        /// <summary>
        /// Explicit implementation, so subscribing requires an IMwDevice reference.
        /// </summary>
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

        public uint ChrHandle
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public bool IsConnected
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设备的唯一标识符
        /// </summary>
        public PersistenceObject ConnectId
        {
            // Assign a DiastimeterPO here to make PO non-null; any other type, or null, leaves PO
            // null.
            get;
            set;
        }

        /// <summary>
        /// 设备名称 string
        /// </summary>
        public string DeviceName { get { return "ZW7000"; } }

        /// <summary>
        /// 设备简称 string
        /// </summary>
        public string DeviceShowName
        {
            get
            {
                throw new NotImplementedException();
            }
            set
            {
                throw new NotImplementedException();
            }
        }

        public System.Guid DeviceGuid
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        /// <summary>
        /// 设备类型 enum
        /// </summary>
        public Devicetype DeviceType { get { return Devicetype.Diastimeter; } }

        /// <summary>
        /// 设备状态 enum
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; }

        /// <summary>
        /// Changed only by Open and Close; Connect and DisConnect leave it alone.
        /// </summary>
        public bool IsOpen { get; private set; }

        /// <summary>
        /// NullDiastimeters PO
        /// </summary>
        public DiastimeterPO PO
        {
            // The as cast yields null instead of throwing when ConnectId is null or of another
            // type.
            get { return ConnectId as DiastimeterPO; }
        }

        /// <summary>
        /// 超时处理委托
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;

        /// <summary>
        /// 错误处理委托
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;

        /// <summary>
        /// 消息处理委托
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;

        /// <summary>
        /// 设备状态改变委托
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// 设备关闭
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Close()
        {
            // Always succeeds, even if the device was never opened.
            IsOpen = false;
            DeviceStatus = Model.DeviceStatus.UnConnected;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Connect and DisConnect change neither IsOpen nor DeviceStatus; only Open and Close do.
        /// </summary>
        public void Connect()
        {

        }

        public void DisConnect()
        {

        }

        public void GetAnalogOutput(int channelIndex, out float minVoltage, out float maxVoltage)
        {
            throw new NotImplementedException();
        }

        public void GetAnalogOutputExtend(int channelIndex, out float minDistance, out float maxDistance, out float minVol, out float maxVol, out float invalidVol)
        {
            throw new NotImplementedException();
        }

        public void GetLastSample(out double distance)
        {
            // Always 0, so a consumer sees a constant zero reading whatever offset or mode was
            // set.
            distance = 0;
        }

        /// <summary>
        /// taskNum is ignored; the result equals that of the parameterless overload.
        /// </summary>
        public void GetLastSample(int taskNum, out double distance)
        {
            distance = 0;
        }

        /// <summary>
        /// 打开设备
        /// </summary>
        /// <returns></returns>
        public DriverLibResult Open()
        {
            // Marks the device connected without any communication; repeated calls assign the same
            // values again.
            IsOpen = true;
            DeviceStatus = Model.DeviceStatus.Connected;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// The analog mapping is accepted and discarded; nothing is stored by either setter.
        /// </summary>
        public void SetAnalogOutput(int channelIndex, int signalId, float minDistance, float maxDistance)
        {
            
        }

        public void SetAnalogOutputExtended(int channelIndex, int signalId, float minDistance, float maxDistance, float minVol, float maxVol, float invalidVol)
        {
            
        }

        /// <summary>
        /// The offset is not kept, so GetLastSample still reports 0 after a call such as
        /// SetOffset(2.5).
        /// </summary>
        public void SetOffset(double offset)
        {

        }

        /// <summary>
        /// The default of 1000 applies only when the caller omits the argument; the value is
        /// discarded either way.
        /// </summary>
        public void SetTimeInterval(long interval = 1000)
        {

        }

        /// <summary>
        /// Start and Stop change no state, so a sample read after Start is still 0.
        /// </summary>
        public void Start()
        {

        }

        public void Stop()
        {

        }

        /// <summary>
        /// 设置测距回零
        /// </summary>
        public void ZeroReset()
        {

        }

        public event Action<double> OnTimeSample;

        /// <summary>
        /// The measurement settings below are virtual no-ops, so a derived class can give them
        /// behaviour.
        /// </summary>
        public virtual void SetMeasureMode(int mode)
        {
        }

        public virtual void SetAverageTime(int timeType)
        {
        }

        public virtual void SetMask(double value1)
        {
        }

        public virtual void SetMask(double value1, double value2)
        {
        }
    }
}
