/*
 * Exposes a meter's state objects by name and polls them in the background. A static helper, built
 * separately for each concrete meter type, reflects once over that type's public properties whose
 * type is an IEState and compiles a getter for each. AbstractElectricEnergyMeter.Init binds that
 * helper to the runtime type, and after that the indexer and the enumeration resolve states
 * through it. EState holds the last value and raises ValueChanged with its Name on a change.
 * AbstractSerialMeter.Open hands one communicator to every state and starts a loop that reads each
 * state in turn until Close cancels it, forwarding value changes as EStateChanged.
 */
using Di.Device.Drivers;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.ElectricEnergyMeter
{
    /// <summary>
    /// Tin is the concrete meter type, so each meter class gets its own static tables, built once
    /// by the static constructor on first use.
    /// </summary>
    public static class ElectricEnergyMeterHelper<Tin> where Tin : AbstractElectricEnergyMeter
    {
        static HashSet<string> stateNames;
        static Dictionary<string, Func<Tin, IEState>> estate_dict;
        /// <summary>
        /// GetProperties returns only public properties. Each one typed as IEState or a subtype
        /// gets its name recorded and a compiled p =&gt; p.Property delegate, so later lookups need
        /// no reflection per call.
        /// </summary>
        static ElectricEnergyMeterHelper()
        {
            stateNames = new HashSet<string>();
            estate_dict = new Dictionary<string, Func<Tin, IEState>>();
            var typeIn = typeof(Tin);
            var parameterIn = System.Linq.Expressions.Expression.Parameter(typeIn, "p");
            var propertys = typeIn.GetProperties();
            foreach (var property in propertys)
            {
                // The indexer of AbstractElectricEnergyMeter is named Item and returns IEState, so
                // without this skip it would be taken as a state although it cannot be read
                // without an index argument.
                if (property.Name == "Item")
                    continue;
                if (typeof(IEState).IsAssignableFrom(property.PropertyType))
                {
                    stateNames.Add(property.Name);
                    var propertyGetterExpression = System.Linq.Expressions.Expression.Property(parameterIn, property);
                    var bindedGetter = System.Linq.Expressions.Expression.Lambda<Func<Tin, IEState>>(propertyGetterExpression, parameterIn);
                    estate_dict.Add(property.Name, bindedGetter.Compile());
                }
            }
        }
        public static IEnumerable<string> GetStateNames()
        {
            return stateNames;
        }
        /// <summary>
        /// An unknown name gives false and a null state. A known name gives true even when its
        /// property currently holds null. Lookup is case-sensitive, with the dictionary's default
        /// string comparison.
        /// </summary>
        public static bool GetState(Tin t, string name, out IEState state)
        {
            if (!estate_dict.ContainsKey(name))
            {
                state = null;
                return false;
            }
            state = estate_dict[name]?.Invoke(t);
            return true;
        }
    }
    /// <summary>
    /// Derived classes implement Read; value_ is the store that Value and GetValue expose.
    /// </summary>
    public abstract class EState : IEState
    {
        protected object value_;
        public abstract bool Read(CancellationToken token);
        public object Value
        {
            get
            {
                return value_;
            }
            set
            {
                // object == compares references, so assigning a boxed 5 twice uses two boxes and
                // raises ValueChanged both times. Only the same instance, or null onto null,
                // returns early.
                if (value_==value)
                    return;
                value_ = value;
                RaiseValueChanged(Name);
                
            }
        }

        /// <summary>
        /// Forces a synchronous Read with no cancellation. On success it returns value_ as it
        /// stands afterwards, so the result is whatever Read stored; on failure it returns null.
        /// </summary>
        public bool GetValue(out object value)
        {
            if (!Read(CancellationToken.None))
            {
                value = null;
                return false;
            }
            value = value_;
            return true;
        }

        public string Name { get; set; }
        public event Action<string> ValueChanged;
        public ZalmeFen.Device.Communications.ICommunicationBase Communicator { get; set; }
        protected void RaiseValueChanged(string name)
        {
            ValueChanged?.Invoke(name);
        }

        public override string ToString()
        {
            return Value.ToString();
        }
    }
    /// <summary>
    /// Typed view for value-type states. The new Value hides the base one, so code holding an
    /// EState reference still reaches the object-typed setter, with its reference comparison.
    /// </summary>
    public abstract class EState<T> : EState, IEState<T>
        where T:struct
    {
        
        public new T Value
        {
            get
            {
                // Unboxes value_, so a value of exactly type T must have been stored before this
                // is read.
                return (T)value_;
            }
            set
            {
                // Equal hash codes are treated as equal values, so distinct values that collide
                // never raise the change event. The first value always counts as a change.
                if (value_ != null && value_.GetHashCode() == value.GetHashCode())
                    return;
                value_ = value;
                RaiseValueChanged(Name);
            }
        }
        public bool GetValue(out T value)
        {
            var ret = base.GetValue(out object v);
            // A failed read gives false and default(T), e.g. 0 for int. A successful read that
            // left value_ null gives true with default(T).
            value = ret && v != null ? (T)v : default(T);
            return ret;
        }
        
        public override string ToString()
        {
            return Value.ToString();
        }
    }

    /// <summary>
    /// Init must run before the indexer, the enumeration or Open, since until then stateNames and
    /// getStateMethod are null.
    /// </summary>
    public abstract class AbstractElectricEnergyMeter : IElectricEnergyMeter
    {
        private IEnumerable<string> stateNames;
        private System.Reflection.MethodInfo getStateMethod;
        public abstract ElectricEnergyMeterPO PO { get; }
        public abstract event Action<string> EStateChanged;

        public abstract DeviceStatus DeviceStatus { get; }

        public abstract event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        public abstract event Action<long, bool> DeviceAlarmStateChanged;
        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType { get; } = Devicetype.ElectricEnergyMeter;

        public abstract DriverLibResult Open();

        public abstract DriverLibResult Close();
        public virtual void Init()
        {
            // The helper is closed over the runtime type rather than this base type, so state
            // properties declared in the derived meter are found.
            var helperType = typeof(ElectricEnergyMeterHelper<>).MakeGenericType(this.GetType());
            this.stateNames = ((helperType.GetMethod("GetStateNames")).Invoke(null, new object[] { })) as IEnumerable<string>;
            this.getStateMethod = helperType.GetMethod("GetState");
        }
        private bool GetState(string name, out IEState state)
        {
            IEState state0 = null;
            // Reflection writes an out argument back into the argument array, so the state is
            // taken from paras[2] after Invoke.
            object[] paras = new object[] { this, name, state0 };
            var ret =(bool) getStateMethod?.Invoke(null, paras);
            state = (IEState)paras[2];
            return ret;
        }
        public IEState this[string name]
        {
            get
            {
                if(GetState(name,out IEState state))
                {
                    return state;
                }
                return null;
            }
        }
        /// <summary>
        /// Yields states in the helper's set order and skips none, because every stored name is
        /// also a getter key. A property holding null yields null.
        /// </summary>
        public IEnumerator<IEState> GetEnumerator()
        {
            foreach (var name in stateNames)
            {
                if (GetState(name, out IEState state))
                {
                    yield return state;
                }
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        public PersistenceObject ConnectId { get; set; }
        public string DeviceName { get; set; }
        public string DeviceShowName { get; set; }
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        public event DeviceErrorEvent DeviceErrorEvent;
        public event DeviceMessageEvent DeviceMessageEvent;
        public abstract bool IsOpen { get; }

        public virtual bool InitAlarm()
        {
            return true;
        }
    }

    /// <summary>
    /// Every state property must hold a non-null EState, because Open and CycleFunc cast each item
    /// with as and use it directly.
    /// </summary>
    public abstract class AbstractSerialMeter : AbstractElectricEnergyMeter
    {
        private ZalmeFen.Device.Communications.ICommunicationBase Comunicator;
        private Task cycleTask;
        private bool isOpen;
        private CancellationTokenSource tokenSource;

        public override bool IsOpen => isOpen;
        public override DriverLibResult Open()
        {
            // Each call creates a fresh communicator and hands that same instance to all states.
            Comunicator = CreateComunicator();

            foreach (var item in this)
            {
                (item as EState).Communicator = Comunicator;
            }
            // Polling runs on a background task; Open returns without waiting for the first read.
            // A loop stopped by Close is let finish first, so the new one can take its place.
            if (tokenSource?.IsCancellationRequested == true && cycleTask != null) Task.WaitAny(cycleTask);
            this.cycleTask = Task.Factory.StartNew(() =>
            {
                CycleFunc();
            });
            isOpen = true;
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// Close only requests cancellation. The loop notices at its next check, so the read and
        /// pause in progress may still finish after Close returns.
        /// </summary>
        public override DriverLibResult Close()
        {
            StopCycle();
            isOpen = false;
            return DriverLibResult.DriverLibNoError;
        }

        public void StopCycle()
        {
            tokenSource?.Cancel();
        }
        public void CycleFunc()
        {
            foreach (var item in this)
            {
                (item as EState).ValueChanged += AbstractSerialMeter_ValueChanged;
            }
            // Locking on this keeps one polling loop per meter. A call made while another loop
            // holds the lock returns at once.
            var lockTaken = Monitor.TryEnter(this) ;
            if (!lockTaken) return;
            try
            {
                // A new source is made for each run, so a cancelled source from an earlier run is
                // never reused. StopCycle acts on whichever source is current.
                tokenSource = new CancellationTokenSource();
                while (true)
                {
                    // States are read one at a time with a 200 ms pause after each, so with 5
                    // states a full pass takes at least 1 s plus the read times. Read's result is
                    // not checked.
                    foreach (var item in this)
                    {
                        tokenSource.Token.ThrowIfCancellationRequested();
                        (item as EState).Read(tokenSource.Token);
                        Thread.Sleep(200);
                    }
                }
            }
            catch (OperationCanceledException)
            {
                // Cancellation is the normal exit. Any other exception from Read ends the task
                // faulted, after the finally block has run.
                return;
            }
            finally
            {
                // Reached only when the lock was taken, since the early return comes before the
                // try. Releasing the lock lets a later Open start a new loop; the forwarding
                // handler is then detached.
                Monitor.Exit(this);
                foreach (var item in this)
                {
                    (item as EState).ValueChanged -= AbstractSerialMeter_ValueChanged;
                }
            }
        }

        /// <summary>
        /// Forwards the change under the state's Name, so EStateChanged listeners learn which state
        /// changed.
        /// </summary>
        private void AbstractSerialMeter_ValueChanged(string name)
        {
            EStateChanged?.Invoke(name);
        }

        protected abstract ZalmeFen.Device.Communications.ICommunicationBase CreateComunicator();

        public override event Action<string> EStateChanged;
    }
}
