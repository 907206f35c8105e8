/*
 * Turns every named handle of a device into a typed parameter wrapper that reports property
 * changes and can queue writes on a circle manager. Construction runs the base class's handle
 * discovery and then InitParams. InitParams walks the handle names, asks the base class which
 * typed table holds each name, and builds the matching Indirect parameter with the name, its
 * attribute's read priority and two callbacks back into this object. The wrappers live in one
 * table per kind plus a table by name, and these back the IDeviceParamExtend indexers and the two
 * enumerations. SetCircle must be called before queued writes go anywhere; until then
 * AddToSetQueue drops them.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Enumerating as IBaseParam or ICircleCallback follows the handle-name order from the base
    /// class and maps each name through the by-name parameter table.
    /// </summary>
    public abstract class AbstractGeneralCircleDevice : AbstractGeneralDevice, IDeviceParamExtend, System.Collections.Generic.IEnumerable<IBaseParam>, System.Collections.Generic.IEnumerable<ICircleCallback>, INotifyPropertyChanged
    {
        #region Fields
        /// <summary>
        /// Stays null until SetCircle runs; while it is null, requests from the parameter wrappers
        /// to queue a write are ignored.
        /// </summary>
        private CircleManager CircleCom;
        /// <summary>
        /// One table per parameter kind, keyed by handle name and filled only by InitParams; a name
        /// lands in at most one of these and also in baseParamDict.
        /// </summary>
        private Dictionary<string, IStringDeviceParam> stringParamDict = new Dictionary<string, IStringDeviceParam>();
        private Dictionary<string, IBoolArrayDeviceParam> boolArrayParamDict = new Dictionary<string, IBoolArrayDeviceParam>();
        private Dictionary<string, IIntDeviceParam> intParamDict = new Dictionary<string, IIntDeviceParam>();
        private Dictionary<string, IFloatDeviceParam> floatParamDict = new Dictionary<string, IFloatDeviceParam>();
        private Dictionary<string, IIntArrayDeviceParam> intArrayParamDict = new Dictionary<string, IIntArrayDeviceParam>();
        private Dictionary<string, IFloatArrayDeviceParam> floatArrayParamDict = new Dictionary<string, IFloatArrayDeviceParam>();
        private Dictionary<string, IEnumDeviceParam> enumParamDict = new Dictionary<string, IEnumDeviceParam>();
        private Dictionary<string, ICommandDeviceParam> commandParamDict = new Dictionary<string, ICommandDeviceParam>();
        private Dictionary<string, IBoolDeviceParam> boolParamDict = new Dictionary<string, IBoolDeviceParam>();
        /// <summary>
        /// Every wrapper by name regardless of kind; the IBaseParam and ICircleCallback
        /// enumerations read from here.
        /// </summary>
        private Dictionary<string, IBaseParam> baseParamDict = new Dictionary<string, IBaseParam>();
        #endregion

        #region Constructors
        /// <summary>
        /// The base constructor has already run BeforeInit, InitSemaphore and InitHandle, and this
        /// class's field initializers ran before it, so the handle tables and parameter tables both
        /// exist when InitParams runs.
        /// </summary>
        public AbstractGeneralCircleDevice()
            : base()
        {
            InitParams();
        }

        /// <summary>
        /// This overload also goes through the parameterless base constructor first, so
        /// InitSemaphore has run before the two locks given here replace whatever it set;
        /// InitHandle then builds fresh method lookups and lazy tables before InitParams wraps the
        /// handles.
        /// </summary>
        public AbstractGeneralCircleDevice(SemaphoreSlim ssGet, SemaphoreSlim ssSet)
        {
            GetLock = ssGet;
            SetLock = ssSet;
            InitHandle();
            InitParams();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Keeps the manager for later queued writes and registers this device with it; the
        /// registration is called on the argument itself, so a null argument throws
        /// NullReferenceException after CircleCom has already been cleared.
        /// </summary>
        public void SetCircle(CircleManager circle)
        {
            CircleCom = circle;
            circle.AddCircleCallbacks(this);
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Callback handed to every wrapper; forwards the wrapper to the circle manager's set
        /// queue, or does nothing when SetCircle has not run yet.
        /// </summary>
        private void AddToSetQueue(ICircleCallback obj)
        {
            if (CircleCom != null)
            {
                CircleCom.AddToSetQueue(obj);
            }
        }
        #endregion

        #region Protected Methods
        /// <summary>
        /// Foreach over this binds to the base class's public string enumerator, so item is a
        /// handle name. The typed tables are checked in a fixed order: bool, bool array, command,
        /// enum, float, float array, int, int array, string. The first table holding the name wins,
        /// so a name present in two tables is wrapped only as the earlier kind, and a name in none
        /// gets no wrapper. GetAttr throws if the name has no DeviceHandleAttribute.
        /// </summary>
        protected void InitParams()
        {
            // Viewing this through IDeviceExtend reaches the explicitly implemented typed
            // ContainsKey and indexer members; the first ContainsKey of each kind builds that lazy
            // table.
            IDeviceExtend myParam = this;
            foreach (var item in this)
            {
                if (myParam.ContainsKey((BoolStr)item))
                {
                    // Each wrapper gets the device handle, this instance's change-notification and
                    // set-queue callbacks, and the name it reports with.
                    IndirectBoolDeviceParam newParam = new IndirectBoolDeviceParam(
                        myParam[(BoolStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    // Indexer assignment overwrites, so running InitParams again replaces wrappers
                    // instead of throwing on names already present.
                    boolParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((BoolArrayStr)item))
                {
                    IndirectBoolArrayDeviceParam newParam = new IndirectBoolArrayDeviceParam(
                        myParam[(BoolArrayStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    boolArrayParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((CommandStr)item))
                {
                    IndirectCommandDeviceParam newParam = new IndirectCommandDeviceParam(
                        myParam[(CommandStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    commandParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((EnumStr)item))
                {
                    IndirectEnumDeviceParam newParam = new IndirectEnumDeviceParam(
                        myParam[(EnumStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    enumParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((FloatStr)item))
                {
                    IndirectFloatDeviceParam newParam = new IndirectFloatDeviceParam(
                        myParam[(FloatStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    floatParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((FloatArrayStr)item))
                {
                    IndirectFloatArrayDeviceParam newParam = new IndirectFloatArrayDeviceParam(
                        myParam[(FloatArrayStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    floatArrayParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((IntStr)item))
                {
                    IndirectIntDeviceParam newParam = new IndirectIntDeviceParam(
                        myParam[(IntStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    intParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((IntArrayStr)item))
                {
                    IndirectIntArrayDeviceParam newParam = new IndirectIntArrayDeviceParam(
                        myParam[(IntArrayStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    intArrayParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
                else if (myParam.ContainsKey((StringStr)item))
                {
                    IndirectStringDeviceParam newParam = new IndirectStringDeviceParam(
                        myParam[(StringStr)item], RaisePropertyChanged, AddToSetQueue, item)
                    { ReadPriority = GetAttr(item).ReadPriority };
                    stringParamDict[item] = newParam;
                    baseParamDict[item] = newParam;
                }
            }
        }

        /// <summary>
        /// Passed to each wrapper as its notification callback; with no subscribers the
        /// null-conditional call does nothing.
        /// </summary>
        protected void RaisePropertyChanged(string name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }
        #endregion

        #region Interface Realized Methods
        #region INotifyPropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        #endregion
        #region IDeviceParamExt
        /// <summary>
        /// Each typed indexer looks its name up as a string key in the matching table, so an
        /// unknown name or a name of another kind throws KeyNotFoundException.
        /// </summary>
        IStringDeviceParam IDeviceParamExtend.this[StringStr name] => stringParamDict[name];
        IBoolArrayDeviceParam IDeviceParamExtend.this[BoolArrayStr name] => boolArrayParamDict[name];
        IIntDeviceParam IDeviceParamExtend.this[IntStr name] => intParamDict[name];
        IFloatDeviceParam IDeviceParamExtend.this[FloatStr name] => floatParamDict[name];
        IIntArrayDeviceParam IDeviceParamExtend.this[IntArrayStr name] => intArrayParamDict[name];
        IFloatArrayDeviceParam IDeviceParamExtend.this[FloatArrayStr name] => floatArrayParamDict[name];
        IEnumDeviceParam IDeviceParamExtend.this[EnumStr name] => enumParamDict[name];
        ICommandDeviceParam IDeviceParamExtend.this[CommandStr name] => commandParamDict[name];
        IBoolDeviceParam IDeviceParamExtend.this[BoolStr name] => boolParamDict[name];
        IBaseParam IDeviceParamExtend.this[string name] => baseParamDict[name];
        #endregion

        #region Base IEnumerable<IBaseParam>

        /// <summary>
        /// Re-runs the handle-name enumerator on each call and yields the wrapper for each name
        /// from the by-name table.
        /// </summary>
        IEnumerator<IBaseParam> IEnumerable<IBaseParam>.GetEnumerator()
        {
            foreach (var item in this)
            {
                yield return ((IDeviceParamExtend)this)[item];
            }
        }

        /// <summary>
        /// Same walk, but a wrapper that does not implement ICircleCallback comes out as null
        /// through the as-cast rather than being skipped.
        /// </summary>
        IEnumerator<ICircleCallback> IEnumerable<ICircleCallback>.GetEnumerator()
        {
            foreach (var item in this)
            {
                yield return ((IDeviceParamExtend)this)[item] as ICircleCallback;
            }
        }

        #endregion

        #endregion
    }
}
