/*
 * Lists the axes of the motion cards and runs home, servo, stop, step and jog commands on the
 * selected axis. The constructor fills AxisStateList. For each axis on each DormeVik device, it
 * pairs the axis with its MotionMoveParameter entry, which holds the velocity and position limits,
 * and with its card setting, which holds the default velocity and step. Selecting an axis, or
 * receiving a RefreshAxisParamEventArgs from the event aggregator the view model subscribes to,
 * reloads the limits for that axis. It then recomputes the remaining step range from the actual
 * position and rebuilds the position items. Step commands go through AxisMoveSteppingByVelocity
 * and scan commands through AxisMoveByVelocity, and both pass Verification first. The parameter
 * types at the end hold named position ranges.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZalmeFen.Device;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using ZallavoFramework.Core.Interfaces;
using Stylet;
using MessageBox = ZallavoControl.Controls.MessageBox;

namespace ZalmeFen.Controls.UIControl.Axis
{
    public class AxisStateViewModel : Screen,IHandle<RefreshAxisParamEventArgs>
    {
        #region 模块初始变量

        /// <summary>
        /// Set from the device list in UpdateAxisStateList; the axes of each card in it become
        /// entries of AxisStateList.
        /// </summary>
        private List<DormeVik> _cardLs;
       

        /// <summary>
        /// 运动卡列表
        /// </summary>
        public List<DormeVik> CardList
        {
            get { return _cardLs; }
            set
            {
                _cardLs = value;
                OnPropertyChanged("CardList");
            }
        }

        /// <summary>
        /// Created here so that UpdateAxisStateList can call Clear on it during the constructor
        /// before any setter has run.
        /// </summary>
        private ObservableCollection<AxisMoveModel> axisStateList = new ObservableCollection<AxisMoveModel>(); 

        public ObservableCollection<AxisMoveModel> AxisStateList 
        {
            get { return axisStateList; }
            set
            {
                axisStateList = value;
                OnPropertyChanged("AxisStateList");
            }
        }

        /// <summary>
        /// Null while nothing is selected, so every command that reads it either checks for null or
        /// first checks SelectedAxis.
        /// </summary>
        public ZalmeFen.Device.IAxis Axis
        {
            get { return SelectedAxis?.AxisStateModel.Axis; }
        }

      
        /// <summary>
        /// Used only by UpdateAxisStateList as an IDeviceList; any other manager leaves the axis
        /// list empty.
        /// </summary>
        private IDeviceManager Manager { get; set; }
        #endregion

        /// <summary>
        /// Shared cache of the motion move parameter, read again in both UpdateAxisStateList and
        /// Handle before its MoveParameterList is searched.
        /// </summary>
        MotionMoveParameter motionMoveParam = null;

        private AxisMoveParamItem axisMoveParam;
        public AxisMoveParamItem AxisMoveParam
        {
            get { return axisMoveParam; }
            set
            {
                axisMoveParam = value;
                OnPropertyChanged("AxisMoveParam");
            }
        }

        private AxisMoveModel _selectedAxis;
        /// <summary>
        /// The setter calls Handle(null), so changing the selection triggers the same refresh as a
        /// RefreshAxisParamEventArgs message; Handle never reads its argument.
        /// </summary>
        public AxisMoveModel SelectedAxis
        {
            get { return _selectedAxis; }
            set
            {
                _selectedAxis = value;
                OnPropertyChanged("SelectedAxis");
                Handle(null);
            }
        }

        /// <summary>
        /// Does nothing while no axis is selected. Otherwise it copies limits onto SelectedAxis,
        /// recalculates stepping bounds and rebuilds the position list, in that order.
        /// </summary>
        public void Handle(RefreshAxisParamEventArgs message)
        {
            if (this.SelectedAxis != null)
            {
                //获取轴速度及范围配置参数
                AxisMoveParam = GetAxisMoveParamItem();
               

                // Read again on each refresh so that the stepping bounds below use the current
                // stored limits rather than those from construction.
                IParamList paramList = IoC.Get<IParameterManager>() as IParamList;
                motionMoveParam = paramList.GetParameter<MotionMoveParameter>();
                motionMoveParam.Read();
                //速度
                SelectedAxis.MaxVelocity = AxisMoveParam.MaxVelocity;
                SelectedAxis.MinVelocity = AxisMoveParam.MinVelocity;
                //轴位置范围
                SelectedAxis.MaxPosition = AxisMoveParam.MaxPosition;
                SelectedAxis.MinPosition = AxisMoveParam.MinPosition;
               
                //当前轴最大步进范围
                if (motionMoveParam != null)
                {
                    // The entry is matched on both axis index and card number. Stepping bounds are
                    // the relative distances to each limit: with MaxPosition 100, MinPosition -20
                    // and ActualPos 30, MaxStepping is 70 and MinStepping is -50.
                    var index = motionMoveParam.MoveParameterList.FirstOrDefault(d => d.AxisNum == this.SelectedAxis.AxisStateModel.Axis.AxisIndex && d.CardNum == this.SelectedAxis.AxisStateModel.Axis.PO.AxisCardNum);
                    SelectedAxis.MaxStepping = index.MaxPosition - this.Axis.State.ActualPos;
                    SelectedAxis.MinStepping = index.MinPosition - this.Axis.State.ActualPos;
                }

                // Rebuilds AxisPosItemList for the axis now selected, so it runs last, after the
                // limits are refreshed.
                AxisChanged();
            }
        }

        private ObservableCollection<AxisPosItem> axisPosItemList;
        public ObservableCollection<AxisPosItem> AxisPosItemList
        {
            get { return axisPosItemList; }
            set
            {
                axisPosItemList = value;
                OnPropertyChanged("AxisPosItemList");
            }
        }

        /// <summary>
        /// Passed as it is to PositionService.GetPosItem together with the selected axis.
        /// </summary>
        public MotionPositionParameter MotionPositionParameter { get; set; }

        private void AxisChanged()
        {
            AxisPosItemList = PositionService.GetPosItem(Axis, MotionPositionParameter);
        }

        /// <summary>
        /// Returns null when no parameter manager is registered or no axis is selected; otherwise
        /// it asks AxisMoveParameterService for the item of the selected axis.
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem()
        {
            var parameterManager = IoC.Get<IParameterManager>();
            if (parameterManager == null)
                return null;

            IParamList paramList = parameterManager as IParamList;
            var moveParam = paramList.GetParameter<MotionMoveParameter>();
            var axis = this.Axis;
            return axis == null ? null : AxisMoveParameterService.GetAxisMoveParamItem(axis, moveParam);
        }

        /// <summary>
        /// The list is built before subscribing. The null-conditional Subscribe leaves the view
        /// model working, though without refresh messages, when no aggregator is registered.
        /// </summary>
        public AxisStateViewModel(IDeviceManager _manager)
        {
            Manager = _manager;
            UpdateAxisStateList();
            var aggregator = IoC.Get<IEventAggregator>();
            aggregator?.Subscribe(this);
        }

        /// <summary>
        /// Writing this public field directly skips the change notification that the property
        /// raises.
        /// </summary>
        public bool  isShowAxisPos = false;
        public bool IsShowAxisPos
        {
            get { return isShowAxisPos; }
            set
            {
                isShowAxisPos = value;
                OnPropertyChanged("IsShowAxisPos");
            }
        }
        public void ShowAxisPosCmd()
        {
            IsShowAxisPos = !IsShowAxisPos;
        }

        /// <summary>
        /// Returns silently when there is no axis or the device is a NullAxis, and warns when the
        /// servo is off. Unlike the move commands, it does not require the axis to be homed
        /// already.
        /// </summary>
        public void HomeCmd()
        {
            if (this.Axis == null || this.Axis is NullAxis)
            {

                return;
            }

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            Axis.Home();

        }

        /// <summary>
        /// Ends jogging in both directions with the same JogStart(dir, false) call that the Up
        /// commands use, then calls StopMove for any other motion.
        /// </summary>
        public void StopCmd()
        {
            if (this.Axis == null || this.Axis is NullAxis)
            {
                return;
            }

            Axis.JogStart(Dir.Positive, false);
            Axis.JogStart(Dir.Negative, false);
            Axis.StopMove();
        }

        /// <summary>
        /// Enables the servo without checking its current state; ServerOffCmd below mirrors it with
        /// false.
        /// </summary>
        public void ServerOnCmd()
        {
            if (this.Axis == null || this.Axis is NullAxis)
            {
                return;
            }
               
            this.Axis.Servo(true);
        }

        public void ServerOffCmd()
        {
            if (this.Axis == null || this.Axis is NullAxis)
            {
                return;
            }
            this.Axis.Servo(false);
        }

        #region 轴移动
        /// <summary>
        /// The four Index commands share the same checks: a selection, servo enabled, and homed and
        /// not homing. Slow variants use one tenth of Velocity, for example 50 becomes 5. Negative
        /// variants negate Stepping, for example 2 becomes -2.
        /// </summary>
        public void NegativeSlowIndexCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            // Blocks the move both before the first homing and while homing is in progress.
            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveSteppingByVelocity(SelectedAxis.Velocity / 10, -SelectedAxis.Stepping);
        }

        public void PositiveSlowIndexCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }


            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveSteppingByVelocity(SelectedAxis.Velocity / 10, SelectedAxis.Stepping);
        }

        /// <summary>
        /// Full-speed step; the sign handling matches the slow variant above.
        /// </summary>
        public void NegativeIndexCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveSteppingByVelocity(SelectedAxis.Velocity, -SelectedAxis.Stepping);
        }

        public void PositiveIndexCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveSteppingByVelocity(SelectedAxis.Velocity, SelectedAxis.Stepping);
        }

        /// <summary>
        /// Down commands call JogStart with true to start continuous motion, after the servo and
        /// homing checks. The matching Up command calls it with false.
        /// </summary>
        public void NegativeSlowScanDownCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveByVelocity(Dir.Negative, SelectedAxis.Velocity / 10, true);
        }

        /// <summary>
        /// Up commands check only the selection, but Verification inside AxisMoveByVelocity still
        /// rejects a NullAxis, a disabled servo or a zero velocity.
        /// </summary>
        public void NegativeSlowScanUpCmd()
        {
            if (SelectedAxis == null) 
                return;

            AxisMoveByVelocity(Dir.Negative, SelectedAxis.Velocity / 10, false);
        }

        public void PositiveSlowScanDownCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveByVelocity(Dir.Positive, SelectedAxis.Velocity / 10, true);
        }

        public void PositiveSlowScanUpCmd()
        {
            if (SelectedAxis == null) 
                return;

            AxisMoveByVelocity(Dir.Positive, SelectedAxis.Velocity / 10, false);
        }

        public void NegativeScanDownCmd()
        {
            if (SelectedAxis == null) 
                return;
            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }


            AxisMoveByVelocity(Dir.Negative, SelectedAxis.Velocity, true);
        }

        public void NegativeScanUpCmd()
        {
            if (SelectedAxis == null) 
                return;

            AxisMoveByVelocity(Dir.Negative, SelectedAxis.Velocity, false);
        }

        public void PositiveScanDownCmd()
        {
            if (SelectedAxis == null) 
                return;

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (!this.Axis.State.AlreadyHome || this.Axis.State.Homing)
            {
                MessageBox.Show(this.Axis.Name + LangGet.GetMessage("NotReturningToZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            AxisMoveByVelocity(Dir.Positive, SelectedAxis.Velocity, true);
        }

        public void PositiveScanUpCmd()
        {
            if (SelectedAxis == null) 
                return;

            AxisMoveByVelocity(Dir.Positive, SelectedAxis.Velocity, false);
        }

        /// <summary>
        /// A zero step is rejected with a message before Verification runs. Velocity, JogVelocity
        /// and IncPos are all written to Axis.Param before RelativeMove is called.
        /// </summary>
        private void AxisMoveSteppingByVelocity(double velocity, double stepping)
        {
            if (stepping == 0)
            {
                MessageBox.Show(LangGet.GetMessage("AxisStateViewStepIsZero"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return;
            }
          
            if (Verification(stepping))
            {
                Axis.Param.Velocity = velocity;
                Axis.Param.JogVelocity = velocity;
                Axis.Param.IncPos = stepping;
                Axis.RelativeMove();
            }
        }

        /// <summary>
        /// Passes 0 to Verification because jogging has no step distance. isMove chooses between
        /// starting (true) and ending (false) the jog in dir.
        /// </summary>
        private void AxisMoveByVelocity(Dir dir, double velocity, bool isMove)
        {
            if (Verification(0))
            {
                Axis.Param.Velocity = velocity;
                Axis.Param.JogVelocity = velocity;
                Axis.JogStart(dir, isMove);
            }
        }

        /// <summary>
        /// Returns false silently for a null axis. It shows a message and returns false for a
        /// NullAxis, a disabled servo, or a zero SelectedAxis.Velocity. Otherwise it returns true.
        /// </summary>
        private bool Verification(double stepping)
        {
            if (this.Axis == null)
                return false;

            if (this.Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("AxisStateViewOffline"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return false;
            }

            if (!SelectedAxis.AxisStateModel.Servo)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewNotEnabled"), null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return false;
            }

            var pos = this.Axis.State.ActualPos;

            // Checks the configured velocity of the selected axis, not the value a command passes.
            // A slow command with Velocity 5 sends 0.5 but passes here.
            if (SelectedAxis.Velocity == 0)
            {
                MessageBox.Show(SelectedAxis.AxisStateModel.AxisName + LangGet.GetMessage("AxisStateViewSetSpeed") + " ", null, null, MessageBoxButton.OK, MessageBoxImage.None, MessageBoxResult.None);
                return false;
            }

            if (SelectedAxis.AxisStateModel.AxisName.Contains("主轴"))
            {
                return true;
            }

           

            return true;
        }
        #endregion

        /// <summary>
        /// Clears the list first, so repeated calls rebuild it rather than append duplicates.
        /// </summary>
        private void UpdateAxisStateList()
        {
            AxisStateList.Clear();

            IParamList paramList = IoC.Get<IParameterManager>() as IParamList;
            motionMoveParam = paramList.GetParameter<MotionMoveParameter>();
            motionMoveParam.Read();
            //模组组装时，只需要枚举指定配置文件内的轴状态
            var configService = Manager as IDeviceList;
            // When the manager is not an IDeviceList, no cards are read and AxisStateList stays
            // empty.
            if (configService != null)
            {
                //查找不到对应的轴，则新加一条数据
                List<MotionMoveParameterItem> list = new List<MotionMoveParameterItem>();
               
                CardList = configService.GetDevices<DormeVik>();
                foreach (var card in CardList)
                {
                    // The connection id of each card is taken as an AxisCardPO, which supplies the
                    // per-axis configuration below.
                    AxisCardPO axisCardPo = card.ConnectId as AxisCardPO;
                    foreach (var axs in card.Axises)
                    {
                        //轴卡配置参数
                        AxisCardParaPO axisCardParaPO = axisCardPo.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axs.AxisIndex);
                        AxisMoveParaPO axisMoveConfigPO = ModelTypeNames.GetCardSettingPO(axisCardParaPO);
                        //每次重新获取
                        AxisMoveModel access = new AxisMoveModel();
                        access.AxisStateModel = new AxisStateModel(axs, axisCardParaPO.Direction);
                        //每次重新获取
                        if (!motionMoveParam.MoveParameterList.Exists(r=>r.AxisNum==axs.AxisIndex))
                        {
                            list.Add(new MotionMoveParameterItem()
                            {
                                AxisNum = axs.AxisIndex
                            });
                        }
                        else
                        {
                              list.Add(motionMoveParam.MoveParameterList.Find(r => r.AxisNum == axs.AxisIndex));
                        }
                       
                        // Matches on card number as well as axis index, so axes with the same
                        // index on different cards each get their own limits.
                        var data = motionMoveParam.MoveParameterList.FirstOrDefault(d => d.AxisNum == axs.AxisIndex && d.CardNum == axs.PO.AxisCardNum);
                        // A missing entry skips only this axis; the remaining axes are still
                        // listed.
                        if (data == null) continue;

                        access.MaxVelocity = data.MaxVelocity;
                        access.MinVelocity = data.MinVelocity;
                        access.MaxPosition = data.MaxPosition;
                        access.MinPosition = data.MinPosition;
                        // Same derivation as in Handle: with MaxPosition 100 and ActualPos 30,
                        // MaxStepping is 70.
                        access.MaxStepping = data.MaxPosition - axs.State.ActualPos;
                        access.MinStepping = data.MinPosition - axs.State.ActualPos;
                        // Initial velocity and step come from the card setting, not from the
                        // motion move parameter.
                        access.Velocity = axisMoveConfigPO.MovePara.Velocity;
                        access.Stepping = axisMoveConfigPO.StepDistance;

                        AxisStateList.Add(access);
                    }
                }
            }
        }
       

    }


	#region 视图定义

    /// <summary>
    /// 轴状态结构类
    /// </summary>
    [Export(typeof(IParameter))]
    public class AxisStateParamExt : ParameterBase
    {
        /// <summary>
        /// Only IndexRangeList is taken over, and only from another AxisStateParamExt. The list
        /// reference is assigned, so both objects then share one list.
        /// </summary>
        public override void Copy(IParameter source)
        {
            var src = source as AxisStateParamExt;
            if (src != null) IndexRangeList = src.IndexRangeList;
        }

        /// <summary>
        /// Starts empty rather than null.
        /// </summary>
        public List<AixsStateTempData> IndexRangeList { get; set; } = new List<AixsStateTempData>();

    }
    /// <summary>
    /// 轴状态结构类
    /// </summary>
    public class AixsStateTempData
    {
        /// <summary>
        /// 轴名称
        /// </summary>
        public string Name { get; set; } = string.Empty;

        //轴位置范围
        public RangeData<double> IndexRange { get; set; } = new RangeData<double>();
    }

    /// <summary>
    /// 范围类型
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class RangeData<T>
    {
        /// <summary>
        /// No ordering between MinValue and MaxValue is enforced here.
        /// </summary>
        public T MinValue { get; set; }
        public T MaxValue { get; set; }
    }

	#endregion

}
