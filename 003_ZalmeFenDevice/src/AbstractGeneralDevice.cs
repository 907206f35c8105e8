/*
 * Discovers a device's named handles through reflection on GeneralDeviceHandleHelper closed over
 * the runtime device type, and exposes them by name and by kind. The constructor runs two
 * overridable hooks and then InitHandle, which looks up the helper's static methods by name and
 * sets up one lazy table per handle kind. Each table is built on first use by walking the handle
 * names from GetEnumerator and asking the matching helper method for that kind of handle, keeping
 * only usable results. The explicit IDeviceExtend indexers and ContainsKey members read these
 * tables, and GetAttr fetches a handle's attribute through the helper.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Enumerating as string yields handle names; enumerating as IBaseHandle yields the cached list
    /// of base handles.
    /// </summary>
    public abstract class AbstractGeneralDevice : IDeviceExtend, System.Collections.Generic.IEnumerable<IBaseHandle>, System.Collections.Generic.IEnumerable<string>
    {
        #region Fields
        /// <summary>
        /// 字典映射
        /// </summary>
        private Lazy<IEnumerable<IBaseHandle>> baseEnumerator;
        /// <summary>
        /// Each lazy table maps handle name to the handle of one kind and is filled by its factory
        /// from InitSomeProxy on first Value access. Lazy's default thread-safe mode runs each
        /// factory once, and an exception thrown by a factory is cached and rethrown on later
        /// accesses.
        /// </summary>
        private Lazy<Dictionary<string, IBaseHandle>> baseDict;
        private Lazy<Dictionary<string, IBoolDeviceHandle>> boolDict;
        private Lazy<Dictionary<string, IBoolArrayDeviceHandle>> boolArrayDict;
        private Lazy<Dictionary<string, ICommandDeviceHandle>> commandDict;
        private Lazy<Dictionary<string, IEnumDeviceHandle>> enumDict;
        private Lazy<Dictionary<string, IIntDeviceHandle>> intDict;
        private Lazy<Dictionary<string, IFloatDeviceHandle>> floatDict;
        private Lazy<Dictionary<string, IIntArrayDeviceHandle>> intArrayDict;
        private Lazy<Dictionary<string, IFloatArrayDeviceHandle>> floatArrayDict;
        private Lazy<Dictionary<string, IStringDeviceHandle>> stringDict;
        /// <summary>
        /// 静态方法
        /// </summary>
        MethodInfo handleNames = null; //获取所有设备句柄名
        /// <summary>
        /// Each MethodInfo field stays null if the helper has no public method of that name; every
        /// call site uses ?.Invoke, so a missing method behaves like a null result.
        /// </summary>
        MethodInfo attrMethod = null; //获取设备句柄特性
        MethodInfo baseHandleEnumMethod = null; //获取所有基础句柄的枚举
        MethodInfo boolHandleMethod = null; //GetBool方法指向，用于DataHandle
        MethodInfo commandHandleMethod = null; //GetCommand方法指向，用于FunctionHandle
        MethodInfo enumHandleMethod = null; //GetEnum方法指向，用于DataHandle
        MethodInfo floatHandleMethod = null; //GetFloat方法指向，用于DataHandle
        MethodInfo intHandleMethod = null; //GetInt方法指向，用于DataHandle
        MethodInfo floatArrayHandleMethod = null; //GetFloatArray方法指向，用于DataHandle
        MethodInfo boolArrayHandleMethod = null; //GetBoolArray方法指向，用于DataHandle
        MethodInfo intArrayHandleMethod = null; //GetIntArray方法指向，用于DataHandle
        MethodInfo stringHandleMethod = null; //GetString方法指向，用于DataHandle
        MethodInfo baseHandleMethod = null; //GetBase方法指向；用于DataHandle和FunctionHandle
        #endregion

        #region Constructors
        /// <summary>
        /// The hooks are virtual and called from the constructor, so a derived class's override
        /// runs before that class's own constructor body, though its field initializers have
        /// already run.
        /// </summary>
        public AbstractGeneralDevice()
        {
            BeforeInit();
            InitSemaphore();
            InitHandle();
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// No code in this class assigns the two locks; they stay null unless a derived class sets
        /// them, for example in an InitSemaphore override.
        /// </summary>
        public SemaphoreSlim GetLock { get; protected set; }
        public SemaphoreSlim SetLock { get; protected set; }
        #endregion

        #region Protected Methods


        /// <summary>
        /// Empty hook and first step of construction, for derived classes to prepare state before
        /// the locks and handle lookups are set up.
        /// </summary>
        protected virtual void BeforeInit()
        {

        }

        /// <summary>
        /// Empty hook run after BeforeInit and before InitHandle; the protected setters of GetLock
        /// and SetLock let an override assign them here.
        /// </summary>
        protected virtual void InitSemaphore()
        {

        }

        /// <summary>
        /// Closes the generic helper over GetType(), the most derived runtime type, so for a device
        /// class D the statics come from GeneralDeviceHandleHelper&lt;D&gt;. Calling it again
        /// replaces every lookup and every lazy table, discarding any tables already built.
        /// </summary>
        protected void InitHandle()
        {
            Type helper = typeof(GeneralDeviceHandleHelper<>).MakeGenericType(this.GetType());
            handleNames = helper.GetMethod("GetHandleNames");
            attrMethod = helper.GetMethod("GetAttr");
            baseHandleEnumMethod = helper.GetMethod("GetBaseHandleEnumerator");
            boolHandleMethod = helper.GetMethod("GetBoolHandle");
            commandHandleMethod = helper.GetMethod("GetCommandHandle");
            enumHandleMethod = helper.GetMethod("GetEnumHandle");
            floatHandleMethod = helper.GetMethod("GetFloatHandle");
            intHandleMethod = helper.GetMethod("GetIntHandle");
            boolArrayHandleMethod = helper.GetMethod("GetBoolArrayHandle");
            floatArrayHandleMethod = helper.GetMethod("GetFloatArrayHandle");
            intArrayHandleMethod = helper.GetMethod("GetIntArrayHandle");
            stringHandleMethod = helper.GetMethod("GetStringHandle");
            baseHandleMethod = helper.GetMethod("GetBaseHandle");
            // Comes after the lookups; the lazy factories read these MethodInfo fields through
            // this only when first evaluated, not when created.
            InitSomeProxy();
        }

        /// <summary>
        /// Invokes the helper's static GetAttr with this device and the name; a missing helper
        /// method, a null result or a result of another type all end in GeneralDeviceException.
        /// </summary>
        protected DeviceHandleAttribute GetAttr(string name)
        {
            DeviceHandleAttribute attr = attrMethod?.Invoke(null, new object[] { this, name }) as DeviceHandleAttribute;
            if (attr != null)
            {
                return attr;
            }
            throw new GeneralDeviceException("Attr " + name + " Not Found!");
        }

        #endregion

        #region Interface Realized Methods
        #region IDeviceExt

        /// <summary>
        /// Each typed indexer forces its lazy table on first use and throws KeyNotFoundException
        /// for a name that is unknown or belongs to another kind; the matching ContainsKey can test
        /// first.
        /// </summary>
        IBoolDeviceHandle IDeviceExtend.this[BoolStr name] => boolDict.Value[name];

        /// <summary>
        /// Also builds the table on first call, so the first ContainsKey of a kind walks all handle
        /// names and invokes the helper once per name.
        /// </summary>
        bool IDeviceExtend.ContainsKey(BoolStr name)
        {
            return boolDict.Value.ContainsKey(name);
        }

        IBoolArrayDeviceHandle IDeviceExtend.this[BoolArrayStr name] => boolArrayDict.Value[name];

        bool IDeviceExtend.ContainsKey(BoolArrayStr name)
        {
            return boolArrayDict.Value.ContainsKey(name);
        }

        ICommandDeviceHandle IDeviceExtend.this[CommandStr name] => commandDict.Value[name];

        bool IDeviceExtend.ContainsKey(CommandStr name)
        {
            return commandDict.Value.ContainsKey(name);
        }

        IEnumDeviceHandle IDeviceExtend.this[EnumStr name] => enumDict.Value[name];

        bool IDeviceExtend.ContainsKey(EnumStr name)
        {
            return enumDict.Value.ContainsKey(name);
        }

        IFloatDeviceHandle IDeviceExtend.this[FloatStr name] => floatDict.Value[name];

        bool IDeviceExtend.ContainsKey(FloatStr name)
        {
            return floatDict.Value.ContainsKey(name);
        }

        IIntDeviceHandle IDeviceExtend.this[IntStr name] => intDict.Value[name];

        bool IDeviceExtend.ContainsKey(IntStr name)
        {
            return intDict.Value.ContainsKey(name);
        }

        IFloatArrayDeviceHandle IDeviceExtend.this[FloatArrayStr name] => floatArrayDict.Value[name];

        bool IDeviceExtend.ContainsKey(FloatArrayStr name)
        {
            return floatArrayDict.Value.ContainsKey(name);
        }

        IIntArrayDeviceHandle IDeviceExtend.this[IntArrayStr name] => intArrayDict.Value[name];

        bool IDeviceExtend.ContainsKey(IntArrayStr name)
        {
            return intArrayDict.Value.ContainsKey(name);
        }

        IStringDeviceHandle IDeviceExtend.this[StringStr name] => stringDict.Value[name];

        bool IDeviceExtend.ContainsKey(StringStr name)
        {
            return stringDict.Value.ContainsKey(name);
        }

        /// <summary>
        /// The by-name table holds every name for which the helper's GetBaseHandle returns an
        /// IBaseHandle, whatever its kind.
        /// </summary>
        IBaseHandle IDeviceExtend.this[string name] => baseDict.Value[name];

        bool IDeviceExtend.ContainsKey(string name)
        {
            return baseDict.Value.ContainsKey(name);
        }
        #endregion

        #region IEnumeratorInterface Base
        /// <summary>
        /// 获取枚举器
        /// </summary>
        /// <returns></returns>
        IEnumerator<IBaseHandle> IEnumerable<IBaseHandle>.GetEnumerator()
        {
            // A null value means the helper method is missing or returned something other than
            // IEnumerator<IBaseHandle>. Lazy caches that null, so every later call throws too.
            if (baseEnumerator.Value == null) throw new GeneralDeviceException("Base Handle Enumerator Function Not Found!");
            return baseEnumerator.Value.GetEnumerator();
        }
        #endregion

        #region IEnumeratorInterface Names
        /// <summary>
        /// Calls the helper's GetHandleNames afresh on every call and hands back the enumerator it
        /// returns, so each foreach over this gets its own enumerator. This public method is what
        /// foreach over this binds to, in this class, in the lazy factories and in derived classes.
        /// </summary>
        public IEnumerator<string> GetEnumerator()
        {
            var ret = handleNames?.Invoke(null, new object[] { this }) as IEnumerator<string>;
            if (ret != null) return ret;
            throw new GeneralDeviceException("Get Handle Names Function Not Found!");
        }

        /// <summary>
        /// The non-generic enumeration also yields handle names.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<string>)this).GetEnumerator();
        }
        #endregion

        #endregion

        #region Methods Initialize For Proxy
        /// <summary>
        /// Only creates the Lazy wrappers; none of the factories runs here. They call back into
        /// GetEnumerator, so the helper's GetHandleNames must work by the time a table is first
        /// used.
        /// </summary>
        private void InitSomeProxy()
        {
            baseEnumerator = new Lazy<IEnumerable<IBaseHandle>>(() =>
            {
                // Copies the helper's enumerator into a list once, because an IEnumerator is
                // consumed by a single pass; the cached list can then hand out any number of fresh
                // enumerators over the same snapshot.
                var obj =
                baseHandleEnumMethod?.Invoke(null, new object[] { this }) as IEnumerator<IBaseHandle>;
                if (obj != null)
                {
                    var ret = new List<IBaseHandle>();
                    while (obj.MoveNext())
                    {
                        ret.Add(obj.Current);
                    }
                    return ret;
                }
                else return null;
            });
            // Dictionary.Add throws ArgumentException if GetHandleNames yields the same name
            // twice; names for which the helper returns null or a non-IBaseHandle are left out.
            baseDict = new Lazy<Dictionary<string, IBaseHandle>>(() =>
            {
                var ret = new Dictionary<string, IBaseHandle>();
                foreach (string item in this)
                {
                    var handle = baseHandleMethod?.Invoke(null, new object[] { this, item }) as IBaseHandle;
                    if (handle != null)
                    {
                        ret.Add(item, handle);
                    }
                }
                return ret;
            });
            // Same pattern for each kind: the as-cast turns a null or wrong-typed result into
            // null, so a name appears only in the tables whose helper returns a handle of that
            // interface. For example, with names A and B where only A has a bool handle, boolDict
            // holds just A and the bool ContainsKey for B is false.
            boolDict = new Lazy<Dictionary<string, IBoolDeviceHandle>>(() =>
            {
                Dictionary<string, IBoolDeviceHandle> ret0 = new Dictionary<string, IBoolDeviceHandle>();
                IBoolDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = boolHandleMethod?.Invoke(null, new object[] { this, item }) as IBoolDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            commandDict = new Lazy<Dictionary<string, ICommandDeviceHandle>>(() =>
            {
                Dictionary<string, ICommandDeviceHandle> ret0 = new Dictionary<string, ICommandDeviceHandle>();
                ICommandDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = commandHandleMethod?.Invoke(null, new object[] { this, item }) as ICommandDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            enumDict = new Lazy<Dictionary<string, IEnumDeviceHandle>>(() =>
            {
                Dictionary<string, IEnumDeviceHandle> ret0 = new Dictionary<string, IEnumDeviceHandle>();
                IEnumDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = enumHandleMethod?.Invoke(null, new object[] { this, item }) as IEnumDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            intDict = new Lazy<Dictionary<string, IIntDeviceHandle>>(() =>
            {
                Dictionary<string, IIntDeviceHandle> ret0 = new Dictionary<string, IIntDeviceHandle>();
                IIntDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = intHandleMethod?.Invoke(null, new object[] { this, item }) as IIntDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            floatDict = new Lazy<Dictionary<string, IFloatDeviceHandle>>(() =>
            {
                Dictionary<string, IFloatDeviceHandle> ret0 = new Dictionary<string, IFloatDeviceHandle>();
                IFloatDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = floatHandleMethod?.Invoke(null, new object[] { this, item }) as IFloatDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            boolArrayDict = new Lazy<Dictionary<string, IBoolArrayDeviceHandle>>(() =>
            {
                Dictionary<string, IBoolArrayDeviceHandle> ret0 = new Dictionary<string, IBoolArrayDeviceHandle>();
                IBoolArrayDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = boolArrayHandleMethod?.Invoke(null, new object[] { this, item }) as IBoolArrayDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            intArrayDict = new Lazy<Dictionary<string, IIntArrayDeviceHandle>>(() =>
            {
                Dictionary<string, IIntArrayDeviceHandle> ret0 = new Dictionary<string, IIntArrayDeviceHandle>();
                IIntArrayDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = intArrayHandleMethod?.Invoke(null, new object[] { this, item }) as IIntArrayDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            floatArrayDict = new Lazy<Dictionary<string, IFloatArrayDeviceHandle>>(() =>
            {
                Dictionary<string, IFloatArrayDeviceHandle> ret0 = new Dictionary<string, IFloatArrayDeviceHandle>();
                IFloatArrayDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = floatArrayHandleMethod?.Invoke(null, new object[] { this, item }) as IFloatArrayDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
            // String handles get the same filtering as the other kinds, and like the others this
            // table stays unbuilt until its indexer or ContainsKey is first used.
            stringDict = new Lazy<Dictionary<string, IStringDeviceHandle>>(() =>
            {
                Dictionary<string, IStringDeviceHandle> ret0 = new Dictionary<string, IStringDeviceHandle>();
                IStringDeviceHandle handle;
                foreach (string item in this)
                {
                    handle = stringHandleMethod?.Invoke(null, new object[] { this, item }) as IStringDeviceHandle;
                    if (handle != null)
                    {
                        ret0.Add(item, handle);
                    }
                }
                return ret0;
            });
        }
        #endregion
    }
}
