/*
 * Slit placeholder that, unlike most of the null devices here, reads as connected and open:
 * DeviceStatus is Connected and IsOpen is true, while Open and Close do nothing. The aperture and
 * angle setters return true without storing anything, so afterwards GetDeg still returns 0 and
 * GetApertureSize still returns an empty array.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.NullDevice
{
    public class NullSlit:ISlit
    {
        #region ISlit 成员

        /// <summary>
        /// A new empty array on each call, not null; indexing element 0 throws
        /// IndexOutOfRangeException.
        /// </summary>
        public double[] GetApertureSize()
        {
            return new double[]{};
        }

        /// <summary>
        /// The return type allows null, but this always returns 0 converted to a non-null double?.
        /// </summary>
        public double? GetDeg()
        {
            return 0;
        }

        public bool SetApertureSize(double x, double y)
        {
            return true;
        }

        public bool SetDeg(double deg)
        {
            return true;
        }

        #endregion

        #region IMwDevice 成员
        public virtual bool InitAlarm() {
            return true;
        }
        public PersistenceObject ConnectId { get ;set; }

        public SlitPO PO => this.ConnectId as SlitPO;
        private Action<long,bool> deviceAlarmStateChanged;
        /// <summary>
        /// Explicit interface event: handlers can be added only through an IMwDevice reference, and
        /// they are kept in deviceAlarmStateChanged.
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

        public string DeviceName { get; }
        public string DeviceShowName { get; set; }
        public Guid DeviceGuid { get; }
        public Devicetype DeviceType => Devicetype.Slit;
        /// <summary>
        /// Fixed getters, so Close does not make the slit read as disconnected or closed.
        /// </summary>
        public DeviceStatus DeviceStatus =>DeviceStatus.Connected;
        public bool IsOpen => true;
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
