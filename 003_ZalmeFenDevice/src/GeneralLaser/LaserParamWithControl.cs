/*
 * Adds a control mode, an enum value, to laser parameters, using the same request-then-synchronise
 * scheme as the value. Setting ControlMode records referecnControlMode, replaces controlTcs and
 * raises RaiseSet. RemoveDifference writes the mode through TrySetControlMode when it differs from
 * controlMode, and ReadIfChanged reads it back. The generic class layers this over LaserParam<T>;
 * the non-generic one handles the mode alone.
 */
using System;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralLaser
{
    public abstract class LaserParamWithControl<T> : LaserParam<T>, Interface.ILaserParamWithControl<T>
    {
        /// <summary>
        /// Null until ControlMode is first set. From then on, IsSetted waits on it as well.
        /// </summary>
        TaskCompletionSource<bool> controlTcs;
        protected abstract bool TrySetControlMode(Enum mode, int timeout, System.Threading.CancellationToken token);
        protected abstract bool TryGetControlMode(out Enum v, int timeout, System.Threading.CancellationToken token);
        public virtual Type EnumType { get; set; } = typeof(Enum);
        public virtual bool CanSetControlMode { get; set; } = true;
        private Enum referecnControlMode = null;
        private Enum controlMode = null;
        public Enum ControlMode
        {
            get
            {
                return controlMode;
            }
            set
            {
                controlTcs?.TrySetResult(false);
                controlTcs = new TaskCompletionSource<bool>();

                referecnControlMode = value;
                raiseSet?.Invoke(this);
            }
        }

        /// <summary>
        /// Runs on a pool thread that blocks until the value task and, when present, the mode task
        /// complete. The result is true only if both are true, e.g. value written but mode rejected
        /// gives false. base.IsSetted needs Param to have been set, or the returned task faults.
        /// </summary>
        public override Task<bool> IsSetted()
        {
            return Task.Factory.StartNew(() =>
           {
               var ret0 = base.IsSetted();
               if (controlTcs != null)
               {
                   Task.WaitAll(ret0, controlTcs.Task);
                   return ret0.Result && controlTcs.Task.Result;
               }
               else
               {
                   ret0.Wait();
                   return ret0.Result;
               }
           });
        }
        public override bool ReadIfChanged(int timeout = -1, System.Threading.CancellationToken token = default(System.Threading.CancellationToken))
        {
            // The value is read first. The mode read is then gated by CanGetValue, and the result
            // is true if the value or the mode changed.
            var isChangedValue = base.ReadIfChanged(timeout, token);
            if (!CanGetValue)
                return isChangedValue;
            Enum curMode;
            if (!TryGetControlMode(out curMode, timeout, token))
                return isChangedValue;
            if (curMode.Equals(controlMode))
                return isChangedValue;
            controlMode = curMode;
            onUpdate?.Invoke();
            return true;
        }
        /// <summary>
        /// controlMode changes only in ReadIfChanged, so after a successful mode write it keeps the
        /// old mode until the next read.
        /// </summary>
        public override bool RemoveDifference(int timeout, System.Threading.CancellationToken token)
        {
            var isSettedValue = base.RemoveDifference(timeout, token);
            if (!CanSetControlMode)
            {
                controlTcs?.TrySetResult(false);
                return isSettedValue;
            }
            if (referecnControlMode == null)
                return isSettedValue;
            if (referecnControlMode.Equals(controlMode))
            {
                controlTcs?.TrySetResult(true);
                return isSettedValue;
            }
            // A failed mode write makes the whole call false, even when the value was written.
            if (!TrySetControlMode(referecnControlMode, timeout, token))
            {
                controlTcs?.TrySetResult(false);
                return false;
            }
            controlTcs?.TrySetResult(true);
            return isSettedValue;
        }
    }
    /// <summary>
    /// Handles the control mode only, with no value of its own. IsSetted returns controlTcs.Task,
    /// so ControlMode must be set before IsSetted is called.
    /// </summary>
    public abstract class LaserParamWithControl : LaserParam, Interface.ILaserControlParam
    {
        TaskCompletionSource<bool> controlTcs;
        public abstract Type EnumType { get; set; }

        public virtual bool CanSetControlMode { get; set; } = true;

        protected Enum referecnControlMode = null;
        protected Enum controlMode = null;
        public Enum ControlMode
        {
            get
            {
                return controlMode;
            }
            set
            {
                controlTcs?.TrySetResult(false);
                controlTcs = new TaskCompletionSource<bool>();
                referecnControlMode = value;
                RaiseSet?.Invoke(this);
            }
        }

        protected abstract bool TrySetControlMode(Enum mode, int timeout, System.Threading.CancellationToken token);
        protected abstract bool TryGetControlMode(out Enum mode, int timeout, System.Threading.CancellationToken token);
        /// <summary>
        /// Here reading is gated by CanSetControlMode; when it is false nothing is read and true is
        /// returned. Modes are compared by hash code, and the first successful read always counts
        /// as a change because controlMode starts null.
        /// </summary>
        public override bool ReadIfChanged(int timeout, System.Threading.CancellationToken token)
        {
            if (!CanSetControlMode)
                return true;
            Enum curMode;
            if (!TryGetControlMode(out curMode, timeout, token))
                return false;
            if (controlMode != null && curMode.GetHashCode() == controlMode.GetHashCode())
                return false;
            controlMode = curMode;
            onUpdate?.Invoke();
            return true;
        }
        /// <summary>
        /// A missing mode request or an already matching mode counts as success; controlTcs is
        /// left pending only when no mode is requested.
        /// </summary>
        public override bool RemoveDifference(int timeout, System.Threading.CancellationToken token)
        {
            if (referecnControlMode == null)
                return true;
            if (referecnControlMode.Equals(controlMode))
            {
                controlTcs?.TrySetResult(true);
                return true;
            }
            if (CanSetControlMode && TrySetControlMode(referecnControlMode, timeout, token))
            {
                controlTcs?.TrySetResult(true);
                return true;
            }
            else
            {
                controlTcs?.TrySetResult(false);
                return false;
            }
        }
        public override Task<bool> IsSetted()
        {
            return controlTcs.Task;
        }

        public override event Action<ICircleCallback> RaiseSet;
    }
}
