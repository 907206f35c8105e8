using System;
using System.Collections.Generic;
using System.Collections;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    public class NullIO : IDIO
    {
        private event Action<long, bool> deviceAlarmStateChanged;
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

        public virtual bool InitAlarm()
        {
            return true;
        }

        public IMotionController Parent
        {
            get
            {
                // Throws; there is no parent motion controller.
                throw new NotImplementedException();
            }
        }

        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        public PlcIOsPO PO
        {
            // Returns null when ConnectId is not a PlcIOsPO.
            get { return ConnectId as PlcIOsPO; }
        }

        public string DeviceName
        {
            get
            {
                throw new NotImplementedException();
            }
        }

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

        public Guid DeviceGuid
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public Devicetype DeviceType
        {
            get
            {
                // One of the few members here that does not throw.
                return Devicetype.IO;
            }
        }

        public DeviceStatus DeviceStatus
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public bool IsOpen
        {
            get
            {
                // Throws, even before Open is called.
                throw new NotImplementedException();
            }
        }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        public DriverLibResult Close()
        {
            // Throws, so this device cannot take part in a normal open and close sequence.
            throw new NotImplementedException();
        }

        public IEnumerator<IOBindable> GetEnumerator()
        {
            // Throws, so enumerating the IO points fails.
            throw new NotImplementedException();
        }

        public IOParam<double> this[FloatStr name]
        {
            get
            {
                // All three name indexers throw, whatever the key type.
                throw new NotImplementedException();
            }
        }

        public IOParam<int> this[IntStr name]
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IOParam<bool> this[BoolStr name]
        {
            get
            {
                throw new NotImplementedException();
            }
        }

        public IEnumerable<IOParam> GetGroupByName(string groupName)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// Input and output reads and writes by module and pin all throw.
        /// </summary>
        public bool GetInputValue(short MoudleId, int Pin)
        {
            throw new NotImplementedException();
        }

        public IOParam GetIOByName(string IOName)
        {
            throw new NotImplementedException();
        }

        public IOParam GetIOByName(string IOName, int id)
        {
            throw new NotImplementedException();
        }

        public IEnumerable<IOParam> GetIOsByName(string IOName)
        {
            throw new NotImplementedException();
        }

        public bool GetOutputValue(short MoudleId, int Pin)
        {
            throw new NotImplementedException();
        }

        public DriverLibResult Open()
        {
            throw new NotImplementedException();
        }

        public void SetOutputValue(short MoudleId, int Pin, bool Value)
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            throw new NotImplementedException();
        }

        public IEnumerable<string> GetGroupNames()
        {
            throw new NotImplementedException();
        }
    }
}
