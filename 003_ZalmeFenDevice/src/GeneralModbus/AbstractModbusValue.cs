/*
 * Base for a ranged value kept in step with a device. Callers set a target through IComValue<T>.
 * TrySync then either writes that target and reads it back, or, when no change is pending, reads
 * the device and adopts what it finds. Subclasses supply TryRead, TryWrite and the min and max
 * bounds. OnTrySetData fires when a new target is accepted, so a dispatcher can queue the value.
 * OnUpdate fires when a sync changes the value read.
 */
using System;
using System.Threading;

namespace ZalmeFen.Device.GeneralModbus
{
    /// <summary>
    /// 第二层加强版Modbus值抽象基类
    /// </summary>
    /// <typeparam name="T">带符号值类型</typeparam>
    public abstract class AbstractModbusValue<T> : IComValue<T> where T : struct, IComparable<T>
    {
        /// <summary>
        /// 值上下界
        /// </summary>
        protected T min;
        /// <summary>
        /// Subclasses set min and max. While both stay at default(T), only a value equal to
        /// default(T) passes the setter.
        /// </summary>
        protected T max;
        /// <summary>
        /// 值的字符串表达
        /// </summary>
        /// <returns></returns>
        public string Name { get; set; }
        public override string ToString()
        {
            return Name;
        }

        #region 实现

        /// <summary>
        /// 值变化通知
        /// </summary>
        private EventHandler onTrySetData;
        /// <summary>
        /// Raised by TrySync only when the value read back differs from the value held before the
        /// sync.
        /// </summary>
        private EventHandler onUpdate;


        /// <summary>
        /// 当前值
        /// </summary>
        protected T value = default(T);
        /// <summary>
        /// 设置值
        /// </summary>
        protected T referenceValue = default(T);

        /// <summary>
        /// A false result from either makes TrySync stop and return false, leaving the current
        /// value as it was.
        /// </summary>
        protected abstract bool TryRead(out T v);
        protected abstract bool TryWrite(T v);

        /// <summary>
        /// The interface is implemented explicitly, so Value, Min, Max and the events can be
        /// reached only through IComValue or IComValue&lt;T&gt;.
        /// </summary>
        T IComValue<T>.Value
        {
            get
            {
                return value;
            }

            // The incoming value is checked against the range before it becomes the target.
            set
            {
                // In this accessor, value is the incoming argument, which shadows the field of the
                // same name.
                if (value.CompareTo(this.max) == 1)
                {
                    throw new ComArgsException(true);
                }
                if (value.CompareTo(this.min) == -1)
                {
                    throw new ComArgsException(false);
                }
                // An unchanged target raises no OnTrySetData, so setting the same number again
                // queues the value only once.
                if (referenceValue.CompareTo(value) != 0)
                {
                    referenceValue = value;
                    onTrySetData?.Invoke(this, null);
                }
            }
        }

        event EventHandler IComValue.OnTrySetData
        {
            add
            {
                onTrySetData += value;
            }

            remove
            {
                onTrySetData -= value;
            }
        }

        T IComValue<T>.Max => max;

        T IComValue<T>.Min => min;

        event EventHandler IComValue.OnUpdate { add => onUpdate += value; remove => onUpdate -= value; }




        /// <summary>
        /// 实现IComValue接口,提供
        /// </summary>
        /// <returns>返回是否并更新成功</returns>
        bool IComValue.TrySync(int interval)
        {
            // Example: value 5 with referenceValue 8 takes the write branch. 8 is written, and
            // after interval milliseconds the device is read. Reading 8 updates value, fires
            // OnUpdate and returns true. Reading 7 returns false and leaves the write pending for
            // the next sync.
            T oldValue = value;

            if (value.CompareTo(referenceValue) != 0)
            {
                if (!TryWrite(referenceValue)) return false;
                Thread.Sleep(interval);
                if (TryRead(out T t))
                {
                    value = t; ;
                }
                else return false;
            }
            else
            {
                // With nothing pending, the device reading also becomes the target, so a change
                // made on the device side is not written over later.
                if (TryRead(out T t))
                {
                    value = t;
                    referenceValue = value;
                }
                else return false;
            }


            if (oldValue.CompareTo(value) != 0)
            {
                onUpdate?.Invoke(this, null);
            }
            return value.CompareTo(referenceValue) == 0;

        }
        /// <summary>
        /// 实现IComValue接口
        /// 初始化后立即读取一次驱动的数值
        /// </summary>
        /// <returns>返回初始化配置是否成功</returns>
        bool IComValue.InitCheck()
        {
            // Before any set, both fields hold default(T), so this call takes the read branch and
            // adopts the device's value without waiting.
            return ((IComValue)this).TrySync(0);
        }

        #endregion

    }


    /// <summary>
    /// 通讯参数设置的非法数据
    /// </summary>
    public class ComArgsException : Exception
    {
        /// <summary>
        /// 设置参数值的非法数据
        /// </summary>
        /// <param name="isOverMax">超过上界(fallse时超过下界)</param>
        public ComArgsException(bool isOverMax) : base(isOverMax ? "超过上界" : "超过下界")
        {

        }
    }
}
