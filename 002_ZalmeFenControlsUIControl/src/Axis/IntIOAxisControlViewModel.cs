/*
 * Backs a Stylet screen for jogging and positioning motion axes. The constructor collects every
 * axis of each DormeVik device into AxisStateList. Each axis is paired with the Direction from its
 * card's parameter entry. Selecting an entry copies that axis's velocity, acceleration,
 * deceleration and jerk into editable fields, and loads its trigger positions and image. It also
 * sets Axis, which in turn fixes the travel range and AxisType. The Confirm and Setting methods
 * write edited values back to Axis.Param. The move methods check soft limits or homing before
 * commanding the axis. UpdateMovePos, run by UpdateThread, re-raises the move-enable flags once a
 * relative move has stopped.
 */
using ZallavoControl.Controls;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.Controls.UIControl.Helper;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.ManagerService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Stylet;
using AxisDirection = ZalmeFen.Device.Drivers.AxisDirection;

namespace ZalmeFen.Controls.UIControl.Axis
{
    public class IntIOAxisControlViewModel : Screen
    {
        /// <summary>
        /// Read through IParamList in GetAxisMoveParamItem to fetch the MotionMoveParameter that
        /// defines each axis's travel limits.
        /// </summary>
        private IParameterManager parameterManager;

        #region 初始化
        //进入页面时候LOAD数据与
        protected override void OnActivate()
        {
            // Pulses ReLoad true then false, so anything bound to it sees two changes on every
            // activation.
            ReLoad = true;
            ReLoad = false;
            // Re-raises the editable fields so the view shows their current values again after
            // returning to the page.
            NotifyOfPropertyChange("Velocity");
            NotifyOfPropertyChange("Acceleration");
            NotifyOfPropertyChange("Deceleration");
            NotifyOfPropertyChange("Jerk");
            NotifyOfPropertyChange("TargetPosition");
            NotifyOfPropertyChange("RelativeDistance");
            base.OnActivate();
        }

        protected override void OnViewLoaded()
        {
            // The IsShowAllColumns setter may have run before the view existed, when
            // UpdateDataGridColumns found no view and did nothing, so the wide layout is applied
            // here.
            if (isShowAllColumns)
            {
                UpdateDataGridColumns();
            }
            // Clearing the selection only raises the notification; the null path in the setter
            // leaves Axis and the edited values as they were.
            SelectedAxisState = null;
        }

        private bool reLoad;
        public bool ReLoad
        {
            get
            {
                return reLoad;
            }
            set
            {
                reLoad = value;
                NotifyOfPropertyChange("ReLoad");
            }
        }
        private object axisObject;
        public object AxisObject
        {
            get
            {
                return axisObject;
            }
            set
            {
                SetAndNotify(ref axisObject, value);
            }
        }

        private BitmapImage axisImage = null;

        public BitmapImage AxisImage
        {
            get
            {
                return axisImage;
            }
            set
            {
                SetAndNotify(ref axisImage, value);
            }
        }

        private List<string> _axisImageSourceList;
        public List<string> AxisImageSourceList
        {
            get
            {
                return _axisImageSourceList;
            }
            set
            {
                SetAndNotify(ref _axisImageSourceList, value);
            }
        }

        private List<IAxis> axisList;
        public List<IAxis> AxisList
        {
            get
            {
                return axisList;
            }
            set
            {
                axisList = value;
                // Builds a fresh list and hands it to AxisStateList; the old list is not modified
                // in place.
                ObservableCollection<AxisStateModel> list = new ObservableCollection<AxisStateModel>();
                int i = 0;
                foreach (var axis in axisList)
                {
                    // Direction comes from the card parameter entry whose AxisNum equals the axis
                    // index on that axis's parent card.
                    AxisCardPO pO = axis.Parent.ConnectId as AxisCardPO;
                    AxisCardParaPO para = pO.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axis.AxisIndex);

                    // Image paths are handed out in order, one per axis. With 3 paths and 5 axes,
                    // the first three axes get images and the last two get none. This reads
                    // _axisImageSourceList, which the constructor sets to an empty list.
                    if (i < _axisImageSourceList.Count())
                        list.Add(new AxisStateModel(axis, para.Direction, _axisImageSourceList[i++]));
                    else
                        list.Add(new AxisStateModel(axis, para.Direction));
                }
                AxisStateList = list;
                SelectedAxisState = null;
            }
        }

