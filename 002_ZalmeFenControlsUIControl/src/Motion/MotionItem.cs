/*
 * Defines two axis-parameter holders. MotionItem is an editable parameter entry that implements
 * IParameterItem. It holds speeds, acceleration, deceleration, jerk, manual speeds, software
 * travel limits, backlash compensation and jog speed for one axis. Each setter returns early when
 * the new value equals the stored one, so PropertyChanged fires only on a real change. Clone
 * copies the entry for use as a separate instance. CurrentMotionPara holds an axis's current
 * values in the same style but has no events, so nothing bound to it is told when it changes.
 */
using System.ComponentModel;
using ZalmeFen.ManagerService;

namespace ZalmeFen.Controls.UIControl.Motion
{
    /// <summary>
    /// 电机参数项实体
    /// </summary>
    public class MotionItem:INotifyPropertyChanged,IParameterItem
    {
        /// <summary>
        /// This is a field-like event, so its delegate lives in a hidden field of the object.
        /// MemberwiseClone in Clone copies that field too.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private string _axis;//电机名称

        /// <summary>
        /// 电机名称
        /// </summary>
        public string Axis
        {
            get { return _axis; }
            set
            {
                // This uses string equality, so setting the same text again raises nothing.
                // Setting null when the name is already null also raises nothing.
                if (_axis == value)
                    return;
                _axis = value;
                RaisePropertyChanged(nameof(Axis));
            }
        }

        private int _axisIndex;
        /// <summary>
        /// 电机索引号
        /// </summary>
        public int AxisIndex
        {
            get { return _axisIndex; }
            set {
                if (_axisIndex == value)
                    return;
                _axisIndex = value;
                RaisePropertyChanged(nameof(AxisIndex));
            }
        }

        private double _autoSpeed;
        /// <summary>
        ///自动运行速度
        /// </summary>
        public double AutoSpeed
        {
            get { return _autoSpeed; }
            set {
                // The comparison is exact floating-point equality, so 1.0 and 1.0000001 count as
                // different and raise an event. Because NaN never equals NaN, assigning NaN raises
                // an event every time, even when NaN is already stored. The same applies to every
                // double setter in this class.
                if (_autoSpeed == value)
                    return;
                _autoSpeed = value;
                RaisePropertyChanged(nameof(AutoSpeed));
            }
        }

        private double _autoAcceleration;
        /// <summary>
        /// 自动运动加速度
        /// </summary>
        public double AutoAcceleration
        {
            get { return _autoAcceleration; }
            set {
                if (_autoAcceleration == value)
                    return;
                _autoAcceleration = value;
                RaisePropertyChanged(nameof(AutoAcceleration));
            }
        }

        private double _autoDeceleration;
        /// <summary>
        /// 自动运动减速度
        /// </summary>
        public double AutoDeceleration
        {
            get { return _autoDeceleration; }
            set {
                if (_autoDeceleration == value)
                    return;
                _autoDeceleration = value;
                RaisePropertyChanged(nameof(AutoDeceleration));
            }
        }

        private double _autoJerk;
        /// <summary>
        /// 自动运动加加速度
        /// </summary>
        public double AutoJerk
        {
            get { return _autoJerk; }
            set {
                if (_autoJerk == value)
                    return;
                _autoJerk = value;
                RaisePropertyChanged(nameof(AutoJerk));
            }
        }

        private double _manualLowSpeed;

        /// <summary>
        ///手动运行-低速
        /// </summary>
        public double ManualLowSpeed
        {
            get { return _manualLowSpeed; }
            set {
                if (_manualLowSpeed == value)
                    return;
                _manualLowSpeed = value;
                RaisePropertyChanged(nameof(ManualLowSpeed));
            }
        }

        private double _manualHighSpeed;
        /// <summary>
        /// 手动运行-高速
        /// </summary>
        public double ManualHighSpeed
        {
            get { return _manualHighSpeed; }
            set {
                if (_manualHighSpeed == value)
                    return;
                _manualHighSpeed = value;
                RaisePropertyChanged(nameof(ManualHighSpeed));
            }
        }

        /// <summary>
        /// Nothing here checks this against SoftwareLimitMinus. Any pair of limits is accepted and
        /// stored as given, including a plus limit below the minus limit.
        /// </summary>
        private double _softwareLimitPlus;
        /// <summary>
        /// 行程范围-正限位
        /// </summary>
        public double SoftwareLimitPlus
        {
            get { return _softwareLimitPlus; }
            set {
                // Only the stored value and the notification are handled here. Nothing else in
                // this class reads the limit.
                if (_softwareLimitPlus == value)
                    return;
                _softwareLimitPlus = value;
                RaisePropertyChanged(nameof(SoftwareLimitPlus));
            }
        }

