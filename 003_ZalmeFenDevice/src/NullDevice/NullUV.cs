/*
 * UV LED group placeholder built on AbstractGeneralCircleDevice. Lifecycle calls succeed, while
 * monitoring, alarm reset and mode changes return false, and intensity reads as 0. ConnectId,
 * DeviceName, DeviceShowName, DeviceStatus and IsOpen are plain properties that keep whatever
 * callers set. The generic enumerator is reached both directly and through the non-generic
 * IEnumerable path.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.NullDevice
{
    public class NullUV : AbstractGeneralCircleDevice, IUVs
    {
        public PersistenceObject ConnectId { get; set; }
        public string DeviceName { get; set; }

        public string DeviceShowName { get; set; }
        public Devicetype DeviceType => Devicetype.UvLed;

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        /// <summary>
        /// Starts as UnConnected, and Open does not change it.
        /// </summary>
        public DeviceStatus DeviceStatus { get; set; } = DeviceStatus.UnConnected;
        public bool IsOpen { get; set; }
    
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

        /// <summary>
        /// Returns null for every index, so a caller must null-check an element before using it.
        /// </summary>
        public IUV this[int index] => null;

        public int Count => 4;

        public UvLedPO PO => ConnectId as UvLedPO;

        public int LightMeter => 0;

        public event Action<double> GetIntensityEvent;

        /// <summary>
        /// An iterator that yields a single null, so foreach runs once with a null item; code that
        /// dereferences each element needs a null check.
        /// </summary>
        public IEnumerator<IUV> GetEnumerator()
        {
            yield return null;
        }

        public double GetIntensity()
        {
            return 0;
        }

        /// <summary>
        /// The default interval of 500 is ignored; the method returns false and does not raise
        /// GetIntensityEvent.
        /// </summary>
        public bool StartMonitor(int interval = 500)
        {
            return false;
        }

        public bool StopMonitor()
        {
            return false;
        }

        public bool ResetAlarm()
        {
            return false;
        }

        public bool SetMode(UVMode mode)
        {
            return false;
        }

        /// <summary>
        /// The non-generic IEnumerable member forwards to the generic iterator, so both views yield
        /// the same sequence.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }
    }
}
