/*
 * Holds one axis row for the motion tree: its name, index and card name, plus servo, home,
 * position, velocity and limit flags that the view binds to. Assigning Axis copies the axis's
 * current state into those properties and subscribes to its StateChanged event. The handler then
 * copies the same fields again on each change, so the row follows the device without polling.
 * Replacing the axis first detaches the handler from the old one.
 */
using ZalmeFen.Device;
using System.ComponentModel;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class MotionTreeNode : INotifyPropertyChanged
    {
        #region 成员变量
        private bool _isSelected;
        private double _cmdPos;
        private double _cmdVel;
        private bool _isServerOn;
        private bool _isHome;
        private bool _isPlus;
        private bool _isSuplus;
        private string _itemName;
        private int _itemId;
        /// <summary>
        /// Current axis; it should be set only through the Axis property so that the StateChanged
        /// subscription stays matched.
        /// </summary>
        private IAxis axis;
        private bool _isExpended = false;
        #endregion
        public MotionTreeNode()
        {
        }

        /// <summary>
        /// Ignores the event's string argument and re-reads the full state; PEL maps to IsPlus and
        /// MEL to IsSuplus.
        /// </summary>
        private void Axis_StateChanged(string obj)
        {
            IsServerOn = Axis.State.Servo;
            IsHome = Axis.State.AlreadyHome;
            CmdPos = Axis.State.ActualPos;
            CmdVel = Axis.State.ActualVel;
            IsPlus = Axis.State.PEL;
            IsSuplus = Axis.State.MEL;
        }

        /// <summary>
        /// Sets only the name and ItemId; Index, CardName and Axis stay unset.
        /// </summary>
        public MotionTreeNode(string axisName, int axisId)
        {
            itemName = axisName;
            ItemId = axisId;
        }
        #region Event

        public event PropertyChangedEventHandler PropertyChanged;

        public void RaisePropertyChanged(string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        
        #endregion

        #region 界面数据
        /// <summary>
        /// 轴是否展开
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                return _isExpended;
            }
            set
            {
                _isExpended = value;
                RaisePropertyChanged("IsExpanded");
            }
        }
        /// <summary>
        /// Axis number from the descriptor; matched against IAxis.AxisIndex when the view model
        /// links or looks up the axis.
        /// </summary>
        public int Index { get; set; }
        /// <summary>
        /// 是否选中
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                _isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }   

        /// <summary>
        /// Position
        /// </summary>
        public double CmdPos
        {
            get
            {
                return _cmdPos;
            }
            set
            {
                _cmdPos = value;
                RaisePropertyChanged("CmdPos");
            }
        }

        /// <summary>
        /// Velocity
        /// </summary>
        public double CmdVel
        {
            get
            {
                return _cmdVel;
            }
            set
            {
                _cmdVel = value;
                // Raised without a name, so listeners receive null rather than "CmdVel", which WPF
                // treats as all properties changed.
                RaisePropertyChanged();
            }
        }

        /// <summary>
        /// 是否使能
        /// </summary>
        public bool IsServerOn
        {
            get
            {
                return _isServerOn;
            }
            set
            {
                _isServerOn = value;
                RaisePropertyChanged("IsServerOn");
            }
        }  

        /// <summary>
        /// 是否已回原点
        /// </summary>
        public bool IsHome
        {
            get
            {
                return _isHome;
            }
            set
            {
                _isHome = value;
                RaisePropertyChanged("IsHome");
            }
        }

        /// <summary>
        /// 是否达到正限位
        /// </summary>
        public bool IsPlus
        {
            get
            {
                return _isPlus;
            }
            set
            {
                _isPlus = value;
                RaisePropertyChanged("IsPlus");
            }
        }

        /// <summary>
        /// Set from the axis's MEL flag; the view model reads it as the negative-limit state and
        /// refuses moves while it is true.
        /// </summary>
        public bool IsSuplus
        {
            get
            {
                return _isSuplus;
            }
            set
            {
                _isSuplus = value;
                RaisePropertyChanged("IsSuplus");
            }
        }

        #endregion

        /// <summary>
        /// Notification uses the lower-case name, matching the property as declared.
        /// </summary>
        public string itemName
        {
            get { return _itemName; }
            set
            {
                _itemName = value;
                RaisePropertyChanged("itemName");
            }
        }


        public int ItemId
        {
            get { return _itemId; }
            set
            {
                _itemId = value;
                RaisePropertyChanged("ItemId");
            }
        }

        public IAxis Axis
        {
            get => axis;
            set
            {
                // The old handler is removed before replacement so a previous axis no longer
                // writes into this row; assigning null detaches and leaves the last copied values
                // shown.
                if (axis != null)
                    axis.StateChanged -= Axis_StateChanged;

                axis = value;

                if (axis != null)
                {
                    IsServerOn = (axis.State.Servo);
                    IsHome = (axis.State.AlreadyHome);
                    CmdPos = (axis.State.ActualPos);
                    CmdVel = (axis.State.ActualVel);
                    IsPlus = (axis.State.PEL);
                    IsSuplus = (axis.State.MEL);
                    // Subscribing after the snapshot means later changes arrive through
                    // Axis_StateChanged.
                    axis.StateChanged += Axis_StateChanged;
                }
                
            }
        }
        /// <summary>
        /// 卡名
        /// </summary>
        public string CardName { get; set; }
    }
}
