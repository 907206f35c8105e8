/*
 * Wraps every named handle that the base device exposes in a typed device parameter, and serves
 * those parameters through typed and untyped indexers. The constructor runs InitParams. It walks
 * the names the device enumerates, asks the IDeviceExtend view which kind each name belongs to,
 * and stores the new parameter in that kind's dictionary and in baseParamDict. Each parameter gets
 * RaisePropertyChanged as its change callback, so its changes reach subscribers as this object's
 * PropertyChanged events carrying the parameter name. All parameters share one cancellation token,
 * which Dispose cancels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;

namespace ZalmeFen.Device
{
    public abstract class AbstractGeneralNoCircleDevice : AbstractGeneralDevice, IDeviceParamExtend
    {
        #region Dic
        #region 参数词典
        /// <summary>
        /// There is one dictionary per parameter kind, keyed by handle name. A name lands in at
        /// most one of them, and also in baseParamDict, which holds every registered parameter
        /// whatever its kind.
        /// </summary>
        private Dictionary<String, IStringDeviceParam> stringParamDict = new Dictionary<string, IStringDeviceParam>();

        private Dictionary<String, IIntDeviceParam> intParamDict = new Dictionary<string, IIntDeviceParam>();

        private Dictionary<String, IFloatDeviceParam> floatParamDict = new Dictionary<string, IFloatDeviceParam>();

        private Dictionary<String, IIntArrayDeviceParam> intArrayParamDict = new Dictionary<string, IIntArrayDeviceParam>();

        private Dictionary<String, IFloatArrayDeviceParam> floatArrayParamDict = new Dictionary<string, IFloatArrayDeviceParam>();

        private Dictionary<String, IEnumDeviceParam> enumParamDict = new Dictionary<string, IEnumDeviceParam>();

        private Dictionary<String, ICommandDeviceParam> commandParamDict = new Dictionary<string, ICommandDeviceParam>();

        private Dictionary<String, IBoolDeviceParam> boolParamDict = new Dictionary<string, IBoolDeviceParam>();

        private Dictionary<String, IBoolArrayDeviceParam> boolArrayParamDict = new Dictionary<string, IBoolArrayDeviceParam>();

        private Dictionary<String, IBaseParam> baseParamDict = new Dictionary<string, IBaseParam>();
        #endregion
        #endregion


        /// <summary>
        /// Every parameter created in InitParams receives this source's token, so the single Cancel
        /// in Dispose reaches all of them together.
        /// </summary>
        CancellationTokenSource tokenSource = new CancellationTokenSource();

        /// <summary>
        /// This body runs after the base constructor has finished but before any derived
        /// constructor body. The names and handles InitParams reads must therefore already be
        /// available from the base class at this point.
        /// </summary>
        public AbstractGeneralNoCircleDevice()
        {
            this.InitParams();
        }
        /// <summary>
        /// 初始化参数
        /// </summary>
        protected void InitParams()
        {
            // The IDeviceExtend view supplies the kind-typed ContainsKey checks and handle
            // indexers. Casting the name to BoolStr, IntStr and so on selects which kind is
            // queried.
            IDeviceExtend par = this;
            // The else-if chain stops at the first kind that owns the name, checking in the order
            // bool, bool array, command, enum, float, int, float array, int array, string. A name
            // that no kind claims gets no parameter at all. Because entries are stored by indexer,
            // calling InitParams again replaces them rather than throwing.
            foreach (string tName in this)
            {
                if (par.ContainsKey((BoolStr)tName))
                {
                    var tIBoolParam = new DirectBoolDeviceParam(par[(BoolStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.boolParamDict[tName] = tIBoolParam;
                    this.baseParamDict[tName] = tIBoolParam;
                }
                else if (par.ContainsKey((BoolArrayStr)tName))
                {
                    var tIBoolArrayParam = new DirectBoolArrayDeviceParam(par[(BoolArrayStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.boolArrayParamDict[tName] = tIBoolArrayParam;
                    this.baseParamDict[tName] = tIBoolArrayParam;
                }
                else if (par.ContainsKey((CommandStr)tName))
                {
                    var tICmdParam = new DirectCommandDeviceParam(par[(CommandStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.commandParamDict[tName] = tICmdParam;
                    this.baseParamDict[tName] = tICmdParam;
                }
                else if (par.ContainsKey((EnumStr)tName))
                {
                    var tIEnumParam = new DirectEnumDeviceParam(par[(EnumStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.enumParamDict[tName] = tIEnumParam;
                    this.baseParamDict[tName] = tIEnumParam;
                }
                else if (par.ContainsKey((FloatStr)tName))
                {
                    var tIFloatParam = new DirectFloatDeviceParam(par[(FloatStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.floatParamDict[tName] = tIFloatParam;
                    this.baseParamDict[tName] = tIFloatParam;
                }
                else if (par.ContainsKey((IntStr)tName))
                {
                    var tIIntParam = new DirectIntDeviceParam(par[(IntStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.intParamDict[tName] = tIIntParam;
                    this.baseParamDict[tName] = tIIntParam;
                }
                else if (par.ContainsKey((FloatArrayStr)tName))
                {
                    var tIFloatArrayParam = new DirectFloatArrayDeviceParam(par[(FloatArrayStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.floatArrayParamDict[tName] = tIFloatArrayParam;
                    this.baseParamDict[tName] = tIFloatArrayParam;
                }
                else if (par.ContainsKey((IntArrayStr)tName))
                {
                    var tIIntArrayParam = new DirectIntArrayDeviceParam(par[(IntArrayStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.intArrayParamDict[tName] = tIIntArrayParam;
                    this.baseParamDict[tName] = tIIntArrayParam;
                }
                else if (par.ContainsKey((StringStr)tName))
                {
                    var tIStringParam = new DirectStringDeviceParam(par[(StringStr)tName], RaisePropertyChanged, tName, -1, tokenSource.Token);
                    this.stringParamDict[tName] = tIStringParam;
                    this.baseParamDict[tName] = tIStringParam;
                }
            }
        }

        /// <summary>
        /// Each parameter receives this method as its notification callback. When there are no
        /// subscribers, the null-conditional call does nothing.
        /// </summary>
        protected void RaisePropertyChanged(String name)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(name));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region 分类索引
        /// <summary>
        /// Each typed key reads only its own dictionary. An unknown name, or a name registered
        /// under a different kind, throws KeyNotFoundException.
        /// </summary>
        IStringDeviceParam IDeviceParamExtend.this[StringStr name] => stringParamDict[name];

        IIntDeviceParam IDeviceParamExtend.this[IntStr name] => intParamDict[name];

        IFloatDeviceParam IDeviceParamExtend.this[FloatStr name] => floatParamDict[name];

        IIntArrayDeviceParam IDeviceParamExtend.this[IntArrayStr name] => intArrayParamDict[name];

        IFloatArrayDeviceParam IDeviceParamExtend.this[FloatArrayStr name] => floatArrayParamDict[name];

        IEnumDeviceParam IDeviceParamExtend.this[EnumStr name] => enumParamDict[name];

        ICommandDeviceParam IDeviceParamExtend.this[CommandStr name] => commandParamDict[name];

        IBoolDeviceParam IDeviceParamExtend.this[BoolStr name] => boolParamDict[name];

        IBoolArrayDeviceParam IDeviceParamExtend.this[BoolArrayStr name] => boolArrayParamDict[name];
        #endregion

        IBaseParam IDeviceParamExtend.this[string name] => this.baseParamDict[name];

        /// <summary>
        /// Yields parameters in the order the device enumerates names, looking each one up through
        /// the untyped indexer. This relies on every enumerated name having been registered in
        /// baseParamDict.
        /// </summary>
        IEnumerator<IBaseParam> IEnumerable<IBaseParam>.GetEnumerator()
        {
            foreach (string name in this)
            {
                yield return (this as IDeviceParamExtend)[name];
            }


        }
        #region IDispose实现
        private bool disposedValue;


        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated calls harmless. The token is cancelled only when the
            // first call has disposing true. A first call with disposing false marks the object
            // disposed without cancelling, and later calls then do nothing.
            if (!disposedValue)
            {
                if (disposing)
                {
                    // 释放托管状态(托管对象)
                    tokenSource?.Cancel();
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            // 不要更改此代码。请将清理代码放入“Dispose(bool disposing)”方法中
            Dispose(disposing: true);
            GC.SuppressFinalize(this);
        }
        #endregion



    }
}
