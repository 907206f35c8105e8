/*
 * A digital IO device that needs no hardware. The constructor fills one list of IOBindable
 * entries, and every lookup, whether by name, by group or by module and pin, searches that list
 * with LINQ. SetOutputValue changes the Param of the shared IOParam object, so the new value is
 * seen by name lookups, group enumeration and GetOutputValue alike. Open and Close only switch
 * IsOpen, and DeviceStatus is computed from it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Linq;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// Demo IO: eight bool inputs (group "Input", module 0) and eight bool outputs (group
    /// "Output", module 1), each signal numbered by its pin. Outputs can be set; inputs only read.
    /// </summary>
    public class NullIO : IDIO
    {
        /// <summary>
        /// The only store of signals. Entries alternate input then output for pin 0, then pin 1 and
        /// so on, which is the order enumeration and group queries return.
        /// </summary>
        private readonly List<IOBindable> ios = new List<IOBindable>();

        public NullIO()
        {
            // Each pass adds the input and then the output for the same pin; for example, pin 3
            // yields DI3 in module 0 and DO3 in module 1.
            for (int pin = 0; pin < 8; pin++)
            {
                Add("Input", 0, "DI" + pin, pin, false);
                Add("Output", 1, "DO" + pin, pin, true);
            }
        }

        private void Add(string group, int module, string name, int pin, bool canSet)
        {
            // GroupName and InnerGroup get the same value, and the module number is stored as
            // InnerIndex. CanGetValue is true for every signal, CanSetValue only for outputs.
            var io = new IOParam<bool>() { IOName = name, ID = pin, GroupName = group, InnerGroup = group, InnerIndex = module, CanGetValue = true, CanSetValue = canSet };
            ios.Add(new IOBindable() { Name = name, GroupName = group, IO = io });
        }

        private IOParam<bool> Pin(int module, int pin)
        {
            // First throws InvalidOperationException when no signal matches, for example module 2,
            // or pin 8 in either module.
            return ios.Select(s => s.IO).OfType<IOParam<bool>>().First(s => s.InnerIndex == module && s.ID == pin);
        }

        /// <summary>
        /// Backing field for the explicit IMwDevice.DeviceAlarmStateChanged event.
        /// </summary>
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

        /// <summary>
        /// The demo IO hangs off no motion controller.
        /// </summary>
        public IMotionController Parent => null;

        public PersistenceObject ConnectId
        {
            get;
            set;
        }

        public PlcIOsPO PO
        {
            get { return ConnectId as PlcIOsPO; }
        }

        /// <summary>
        /// Null when ConnectId is not a PlcIOsPO.
        /// </summary>
        public string DeviceName => PO?.CategoryName;

        public string DeviceShowName { get; set; }

        /// <summary>
        /// A new random Guid per instance.
        /// </summary>
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType
        {
            get
            {
                return Devicetype.IO;
            }
        }

        /// <summary>
        /// Computed on each read, so it always agrees with IsOpen.
        /// </summary>
        public DeviceStatus DeviceStatus => IsOpen ? DeviceStatus.Connected : DeviceStatus.UnConnected;

        public bool IsOpen { get; private set; }

        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        public DriverLibResult Open()
        {
            // Pin values are not reset, so outputs keep their last values across Close and Open.
            IsOpen = true;
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Close()
        {
            IsOpen = false;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Enumerates the live list, so the IOParam objects handed out are the same ones that
        /// SetOutputValue changes.
        /// </summary>
        public IEnumerator<IOBindable> GetEnumerator()
        {
            return ios.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        /// <summary>
        /// Every demo signal is a bool, so the int and double indexers find none and throw
        /// KeyNotFoundException, as an unknown name does.
        /// </summary>
        public IOParam<double> this[FloatStr name] => GetIOByName(name) as IOParam<double> ?? throw new KeyNotFoundException(name);

        public IOParam<int> this[IntStr name] => GetIOByName(name) as IOParam<int> ?? throw new KeyNotFoundException(name);

        /// <summary>
        /// A name such as DO3 returns its IOParam&lt;bool&gt; directly; when the name is not found,
        /// GetIOByName gives null and the ?? turns that into the exception.
        /// </summary>
        public IOParam<bool> this[BoolStr name] => GetIOByName(name) as IOParam<bool> ?? throw new KeyNotFoundException(name);

        /// <summary>
        /// Group names are compared exactly with ==, so "Input" finds eight signals while "input"
        /// finds none.
        /// </summary>
        public IEnumerable<IOParam> GetGroupByName(string groupName)
        {
            return ios.Where(s => s.GroupName == groupName).Select(s => s.IO);
        }

        public IEnumerable<string> GetGroupNames()
        {
            // Yields "Input" and then "Output", in order of first appearance in the list.
            return ios.Select(s => s.GroupName).Distinct();
        }

        /// <summary>
        /// Input and output reads and writes by module and pin; the module is the signal's
        /// InnerIndex and the pin its ID.
        /// </summary>
        public bool GetInputValue(short MoudleId, int Pin)
        {
            // The lookup is the same as in GetOutputValue, so only the module number decides which
            // signal is read: module 0 reaches the DI signals and module 1 the DO signals.
            return this.Pin(MoudleId, Pin).Param;
        }

        public bool GetOutputValue(short MoudleId, int Pin)
        {
            return this.Pin(MoudleId, Pin).Param;
        }

        public void SetOutputValue(short MoudleId, int Pin, bool Value)
        {
            // Writes to the shared IOParam; an unmatched module or pin throws from First before
            // anything changes.
            this.Pin(MoudleId, Pin).Param = Value;
        }

        public IOParam GetIOByName(string IOName)
        {
            // Gives the first match by name, or null when there is none; each name is unique here,
            // so GetIOByName("DI0") finds exactly that signal.
            return ios.FirstOrDefault(s => s.IO.IOName == IOName)?.IO;
        }

        public IOParam GetIOByName(string IOName, int id)
        {
            // Both name and ID must match: ("DO3", 3) finds the signal, but ("DO3", 4) gives null.
            return ios.FirstOrDefault(s => s.IO.IOName == IOName && s.IO.ID == id)?.IO;
        }

        public IEnumerable<IOParam> GetIOsByName(string IOName)
        {
            // Gives an empty sequence rather than null for an unknown name.
            return ios.Where(s => s.IO.IOName == IOName).Select(s => s.IO);
        }
    }
}
