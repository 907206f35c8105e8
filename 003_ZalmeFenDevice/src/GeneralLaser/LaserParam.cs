/*
 * Models a laser parameter that is written on request and synchronised later. Setting Param only
 * records the requested value in referenceParam, replaces the completion task and raises RaiseSet.
 * RemoveDifference then writes the request through TrySetValueByCmd when it differs from the last
 * known param and completes that task. ReadIfChanged polls the device into param and raises
 * OnUpdate on a change; IsSetted hands out the task of the latest request.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser.Interface;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralLaser
{
    /// <summary>
    /// 泛型激光器参数
    /// </summary>
    public abstract class LaserParam<T> : LaserParam, ILaserParam<T>
    {
        /// <summary>
        /// referenceParam is the last requested value. param is the last value read from or written
        /// to the device, and it is what Param returns.
        /// </summary>
        protected T referenceParam;
        protected T param;
        /// <summary>
        /// Null until Param is first set, so IsSetted must not be called before that.
        /// </summary>
        private TaskCompletionSource<bool> tcs;
        /// <summary>
        /// Backing delegate for RaiseSet, kept protected so derived classes such as
        /// LaserParamWithControl&lt;T&gt; can raise it.
        /// </summary>
        protected System.Action<ICircleCallback> raiseSet;
        protected abstract bool TrySetValueByCmd(T v, int timeout, CancellationToken token);
        protected abstract bool TryGetValueByCmd(out T v, int timeout, CancellationToken token);

        /// <summary>
        /// Picks the bound by the type's simple name. int, double and float get their extreme
        /// value, as minv does; any other type gets default(TT), e.g. false for bool or null for
        /// string.
        /// </summary>
        protected static TT maxv<TT>()
        {
            object i = null;
            Type type = typeof(TT);
            switch (type.Name)
            {
                case "Int32":
                    i = int.MaxValue;
                    return (TT)i;
                case "Double":
                    i = double.MaxValue;
                    return (TT)i;
                case "Single":
                    i = float.MaxValue;
                    return (TT)i;
                default:
                    return default(TT);
            }
        }
        protected static TT minv<TT>()
        {
            object i = null;
            Type type = typeof(TT);
            switch (type.Name)
            {
                case "Int32":
                    i = int.MinValue;
                    return (TT)i;
                case "Double":
                    i = double.MinValue;
                    return (TT)i;
                case "Single":
                    i = float.MinValue;
                    return (TT)i;
                default:
                    return default(TT);
            }
        }

        public override Type GenericsType
        {
            get
            {
                return this.genericType;
            }

            set
            {
                this.genericType = value;
            }
        }

        /// <summary>
        /// Starts as typeof(T), but GenericsType can replace it.
        /// </summary>
        protected Type genericType = typeof(T);
        public T Param
        {
            get
            {
                return param;
            }
            set
            {

                // A request still pending is completed with false before the new one replaces it,
                // so its waiters see it as not applied.
                tcs?.TrySetResult(false);
                tcs = new System.Threading.Tasks.TaskCompletionSource<bool>();
                referenceParam = value;
                raiseSet?.Invoke(this);
            }
        }




        public override event Action<ICircleCallback> RaiseSet
        {
            add
            {
                raiseSet += value;
            }

            remove
            {
                raiseSet -= value;
            }
        }

        public virtual T MaxValue { get; set; } = maxv<T>();
        public virtual T MinValue { get; set; } = minv<T>();

        public override Task<bool> IsSetted()
        {
            return tcs.Task;
        }

        /// <summary>
        /// Returns true only when a read succeeds and differs from param. With param 5.0, reading
        /// 5.0 gives false and no event; reading 6.0 stores 6.0, raises OnUpdate and gives true.
        /// </summary>
        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default(CancellationToken))
        {
            if (!CanGetValue)
                return false;
            T v;
            if (!TryGetValueByCmd(out v, timeout, token))
                return false;
            if (v.Equals(param))
                return false;
            param = v;
            onUpdate?.Invoke();
            return true;
        }

        public override bool RemoveDifference(int timeout, CancellationToken token)
        {
            // For a non-nullable value type T this comparison is always false, so only a reference
            // or nullable T with no request takes this shortcut.
            if (referenceParam == null)
            {
                tcs?.TrySetResult(true);
                return true;
            }
            if (referenceParam.Equals(param))
            {
                tcs?.TrySetResult(true);
                return true;
            }
            // When CanSetValue is false the write is skipped and reported like a failed write. In
            // both cases param keeps its old value.
            if (!CanSetValue || !TrySetValueByCmd(referenceParam, timeout, token))
            {
                tcs?.TrySetResult(false);
                onUpdate?.Invoke();
                return false;
            }
            // On success param takes the requested value without being read back from the device.
            tcs?.TrySetResult(true);
            param = referenceParam;
            onUpdate?.Invoke();
            return true;
        }
    }

    /// <summary>
    /// 激光器参数
    /// </summary>
    public abstract class LaserParam : ILaserParam, ICircleCallback
    {
        /// <summary>
        /// Backing delegate for OnUpdate so derived classes can raise the event; a field-like event
        /// could be raised only inside this class.
        /// </summary>
        protected System.Action onUpdate;
        public abstract IComHelper ComHelper { get; set; }
        public virtual bool CanSetValue { get; set; } = true;
        public virtual bool CanGetValue { get; set; } = true;
        public abstract Type GenericsType { get; set; }

        public abstract int ReadPriority { get; }

        public abstract event Action<ICircleCallback> RaiseSet;

        public abstract Task<bool> IsSetted();
        public abstract bool ReadIfChanged(int timeout = -1, CancellationToken token = default(CancellationToken));
        public abstract bool RemoveDifference(int timeout = -1, CancellationToken token = default(CancellationToken));

        public event Action OnUpdate
        {
            add
            {
                onUpdate += value;
            }

            remove
            {
                onUpdate -= value;
            }
        }
    }
}
