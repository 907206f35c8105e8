/*
 * Card reader placeholder that never produces data. It keeps only ConnectId and DeviceShowName,
 * and Open, Close and InitAlarm report success. Whatever is called, it reads as UnConnected with
 * IsOpen false. PO is ConnectId viewed as a CardReaderPO, and is null when the stored object is of
 * another type.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.NullDevice
{
    public class NullPUACardReaderDevice : ICardReader
    {
        #region ICardReader 成员

        public CardReaderPO PO => ConnectId as CardReaderPO;
        public event Action<string> ReceiveFromReader;

        #endregion

        #region IMwDevice 成员

        public PersistenceObject ConnectId { get; set; }
        /// <summary>
        /// A fixed empty string with no setter, so this reader cannot be given a name.
        /// </summary>
        public string DeviceName => "";
        public string DeviceShowName { get; set; }
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public event Action<long, bool> DeviceAlarmStateChanged;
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
        /// Assigned once per instance from Guid.NewGuid, so each reader the factory creates has its
        /// own identity.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();
        public Devicetype DeviceType => Devicetype.CardReader;
        public DeviceStatus DeviceStatus => DeviceStatus.UnConnected;
        public bool IsOpen => false;
        #endregion
    }
}
