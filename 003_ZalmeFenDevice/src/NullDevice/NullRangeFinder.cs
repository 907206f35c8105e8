/*
 * Range finder placeholder. GetDistance always returns 0, and Reset and every lifecycle call
 * succeed. DeviceStatus and IsOpen stay UnConnected and false, because their setters are private
 * and no member assigns them. The alarm event is implemented explicitly over a private delegate,
 * and PO reinterprets ConnectId as a RangeFinderPO.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.NullDevice
{
    public class NullRangeFinder:IRangeFinder
    {
        #region IRangeFinder 成员

        /// <summary>
        /// Returns 0 on each call; the result is a plain double, so there is no separate channel to
        /// signal failure.
        /// </summary>
        public double GetDistance()
        {
            return 0;
        }

        public bool Reset()
        {
            return true;
        }

        #endregion

        #region IMwDevice 成员

        public RangeFinderPO PO => this.ConnectId as RangeFinderPO;
        private Action<long,bool> deviceAlarmStateChanged;
        /// <summary>
        /// Explicit interface event: subscription works only through an IMwDevice reference, and
        /// handlers are stored in deviceAlarmStateChanged.
        /// </summary>
        event Action<long,bool> IMwDevice.DeviceAlarmStateChanged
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

        public virtual bool InitAlarm()
        {
            return true;
        }
        public PersistenceObject ConnectId { get ;set; }
        /// <summary>
        /// string.Empty rather than null, so code that compares or concatenates the name gets an
        /// empty string.
        /// </summary>
        public string DeviceName => string.Empty;
        public string DeviceShowName { get; set; }
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        public Devicetype DeviceType => Devicetype.RangeFinder;
        /// <summary>
        /// The setter is private and nothing in the class assigns it, so outside code can read
        /// UnConnected but never change it.
        /// </summary>
        public DeviceStatus DeviceStatus { get; private set; } = DeviceStatus.UnConnected;
        public bool IsOpen { get; private set; } = false;
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }
        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }
        #endregion
    }
}
