/*
 * Models a water cooler that never talks to a device. Control calls report success, readings
 * return 0, and state properties keep their initial values: RunningState Running, IsRemote true
 * and ControlMode Int. Open reports success without setting IsOpen or DeviceStatus, whose private
 * setters are never called here. No event is raised in this class, including the alarm event
 * reached through the IMwDevice interface.
 */
using System;

using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device.NullDevice
{
    public class NullWaterCooler: IWaterCooler
    {

        public PersistenceObject ConnectId { get; set; }

        public string DeviceName
        {
            get { throw new NotImplementedException(); }
        }

        public string DeviceShowName { get; set; }

        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType { get { return Devicetype.WaterCooler; } }
        /// <summary>
        /// Never assigned here, so it stays at the enum's default value.
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; }
        public bool IsOpen { get; private set; }

        public WaterCoolerPO PO
        {
            get
            {
                return ConnectId as WaterCoolerPO;
            }
        }

        public WaterCoolerState RunningState { get; private set; } = WaterCoolerState.Running;
        public bool IsRemote { get; private set; } = true;
        public double ActualTemprature { get; private set; }
        /// <summary>
        /// This class property and the explicit IWaterCooler.SettingTemprature below have separate
        /// storage, so a value set through one is not seen through the other.
        /// </summary>
        public double SettingTemprature
        {
            get; set;
        }
        double IWaterCooler.SettingTemprature { get; set; }

        public WCControlMode ControlMode { get; set; } = WCControlMode.Int;

        public double Flowrate
        {
            get
            {
                return 0;
            }
        }

        public double Pressure
        {
            get
            {
                return 0;
            }
        }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        /// <summary>
        /// Backing event for the explicit IMwDevice event; handlers added through the interface are
        /// stored here but never invoked.
        /// </summary>
        private event Action<long, bool> deviceAlarmStateChanged;
        event Action<long, bool> IMwDevice.DeviceAlarmStateChanged
        {
            add { deviceAlarmStateChanged += value; }
            remove { deviceAlarmStateChanged -= value; }
        }

        public virtual bool InitAlarm() { return true; }

        public event Action StateChanged;
        public event EventHandler<WaterCoolerAlarmArgs> AlarmEvent;



        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool Connect()
        {
            return true;
        }

        public bool DisConnect()
        {
            return true;
        }

        public double GetActualTemperature()
        {
            return 0;
        }

        public double GetFlowRate()
        {
            return 0;
        }

        public bool GetMashineStatus()
        {
            return false;
        }

        /// <summary>
        /// Always 0, not the SettingTemprature value.
        /// </summary>
        public double GetSetTemperature()
        {
            return 0;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool Run()
        {
            return true;
        }

        /// <summary>
        /// Returns false and stores nothing, so neither SettingTemprature nor GetSetTemperature is
        /// changed by it.
        /// </summary>
        public bool SetTemperature(double setTemp)
        {
            return false;
        }

        public bool StartMonitor()
        {
            return true;
        }

        public bool Stop()
        {
            return true;
        }

        public bool StopMonitor()
        {
            return true;
        }
    }
}