        private double _softwareLimitMinus;
        /// <summary>
        /// 行程范围-负限位
        /// </summary>
        public double SoftwareLimitMinus
        {
            get { return _softwareLimitMinus; }
            set {
                if (_softwareLimitMinus == value)
                    return;
                _softwareLimitMinus = value;
                RaisePropertyChanged(nameof(SoftwareLimitMinus));
            }
        }

        /// <summary>
        /// Stored and reported like the other values, with no range check. Negative values are
        /// accepted.
        /// </summary>
        private double _compensation;
        /// <summary>
        /// 间隙补偿
        /// </summary>
        public double Compensation
        {
            get { return _compensation; }
            set
            {
                if (_compensation == value)
                    return;
                _compensation = value;
                RaisePropertyChanged(nameof(Compensation));
            }
        }

        private double _jogSpeed;
        /// <summary>
        /// Jog运行速度
        /// </summary>
        public double JogSpeed
        {
            get { return _jogSpeed; }
            set
            {
                if (_jogSpeed == value)
                    return;
                _jogSpeed = value;
                RaisePropertyChanged(nameof(JogSpeed));
            }
        }

        /// <summary>
        /// MemberwiseClone makes a shallow copy: all numbers and the axis string are copied by
        /// value or reference. The PropertyChanged delegate field is copied as well, so handlers
        /// that were attached to the source are also attached to the copy. The result is returned
        /// through the IParameterItem interface.
        /// </summary>
        public IParameterItem Clone()
        {
            return this.MemberwiseClone() as IParameterItem;
        }

        /// <summary>
        /// Protected and virtual, so a subclass can override it to intercept every change. It does
        /// nothing when no handler is attached.
        /// </summary>
        protected virtual void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Holds the current motion values of one axis: speed, acceleration, deceleration, jerk, both
    /// software limits and jog speed. It does not implement INotifyPropertyChanged, so a view bound
    /// to it is not refreshed when a value is set. Each setter keeps the equality guard used in
    /// MotionItem.
    /// </summary>
    public class CurrentMotionPara
    {
        private int _axisIndex;
        /// <summary>
        /// 电机索引号
        /// </summary>
        public int AxisIndex
        {
            get { return _axisIndex; }
            set
            {
                if (_axisIndex == value)
                    return;
                _axisIndex = value;
            }
        }

        private double _currentSpeed;
        /// <summary>
        ///当前自动运行速度
        /// </summary>
        public double CurrentSpeed
        {
            get { return _currentSpeed; }
            set
            {
                if (_currentSpeed == value)
                    return;
                _currentSpeed = value;
            }
        }

        private double _currentAcceleration;
        /// <summary>
        /// 当前自动运动加速度
        /// </summary>
        public double CurrentAcceleration
        {
            get { return _currentAcceleration; }
            set
            {
                if (_currentAcceleration == value)
                    return;
                _currentAcceleration = value;
            }
        }

        private double _currentDeceleration;
        /// <summary>
        /// 当前自动运动减速度
        /// </summary>
        public double CurrentDeceleration
        {
            get { return _currentDeceleration; }
            set
            {
                if (_currentDeceleration == value)
                    return;
                _currentDeceleration = value;
            }
        }

        private double _currentJerk;
        /// <summary>
        /// 当前自动运动加加速度
        /// </summary>
        public double CurrentJerk
        {
            get { return _currentJerk; }
            set
            {
                if (_currentJerk == value)
                    return;
                _currentJerk = value;
            }
        }

        /// <summary>
        /// Plus and minus limits are stored independently, with no check on their order.
        /// </summary>
        private double _currentsoftwareLimitPlus;
        /// <summary>
        /// 当前值 软限位 正限位
        /// </summary>
        public double CurrentSoftwareLimitPlus
        {
            get { return _currentsoftwareLimitPlus; }
            set
            {
                if (_currentsoftwareLimitPlus == value)
                    return;
                _currentsoftwareLimitPlus = value;
            }
        }

        private double _currentsoftwareLimitMinus;
        /// <summary>
        /// 当前值 软限位 负限位
        /// </summary>
        public double CurrentSoftwareLimitMinus
        {
            get { return _currentsoftwareLimitMinus; }
            set
            {
                if (_currentsoftwareLimitMinus == value)
                    return;
                _currentsoftwareLimitMinus = value;
            }
        }

        private double _currentjogSpeed;
        /// <summary>
        ///当前值 Jog运行速度
        /// </summary>
        public double CurrentJogSpeed
        {
            get { return _currentjogSpeed; }
            set
            {
                if (_currentjogSpeed == value)
                    return;
                _currentjogSpeed = value;
            }
        }

    }
}
