/*
 * Backs a WPF motion-control panel. The constructor turns each card's axis descriptors into
 * MotionTreeNode rows. The row held in SelectedMotion decides which IAxis the single-axis
 * commands, jog handlers and bound speed, position and limit properties act on. Most bound
 * properties read and write straight through to that axis's Param object rather than keeping their
 * own copy, so changing the selection mainly means re-raising change notifications. Move commands
 * check the node's mirrored servo, home and limit flags and the allowed position range from the
 * parameter manager before calling the axis, while the "All" commands look each node's axis up
 * again from the card list and apply one action to each.
 */
using ZallavoControl.Language;
using ZallavoFramework.Core.Exceptions;
using ZallavoFramework.Core.Interfaces;
using ZallavoFramework.Core.MessagingModel;
using ZallavoFramework.Core.Tools;
using ZalmeFen.ManagerService;
using Stylet;
using Stylet.Xaml;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using YoDa.Framework;
using YoDa.Wafer.Control.UIControl;
using ZallavoFramework.Core.Common.Command;
using ZalmeFen.Controls.UIControl.Axis;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZallavoControl.Controls;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    public class MotionInitViewModel : INotifyPropertyChanged, IHandle<RefreshAxisParamEventArgs>
    {
        #region 成员变量
        /// <summary>
        /// One node per axis descriptor, filled once by the constructor; a node whose axis was not
        /// found keeps a null Axis.
        /// </summary>
        ObservableCollection<MotionTreeNode> _motionList = new ObservableCollection<MotionTreeNode>();
        private MotionTreeNode _selectedMotion;
        /// <summary>
        /// Backing fields for the relative-move bounds; the getters overwrite them on every read,
        /// so a value set from outside lasts only until the next get.
        /// </summary>
        private double _maxRelativePos;
        private double _minRelativePos;

        /// <summary>
        /// Jog button handlers: each press goes through a ThrottleDispatcher and each release
        /// through a DebounceDispatcher, all four built with 100, and each direction has its own
        /// pair.
        /// </summary>
        private ZallavoFramework.Core.Tools.ThrottleDispatcher jogMDone = new ZallavoFramework.Core.Tools.ThrottleDispatcher(100);
        private ZallavoFramework.Core.Tools.DebounceDispatcher jogMUp = new ZallavoFramework.Core.Tools.DebounceDispatcher(100);
        private ZallavoFramework.Core.Tools.ThrottleDispatcher jogPDown = new ZallavoFramework.Core.Tools.ThrottleDispatcher(100);
        private ZallavoFramework.Core.Tools.DebounceDispatcher jogPUp = new ZallavoFramework.Core.Tools.DebounceDispatcher(100);

        /// <summary>
        /// Cached position range of the selected axis; rebuilt on selection and on
        /// RefreshAxisParamEventArgs, and null when no parameter list or axis is available.
        /// </summary>
        private AxisMoveParamItem axisMoveParam;

        /// <summary>
        /// Card list kept from the constructor so ExcuteAll can look each node's axis up again by
        /// card name and axis index.
        /// </summary>
        private List<DormeVik> DormeVikList;
        /// <summary>
        /// Filled lazily by ParamList.
        /// </summary>
        private IParamList paramList;
        #endregion

        #region 界面数据
        public ObservableCollection<MotionTreeNode> MotionList
        {
            get { return _motionList; }
            set
            {
                _motionList = value;
                OnPropertyChanged("MotionList");
            }
        }

        public MotionTreeNode SelectedMotion
        {
            get { return _selectedMotion; }
            set
            {
                // Reads the new node's Axis.Param and Axis.State directly, so it expects a node
                // with an axis and a resolvable AxisMoveParam; the constructor only selects a
                // first node whose Axis is set.
                _selectedMotion = value;
                OnPropertyChanged("SelectedMotion");
                axisMoveParam = GetAxisMoveParamItem();
                UpdateAxisParams();
                // Each property below is written with the value it already reads from the axis, so
                // the only effect is the setter's change notification, which makes bindings show
                // the new axis; AxisRelativePos also re-announces the relative bounds.
                Velocity = _selectedMotion.Axis.Param.Velocity;
                Decelerate = _selectedMotion.Axis.Param.Decelerate;
                Accelerate = _selectedMotion.Axis.Param.Accelerate;
                Jerk = _selectedMotion.Axis.Param.Jerk;

                AxisAbsoluatePos = _selectedMotion.Axis.Param.AbsPos;
                AxisRelativePos = _selectedMotion.Axis.Param.IncPos;

                // Relative bounds are limits minus the current actual position, e.g. MaxPosition
                // 100, MinPosition 0 and actual 40 give 60 and -40.
                MaxRelativePos = AxisMoveParam.MaxPosition - _selectedMotion.Axis.State.ActualPos;
                MinRelativePos = AxisMoveParam.MinPosition - _selectedMotion.Axis.State.ActualPos;
                // JogVel has no backing field; re-reading it snaps the new axis's JogVelocity to a
                // preset.
                OnPropertyChanged("JogVel");
            }
        }

        /// <summary>
        /// Recomputes the cached range and notifies AxisMoveParam bindings, the same steps as
        /// Handle.
        /// </summary>
        private void UpdateAxisParams()
        {
            axisMoveParam = GetAxisMoveParamItem();
            OnPropertyChanged("AxisMoveParam");
        }

        public double MaxRelativePos
        {
            get
            {
                // Recomputed from the cached limits and the live actual position on each read, so
                // it follows motion whenever the view re-reads it.
                _maxRelativePos = AxisMoveParam.MaxPosition - _selectedMotion.Axis.State.ActualPos;
                return _maxRelativePos;
            }
            set
            {
                _maxRelativePos = value;
                OnPropertyChanged("MaxRelativePos");
            }
        }

        public double MinRelativePos
        {
            get
            {
                _minRelativePos = AxisMoveParam.MinPosition - _selectedMotion.Axis.State.ActualPos;
                return _minRelativePos;
            }
            set
            {
                _minRelativePos = value;
                OnPropertyChanged("MinRelativePos");
            }
        }

        public AxisMoveParamItem AxisMoveParam
        {
            get { return axisMoveParam; }
            set
            {
                axisMoveParam = value;
                OnPropertyChanged("AxisMoveParam");
            }
        }

        /// <summary>
        /// Returns null when the registered parameter manager is not an IParamList or no axis is
        /// selected; otherwise looks the selected axis up in the MotionMoveParameter set. Unlike
        /// the overload that takes an axis, it does not use the cached ParamList.
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem()
        {
            var param = IoC.Get<IParameterManager>() as IParamList;
            if (param == null)
                return null;

            var motionParam = param.GetParameter<MotionMoveParameter>();

            return Axis == null ? null : AxisMoveParameterService.GetAxisMoveParamItem(Axis, motionParam);
        }

        public ICommand ServerOnCmd { get; set; }

        public ICommand ServerOffCmd { get; set; }

        public ICommand StopCmd { get; set; }

        public ICommand RelativeMoveCmd { get; set; }

        public ICommand AbsoluateMoveCmd { get; set; }

        public ICommand HomeCmd { get; set; }

        public ICommand ServerOnAllCmd { get; set; }

        public ICommand ServerOffAllCmd { get; set; }

        public ICommand HomeAllCmd { get; set; }

        public ICommand StopAllCmd { get; set; }


        /// <summary>
        /// Before a negative jog starts, the jog acceleration/deceleration is taken from
        /// MidJogPara.Accelerate of this axis's card setting; JogStart with true starts motion and
        /// with false ends it.
        /// </summary>
        public void JogMDown()
        {
            jogMDone.Throttle(  () =>
            {
                Axis.Param.JogAccDec = ModelTypeNames.GetCardSettingPO((Axis.AxisPO as AxisCardParaPO)).MidJogPara.Accelerate;
                Axis.JogStart(Dir.Negative, true);
            });
        }

        /// <summary>
        /// Release ends the negative jog.
        /// </summary>
        public void JogMUp()
        {
            jogMUp.Debounce(()=> {
                Axis.JogStart(Dir.Negative, false);
            });
        }

        /// <summary>
        /// Positive counterpart of JogMDown, with the same acceleration setup.
        /// </summary>
        public void JogPDown()
        {
            jogPDown.Throttle(( ) =>
            {
                Axis.Param.JogAccDec = ModelTypeNames.GetCardSettingPO((Axis.AxisPO as AxisCardParaPO)).MidJogPara.Accelerate;
                Axis.JogStart(Dir.Positive, true);
            });
        }

        public void JogPUp()
        {
            jogPUp.Debounce( () => {
                Axis.JogStart(Dir.Positive, false);
            });
        }

        /// <summary>
        /// Reads and writes Axis.Param.AbsPos directly; the getter gives 0 with no axis selected,
        /// while the setter needs one.
        /// </summary>
        public double AxisAbsoluatePos
        {
            get {

                if (Axis != null)
                    return Axis.Param.AbsPos;

                return 0;
            }
            set
            {
                Axis.Param.AbsPos = value;
                OnPropertyChanged("AxisAbsoluatePos");
            }
        }

        public double AxisRelativePos
        {
            get
            {

                if (Axis != null)
                    return Axis.Param.IncPos;

                return 0;
            }
            set
            {
                // Bounds are re-announced before the increment is stored; their getters recompute
                // from the position, not from the increment.
                OnPropertyChanged("MaxRelativePos");
                OnPropertyChanged("MinRelativePos");


                Axis.Param.IncPos = value;
                OnPropertyChanged("AxisRelativePos");
            }
        }

        /// <summary>
        /// Null when nothing is selected; every command and bound property uses it as the current
        /// axis.
        /// </summary>
        public IAxis Axis => SelectedMotion?.Axis;

        /// <summary>
        /// The getter snaps Axis.Param.JogVelocity up to the nearest preset of 0.01, 0.1, 1, 5, 10,
        /// 50, 100, 200 or 300 and writes it back. For example, 3 becomes 5 (v5), 0.005 becomes
        /// 0.01, and anything above 200, such as 500, becomes 300. With no axis it reports v5
        /// without writing.
        /// </summary>
        public JogVelEnum JogVel
        {
            get
            {
                if (Axis == null)
                    return JogVelEnum.v5;

                if (Axis.Param.JogVelocity <= 0.01)
                {
                    Axis.Param.JogVelocity = 0.01;
                    return JogVelEnum.v0p01;
                }
                else if (Axis.Param.JogVelocity <= 0.1)
                {
                    Axis.Param.JogVelocity = 0.1;
                    return JogVelEnum.v0p1;
                }
                else if (Axis.Param.JogVelocity <= 1)
                {
                    Axis.Param.JogVelocity = 1;
                    return JogVelEnum.v1;
                }
                else if (Axis.Param.JogVelocity <= 5)
                {
                    Axis.Param.JogVelocity = 5;
                    return JogVelEnum.v5;
                }
                else if (Axis.Param.JogVelocity <= 10)
                {
                    Axis.Param.JogVelocity = 10;
                    return JogVelEnum.v10;
                }
                else if (Axis.Param.JogVelocity <= 50)
                {
                    Axis.Param.JogVelocity = 50;
                    return JogVelEnum.v50;
                }
                else if (Axis.Param.JogVelocity <= 100)
                {
                    Axis.Param.JogVelocity = 100;
                    return JogVelEnum.v100;
                }
                else if (Axis.Param.JogVelocity <= 200)
                {
                    Axis.Param.JogVelocity = 200;
                    return JogVelEnum.v200;
                }
                else
                {
                    Axis.Param.JogVelocity = 300;
                    return JogVelEnum.v300;
                }


            }
            set
            {
                // Maps each preset back to its number; a value outside these cases leaves
                // JogVelocity unchanged but still raises the notification.
                switch (value)
                {
                    case JogVelEnum.v0p01:
                        Axis.Param.JogVelocity = 0.01;
                        break;
                    case JogVelEnum.v0p1:
                        Axis.Param.JogVelocity = 0.1;
                        break;
                    case JogVelEnum.v1:
                        Axis.Param.JogVelocity = 1;
                        break;
                    case JogVelEnum.v5:
                        Axis.Param.JogVelocity = 5;
                        break;
                    case JogVelEnum.v10:
                        Axis.Param.JogVelocity = 10;
                        break;
                    case JogVelEnum.v50:
                        Axis.Param.JogVelocity = 50;
                        break;
                    case JogVelEnum.v100:
                        Axis.Param.JogVelocity = 100;
                        break;
                    case JogVelEnum.v200:
                        Axis.Param.JogVelocity = 200;
                        break;
                    case JogVelEnum.v300:
                        Axis.Param.JogVelocity = 300;
                        break;
                }
                OnPropertyChanged("JogVel");
            }
        }
        #endregion

        /// <summary>
        /// Cards with a null PO are skipped. A node whose axis number has no matching driver axis
        /// keeps a null Axis. The first node, if it has an axis, is selected before the commands
        /// are created, and the view model subscribes to the event aggregator only if one is
        /// registered.
        /// </summary>
        public MotionInitViewModel(List<DormeVik> dormeVikList)
        {
            DormeVikList = dormeVikList;
            foreach (var item in dormeVikList)
            {
                var po = item.PO;
                if (po == null)
                    continue;

                foreach (var axisPO in po.ListAxisCardParaPO)
                {
                    // Name, index and card name come from the descriptor; Index is later matched
                    // to IAxis.AxisIndex and CardName to the card's CategoryName.
                    var model = new MotionTreeNode() { itemName = axisPO.AxisName, Index = axisPO.AxisNum, CardName = po.CategoryName };
                    if (item != null && item.Axises != null)
                    {
                        // The first driver axis with the same index wins; no match leaves Axis
                        // null, and the node then shows no live state.
                        IAxis axis = item.Axises.Find(w => w.AxisIndex == model.Index);

                        model.Axis = axis;
                    }

                    MotionList.Add(model);
                }
            }

            // Selection is skipped when the first node has no axis, because the SelectedMotion
            // setter reads that axis.
            if (MotionList.Count > 0 && MotionList[0].Axis != null)
            {
                SelectedMotion = MotionList[0];
            }


            ServerOnCmd = new DelegateCommand(ServeOn);
            ServerOffCmd = new DelegateCommand(ServeOff);
            StopCmd = new DelegateCommand(Stop);
            RelativeMoveCmd = new DelegateCommand(RelativeMove);
            AbsoluateMoveCmd = new DelegateCommand(AbsoluateMove);
            HomeCmd = new DelegateCommand(Home);
            ServerOnAllCmd = new DelegateCommand(SererOnAll);
            ServerOffAllCmd = new DelegateCommand(SererOffAll);
            HomeAllCmd = new DelegateCommand(HomeAll);
            StopAllCmd = new DelegateCommand(StopAll);

            // Subscribing lets Handle refresh the cached range when RefreshAxisParamEventArgs is
            // published.
            IoC.Get<IEventAggregator>()?.Subscribe(this);
        }

        /// <summary>
        /// Copies servo, home, position and limit flags from each linked axis into its node,
        /// skipping nodes without an axis; unlike the node's own StateChanged handler, it does not
        /// copy velocity.
        /// </summary>
        private void AxisStateCallback(object state1)
        {
            foreach (var item in MotionList)
            {
                if (item.Axis != null)
                {
                    item.IsServerOn = item.Axis.State.Servo;
                    item.IsHome = item.Axis.State.AlreadyHome;
                    item.CmdPos = item.Axis.State.ActualPos;
                    item.IsPlus = item.Axis.State.PEL;
                    item.IsSuplus = item.Axis.State.MEL;
                }
            }
        }

        #region Axis Command Function

        void ExcuteAll(Action<MotionTreeNode> action)
        {
            foreach (var item in MotionList)
            {
                action.BeginInvoke(item, null, null);
            }
        }

        /// <summary>
        /// Looks each node's axis up again: first the card whose PO CategoryName equals the node's
        /// CardName, then that card's axis with the node's Index. Nodes whose card, axis list or
        /// axis is missing are skipped, and the action runs synchronously, one axis after another.
        /// If two cards share a category name, only the first is searched.
        /// </summary>
        void ExcuteAll(Action<IAxis> action)
        {
            foreach (var item in MotionList)
            {
                DormeVik card = DormeVikList.FirstOrDefault(p =>
                {

                    var po = p.PO;

                    return po != null && po.CategoryName == item.CardName;
                });

                if (card == null || card.Axises == null)
                    continue;

                IAxis axis = card.Axises.Find(w => w.AxisIndex == item.Index);
                if (axis == null)
                {
                    continue;
                }

                action(axis);
            }
        }

        private void SererOnAll(object t)
        {
            // Only the selected axis is checked: a NullAxis selection blocks the whole batch,
            // while no selection at all lets it run.
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            ExcuteAll((axis) => { axis.Servo(true); });
        }

        private void SererOffAll(object t)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            ExcuteAll((axis) => { axis.Servo(false); });
        }

        private void HomeAll(object t) {

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            // Home is called on each resolved axis in list order.
            ExcuteAll((axis) => 
            {
                axis.Home();
            });

        }

        private void StopAll(object t)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            ExcuteAll((axis) => { axis.StopMove(); });
        }

        private void Home(object t)
        {
            // Single-axis commands do nothing without a selection and show the offline message for
            // a NullAxis.
            if (Axis == null)
                return;

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            Axis.Home();
        }

        private void ServeOn(object t)
        {
            if (Axis == null)
                return;
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }
            Axis.Servo(true);
        }

        private void ServeOff(object t)
        {
            if (Axis == null)
                return;

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            Axis.Servo(false);
        }

        private void Stop(object t)
        {
            if (Axis == null)
                return;

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            // Both jog directions are ended before StopMove, covering whichever direction is
            // active.
            Axis.JogStart(Dir.Positive, false);
            Axis.JogStart(Dir.Negative, false);
            Axis.StopMove();
        }

        #endregion


        #region JOG
        /// <summary>
        /// Speed properties pass straight through to Axis.Param and give 0 with no axis; their
        /// setters raise a notification without a property name.
        /// </summary>
        public double Velocity
        {
            get
            {

                if (Axis != null)
                    return Axis.Param.Velocity;

                return 0;
            }
            set
            {
                Axis.Param.Velocity = value;
                OnPropertyChanged();
            }
        }

        public double Accelerate
        {
            get
            {
                if (Axis != null)
                    return Axis.Param.Accelerate;

                return 0;
            }
            set
            {
                Axis.Param.Accelerate = value;
                OnPropertyChanged();
            }
        }
        public double Decelerate
        {
            get
            {
                if (Axis != null)
                    return Axis.Param.Decelerate;

                return 0;
            }
            set
            {
                Axis.Param.Decelerate = value;
                OnPropertyChanged();
            }
        }

        public double Jerk
        {
            get
            {
                if (Axis != null)
                    return Axis.Param.Jerk;

                return 0;
            }
            set
            {
                Axis.Param.Jerk = value;
                OnPropertyChanged();
            }
        }
        #endregion


        #region  Axis Move Parameters

        /// <summary>
        /// Resolved once from the IoC parameter manager and cached; while the manager is not an
        /// IParamList it stays null and is looked up again on the next read.
        /// </summary>
        public IParamList ParamList
        {
            get
            {
                if (paramList == null)
                {
                    var param = IoC.Get<IParameterManager>();
                    if (param is IParamList paramlist_local)
                    {
                        paramList = paramlist_local;
                    }
                }

                return paramList;
            }

        }

        /// <summary>
        /// Looks the given axis's range up through the cached ParamList, so an IParamList must be
        /// registered.
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem(IAxis current_Axis)
        {
            MotionMoveParameter motionParam = this.ParamList.GetParameter<MotionMoveParameter>();

            return AxisMoveParameterService.GetAxisMoveParamItem(current_Axis, motionParam);
        }



        private void AbsoluateMove(object t)
        {
            if (Axis == null)
                return;

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            // Checks run in this order and stop at the first failure: servo on, homed, negative
            // limit clear (IsSuplus), positive limit clear (IsPlus). They use the node's mirrored
            // flags, not a fresh axis read.
            if (SelectedMotion.IsServerOn == false)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewNotEnabled"));
                return;
            }
            else if (SelectedMotion.IsHome == false)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewHomeUnFinished"));
                return;

            }
            else if (SelectedMotion.IsSuplus)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewNegLimitUnFinished"));
                return;

            }
            else if (SelectedMotion.IsPlus)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewPosLimitUnFinished"));
                return;

            }
            else
            {
                AxisMoveParamItem axisMoveParamItem = GetAxisMoveParamItem(Axis);
                // Limits are inclusive: with a range of 0 to 100, a target of 100 moves and 100.1
                // is refused.
                if ((AxisAbsoluatePos < axisMoveParamItem.MinPosition) || (AxisAbsoluatePos > axisMoveParamItem.MaxPosition))
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewExceedingLimit"));/*超出轴限位范围*/
                    return;
                }
                else
                {
                    // Velocity and AbsPos are read from Axis.Param and written back to it, so the
                    // move uses whatever Param holds at the call.
                    Axis.Param.Velocity = Velocity;
                    Axis.Param.AbsPos = AxisAbsoluatePos;
                    Axis.AbsoluteMove();
                }
            }
        }

        private void RelativeMove(object t)
        {
            if (Axis == null)
                return;

            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"));
                return;
            }

            if (SelectedMotion.IsServerOn == false)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewNotEnabled"));
                return;
            }
            else if (SelectedMotion.IsHome == false)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewHomeUnFinished"));
                return;

            }
            else if (SelectedMotion.IsSuplus)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewNegLimitUnFinished"));
                return;

            }
            else if (SelectedMotion.IsPlus)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewPosLimitUnFinished"));
                return;

            }
            else
            {
                AxisMoveParamItem axisMoveParamItem = GetAxisMoveParamItem(Axis);
                var curPos = Axis.State.ActualPos;

                // Target is actual position plus increment; e.g. at 40 with increment 70 and
                // MaxPosition 100, the target 110 is refused.
                if (curPos + AxisRelativePos < axisMoveParamItem.MinPosition || curPos + AxisRelativePos > axisMoveParamItem.MaxPosition)
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewExceedingLimit"));//超出轴限位范围
                    return;
                }
                else
                {
                    Axis.Param.Velocity = Velocity;
                    Axis.Param.IncPos = AxisRelativePos;
                    Axis.RelativeMove();
                }
            }
        }
        #endregion

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Callers that omit the name send null, which WPF bindings treat as every property
        /// changed.
        /// </summary>
        public void OnPropertyChanged(string propertyName = null) => PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// Rebuilds the cached range for the selected axis; MaxRelativePos and MinRelativePos are
        /// not re-announced, so they refresh on their next read.
        /// </summary>
        public void Handle(RefreshAxisParamEventArgs message)
        {
            axisMoveParam = GetAxisMoveParamItem();
            OnPropertyChanged("AxisMoveParam");
        }
    }


}
