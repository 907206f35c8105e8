/*
 * Models a UV LED device that holds no lamps and is never connected. Count and LightMeter are 0,
 * the indexer gives null for any index, enumeration yields nothing, and intensity readings are 0.
 * Open and Close report success without changing IsOpen or DeviceStatus, and the monitoring calls
 * return false. Its events are declared but never raised here.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.NullDevice
{
    public class NullUvRawDevice : AbstractGeneralCircleDevice, IUVs
    {
        /// <summary>
        /// There is no range check: any index, negative or beyond Count, returns null instead of
        /// throwing, so callers must test for null.
        /// </summary>
        public IUV this[int index]
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Null unless ConnectId holds a UvLedPO.
        /// </summary>
        public UvLedPO PO
        {
            get
            { return ConnectId as UvLedPO; }
        }

        public string DeviceName
        {
            get { return ""; }
        }

        /// <summary>
        /// Each instance creates its own Guid once, and it stays the same across reads.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.UvLed;
            }
        }

        public DeviceStatus DeviceStatus
        {
            get { return DeviceStatus.UnConnected; }
        }

        public int Count
        {
            get { return 0; ; }
        }

        public bool IsOpen
        {
            get { return false; ; }
        }

        public int LightMeter
        {
            get { return 0; ; }
        }

        public string DeviceShowName { get; set; }

        public event Action<double> GetIntensityEvent;
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;

        public virtual bool InitAlarm() { return true; }

        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Returns an empty enumerator, so a foreach over this device yields nothing.
        /// </summary>
        public IEnumerator<IUV> GetEnumerator()
        {
            return new List<IUV>().GetEnumerator();
        }

        /// <summary>
        /// Always 0, the same as the Intensity property.
        /// </summary>
        public double GetIntensity()
        {
            return 0;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public bool ResetAlarm()
        {
            throw new NotImplementedException();
        }

        public bool SetMode(UVMode mode)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The interval is ignored. False means no monitor was started, and StopMonitor likewise
        /// returns false.
        /// </summary>
        public bool StartMonitor(int interval = 500)
        {
            return false;
        }

        public bool StopMonitor()
        {
            return false;
        }


        /// <summary>
        /// The non-generic enumerator passes on the same empty enumerator.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }



        public double Intensity
        {
            get
            {
                return 0;
            }
        }

        public PersistenceObject ConnectId { get; set; }
    }
}
