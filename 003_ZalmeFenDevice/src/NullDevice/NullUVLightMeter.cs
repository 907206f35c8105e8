/*
 * Models a light meter that is never connected. Open and Close report success, status stays
 * UnConnected, IsOpen is false, and every reading or monitoring call returns false with zero or
 * untouched outputs. None of its events is raised in this class, so handlers attached here never
 * run.
 */
using System;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device.NullDevice
{
    public class NullUVLightMeter : ILightMeter
    {
        public LightMeterPO PO
        {
            get
            {
                // ConnectId is stored as given, and this cast returns null unless it holds a
                // LightMeterPO.
                return ConnectId as LightMeterPO;
            }
        }

        public PersistenceObject ConnectId { get; set; }
        public string DeviceName
        {
            get { return ""; }
        }

        public string DeviceShowName { get; set; }

        /// <summary>
        /// A new Guid is created per instance and stays fixed for its lifetime.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.LightMeter;
            }
        }

        public DeviceStatus DeviceStatus
        {
            get { return DeviceStatus.UnConnected; }
        }

        public bool IsOpen
        {
            get { return false; ; }
        }

        public event Action<double> GetIntensityEvent;
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public event Action<double> GetTemperatureEvent;

        public virtual bool InitAlarm()
        { return true; }

        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// intensity is not assigned, so the caller's value survives; the false result is the only
        /// sign that nothing was read.
        /// </summary>
        public bool GetIntensity(ref double intensity)
        {
            return false;
        }

        public bool GetTemperature(ref double temperature)
        {
            return false;
        }

        /// <summary>
        /// Reports success but changes no state, so IsOpen and DeviceStatus stay as they were.
        /// </summary>
        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Unlike GetIntensity, the measure calls set the output to 0 before returning false.
        /// </summary>
        public bool StartMeasure(ref double power)
        {
            power = 0;
            return false ;
        }

        public bool StartMonitor(int interval = 500)
        {
            return false;
        }

        public bool StopMeasure(ref double power)
        {
            power = 0;
            return false;
        }

        public bool StopMonitor()
        {
            return false;
        }

        public double Intensity
        {
            get
            {
                return 0;
            }
        }

    }
}
