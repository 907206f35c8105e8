/*
 * Represents one axis coordinate row for a UI table. Writing Position or Velocity first pushes the
 * new value to a hardware-side callback (SetPosition or SetVelocity) and then notifies bindings.
 * Setting InPosition to true fires an arrival event that IAxisPosItem subscribers attach to. The
 * IAxisPosItem interface sees Position and Velocity as double, while this class stores them as
 * float.
 */
using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    /// 轴坐标表格
    /// </summary>
    public class AxisPosItem : IAxisPosItem, INotifyPropertyChanged
    {
        /// <summary>
        /// 轴名
        /// </summary>
        public string Name { set; get; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool IsVisible { get; set; }

        /// <summary>
        /// 当前轴是否到达
        /// </summary>
        public bool InPosition
        {
            get { return inPosition; }
            set
            {
                inPosition = value;
                // The arrival event fires only on a true assignment, and it fires again for every
                // true write, even if the value was already true. It is raised before the
                // property-change notification.
                if (inPosition)
                    inPosEvent?.Invoke();
                RaisePropertyChanged(nameof(InPosition));
            }
        }

        private bool inPosition;

        /// <summary>
        /// 触发坐标
        /// </summary>
        public System.Action TriggerPosition { get; set; }
        public void TrigPos()
        {
            TriggerPosition?.Invoke();
        }

        /// <summary>
        /// 坐标位置
        /// </summary>
        public float Position
        {
            get { return position; }
            set
            {
                position = value;
                // The callback runs before the UI notification, so a handler that throws stops the
                // binding update. The min, max and default fields are not checked here.
                SetPosition?.Invoke(position);
                RaisePropertyChanged("Position");
            }
        }

        double IAxisPosItem.Position
        {
            get { return Position; }
            // The double is narrowed to float, so precision beyond about seven significant digits
            // is lost on a round trip.
            set { Position = (float)value; }
        }

        private float position;

        /// <summary>
        /// 最小坐标
        /// </summary>
        public Double MinPosition
        {
            get { return minPosition; }
            set { minPosition = value; }
        }

        /// <summary>
        /// 最大坐标
        /// </summary>
        public Double MaxPosition
        {
            get { return maxPosition; }
            set { maxPosition = value; }
        }

        /// <summary>
        /// 默认坐标
        /// </summary>
        public Double DefaultPosition
        {
            get { return defaultPosition; }
            set { defaultPosition = value; }
        }

        private Double minPosition;
        private Double maxPosition;
        private Double defaultPosition;
        /// <summary>
        /// Public delegate fields (rather than events) that the owner assigns so changes to
        /// Position and Velocity reach the device.
        /// </summary>
        public System.Action<Single> SetPosition;


        /// <summary>
        /// 坐标速度
        /// </summary>
        public float Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                SetVelocity?.Invoke(velocity);
                RaisePropertyChanged("Velocity");
            }
        }

        double IAxisPosItem.Velocity
        {
            get { return Velocity; }
            set { Velocity = (float)value; }
        }

        private float velocity;

        /// <summary>
        /// 最小速度
        /// </summary>
        public Double MinVelocity
        {
            get { return minVelocity; }
            set { minVelocity = value; }
        }

        /// <summary>
        /// 最大速度
        /// </summary>
        public Double MaxVelocity
        {
            get { return maxVelocity; }
            set { maxVelocity = value; }
        }

        /// <summary>
        /// 默认速度
        /// </summary>
        public Double DefaultVelocity
        {
            get { return defaultVelocity; }
            set { defaultVelocity = value; }
        }

        private Double minVelocity;
        private Double maxVelocity;
        private Double defaultVelocity;
        public System.Action<Single> SetVelocity;

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The interface event is routed to the private inPosEvent, which the InPosition setter
        /// invokes.
        /// </summary>
        event Action IAxisPosItem.InPosEvent
        {
            add
            {
                inPosEvent += value;
            }
            remove
            {
                inPosEvent -= value;
            }
        }

        private event Action inPosEvent;
        bool IAxisPosItem.TriggerPosition()
        {
            // Requires TriggerPosition to be assigned, because it is invoked without a null check;
            // it returns true whenever the delegate returns normally. The public TrigPos method
            // tolerates null.
            TriggerPosition.Invoke();
            return true;
        }

        #region 绑定数据使用函数
        public void RaisePropertyChanged(string propname)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propname));
        }
        #endregion


        public System.Action UpdatePosition;
        public System.Action UpdateVelocity;
        public System.Action UpdateState;


    }
}
