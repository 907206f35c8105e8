/*
 * Defines a laser's power unit as one object that the polling cycle can treat like a single
 * parameter. AbstractLaserPower combines ILaserObject and ICircleCallback, and each concrete form
 * routes RaiseSet, OnUpdate, ReadPriority, reads, write checks and difference removal to the
 * parameters it is built from. The single-value, PWM and two-band forms combine their parts the
 * same way. Their priority is the minimum of the parts, and a read reports a change if any part
 * changed. Difference removal and IsSetted succeed only if every part does. DualBandLaserPower
 * holds plain values and has no parts to poll.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.GeneralLaser.Interface;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device.GeneralLaser
{
    public abstract class AbstractLaserPower : ILaserObject, ICircleCallback
    {
        /// <summary>
        /// Each power kind reports itself through Type, and the base reports Abstract.
        /// </summary>
        public virtual PowerType Type => PowerType.Abstract;

        abstract public IComHelper ComHelper { get; set; }

        public abstract int ReadPriority { get; }

        public abstract event Action OnUpdate;
        public abstract event Action<ICircleCallback> RaiseSet;

        public abstract bool ReadIfChanged(int timeout = -1, CancellationToken token = default);
        public abstract bool RemoveDifference(int timeout = -1, CancellationToken token = default);

        public abstract Task<bool> IsSetted();
    }


    /// <summary>
    /// 带有ILaserParam数据
    /// </summary>
    public class OrdinaryLaserPower : BaseTypeLaserPower<double>
    {

    }

    /// <summary>
    /// 带有int类型ILaserParam
    /// </summary>
    public class IntLaserPower : BaseTypeLaserPower<int>
    {

    }

    /// <summary>
    /// 基础控制类型
    /// </summary>
    public class BaseTypeLaserPower<T> : AbstractLaserPower
    {
        public override PowerType Type => PowerType.Ordinary;

        /// <summary>
        /// Get-only with no initializer, so derived classes must override it to return a non-null
        /// param, because every member below forwards to it.
        /// </summary>
        public virtual ILaserParam<T> Power { get;   }

        public override IComHelper ComHelper { get; set; }

        /// <summary>
        /// The param must also implement ICircleCallback for priority, reads and difference
        /// removal.
        /// </summary>
        public override int ReadPriority => (this.Power as ICircleCallback).ReadPriority;

        public override Task<bool> IsSetted()
        {
            return this.Power.IsSetted();
        }

        public override event Action<ICircleCallback> RaiseSet
        {
            add
            {
                this.Power.RaiseSet += value;
            }

            remove
            {
                this.Power.RaiseSet -= value;
            }
        }

        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            return (this.Power as ICircleCallback).ReadIfChanged(timeout, token);
        }

        public override bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            return (this.Power as ICircleCallback).RemoveDifference(timeout, token);
        }
        public override event Action OnUpdate { add => this.Power.OnUpdate += value; remove => this.Power.OnUpdate -= value; }
    }

    /// <summary>
    /// 带有PWM控制的激光合束
    /// </summary>
    public abstract class PWMLaserPower : AbstractLaserPower
    {
        public override PowerType Type => PowerType.PWM;

        /// <summary>
        /// Priority, the events and IsSetted need all three parts, while ReadIfChanged and
        /// RemoveDifference skip any part that is null.
        /// </summary>
        public abstract ILaserParam<double> DutyWidth { get; }

        public abstract ILaserParam<Enum> DutyMode { get; }

        public abstract ILaserParam<double> PEC { get; }



        /// <summary>
        /// One subscription attaches the handler to all three parts, so a set on any of them
        /// reaches the same queue.
        /// </summary>
        public override event Action<ICircleCallback> RaiseSet
        {
            add
            {
                this.DutyMode.RaiseSet += value;
                this.DutyWidth.RaiseSet += value;
                this.PEC.RaiseSet += value;
            }

            remove
            {
                this.DutyMode.RaiseSet -= value;
                this.DutyWidth.RaiseSet -= value;
                this.PEC.RaiseSet -= value;
            }
        }

        public override event Action OnUpdate
        {
            add
            {
                this.DutyMode.OnUpdate += value;
                this.DutyWidth.OnUpdate += value;
                this.PEC.OnUpdate += value;
            }

            remove
            {
                this.DutyMode.OnUpdate -= value;
                this.DutyWidth.OnUpdate -= value;
                this.PEC.OnUpdate -= value;
            }
        }

        /// <summary>
        /// Example: part priorities 3, 1 and 2 give a combined priority of 1.
        /// </summary>
        public override int ReadPriority => Math.Min((DutyMode as ICircleCallback).ReadPriority, Math.Min((DutyWidth as ICircleCallback).ReadPriority, (PEC as ICircleCallback).ReadPriority));

        /// <summary>
        /// The |= operator does not short-circuit, so every present part is read even after one
        /// reports a change. The result is true if any part changed.
        /// </summary>
        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            bool result = false;

            if (this.DutyMode != null)
                result |= (DutyMode as ICircleCallback).ReadIfChanged(timeout, token);

            if (DutyWidth != null)
                result |= (DutyWidth as ICircleCallback).ReadIfChanged(timeout, token);

            if (PEC != null)
                result |= (PEC as ICircleCallback).ReadIfChanged(timeout, token);

            return result;

        }

        /// <summary>
        /// All three checks start before any is waited on, and then the pool task blocks on their
        /// results. &amp;&amp; stops at the first false, but the other checks are already running.
        /// </summary>
        public override Task<bool> IsSetted()
        {
            return Task.Factory.StartNew(
                 () =>
                 {
                     var t1 = this.DutyMode.IsSetted();
                     var t2 = this.DutyWidth.IsSetted();
                     var t3 = this.PEC.IsSetted();
                     return t1.Result && t2.Result && t3.Result;
                 });
        }

        public override bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // Starts at true, so the result is success when all parts are null. &= still calls
            // every present part after a failure.
            bool result = true;
            if (this.DutyMode != null)
                result &= (DutyMode as ICircleCallback).RemoveDifference(timeout, token);

            if (DutyWidth != null)
                result &= (DutyWidth as ICircleCallback).RemoveDifference(timeout, token);

            if (PEC != null)
                result &= (PEC as ICircleCallback).RemoveDifference(timeout, token);

            return result;
        }
    }

    /// <summary>
    /// 双波长功率单元，无动态解算
    /// </summary>
    public class DualBandLaserPower : AbstractLaserPower
    {
        public override PowerType Type => PowerType.DualBand;

        public override IComHelper ComHelper { get; set; }

        public int Band1 { get; }

        public int Band2 { get; }



        /// <summary>
        /// Plain public values, not params, so changing them raises no RaiseSet or OnUpdate in this
        /// class.
        /// </summary>
        public int Power1 = 0;
        public int Power2 = 0;


        /// <summary>
        /// The two powers are plain values with no param of their own: the unit is not polled
        /// (priority 0), reads no change and has nothing pending to write.
        /// </summary>
        public override int ReadPriority => 0;

        public override event Action<ICircleCallback> RaiseSet;
        public override event Action OnUpdate;

        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            return false;
        }

        public override bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            return true;
        }

        public override Task<bool> IsSetted()
        {
            return Task.FromResult(true);
        }
    }

    /// <summary>
    /// 双波长功率单元
    /// </summary>
    public class DualLaserPower<T> : AbstractLaserPower
    {
        public override IComHelper ComHelper { get; set; }


        public override PowerType Type => PowerType.DualBand;

        /// <summary>
        /// Two parts of the same value type. As in BaseTypeLaserPower, derived classes must
        /// override both getters.
        /// </summary>
        public virtual ILaserParam<T> PowerA { get; }

        public virtual ILaserParam<T> PowerB { get; }

        /// <summary>
        /// Example: part priorities 4 and 2 give a combined priority of 2.
        /// </summary>
        public override int ReadPriority => Math.Min((PowerA as ICircleCallback).ReadPriority, (PowerB as ICircleCallback).ReadPriority);

        public override event Action<ICircleCallback> RaiseSet
        {
            add
            {
                this.PowerA.RaiseSet += value;
                this.PowerB.RaiseSet += value;
            }

            remove
            {
                this.PowerA.RaiseSet -= value;
                this.PowerB.RaiseSet -= value;
            }
        }

        public override event Action OnUpdate
        {
            add
            {
                this.PowerA.OnUpdate += value;
                this.PowerB.OnUpdate += value;
            }

            remove
            {
                this.PowerA.OnUpdate -= value;
                this.PowerB.OnUpdate -= value;
            }
        }

        public override Task<bool> IsSetted()
        {
            // Both checks start before the task blocks on either one, and the result is true only
            // if both are true.
            return Task.Factory.StartNew(() =>
            {
                var t1 = this.PowerA.IsSetted();
                var t2 = this.PowerB.IsSetted();
                return t1.Result && t2.Result;
            });
        }

        public override bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            // Both present parts are read, and the result is true if either one changed.
            bool result = false;
            if (PowerA != null)
                result |= (this.PowerA as ICircleCallback).ReadIfChanged(timeout, token);

            if (PowerB != null)
                result |= (this.PowerB as ICircleCallback).ReadIfChanged(timeout, token);

            return result;
        }

        public override bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // True only if every present part succeeds; a null part counts as success.
            bool result = true;
            if (PowerA != null)
                result &= (this.PowerA as ICircleCallback).RemoveDifference(timeout, token);

            if (PowerB != null)
                result &= (this.PowerB as ICircleCallback).RemoveDifference(timeout, token);

            return result;

        }
    }

    /// <summary>
    /// Closes the two-band unit over double values.
    /// </summary>
    public class DoubleDualLaserPower : DualLaserPower<double>
    {
    }

}
