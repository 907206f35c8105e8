/*
 * Models a read-only laser state polled from the device. ReadIfChanged fetches a value with
 * TryGetValueByCmd, stores it in state when it differs and raises OnUpdate. The write-side members
 * required by the shared interfaces do nothing, and RemoveDifference always returns true.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser.Interface;
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralLaser
{
    /// <summary>
    /// 泛型激光器状态
    /// </summary>
    public abstract class LaserState<T> : LaserState, ILaserState<T>
    {
        /// <summary>
        /// Starts at default(T), so a first read equal to it, e.g. 0 for int, counts as no change
        /// and raises no event.
        /// </summary>
        protected T state = default(T);

        /// <summary>
        /// Unlike LaserParam, here and in minv any other type gets (TT)null. That is null for a
        /// reference type, while for a value type such as bool the unboxing throws.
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
                    return (TT)i;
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
                    return (TT)i;
            }
        }

        /// <summary>
        /// Fixed to typeof(T); unlike LaserParam, there is no setter.
        /// </summary>
        public override Type GenericsType
        {
            get { return typeof(T); }
        }
        
        public T State { get { return state; } }
        protected abstract bool TryGetValueByCmd(out T v, int timeout, CancellationToken token);

        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default(CancellationToken))
        {
            // With CanGetValue false nothing is read, and state keeps its old value.
            if (!CanGetValue)
                return false;
            T v;
            if (!TryGetValueByCmd(out v, timeout, token))
                return false;
            if (v.Equals(state))
                return false;
            state = v;
            onUpdate?.Invoke();
            return true;
        }
    }

    /// <summary>
    /// 激光器状态
    /// </summary>
    public abstract class LaserState : ILaserState, ICircleCallback
    {
        /// <summary>
        /// Backing delegate so that derived classes such as LaserState&lt;T&gt; can raise OnUpdate.
        /// </summary>
        protected System.Action onUpdate;

        public abstract Type GenericsType { get; }
        public abstract bool CanGetValue { get; set; }
        public abstract int ReadPriority { get; }

        public abstract bool ReadIfChanged(int timeout = -1, CancellationToken token = default(CancellationToken));
        public virtual IComHelper ComHelper { get; set; }
        /// <summary>
        /// Setting the abstract CanGetValue calls the derived override before the derived
        /// constructor's body runs.
        /// </summary>
        public LaserState()
        {
            CanGetValue = true;
        }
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

        public event Action<ICircleCallback> RaiseSet;

        public bool RemoveDifference(int timeout = -1, CancellationToken token = default(CancellationToken))
        {
            return true;
        }

        /// <summary>
        /// The returned task is already completed with true, so it may be awaited or waited on.
        /// </summary>
        public Task<bool> IsSetted()
        {
            return Task.FromResult(true);
        }
    }
}
