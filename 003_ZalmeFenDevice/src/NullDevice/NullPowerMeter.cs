using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;


namespace ZalmeFen.Device.NullDevice
{
    public class NullPowerMeter : IPowerMeter
    {
        #region IPowerMeter 成员
        public PersistenceObject ConnectId { get ; set; }
        public string DeviceName { get ; set; }
        public string DeviceShowName { get ; set; }
        public Guid DeviceGuid { get; set; }
        public DeviceStatus DeviceStatus { get; set; }
        public bool IsOpen { get; set; }
        /// <summary>
        /// BeginSampling and StopSampling do not touch this; it changes only when a caller sets it.
        /// </summary>
        public bool IsSampling { get; set; }
        public bool IsConnected { get; set; }
        /// <summary>
        /// Separate from IsOpen: IsOpened is fixed at false, while IsOpen holds whatever was last
        /// assigned.
        /// </summary>
        public bool IsOpened => false;

        public event PowerMeterOnTimeEvent PowerMeterOnTimeEvent;
        public event PowerMeterWaveLengthEvent PowerMeterWaveLengthEvent;
        public event PowerMeterZeroEvent PowerMeterZeroEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event PowerMeterSamplingEvent PowerMeterSamplingEvent;
        public event PowerMeterDeviceOutLineEvent PowerMeterDeviceOutLineEvent;
        public PowerMeterPO PO => ConnectId as PowerMeterPO;
        public bool BeginSampling()
        {
            return true;
        }

        public bool CleanZero()
        {
            return true;
        }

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

        /// <summary>
        /// Returns true with CurrentPower set to 0, so the return value does not tell this reading
        /// apart from a real zero.
        /// </summary>
        public bool GetCurrentPowerValue(out double CurrentPower)
        {
            CurrentPower = 0;
            return true;
        }

        public bool GetWaveLength(out int WaveLength)
        {
            WaveLength = 0;
            return true;
        }

        public void InvokeOutLineEvent()
        {
            // When no handler is attached the delegate is null, and invoking it would throw
            // NullReferenceException, so the check skips the call.
            if (PowerMeterDeviceOutLineEvent != null)
            {
                PowerMeterDeviceOutLineEvent();
            }
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// The timeout argument is ignored, since no method here waits on anything.
        /// </summary>
        public bool SetTimeOut(int MillSeconds)
        {
            return true;
        }

        public bool SetWaveLength(int WaveLength)
        {
            return true;
        }

        public bool SetZero()
        {
            return true;
        }

        public bool StopSampling()
        {
            return true;
        }

        #endregion
        public virtual bool InitAlarm() {
            return true;
        }
        /// <summary>
        /// Settable, so a caller can change the reported type away from PowerMeter.
        /// </summary>
        public Devicetype DeviceType { get; set; } = Devicetype.PowerMeter;
        private Action<long, bool> deviceAlarmStateChanged;
        /// <summary>
        /// Explicit implementation: only code holding an IMwDevice reference can subscribe, and its
        /// handlers are combined into the private deviceAlarmStateChanged delegate.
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
    }
}
