/*
 * Backs a WPF axis jog page. The view model gathers the axes of each DormeVik card from the device
 * manager into AxisStateModel rows and lets the user select one. It copies that axis's motion
 * parameters into editable fields and issues relative, absolute and stop commands after state
 * checks. AxisStateModel mirrors one IAxis by subscribing to its StateChanged event, and the view
 * model listens to the selected row's PropertyChanged so it can re-check whether a step in either
 * direction stays within limits. A selection flows through SelectedAxisState into Axis,
 * axisChanged and GetAxisMoveParamItem, which reads the limits from the parameter manager. The
 * data grid gains or loses four parameter columns with IsShowAllColumns, AxisMoveModel holds
 * bounds for a small step panel, and InPositionConverter turns a flag into status text.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZallavoFramework.Core.Interfaces;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.ManagerService;
using Stylet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace ZalmeFen.Controls.UIControl
{
    /// <summary>
    /// A Stylet Screen, so OnActivate and OnViewLoaded are lifecycle hooks called by the framework,
    /// and View is only set once the view is attached; UpdateDataGridColumns depends on that.
    /// </summary>
    public class AxisControlViewModel : Screen
    {
        #region Constructor
        /// <summary>
        /// Source of MotionMoveParameter, read again on each call of GetAxisMoveParamItem to get
        /// the position limits of the current axis.
        /// </summary>
        private IParameterManager parameterManager;
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="manager">Device Manager</param>
        public AxisControlViewModel(IDeviceManager manager, IParameterManager parameterManager)
        {
            this.parameterManager = parameterManager;
            // The list starts empty, so the rows built in this constructor carry no image path;
            // only the AxisList setter pairs axes with entries from this list.
            AxisImageSourceList = new List<string>();

            var model = new ObservableCollection<AxisStateModel>();
            // If the manager is not also an IDeviceList, no rows are built and AxisStateList stays
            // null.
            IDeviceList list = manager as IDeviceList;
            if (list != null)
            {
                // First digital IO device, or null when the manager has none.
                IOProp = list.GetDevices<IDIO>().FirstOrDefault() as IDIO;
                foreach (var card in list.GetDevices<DormeVik>())
                {
                    // The card's ConnectId holds its configuration record, which lists per-axis
                    // settings keyed by axis number.
                    AxisCardPO axisCard = card.ConnectId as AxisCardPO;
                    foreach (var axs in card.Axises)
                    {
                        // The configuration entry is matched by AxisNum equal to the axis's
                        // AxisIndex; its Direction later decides which AxisType the selected axis
                        // shows.
                        AxisCardParaPO axisCardPara = axisCard.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axs.AxisIndex);
                        model.Add(new AxisStateModel(axs, axisCardPara.Direction));
                    }
                }
                // Assigned once after the loops so the view gets a single change notification for
                // the whole collection.
                AxisStateList = model;
            }
        }
        #endregion

        /// <summary>
        /// Starts true, so move commands require completed homing until the selected axis turns out
        /// to use HOME_MODE_NO_HOME.
        /// </summary>
        private bool isHomeEnable=true;
        public bool IsHomeEnable
        {
            get => isHomeEnable;
            set
            {
                isHomeEnable = value;
                NotifyOfPropertyChange(() => IsHomeEnable);
            }
        }

        /// <summary>
        /// 激活视图时刷新界面显示
        /// </summary>
        protected override void OnActivate()
        {
            // Setting true and then false raises two notifications, giving bound view triggers a
            // pulse each time the screen is activated; the field always ends false.
            ReLoad = true;
            ReLoad = false;
            // The editing buffers may have changed while the screen was inactive, so their
            // bindings are refreshed explicitly.
            NotifyOfPropertyChange(() => Velocity);
            NotifyOfPropertyChange(() => Acceleration);
            NotifyOfPropertyChange(() => Deceleration);
            NotifyOfPropertyChange(() => Jerk);
            NotifyOfPropertyChange(() => TargetPosition);
            NotifyOfPropertyChange(() => RelativeDistance);

            base.OnActivate();
        }

        #region Reload
        /// <summary>
        /// Only ever true for the moment between the two assignments in OnActivate.
        /// </summary>
        private bool reLoad;
        /// <summary>
        /// 判断刷新界面
        /// </summary>
        public bool ReLoad
        {
            get { return reLoad; }
            set
            {
                reLoad = value;
                NotifyOfPropertyChange(() => ReLoad);
            }

        }

        /// <summary>
        /// 视图加载时更新DataGridColumn并清空选择
        /// </summary>
        protected override void OnViewLoaded()
        {
            // Columns can only be inserted once the view exists, so a column state chosen before
            // loading is applied here.
            if (isShowAllColumns)
            {
                UpdateDataGridColumns();
            }

            // Clearing the selection detaches the handler from the previously selected row; the
            // four buffers are zeroed because no axis remains to supply values.
            SelectedAxisState = null;
            Velocity = 0;
            Acceleration = 0;
            Deceleration = 0;
            Jerk = 0;
        }
        #endregion


        #region Image

        /// <summary>
        /// Holds an Image element built from the selected row's image path, or an empty Image when
        /// the row has none.
        /// </summary>
        private object axisObject;
        /// <summary>
        /// Axis image element
        /// </summary>
        public object AxisObject
        {
            get { return axisObject; }
            set { SetAndNotify(ref axisObject, value); }
        }

        private BitmapImage axisImage;
        /// <summary>
        /// Axis picture
        /// </summary>
        public BitmapImage AxisImage
        {
            get { return axisImage; }
            set { SetAndNotify(ref axisImage, value); }
        }

        /// <summary>
        /// Image paths paired by index with the axes passed to AxisList.
        /// </summary>
        private List<string> _axisImageSourceList;
        /// <summary>
        /// ImageSource Notification  
        /// </summary>
        public List<string> AxisImageSourceList
        {
            get { return _axisImageSourceList; }
            set { SetAndNotify(ref _axisImageSourceList, value); }
        }
        #endregion

        #region Axis color status setting
        /// <summary>
        /// Assigning a list rebuilds AxisStateList from it; reading returns the list as assigned.
        /// </summary>
        private List<IAxis> axisList;
        /// <summary>
        /// 选择轴,显示部分轴参数
        /// </summary>
        public List<IAxis> AxisList
        {
            get { return axisList; }
            set
            {
                axisList = value;

                // Each axis reaches its configuration through its Parent card's ConnectId, the
                // same lookup the constructor uses.
                var model = new ObservableCollection<AxisStateModel>();
                int i = 0;
                foreach (IAxis axis in axisList)
                {
                    AxisCardPO axisCard = axis.Parent.ConnectId as AxisCardPO;
                    AxisCardParaPO axisCardPara = axisCard.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axis.AxisIndex);
                    // Pairs axes with images by position while images remain: for 3 axes and 2
                    // paths, rows 0 and 1 get paths 0 and 1 and row 2 gets none. i advances only
                    // when a path is used.
                    if (i < AxisImageSourceList.Count())
                    {
                        model.Add(new AxisStateModel(axis, axisCardPara.Direction, AxisImageSourceList[i++]));
                    }
                    else
                        model.Add(new AxisStateModel(axis, axisCardPara.Direction));
                }
                AxisStateList = model;
                // Selection and buffers are reset after the rows are replaced, so the panel does
                // not keep showing an axis from the old list.
                SelectedAxisState = null;//第一次进该页将值传递到各界面中
                Velocity = 0;
                Acceleration = 0;
                Deceleration = 0;
                Jerk = 0;
            }
        }
        #endregion

        #region ShowHideAxisSetupColumns
        /// <summary>
        /// When true the grid carries four extra parameter columns; when false only the six base
        /// columns.
        /// </summary>
        private bool isShowAllColumns;
        /// <summary>
        /// Make the AxisControll visibility setting menu display the corresponding column.
        /// </summary>
        public bool IsShowAllColumns
        {
            get { return isShowAllColumns; }
            set
            {
                // No change notification is raised here; the setter reshapes the grid directly. If
                // the view is not loaded yet, OnViewLoaded applies the state later.
                isShowAllColumns = value;
                UpdateDataGridColumns();
            }
        }

        /// <summary>
        /// If you hide the 4 columns, you need to delete them
        /// </summary>
        private void UpdateDataGridColumns()
        {
            // View is null, or not an AxisControlView, before the view is attached; then nothing
            // changes.
            AxisControlView page = View as AxisControlView;
            if (page != null)
            {
                // The column count shows the current state: 6 means base only, 10 means the four
                // parameter columns are present. Any other count, or a count already matching the
                // flag, leaves the grid untouched. Inserted columns take indices 2 to 5 and bind
                // Velocity, Accelerate, Jerk and Decelerate of Axis.Param with four decimals.
                var dataGrid = page.axisDG;

                //determine whether are hidden or shown,len of columns number = 6
                if (dataGrid.Columns.Count == 6 && isShowAllColumns == true)
                {
                    //Velocity
                    dataGrid.Columns.Insert(2, new DataGridTextColumn()
                    {
                        Header = LangGet.GetMessage("AxisControlViewVelocity"),
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new Binding("Axis.Param.Velocity") { StringFormat = "{0:F4}" }
                    });

                    //Acceleration
                    dataGrid.Columns.Insert(3, new DataGridTextColumn()
                    {
                        Header = LangGet.GetMessage("AxisControlViewAcceleration"),
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new Binding("Axis.Param.Accelerate") { StringFormat = "{0:F4}" }
                    });

                    //Jerk
                    dataGrid.Columns.Insert(4, new DataGridTextColumn()
                    {
                        Header = LangGet.GetMessage("AxisControlViewJerk"),
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new Binding("Axis.Param.Jerk") { StringFormat = "{0:F4}" }
                    });

                    //Deceleration
                    dataGrid.Columns.Insert(5, new DataGridTextColumn()
                    {
                        Header = LangGet.GetMessage("AxisControlViewDeceleration"),
                        Width = new DataGridLength(1, DataGridLengthUnitType.Star),
                        Binding = new Binding("Axis.Param.Decelerate") { StringFormat = "{0:F4}" }
                    });
                }
                else if (dataGrid.Columns.Count == 10 && isShowAllColumns == false)
                {
                    // Removal runs from index 5 down to 2 so that each removal leaves the indices
                    // still to be removed in place. Removing 2, 3, 4 and 5 in that order would
                    // instead hit the original columns 2, 4, 6 and 8.
                    dataGrid.Columns.RemoveAt(5);
                    dataGrid.Columns.RemoveAt(4);
                    dataGrid.Columns.RemoveAt(3);
                    dataGrid.Columns.RemoveAt(2);
                }
            }
        }
        #endregion

        #region IO
        /// <summary>
        /// IO device found by the constructor, exposed for the IO section of the view.
        /// </summary>
        private IDIO ioProp;
        /// <summary>
        /// IO属性
        /// </summary>
        public IDIO IOProp
        {
            get { return ioProp; }
            set
            {
                ioProp = value;
                NotifyOfPropertyChange(() => IOProp);
            }
        }

        private string ioGroupName;
        /// <summary>
        /// IO名称
        /// </summary>
        public string IOGroupName
        {
            get { return ioGroupName; }
            set
            {
                ioGroupName = value;
                NotifyOfPropertyChange(() => IOGroupName);
            }
        }
        #endregion

        #region AxisPosition
        /// <summary>
        /// Replaced by axisChanged for each selected axis, so the view rebinds to a new collection
        /// rather than tracking item changes.
        /// </summary>
        private ObservableCollection<AxisPosItem> _axisTrigPosition = new ObservableCollection<AxisPosItem>();
        /// <summary>
        /// 轴位置集合
        /// </summary>
        public ObservableCollection<AxisPosItem> AxisTrigPosition
        {
            get { return _axisTrigPosition; }
            set
            {
                _axisTrigPosition = value;
                NotifyOfPropertyChange(() => AxisTrigPosition);
            }
        }
        #endregion

        #region Axes Type, Param
        /// <summary>
        /// Rows of the grid, replaced as a whole by the constructor and by the AxisList setter.
        /// </summary>
        private ObservableCollection<AxisStateModel> axisStateList;
        /// <summary>
        /// 轴状态列表
        /// </summary>
        public ObservableCollection<AxisStateModel> AxisStateList
        {
            get { return axisStateList; }
            set
            {
                axisStateList = value;
                NotifyOfPropertyChange(() => AxisStateList);
            }
        }

        /// <summary>
        /// The row whose axis receives edits and move commands; while it is null both relative move
        /// directions report false.
        /// </summary>
        private AxisStateModel selectedAxisState;
        /// <summary>
        /// 选择轴
        /// </summary>
        public AxisStateModel SelectedAxisState
        {
            get { return selectedAxisState; }
            set
            {
                // Detach from the outgoing row first so its position updates no longer re-evaluate
                // the move buttons.
                if (selectedAxisState != null)
                {
                    selectedAxisState.PropertyChanged -= SelectedAxisState_PropertyChanged;
                }
                selectedAxisState = value;
                NotifyOfPropertyChange(() => SelectedAxisState);
                // With null, only the field and its notification change; Axis, AxisObject, the
                // buffers and IsHomeEnable keep their last values.
                if (selectedAxisState == null)
                {
                    return;
                }
                if (selectedAxisState.AxisImageSource != null)
                {
                    // The path is resolved as a relative URI, so it must match a path the
                    // application can load relative to itself.
                    AxisObject = new Image
                    {
                        Source = new BitmapImage(new Uri(selectedAxisState.AxisImageSource, UriKind.Relative))
                    };
                }
                else
                {
                    AxisObject = new Image();
                }
                // Axis must be set before axisChanged runs: GetAxisMoveParamItem, called there and
                // in the CanIncMove and CanDecMove getters, reads the axis field rather than the
                // selected row.
                Axis = selectedAxisState.Axis;

                axisChanged();
                NotifyOfPropertyChange(() => CanIncMove);
                NotifyOfPropertyChange(() => CanDecMove);

                // Removing before adding keeps a single subscription even when the same row is
                // selected again.
                if (selectedAxisState != null)
                {
                    selectedAxisState.PropertyChanged -= SelectedAxisState_PropertyChanged;
                    selectedAxisState.PropertyChanged += SelectedAxisState_PropertyChanged;
                    // An axis configured without homing is exempt from the homing guard in the
                    // move methods.
                    if (selectedAxisState.Axis.PO.HomeMode == HomeMode.HOME_MODE_NO_HOME)
                    {
                        IsHomeEnable = false;
                    }
                    else
                    {
                        IsHomeEnable = true;
                    }
                }
            }
        }

        /// <summary>
        /// Raised when AxisStateModel.Position changes, which that class updates from the axis
        /// StateChanged event; the move limits depend on the current position, so both buttons are
        /// re-evaluated.
        /// </summary>
        private void SelectedAxisState_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "Position")
            {
                NotifyOfPropertyChange(() => CanIncMove);
                NotifyOfPropertyChange(() => CanDecMove);
            }
        }

        /// <summary>
        /// Refreshes everything derived from the newly selected axis: limits, parameter buffers,
        /// trigger positions and both distance entries.
        /// </summary>
        private void axisChanged()
        {
            AxisMoveParam = GetAxisMoveParamItem();
            if (selectedAxisState != null)
            {
                Velocity = selectedAxisState.Axis.Param.Velocity;
                Acceleration = selectedAxisState.Axis.Param.Accelerate;
                Deceleration = selectedAxisState.Axis.Param.Decelerate;
                Jerk = selectedAxisState.Axis.Param.Jerk;

                // Only items flagged IsVisible are shown; the items come from PositionService for
                // the selected axis and MotionPositionParameter.
                AxisTrigPosition = new ObservableCollection<AxisPosItem>(
                PositionService.GetPosItem(selectedAxisState.Axis, MotionPositionParameter).Where(p=>p.IsVisible));
                foreach (var axis in AxisTrigPosition)
                {
                    // Removes every @ from each shown name; the change is made on the item objects
                    // returned by GetPosItem.
                    axis.Name = axis.Name.Replace("@", "");
                }
                // Setting RelativeDistance also re-evaluates CanIncMove and CanDecMove for the new
                // axis.
                RelativeDistance = 0;
                TargetPosition = 0;
            }
        }


        /// <summary>
        /// Must be assigned before an axis is selected, because axisChanged passes it to
        /// PositionService.
        /// </summary>
        public MotionPositionParameter MotionPositionParameter { get; set; }

        /// <summary>
        /// Axis whose limits GetAxisMoveParamItem reads; the SelectedAxisState setter keeps it in
        /// step with the selected row.
        /// </summary>
        private IAxis axis;
        /// <summary>
        /// 选择轴
        /// </summary>
        public IAxis Axis
        {
            get { return axis; }
            set
            {
                axis = value;
                NotifyOfPropertyChange(() => Axis);
                // Null clears the type and the limits; RelateMovePosMax keeps its previous value
                // because AxisMoveParam's setter only updates it for a non-null item.
                if (axis == null)
                {
                    AxisType = UIControl.Axis.AxisType.None;
                    AxisMoveParam = null;
                }
                else
                {
                    AxisMoveParam = GetAxisMoveParamItem();
                    // The direction from the card configuration picks the AxisType, and any other
                    // AxisDirection value leaves AxisType unchanged. The direction is read from
                    // selectedAxisState, so that field must already hold the matching row when
                    // Axis is set.
                    switch (selectedAxisState.Direction)
                    {
                        case AxisDirection.X:
                            AxisType = UIControl.Axis.AxisType.X;
                            break;
                        case AxisDirection.Y:
                            AxisType = UIControl.Axis.AxisType.Y;
                            break;
                        case AxisDirection.Z:
                            AxisType = UIControl.Axis.AxisType.Z;
                            break;
                        case AxisDirection.TH:
                            AxisType = UIControl.Axis.AxisType.Theta;
                            break;
                    }
                    if (selectedAxisState != null)
                    {
                        // The same Axis.Param values are copied again by axisChanged right after
                        // this setter runs from SelectedAxisState.
                        Velocity = selectedAxisState.Axis.Param.Velocity;
                        Acceleration = selectedAxisState.Axis.Param.Accelerate;
                        Deceleration = selectedAxisState.Axis.Param.Decelerate;
                        Jerk = selectedAxisState.Axis.Param.Jerk;
                    }
                }
            }
        }

        private UIControl.Axis.AxisType axisType;
        public UIControl.Axis.AxisType AxisType
        {
            get { return axisType; }
            set
            {
                axisType = value;
                NotifyOfPropertyChange(() => AxisType);
            }
        }

        /// <summary>
        /// Limits of the current axis taken from MotionMoveParameter; its range also sets
        /// RelateMovePosMax.
        /// </summary>
        private AxisMoveParamItem axisMoveParam;
        public AxisMoveParamItem AxisMoveParam
        {
            get { return axisMoveParam; }
            set
            {
                SetAndNotify(ref axisMoveParam, value);
                // Full travel span: MinPosition -5 and MaxPosition 20 give 25, and Math.Abs keeps
                // the span positive if the limits are given in reverse.
                if (axisMoveParam != null)
                    RelateMovePosMax= Math.Abs(axisMoveParam.MaxPosition - axisMoveParam.MinPosition);
            }
        }
        /// <summary>
        /// Largest relative distance offered to the view, equal to the axis travel span.
        /// </summary>
        private double relateMovePosMax;
        public double RelateMovePosMax
        {
            get { return relateMovePosMax; }
            set { SetAndNotify(ref relateMovePosMax, value); }
        }

        /// <summary>
        /// Destination for AbsMove; reset to 0 whenever the selected axis changes.
        /// </summary>
        private double targetPosition;
        /// <summary>
        /// 绝对移动距离
        /// </summary>
        public double TargetPosition
        {
            get { return targetPosition; }
            set
            {
                targetPosition = value;
                NotifyOfPropertyChange(() => TargetPosition);
            }
        }

        /// <summary>
        /// Editing buffer; the axis parameter changes only when VelocityConfirm or Setting copies
        /// it across.
        /// </summary>
        private double velocity;
        /// <summary>
        /// 速度
        /// </summary>
        public double Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                NotifyOfPropertyChange(() => Velocity);
            }
        }

        /// <summary>
        /// 速度参数确认
        /// </summary>
        public void VelocityConfirm()
        {
            // With no selected row there is no axis to write to, so the call does nothing; each
            // Confirm method has the same guard.
            if (selectedAxisState == null)
            {
                return;
            }
            selectedAxisState.Axis.Param.Velocity = Velocity;
        }

        private double acceleration;
        /// <summary>
        /// 加速度
        /// </summary>
        public double Acceleration
        {
            get { return acceleration; }
            set
            {
                acceleration = value;
                NotifyOfPropertyChange(() => Acceleration);
            }
        }
        /// <summary>
        /// 加速度参数确认
        /// </summary>
        public void AccelerationConfirm()
        {
            if (selectedAxisState == null)
            {
                return;
            }
            // Writes only Accelerate; the other three parameters keep their values on the axis.
            selectedAxisState.Axis.Param.Accelerate = Acceleration;
        }

        private double jerk;
        /// <summary>
        /// Jerk
        /// </summary>
        public double Jerk
        {
            get { return jerk; }
            set
            {
                jerk = value;
                NotifyOfPropertyChange(() => Jerk);
            }
        }
        /// <summary>
        /// Jerk参数确认
        /// </summary>
        public void JerkConfirm()
        {
            if (selectedAxisState == null)
            {
                return;
            }
            selectedAxisState.Axis.Param.Jerk = Jerk;
        }

        private double deceleration;
        /// <summary>
        /// 减速度
        /// </summary>
        public double Deceleration
        {
            get { return deceleration; }
            set
            {
                deceleration = value;
                NotifyOfPropertyChange(() => Deceleration);
            }
        }
        /// <summary>
        ///减速度参数确认
        /// </summary>
        public void DecelerationConfirm()
        {
            if (selectedAxisState == null)
            {
                return;
            }
            selectedAxisState.Axis.Param.Decelerate = Deceleration;
        }
        #endregion

        #region AxisMove
        /// <summary>
        /// Step size for IncMove and DecMove: IncMove applies it as entered and DecMove applies it
        /// negated.
        /// </summary>
        private double relativeDistance;
        /// <summary>
        /// 相对移动距离
        /// </summary>
        public double RelativeDistance
        {
            get { return relativeDistance; }
            set
            {
                relativeDistance = value;
                NotifyOfPropertyChange(() => RelativeDistance);
                // Both move checks depend on the distance, so the buttons are re-evaluated as the
                // value is edited.
                NotifyOfPropertyChange(() => CanIncMove);
                NotifyOfPropertyChange(() => CanDecMove);
            }
        }

        //filter factor
        private const double FilterFactor = 0.0005;

        #region Movement
        /// <summary>
        /// FilterFactor, 0.0005, tolerates landing just past a limit. With position 10, distance 10
        /// and MinPosition 0.0003: 10 - 10 + 0.0005 = 0.0005, which is at least 0.0003, so the step
        /// is allowed.
        /// </summary>
        public bool CanDecMove
        {
            get
            {
                if (SelectedAxisState == null)
                {
                    return false;
                }
                // Limits are fetched again on each read rather than taken from AxisMoveParam, and
                // they come from the axis field.
                AxisMoveParamItem moveParaItem = GetAxisMoveParamItem();
                // Uses the axis's live ActualPos rather than the row's cached Position.
                double curPos = SelectedAxisState.Axis.State.ActualPos;

                return (curPos - relativeDistance + FilterFactor) >= moveParaItem.MinPosition;
            }
        }

        public bool CanIncMove
        {
            get
            {
                if (SelectedAxisState == null)
                {
                    return false;
                }
                AxisMoveParamItem moveParaItem = GetAxisMoveParamItem();
                double curPos = SelectedAxisState.Axis.State.ActualPos;

                // Mirror of CanDecMove: position 95, distance 5 and MaxPosition 99.9998 give 95 +
                // 5 - 0.0005 = 99.9995, within the limit, so the step is allowed.
                return (curPos + relativeDistance - FilterFactor) <= moveParaItem.MaxPosition;
            }
        }

        /// <summary>
        /// 负向移动
        /// </summary>
        public void DecMove()
        {
            // Checked first with the null-conditional operator, so a null row falls through to the
            // next check while a NullAxis row shows the offline message.
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (selectedAxisState == null)
            {
                return;
            }
            // A command while the axis is still moving is ignored without a message.
            if (selectedAxisState.Axis.State.Moving)
            {
                return;
            }

            // Servo off blocks the move with a message, since the axis is not enabled.
            if (!selectedAxisState.Axis.State.Servo)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotEnabled"));
                return;
            }

            // Blocks when homing has not completed or is still running, but only while
            // IsHomeEnable is true; axes set to HOME_MODE_NO_HOME skip this check.
            if ((!selectedAxisState.Axis.State.AlreadyHome || selectedAxisState.Axis.State.Homing) && IsHomeEnable==true)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotReturningToZero"));
                return;
            }

            // CanDecMove is read again here, so the limit check uses the position at the moment of
            // the command.
            if (CanDecMove)
            {
                // The step is written to Param.IncPos before RelativeMove is called; a distance of
                // 2 becomes IncPos -2.
                selectedAxisState.Axis.Param.IncPos = -relativeDistance;
                selectedAxisState.Axis.RelativeMove();
            }
            else
            {
                MessageBox.Show(LangGet.GetMessage("ExceedingNegativeLimit"));
            }
            // Raised even after a refused move, so the buttons reflect the current state.
            NotifyOfPropertyChange(() => CanIncMove);
            NotifyOfPropertyChange(() => CanDecMove);
        }

        /// <summary>
        /// 正向移动
        /// </summary>
        public void IncMove()
        {
            // Same guards in the same order as DecMove; only the limit check and the sign of
            // IncPos differ.
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (selectedAxisState == null)
            {
                return;
            }
            if (selectedAxisState.Axis.State.Moving)
            {
                return;
            }

            if (!selectedAxisState.Axis.State.Servo)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotEnabled"));
                return;
            }

            if ((!selectedAxisState.Axis.State.AlreadyHome || selectedAxisState.Axis.State.Homing) && IsHomeEnable == true)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotReturningToZero"));
                return;
            }

            if (CanIncMove)
            {
                // The distance is used as entered: 2 becomes IncPos 2.
                selectedAxisState.Axis.Param.IncPos = relativeDistance;
                selectedAxisState.Axis.RelativeMove();
            }
            else
            {
                MessageBox.Show(LangGet.GetMessage("ExceedingThePositiveLimit"));
            }
            NotifyOfPropertyChange(() => CanIncMove);
            NotifyOfPropertyChange(() => CanDecMove);
        }

        /// <summary>
        /// 绝对移动到目标位置
        /// </summary>
        public void AbsMove()
        {
            // Runs the same four guards as the relative moves before writing the target.
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (selectedAxisState == null)
            {
                return;
            }
            if (selectedAxisState.Axis.State.Moving)
            {
                return;
            }

            if (!selectedAxisState.Axis.State.Servo)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotEnabled"));
                return;
            }

            if ((!selectedAxisState.Axis.State.AlreadyHome || selectedAxisState.Axis.State.Homing) && IsHomeEnable == true)
            {
                MessageBox.Show(LangGet.GetMessage("AxisNotReturningToZero"));
                return;
            }

            // As with the relative moves, the position goes through the parameter object first,
            // and AbsoluteMove then starts the motion.
            selectedAxisState.Axis.Param.AbsPos = targetPosition;
            selectedAxisState.Axis.AbsoluteMove();
        }
        #endregion

        #region Stop and Get Axis Type and Param
        /// <summary>
        /// 停止轴运动
        /// </summary>
        public void Stop()
        {
            // Only the offline and null checks apply; the stop is sent without checking motion,
            // servo or homing state.
            if (selectedAxisState?.Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("HardwareNotConnectedOffline"));
                return;
            }
            if (selectedAxisState == null)
            {
                return;
            }
            selectedAxisState.Axis.StopMove();
        }

        /// <summary>
        /// 设置参数
        /// </summary>
        public void Setting()
        {
            // Writes all four buffers at once, where each Confirm method writes only one.
            if (selectedAxisState == null)
            {
                return;
            }
            selectedAxisState.Axis.Param.Velocity = Velocity;
            selectedAxisState.Axis.Param.Accelerate = Acceleration;
            selectedAxisState.Axis.Param.Decelerate = Deceleration;
            selectedAxisState.Axis.Param.Jerk = Jerk;

        }

        /// <summary>
        /// Returns the move limits of the axis field, built from the current MotionMoveParameter,
        /// or null when that field is null.
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem()
        {
            // The parameter manager is expected to also implement IParamList.
            var paramService = parameterManager as IParamList;
            MotionMoveParameter para = paramService.GetParameter<MotionMoveParameter>();

            return axis?.GetAxisMoveParamItem(para);
        }
        #endregion
        #endregion
    }
    #region 轴移动小面板
    /// <summary>
    /// 本地坐标轴移动面板
    /// </summary>
    public class AxisMoveModel : ZallavoFramework.Core.Common.ViewModelBase
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public AxisMoveModel()
        {
        }
        #region 属性

        private AxisStateModel axisStateModel;
        /// <summary>
        /// 更新界面状态
        /// </summary>
        public AxisStateModel AxisStateModel
        {
            get { return axisStateModel; }
            set
            {
                axisStateModel = value;
                RaisePropertyChanged(() => AxisStateModel);
            }
        }

        private double velocity;
        /// <summary>
        /// 移动速度
        /// </summary>
        public double Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                RaisePropertyChanged(() => Velocity);
            }
        }

        /// <summary>
        /// Distance for the small panel; setting it recomputes how far the axis can move in each
        /// direction.
        /// </summary>
        public double stepping;
        /// <summary>
        /// 移动距离
        /// </summary>
        public double Stepping
        {
            get { return stepping; }
            set
            {
                stepping = value;
                RaisePropertyChanged(() => Stepping);
                // AxisStateModel must be assigned first because its Position is read. Position 30
                // with MaxPosition 100 and MinPosition -10 gives MaxStepping 70 and MinStepping
                // -40, the negative value marking the reverse bound.
                MaxStepping = MaxPosition - AxisStateModel.Position;
                MinStepping = MinPosition - AxisStateModel.Position;
            }
        }

        /// <summary>
        /// Stays 0 until Stepping is first set.
        /// </summary>
        private double maxStepping = 0;
        /// <summary>
        /// 向正向移动的最大距离
        /// </summary>
        public double MaxStepping
        {
            get { return maxStepping; }
            set
            {
                maxStepping = value;
                RaisePropertyChanged(() => MaxStepping);
            }
        }
        private double minStepping = 0;
        /// <summary>
        /// 向负向移动的最大距离
        /// </summary>
        public double MinStepping
        {
            get { return minStepping; }
            set
            {
                minStepping = value;
                RaisePropertyChanged(() => MinStepping);
            }
        }

        private double maxVelocity;
        /// <summary>
        /// 最大速度
        /// </summary>
        public double MaxVelocity
        {
            get { return maxVelocity; }
            set
            {
                maxVelocity = value;
                RaisePropertyChanged(() => MaxVelocity);
            }
        }

        private double minVelocity;
        /// <summary>
        /// 最小速度
        /// </summary>
        public double MinVelocity
        {
            get { return minVelocity; }
            set
            {
                minVelocity = value;
                RaisePropertyChanged(() => MinVelocity);
            }
        }

        private double maxPosition;
        /// <summary>
        /// 最大位置
        /// </summary>
        public double MaxPosition
        {
            get { return maxPosition; }
            set
            {
                maxPosition = value;
                RaisePropertyChanged(() => MaxPosition);
            }
        }

        private double minPosition;
        /// <summary>
        /// 最小位置
        /// </summary>
        public double MinPosition
        {
            get { return minPosition; }
            set
            {
                minPosition = value;
                RaisePropertyChanged(() => MinPosition);
            }
        }

        #endregion
    }

    /// <summary>
    /// UI显示层的Axis对象
    /// </summary>
    public class AxisStateModel : ZallavoFramework.Core.Common.ViewModelBase
    {
        /// <summary>
        /// Row without an image; the Axis setter copies the axis state and subscribes to its
        /// updates.
        /// </summary>
        public AxisStateModel(IAxis axs, AxisDirection direction)
        {
            Axis = axs;
            Direction = direction;
        }

        /// <summary>
        /// Same as the two-argument form plus an image path; AxisList uses it when pairing axes
        /// with images.
        /// </summary>
        public AxisStateModel(IAxis axs, AxisDirection direction, string imageSource)
        {
            Axis = axs;
            Direction = direction;
            AxisImageSource = imageSource;
        }

        /// <summary>
        /// Handler for the axis StateChanged event; each call copies the six mirrored values from
        /// Axis.State, whatever the event passes.
        /// </summary>
        private void Axis_StateChanged(string obj)
        {
            Servo = this.Axis.State.Servo;
            HomeFinished = this.Axis.State.AlreadyHome;
            Position = this.Axis.State.ActualPos;
            PosLimit = this.Axis.State.PEL;
            NegLimit = this.Axis.State.MEL;
            Velocity = this.Axis.State.ActualVel;
        }

        /// <summary>
        /// Assigning takes an immediate snapshot of the state, so the row is filled before the
        /// first event arrives.
        /// </summary>
        private IAxis axis;
        /// <summary>
        /// 轴属性
        /// </summary>
        public IAxis Axis
        {
            get { return axis; }
            set
            {
                axis = value;
                AxisName = axis.Name;
                HomeFinished = this.Axis.State.AlreadyHome;
                Position = this.Axis.State.ActualPos;
                Servo = this.Axis.State.Servo;
                NegLimit = this.Axis.State.MEL;
                PosLimit = this.Axis.State.PEL;
                Velocity = this.Axis.State.ActualVel;
                // Removing before adding keeps a single subscription if the same axis is assigned
                // again.
                axis.StateChanged -= Axis_StateChanged;
                axis.StateChanged += Axis_StateChanged;
            }
        }

        /// <summary>
        /// 轴标号
        /// </summary>
        public int AxisID { get; set; }

        private string axisName;
        /// <summary>
        /// 轴名称
        /// </summary>
        public string AxisName
        {
            get { return axisName; }
            set
            {
                axisName = value;
                RaisePropertyChanged(() => AxisName);
            }
        }

        private double position;
        /// <summary>
        /// 轴位置
        /// </summary>
        public double Position
        {
            get { return position; }
            set
            {
                position = value;
                RaisePropertyChanged(() => Position);
            }
        }

        /// <summary>
        /// 轴方向
        /// </summary>
        public AxisDirection Direction { get; set; }
        /// <summary>
        /// Relative image path the view model turns into AxisObject; null when the row was created
        /// without one.
        /// </summary>
        public string AxisImageSource { get; set; }

        private bool servo;
        /// <summary>
        /// 使能状态
        /// </summary>
        public bool Servo
        {
            get { return servo; }
            set
            {
                servo = value;
                RaisePropertyChanged(() => Servo);
            }
        }

        private bool homeFinished;
        /// <summary>
        /// 找零状态
        /// </summary>
        public bool HomeFinished
        {
            get { return homeFinished; }
            set
            {
                homeFinished = value;
                RaisePropertyChanged(() => HomeFinished);
            }
        }

        private bool negLimit;
        /// <summary>
        /// 负限位状态
        /// </summary>
        public bool NegLimit
        {
            get { return negLimit; }
            set
            {
                negLimit = value;
                RaisePropertyChanged(() => NegLimit);
            }
        }


        private bool posLimit;
        /// <summary>
        /// 正限位状态
        /// </summary>
        public bool PosLimit
        {
            get { return posLimit; }
            set
            {
                posLimit = value;
                RaisePropertyChanged(() => PosLimit);
            }
        }


        private double velocity;
        /// <summary>
        /// 速度
        /// </summary>
        public double Velocity
        {
            get { return velocity; }
            set
            {
                velocity = value;
                RaisePropertyChanged(() => Velocity);
            }
        }


        private double acceleration;
        /// <summary>
        /// 加速度
        /// </summary>
        public double Acceleration
        {
            get { return acceleration; }
            set
            {
                acceleration = value;
                RaisePropertyChanged(() => Acceleration);
            }
        }


        private double jerk;
        /// <summary>
        /// jerk
        /// </summary>
        public double Jerk
        {
            get { return jerk; }
            set
            {
                jerk = value;
                RaisePropertyChanged(() => Jerk);
            }
        }


        private double deceleration;
        /// <summary>
        /// 减速度
        /// </summary>
        public double Deceleration
        {
            get { return deceleration; }
            set
            {
                deceleration = value;
                RaisePropertyChanged(() => Deceleration);
            }
        }
    }
    #endregion

    /// <summary>
    /// Shows "Working" for true and an empty string for false.
    /// </summary>
    public class InPositionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is unboxed to bool, so a null or non-bool binding source throws.
            if ((bool)value)
            {
                return "Working";
            }
            else
            {
                return "";
            }
        }

        /// <summary>
        /// One-way only: converting back from the target throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
