/*
 * Exposes a laser's marked properties as named, typed parameters and states, and connects them to
 * a polling cycle. On first use of a concrete laser type, LaserParamHelper scans that type's
 * public properties that carry LaserPropAttribute and compiles a getter for each name.
 * AbstractLaser reaches those static helpers through MethodInfo handles captured in Init, and
 * reads each answer from the out-argument slot. The name sets, the enumeration into BoxItem
 * records and the typed indexers all resolve through GetParam and GetState. SetCircle then
 * subscribes each enumerated item's RaiseSet to a CircleManager queue and registers the item as a
 * circle callback, after detaching from any earlier manager.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser.Interface;
using System.Linq.Expressions;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.GeneralLaser
{
    /// <summary>
    /// Base for concrete lasers. Derived classes supply the controller, the connection methods and
    /// the standard properties. Name lookup and enumeration come from reflection over the derived
    /// type's LaserPropAttribute properties.
    /// </summary>
    public abstract class AbstractLaser : ILaserController, ILaserConfig, IEnumerable<BoxItem>
    {
        /// <summary>
        /// Current polling manager. It is null until SetCircle is first called, and it is kept so
        /// the next SetCircle can detach the old subscriptions.
        /// </summary>
        private CircleManager CircleCom;
        /// <summary>
        /// Handles on static methods of LaserParamHelper, closed over the runtime type. Init fills
        /// them, and they are invoked with a null target because the methods are static.
        /// </summary>
        protected MethodInfo stateMethod, paramMethod, attrMethod,getParamNamesMethod,getStateNamesMethod;

        /// <summary>
        /// Per-instance caches of the name sets, filled on the first access to ParamNames and
        /// StateNames.
        /// </summary>
        private HashSet<string> paramNames = null,stateNames=null;


        protected abstract IComHelper Controller { get; set; }
        public abstract bool Connect();
        public abstract bool DisConnect();
        public abstract string State();

        public virtual bool InitAlarm()
        {
            return true;
        }

        /// <summary>
        /// Lets derived classes raise DeviceAlarmStateChanged with an alarm code and whether it was
        /// cleared. Nothing happens when no handler is attached.
        /// </summary>
        protected void AlarmChanged(long code,bool isSolved)
        {
            DeviceAlarmStateChanged?.Invoke(code, isSolved);
        }
        public event Action<long, bool> DeviceAlarmStateChanged;





        #region 接口ILaserControl属性Current,Frequence,Gate,Mode,Temperature,Power

        public abstract ILaserParam<double> Current { get; }

        public abstract ILaserParam<int> Frequence { get; }

        public abstract ILaserParam<Enum> Gate { get; }

        public abstract ILaserParam<Enum> Mode { get; }

        public abstract ILaserState<double> Temperature { get; }

        public abstract AbstractLaserPower Power { get; }
       



        
        #endregion

        public SemaphoreSlim GetLock { get; protected set; }

        public SemaphoreSlim SetLock { get; protected set; }

        int interval = 100;

        /// <summary>
        /// Moves every enumerated item onto a new polling manager. Old handlers are removed and the
        /// old manager's callbacks cleared first, so calling this twice with the same manager
        /// leaves one subscription per item, not two. Items with a null LaserProp are skipped. Each
        /// remaining item queues itself on circle when it raises RaiseSet, and it is registered
        /// through an ICircleCallback cast, which yields null for a prop that does not implement
        /// that interface.
        /// </summary>
        public void SetCircle(CircleManager circle)
        {
            if (CircleCom != null)
            {
                foreach (var item in this)
                {
                    if (item.LaserProp != null)
                        item.LaserProp.RaiseSet -= CircleCom.AddToSetQueue;

                }
                CircleCom.ClearCircleCallbacks();
            }


            CircleCom = circle;
            foreach (var item in this)
            {
                if (item.LaserProp != null)
                {
                    item.LaserProp.RaiseSet += circle.AddToSetQueue;
                    circle.AddCircleCallback(item.LaserProp as ICircleCallback);
                }
            }
        }

        /// <summary>
        /// Init runs from the base constructor, before any derived constructor body, so an override
        /// of Init cannot rely on fields set by the derived constructor.
        /// </summary>
        public AbstractLaser()
        {
            Init();
        }



        #region Init


        protected virtual void Init()
        {
            var type = this.GetType();

            // GetType() returns the concrete derived type, so each laser class gets its own closed
            // helper type. That type's static constructor scans the class's properties once, and
            // every object of the class shares the result.
            var genericType = typeof(ZalmeFen.Device.GeneralLaser.LaserParamHelper<>).MakeGenericType(GetType());
            paramMethod = genericType.GetMethod("GetParamProperty");
            stateMethod = genericType.GetMethod("GetStateProperty");
            attrMethod = genericType.GetMethod("GetAttr");
            getParamNamesMethod = genericType.GetMethod("GetParamNames");
            getStateNamesMethod = genericType.GetMethod("GetStateNames");


        }

        #endregion


        #region 枚举功能
        /// <summary>
        /// These three events keep no handlers of their own. They forward to Controller, so
        /// Controller must be non-null before anyone subscribes or unsubscribes.
        /// </summary>
        public virtual event DeviceMessageEvent DeviceMessageEvent
        {
            add
            {
                this.Controller.MessageEvent += value;
            }
            remove
            {
                this.Controller.MessageEvent -= value;
            }
        }
        public virtual event DeviceTimeoutEvent DeviceTimeoutEvent
        {
            add
            {
                this.Controller.TimeoutEvent += value;
            }
            remove
            {
                this.Controller.TimeoutEvent -= value;
            }
        }

        public virtual event DeviceErrorEvent DeviceErrorEvent
        {
            add
            {
                this.Controller.ErrorEvent += value;
            }
            remove
            {
                this.Controller.ErrorEvent -= value;
            }
        }

       



        public IEnumerator<BoxItem> GetEnumerator()
        {

            // Union removes duplicates and yields parameter names before state names. A property
            // that is both a param and a state therefore appears once and is enumerated as a
            // param.
            var tmp = ParamNames.Union(StateNames);
            if (tmp == null)
                return null;

            return BoxItemEnumerator(tmp);

        }

        /// <summary>
        /// Each name resolves as a param first, then as a state, then as the special name Power,
        /// which ParamNames always adds. Names that resolve to nothing, or whose property currently
        /// returns null, are skipped without error. Example: names {Current, Power}, where Power is
        /// not a marked param, give two items, and the second wraps the Power property.
        /// </summary>
        private IEnumerator<BoxItem> BoxItemEnumerator(IEnumerable<string> tmp)
        {
            foreach (var item in tmp)
            {
                var retparam = this.GetParam(item);
                if (retparam != null)
                {
                    yield return new BoxItem() { Name = item, LaserProp = retparam, Attr =( GetAttr(item))};
                    continue;
                }

                var retstate = this.GetState(item);
                if (retstate != null)
                {
                    yield return new BoxItem() { Name = item, LaserProp = retstate, Attr = (GetAttr(item)) };
                    continue;
                }

                if (item == "Power")
                {
                    var power = this.Power;
                    if (power == null)
                        continue;
                    yield return new BoxItem() { Name = item, LaserProp = power as ILaserObject, Attr = (GetAttr(item)) };
                }

            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        /// <summary>
        /// Yields only parameters whose property is non-null, in the order of ParamNames. The Power
        /// entry yields nothing here unless Power is also a marked parameter.
        /// </summary>
        public IEnumerator GetParamEnumerator()
        {

            var tmp = ParamNames;
            if (tmp == null)
                yield break;

            foreach (var item in tmp)
            {
                var ret = GetParam(item);
                if (ret != null)
                    yield return ret;
            }
        }

        public IEnumerator GetStateEnumerator()
        {

            var tmp = StateNames;
            if (tmp == null)
                yield break;

            foreach (var item in tmp)
            {
                var ret = GetState(item);
                if (ret != null)
                    yield return ret;

            }

        }



        /// <summary>
        /// Built once per instance as a copy of the helper's parameter names plus Power, so adding
        /// Power leaves the shared static set untouched. Later calls return the same set object, so
        /// any change a caller makes to it persists.
        /// </summary>
        public virtual HashSet<string> ParamNames
        {
            get
            {
                var genericType = getParamNamesMethod;

                if (paramNames == null)
                {
                    // Reflection writes the out argument back into this array, which is why the
                    // result is read from parameters[0] after Invoke.
                    object[] parameters = new object[] { paramNames };
                    bool re = (bool)genericType.Invoke(null, parameters);
                    paramNames = (HashSet<string>)parameters[0];

                    //单机功率可设可读
                    paramNames.Add("Power");

                    if (re && paramNames != null)
                        return paramNames;

                    return null;
                }
                return paramNames;
            }
        }

        /// <summary>
        /// Same lazy copy as ParamNames, without the extra Power entry.
        /// </summary>
        public virtual HashSet<string> StateNames
        {
            get
            {
                var genericType = getStateNamesMethod;
                if (stateNames == null)
                {
                    object[] parameters = new object[] { stateNames };
                    bool re = (bool)genericType.Invoke(null, parameters);
                    stateNames = (HashSet<string>)parameters[0];

                    if (re && stateNames != null)
                        return stateNames;

                    return null;
                }
                return stateNames;
            }
        }


        /// <summary>
        /// Reads the out value from slot 2 of the argument array. Returns null both for an unknown
        /// name and for a marked property whose stored attribute is null.
        /// </summary>
        public virtual LaserPropAttribute GetAttr(string name)
        {
            LaserPropAttribute result = null;
            var genericType = attrMethod;

            object[] parameters = new object[] { this, name, result };

            bool re = (bool)genericType.Invoke(null, parameters);
            result = (LaserPropAttribute)parameters[2];

            if (re && result != null)
                return result;


            return null;

        }

        /// <summary>
        /// Passes this as the helper's Tin argument, which works because Tin is the runtime type.
        /// Returns null both for an unknown name and for a property that currently holds null, so
        /// callers cannot tell the two apart.
        /// </summary>
        public virtual ILaserParam GetParam(string name)
        {

            ILaserParam result = null;
            var genericType = paramMethod;

            object[] parameters = new object[] { this, name, result };

            bool re = (bool)genericType.Invoke(null, parameters);
            result = (ILaserParam)parameters[2];

            if (re && result != null)
                return result;


            return null;
        }

        /// <summary>
        /// Mirror of GetParam over the state table, reading the out value from slot 2.
        /// </summary>
        public virtual ILaserState GetState(string name)
        {
            ILaserState result = null;
            var genericType = stateMethod;

            object[] parameters = new object[] { this, name, result };

            bool re = (bool)genericType.Invoke(null, parameters);
            result = (ILaserState)parameters[2];

            if (re && result != null)
                return result;


            return null;
        }

        #endregion

        [Obsolete("无需设置TimeOut，请检查是否需要设置Interval")]
        public bool SetTimeOut(int MillSeconds)
        {
            return true;
        }

        public void SetInterval(int millSeconds)
        {
            interval = millSeconds;
        }

        #region StateStrIndexer
        /// <summary>
        /// Each indexer converts its typed key to a name, looks the name up and checks the value
        /// type. A missing name and a state of another value type both throw KeyNotFoundException;
        /// for example, a key naming a double state throws when used with the string indexer.
        /// </summary>
        public ILaserState<string> this[StringStateStr pName]
        {
            get
            {

                var t = this.GetState((string)pName) as ILaserState<string>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        public ILaserState<Enum> this[EnumStateStr pName]
        {
            get
            {

                var t = this.GetState((string)pName) as ILaserState<Enum>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }
        public ILaserState<double> this[FloatStateStr pName]
        {
            get
            {

                var t = this.GetState((string)pName) as ILaserState<double>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        public ILaserState<int> this[IntStateStr pName]
        {
            get
            {

                var t = this.GetState((string)pName) as ILaserState<int>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        public ILaserState<bool> this[BoolStateStr pName]
        {
            get
            {

                var t = this.GetState((string)pName) as ILaserState<bool>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        #endregion


        #region ParamStrIndexer



        /// <summary>
        /// Same lookup rule as the state indexers, over the parameter table.
        /// </summary>
        public ILaserParam<string> this[StringParamStr pName]
        {
            get
            {

                var t = this.GetParam((string)pName) as ILaserParam<string>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        /// <summary>
        /// Unlike the other parameter indexers, this one wraps the result in a new LaserEnumParam
        /// on every call, so the string view and its cached name list are not shared between calls.
        /// </summary>
        public ILaserEnumParam this[EnumParamStr pName]
        {
            get
            {

                var t = this.GetParam((string)pName) as ILaserParam<Enum>;
                if (t != null)
                {
                    return new LaserEnumParam(t);
                }

                throw new KeyNotFoundException();
            }
        }
        public ILaserParam<double> this[FloatParamStr pName]
        {
            get
            {

                var t = this.GetParam((string)pName) as ILaserParam<double>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        public ILaserParam<int> this[IntParamStr pName]
        {
            get
            {

                var t = this.GetParam((string)pName) as ILaserParam<int>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }

        public ILaserParam<bool> this[BoolParamStr pName]
        {
            get
            {

                var t = this.GetParam((string)pName) as ILaserParam<bool>;
                if (t != null)
                    return t;

                throw new KeyNotFoundException();
            }
        }


        #endregion
       

        /// <summary>
        /// Adapter that forwards every member to one ILaserParam&lt;Enum&gt; and adds text access
        /// by enum member name.
        /// </summary>
        internal class LaserEnumParam : ILaserEnumParam
        {
            Lazy<List<string>> allValues;
            ILaserParam<Enum> enumHandle;

            string ILaserEnumParam.Param { 
                get => this.Param.ToString(); 
                set {
                    // Enum.Parse matches the text against GenericsType and throws for text that is
                    // not a member name. The parsed value then goes through Param to the wrapped
                    // handle.
                    this.Param = Enum.Parse(GenericsType, value) as Enum;                 
                } 
            }

            
            public IEnumerator<string> GetAllValues()
            {
                return this.allValues.Value.GetEnumerator();
            }

            public LaserEnumParam(ILaserParam<Enum> enumHandle_)
            {
                this.enumHandle = enumHandle_;

                // The name list is built on the first call to GetAllValues and reused for the rest
                // of this wrapper's life.
                this.allValues = new Lazy<List<string>>(
                    () => { return Enum.GetNames(this.GenericsType).ToList(); }
                    );
            }

            

            public Enum Param { get => enumHandle.Param; set => enumHandle.Param = value; }
            public Enum MaxValue => enumHandle.MaxValue;
            public Enum MinValue => enumHandle.MinValue;
            public Type GenericsType => enumHandle.GenericsType;



            public event Action OnUpdate
            {
                add
                {
                    enumHandle.OnUpdate += value;
                }

                remove
                {
                    enumHandle.OnUpdate -= value;
                }
            }

            public bool CanSetValue { get => enumHandle.CanSetValue; set => enumHandle.CanSetValue = value; }
            public bool CanGetValue { get => enumHandle.CanGetValue; set => enumHandle.CanGetValue = value; }



            /// <summary>
            /// The wrapped handle must also implement ICircleCallback, because this member and the
            /// read and difference methods cast to it on each call.
            /// </summary>
            public int ReadPriority => (this.enumHandle as ICircleCallback).ReadPriority;

            public event Action<ICircleCallback> RaiseSet
            {
                add
                {
                    this.enumHandle.RaiseSet += value;
            }

            remove
            {
                    this.enumHandle.RaiseSet -= value;
            }
        }

            public Task<bool> IsSetted()
        {
                return this.enumHandle.IsSetted();
        }

            public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
                return (this.enumHandle as ICircleCallback).ReadIfChanged(timeout,token);
        }

            public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
                return (this.enumHandle as ICircleCallback).RemoveDifference(timeout, token);
        }
    }
    }

    /// <summary>
    /// Per-type cache that the static constructor builds once and that is only read afterwards. Tin
    /// is the concrete laser type, so every instance of one class shares these tables.
    /// </summary>
    public static class LaserParamHelper<Tin> 
    {

        static Dictionary<string, Func<Tin, ILaserParam>> param_dict = null;
        static Dictionary<string, Func<Tin, ILaserState>> state_dict = null;
        static HashSet<string> paramnames = null;
        static HashSet<string> statenames = null;
        static Dictionary<string, LaserPropAttribute> attr_dict = null;



        static LaserParamHelper()
        {

            var p = Expression.Parameter(typeof(Tin), "p");


            param_dict = new Dictionary<string, Func<Tin, ILaserParam>>();
            paramnames = new HashSet<string>();
            state_dict = new Dictionary<string, Func<Tin, ILaserState>>();
            statenames = new HashSet<string>();
            attr_dict = new Dictionary<string, LaserPropAttribute>();



            // Only public properties with LaserPropAttribute are kept, including inherited
            // attributes. For each one, the expression p => p.Prop is compiled into a delegate, so
            // later lookups call a compiled getter instead of using reflection. A property typed
            // as both ILaserParam and ILaserState goes into both tables, and one that is neither
            // still has its attribute stored.
            foreach (var item in typeof(Tin).GetProperties().
                Where(pi => { var result = pi.GetCustomAttributes(typeof(LaserPropAttribute), true); return result.FirstOrDefault() as LaserPropAttribute != null; }))
            {

                var prop = Expression.Property(p, typeof(Tin).GetProperty(item.Name));

                //Param
                if (typeof(ILaserParam).IsAssignableFrom(item.PropertyType))
                {
                    var lambda = Expression.Lambda<Func<Tin, ILaserParam>>(prop, p);
                    var func = lambda.Compile();
                    param_dict.Add(item.Name, func);
                    paramnames.Add(item.Name);
                }

                //State
                if (typeof(ILaserState).IsAssignableFrom(item.PropertyType))
                {
                    var lambda = Expression.Lambda<Func<Tin, ILaserState>>(prop, p);
                    var func = lambda.Compile();
                    state_dict.Add(item.Name, func);
                    statenames.Add(item.Name);
                }

                attr_dict.Add(item.Name, (item.GetCustomAttributes(typeof(LaserPropAttribute), true) as object[]).FirstOrDefault() as LaserPropAttribute);
            }
        }



        /// <summary>
        /// Returns true with the stored attribute when membername was a marked property, and false
        /// with null otherwise. The dictionary lookup is case-sensitive.
        /// </summary>
        public static bool GetAttr(Tin config, string membername, out LaserPropAttribute result)
        {
            result = null;

            if (attr_dict.ContainsKey(membername))
            {
                result = attr_dict[membername];
                return true;
            }

            return false;
        }



        /// <summary>
        /// Calls the compiled getter on config. A true result means the name is a parameter, even
        /// if the property's value is null.
        /// </summary>
        public static bool GetParamProperty(Tin config, string membername, out ILaserParam result)
        {

            result = null;

            if (param_dict.ContainsKey(membername))
            {


                result = param_dict[membername](config);
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same as GetStateProperty's parameter counterpart, but over the state table.
        /// </summary>
        public static bool GetStateProperty(Tin config, string membername, out ILaserState result)
        {

            result = null;

            if (state_dict.ContainsKey(membername))
            {


                result = state_dict[membername](config);
                return true;
            }

            return false;
        }


        /// <summary>
        /// Returns a new copy on each call, so callers may add to it, as ParamNames does with
        /// Power, without changing the shared set.
        /// </summary>
        public static bool GetParamNames(out HashSet<string> result)
        {
            result = new HashSet<string>(paramnames);
            if (result == null)
                return false;

            return true;
        }

        public static bool GetStateNames(out HashSet<string> result)
        {
            result = new HashSet<string>(statenames);
            if (result == null)
                return false;

            return true;
        }
    }


}