        private ObservableCollection<AxisPosItem> _axisTrigPosition = new ObservableCollection<AxisPosItem>();
        #endregion

        public IntIOAxisControlViewModel(IDeviceManager manager, IParameterManager parameterManager)
        {
            this.parameterManager = parameterManager;
            AxisImageSourceList = new List<string>();
            ObservableCollection<AxisStateModel> list;

            // UpdateMovePos is registered on the shared update thread here, so it runs outside the
            // UI thread from construction on.
            UpdateThread.Instance.UpdateAction += UpdateMovePos;

            // When the manager is not an IDeviceList, IOProp and AxisStateList stay null.
            IDeviceList deviceList = manager as IDeviceList;
            if (deviceList != null)
            {
                // Only the first IDIO device is exposed; it is null if there is none.
                IOProp = deviceList.GetDevices<IDIO>().FirstOrDefault();

                list = new ObservableCollection<AxisStateModel>();
                foreach (var ioc in deviceList.GetDevices<DormeVik>())
                {
                    AxisCardPO pO = ioc.ConnectId as AxisCardPO;

                    foreach (var axs in ioc.Axises)
                    {
                        AxisCardParaPO para = pO.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axs.AxisIndex);
                        list.Add(new AxisStateModel(axs, para.Direction));
                    }
                }
                AxisStateList = list;
            }
        }
        private bool isShowAllColumns;
        public bool IsShowAllColumns
        {
            get
            {
                return isShowAllColumns;
            }
            set
            {
                // The flag is stored before the grid is updated, because UpdateDataGridColumns
                // reads the field rather than the property.
                isShowAllColumns = value;
                UpdateDataGridColumns();
            }
        }

        /// <summary>
        /// Switches the grid between a 6-column layout and a 10-column one. The wide layout adds
        /// velocity, acceleration, jerk and deceleration columns at positions 2 to 5. The column
        /// count acts as a guard, so repeated calls with the same flag change nothing. A grid with
        /// any other count is left alone.
        /// </summary>
        private void UpdateDataGridColumns()
        {
            IntIOAxisControlView axisCtrlView = base.View as IntIOAxisControlView;
            if (axisCtrlView != null)
            {
                DataGrid dg = axisCtrlView.axisDG;
                if (dg.Columns.Count == 6 && isShowAllColumns)
                {
                    dg.Columns.Insert(2, new DataGridTextColumn()
                    {
                        Header = "速度",
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new System.Windows.Data.Binding("Axis.Param.Velocity") { StringFormat = "{0:F4}" }
                    });

                    dg.Columns.Insert(3, new DataGridTextColumn()
                    {
                        Header = "加速度",
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new System.Windows.Data.Binding("Axis.Param.Accelerate") { StringFormat = "{0:F4}" }
                    });

                    dg.Columns.Insert(4, new DataGridTextColumn()
                    {
                        Header = "加加速度",
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new System.Windows.Data.Binding("Axis.Param.Jerk") { StringFormat = "{0:F4}" }
                    });

                    dg.Columns.Insert(5, new DataGridTextColumn()
                    {
                        Header = "减速度",
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new System.Windows.Data.Binding("Axis.Param.Decelerate") { StringFormat = "{0:F4}" }
                    });
                }
                else if (dg.Columns.Count == 10 && !isShowAllColumns)
                {
                    // Columns are removed from the highest index down. Removing index 2 first
                    // would shift the remaining added columns and delete the wrong ones.
                    dg.Columns.RemoveAt(5);
                    dg.Columns.RemoveAt(4);
                    dg.Columns.RemoveAt(3);
                    dg.Columns.RemoveAt(2);
                }
            }
        }

        private IDIO ioProp;
        public IDIO IOProp
        {
            get
            {
                return ioProp;
            }
            set
            {
                ioProp = value;
                NotifyOfPropertyChange("IOProp");
            }
        }
        private string ioGroupName;
        public string IOGroupName
        {
            get
            {
                return ioGroupName;
            }
            set
            {
                ioGroupName = value;
                NotifyOfPropertyChange("IOGroupName");
            }
        }

        public ObservableCollection<AxisPosItem> AxisTrigPosition
        {
            get
            {
                return _axisTrigPosition;
            }
            set
            {
                _axisTrigPosition = value;
                NotifyOfPropertyChange("AxisTrigPosition");
            }
        }

        private ObservableCollection<AxisStateModel> axisStateList;
        public ObservableCollection<AxisStateModel> AxisStateList
        {
            get
            {
                return axisStateList;
            }
            set
            {
                axisStateList = value;
                NotifyOfPropertyChange("AxisStateList");
            }
        }


        private AxisStateModel selectedAxisState;
        public AxisStateModel SelectedAxisState
        {
            get
            {
                return selectedAxisState;
            }
            set
            {
                // The notification fires even for null; the rest of the update runs only for a
                // real selection.
                selectedAxisState = value;
                NotifyOfPropertyChange("SelectedAxisState");
                if (selectedAxisState == null)
                    return;
                // The editable values and trigger positions are loaded before Axis changes.
                // axisChanged reads selectedAxisState directly.
                axisChanged();
                if (selectedAxisState.AxisImageSource != null )
                    AxisObject = new System.Windows.Controls.Image() { Source = new BitmapImage(new Uri(selectedAxisState.AxisImageSource, UriKind.Relative)) };
                else
                    AxisObject = new System.Windows.Controls.Image() { };
                // Axis is set last. Its setter reads selectedAxisState.Direction and calls
                // GetAxisMoveParamItem, which uses the new axis field.
                Axis = selectedAxisState.Axis;
            }
        }

        #region 速度加速度
        private void axisChanged()
        {
            if (selectedAxisState != null)
            {
                
                Velocity = selectedAxisState.Axis.Param.Velocity;
                Acceleration = selectedAxisState.Axis.Param.Accelerate;
                Deceleration = selectedAxisState.Axis.Param.Decelerate;
                Jerk= selectedAxisState.Axis.Param.Jerk;

                // Trigger positions are looked up from the selected axis and
                // MotionPositionParameter. Setting MotionPositionParameter before selecting an
                // axis is up to the caller.
                AxisTrigPosition = PositionService.GetPosItem(selectedAxisState.Axis, MotionPositionParameter);
            }
        }

        /// <summary>
        /// Assigned from outside this class; it is only read when an axis is selected.
        /// </summary>
        public MotionPositionParameter MotionPositionParameter { get; set; }
        #endregion
        #region 移动部分
        private IAxis axis;
        public IAxis Axis
        {
            get
            {
                return axis;
            }
            set
            {
                axis = value;
                NotifyOfPropertyChange("Axis");
                if (axis == null)
                {
                    this.AxisType = AxisType.None;
                    // With a null parameter item the AxisMoveParam setter keeps the previous range.
                    AxisMoveParam = null;
                }
                else
                {
                    AxisMoveParam = GetAxisMoveParamItem();
                    // Maps the card's axis direction to the view's AxisType, with TH becoming
                    // Theta. Any other direction leaves AxisType at its previous value.
                    switch (selectedAxisState.Direction)
                    {
                        case AxisDirection.X:
                            this.AxisType = AxisType.X;
                            break;
                        case AxisDirection.Y:
                            this.AxisType = AxisType.Y;
                            break;
                        case AxisDirection.Z:
                            this.AxisType = AxisType.Z;
                            break;
                        case AxisDirection.TH:
                            this.AxisType = AxisType.Theta;
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        private AxisType axisType;
        public AxisType AxisType
        {
            get
            {
                return axisType;
            }
            set
            {
                axisType = value;
                NotifyOfPropertyChange("AxisType");
            }
        }

        private AxisMoveParamItem axisMoveParam;
        public AxisMoveParamItem AxisMoveParam
        {
            get
            {
                return axisMoveParam;
            }
            set
            {
                SetAndNotify(ref axisMoveParam, value);
                // The relative move range is the full travel span. For MinPosition -10 and
                // MaxPosition 290, RelateMovePosMax is 300.
                if (axisMoveParam != null)
                    RelateMovePosMax = Math.Abs(axisMoveParam.MaxPosition - axisMoveParam.MinPosition);
            }
        }

        private double relateMovePosMax;
        public double RelateMovePosMax
        {
            get
            {
                return relateMovePosMax;
            }
            set
            {
                SetAndNotify(ref relateMovePosMax, value);
            }
        }

        private double targetPosition;
        public double TargetPosition
        {
            get
            {
                return targetPosition;
            }
            set
            {
                targetPosition = value;
                NotifyOfPropertyChange("TargetPosition");
            }
        }
        private double velocity;
        public double Velocity
        {
            get
            {
                return velocity;
            }
            set
            {
                // Editing a value changes only this field. The axis sees it after VelocityConfirm
                // or Setting.
                velocity = value;
                NotifyOfPropertyChange("Velocity");
            }
        }
        public void VelocityConfirm()
        {
            if (selectedAxisState == null)
                return;

            selectedAxisState.Axis.Param.Velocity = this.Velocity;
        }

        private double acceleration;
        public double Acceleration
        {
            get
            {
                return acceleration;
            }
            set
            {
                acceleration = value;
                NotifyOfPropertyChange("Acceleration");
            }
        }
        public void AccelerationConfirm()
        {
            if (selectedAxisState == null)
                return;

            selectedAxisState.Axis.Param.Accelerate = Acceleration;
        }

        private double jerk;
        public double Jerk
        {
            get
            {
                return jerk;
            }
            set
            {
                jerk = value;
                NotifyOfPropertyChange("Jerk");
            }
        }
        public void JerkConfirm()
        {
            if (selectedAxisState == null)
                return;

            selectedAxisState.Axis.Param.Jerk = Jerk;
        }

        private double deceleration;
        public double Deceleration
        {
            get
            {
                return deceleration;
            }
            set
            {
                deceleration = value;
                NotifyOfPropertyChange("Deceleration");
            }
        }
        public void DecelerationConfirm()
        {
            if (selectedAxisState == null)
                return;

            selectedAxisState.Axis.Param.Decelerate = Deceleration;
        }

        private double relativeDistance;
        public double RelativeDistance
        {
            get
            {
                return relativeDistance;
            }
            set
            {
                relativeDistance = value;
                // Both move-enable flags depend on this distance, so they are re-raised to let
                // bound buttons re-evaluate.
                NotifyOfPropertyChange("RelativeDistance");
                NotifyOfPropertyChange("CanIncMove");
                NotifyOfPropertyChange("CanDecMove");
            }
        }

        /// <summary>
        /// A decrement is allowed when the actual position minus the distance stays at or above
        /// MinPosition. With ActualPos 5, distance 10 and MinPosition 0, the result is -5, so this
        /// returns false. The limit item is fetched again on every read through the current axis
        /// field.
        /// </summary>
        public bool CanDecMove
        {
            get
            {
                if (SelectedAxisState == null)
                    return false;

                AxisMoveParamItem item = GetAxisMoveParamItem();
                double fdModelPos = SelectedAxisState.Axis.State.ActualPos;

                return fdModelPos - relativeDistance >= item.MinPosition;
            }
        }

        /// <summary>
        /// An increment is allowed when the actual position plus the distance stays at or below
        /// MaxPosition. With ActualPos 280, distance 10 and MaxPosition 290, the result is exactly
        /// 290, so this returns true.
        /// </summary>
        public bool CanIncMove
        {
            get
            {
                if (SelectedAxisState == null)
                    return false;

                AxisMoveParamItem item = GetAxisMoveParamItem();
                double fdModalPos = SelectedAxisState.Axis.State.ActualPos;

                return fdModalPos + relativeDistance <= item.MaxPosition;
            }
        }

        /// <summary>
        /// Set by each relative move request, including one refused at the limit. UpdateMovePos
        /// clears it once the axis reports it is not moving.
        /// </summary>
        private bool refreshPos;
        public void DecMove()
        {
            // The offline check comes first. With no selection, the null-conditional gives null,
            // the type test fails, and the null check below returns quietly.
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(string.Format("离线状态,硬件未连接"));
                return;
            }

            if (SelectedAxisState == null)
                return;
            refreshPos = true;

            if (CanDecMove)
            {
                // A decrement is sent as a negative IncPos, so the same RelativeMove call serves
                // both directions.
                SelectedAxisState.Axis.Param.IncPos = -relativeDistance;
                SelectedAxisState.Axis.RelativeMove();
            }
            else
            {
                MessageBox.Show("超出负限位");
            }
            // The flags are re-raised at once. The final position is picked up later by
            // UpdateMovePos after motion ends.
            NotifyOfPropertyChange("CanIncMove");
            NotifyOfPropertyChange("CanDecMove");
        }

        public void IncMove()
        {
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(string.Format("离线状态,硬件未连接"));
                return;
            }

            if (SelectedAxisState == null)
                return;
            refreshPos = true;

            if (CanIncMove)
            {
                SelectedAxisState.Axis.Param.IncPos = relativeDistance;
                SelectedAxisState.Axis.RelativeMove();
            }
            else
            {
                MessageBox.Show("超出正限位");
            }
            NotifyOfPropertyChange("CanIncMove");
            NotifyOfPropertyChange("CanDecMove");
        }

        /// <summary>
        /// Runs on the update thread. While refreshPos is set and the selected axis has stopped, it
        /// raises the move-enable flags once through the UI dispatcher and then clears the flag.
        /// Any exception inside is caught and ignored, which leaves refreshPos as it was.
        /// </summary>
        public void UpdateMovePos()
        {
            try
            {
                if (refreshPos)
                {
                    if (!selectedAxisState.Axis.State.Moving)
                    {
                        // Dispatcher.Invoke runs the notifications on the UI thread and blocks the
                        // update thread until they finish.
                        System.Windows.Application.Current.Dispatcher.Invoke(() =>
                        {
                            NotifyOfPropertyChange("CanIncMove");
                            NotifyOfPropertyChange("CanDecMove");
                        });
                        refreshPos = false;
                    }
                }
            }
            catch { }
        }

        public void AbsMove()
        {
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(string.Format("离线状态,硬件未连接"));
                return;
            }

            if (SelectedAxisState == null)
                return;

            // An absolute move needs the axis to have been homed. Otherwise only a message naming
            // the axis is shown.
            if (!SelectedAxisState.Axis.State.AlreadyHome)
            {
                var s = SelectedAxisState.Axis.State.AlreadyHome ? "" : SelectedAxisState.Axis.Name + "未回零！";

                ZallavoControl.Controls.MessageBox.Show($"{s}\r\n", null, "提示", System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);

            }
            else
            {
                // The target is written into Param before AbsoluteMove, which starts the move.
                SelectedAxisState.Axis.Param.AbsPos = targetPosition;
                SelectedAxisState.Axis.AbsoluteMove();
            }
        }

        public void Stop()
        {
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(string.Format("离线状态,硬件未连接"));
                return;
            }

            if (SelectedAxisState == null)
                return;
            SelectedAxisState.Axis.StopMove();
        }

        /// <summary>
        /// Writes all four edited motion values at once, the same as calling the four Confirm
        /// methods together.
        /// </summary>
        public void Setting()
        {
            if (selectedAxisState == null)
                return;

            selectedAxisState.Axis.Param.Velocity = this.Velocity;
            selectedAxisState.Axis.Param.Accelerate = Acceleration;
            selectedAxisState.Axis.Param.Decelerate = Deceleration;
            selectedAxisState.Axis.Param.Jerk = Jerk;
        }

        #endregion

        /// <summary>
        /// Returns the travel limits for the current axis field from the MotionMoveParameter held
        /// by the parameter manager. It returns null when no axis is set.
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem()
        {
            IParamList paramList = parameterManager as IParamList;
            MotionMoveParameter MotionMoveParameter = paramList.GetParameter<MotionMoveParameter>();

            return axis?.GetAxisMoveParamItem(MotionMoveParameter);
        }
    }
    /// <summary>
    /// View-side axis kind. None is used when no axis is selected.
    /// </summary>
    public enum AxisType
    {
        None,
        X,
        Y,
        Z,
        Theta,
    }

    /// <summary>
    /// Per-axis setters for maximum velocity, acceleration, deceleration and jerk.
    /// </summary>
    public interface IAxisExtraFunc
    {
        void SetMaxVel(IAxis axis, double maxVel);
        void SetMaxAcc(IAxis axis, double maxAcc);
        void SetMaxDec(IAxis axis, double maxDec);
        void SetMaxJerk(IAxis axis, double maxJerk);
    }


}
