/*
 * Lists the velocity-type axes configured on a set of motion cards and drives the selected axis
 * from a panel: servo on and off, home, stop, absolute and relative moves, and stepping. The
 * constructor walks each card's axis configs, keeps those whose Direction is Vel, and pairs each
 * one with the card's live axis by index. Selecting a node copies that axis's motion parameters
 * into the panel properties. Their setters write back into the same axis's Param, and every
 * single-axis command reads that axis through Axis. Moves are checked against travel limits from
 * MotionMoveParameter via AxisMoveParameterService. Batch commands look up every listed axis again
 * from the card list.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZallavoFramework.Core.Common;
using ZallavoFramework.Core.Common.Command;
using ZallavoFramework.Core.Interfaces;
using Stylet;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZalmeFen.ManagerService;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using MessageBoxResult = System.Windows.MessageBoxResult;

namespace ZalmeFen.Controls.UIControl.ViewModel
{
    /// <summary>
    /// 电缸
    /// </summary>
    public class VelAxisViewModel : INotifyPropertyChanged
    {

        private ObservableCollection<MotionTreeNode> _motionList = new ObservableCollection<MotionTreeNode>();
        public ObservableCollection<MotionTreeNode> MotionList
        {
            get { return _motionList; }
            set
            {
                _motionList = value;
                OnPropertyChanged("MotionList");
            }
        }

        private MotionTreeNode _selectedMotion;

        public MotionTreeNode SelectedMotion
        {
            get { return _selectedMotion; }
            set
            {
                // The field is assigned first because Axis derives from SelectedMotion. The
                // Accelerate, Decelerate, Jerk and Snap setters below then write into the newly
                // selected axis's Param. Those four write back the same values they just read.
                // AxisMoveParam is rebuilt here for the new axis, and the absolute and relative
                // position fields take the axis's stored AbsVel and IncVel.
                _selectedMotion = value;
                AxisMoveParam =GetAxisMoveParamItem();
                Decelerate = _selectedMotion.Axis.Param.Decelerate;
                Accelerate = _selectedMotion.Axis.Param.Accelerate;
                Jerk = _selectedMotion.Axis.Param.Jerk;
                Snap = _selectedMotion.Axis.Param.Snap;
                AxisAbsoluatePos = _selectedMotion.Axis.Param.AbsVel;
                AxisRelativePos = _selectedMotion.Axis.Param.IncVel;
                OnPropertyChanged("SelectedMotion");
            }
        }

        private AxisMoveParamItem axisMoveParam;

        public AxisMoveParamItem AxisMoveParam
        {
            get { return axisMoveParam; }
            set { axisMoveParam = value; OnPropertyChanged("AxisMoveParam"); }
        }

        /// <summary>
        /// 根据轴号，获取轴控参数，用于判断软限位 、相对移动判断，绝对移动等等
        /// </summary>
        public AxisMoveParamItem GetAxisMoveParamItem()
        {
            // Returns null when no parameter manager is registered or no usable axis is selected.
            // Otherwise it looks up the limits for the current Axis in the MotionMoveParameter
            // set.
            var parame= IoC.Get<ZallavoFramework.Core.Interfaces.IParameterManager>();
            if(parame==null)
                return null;

            var pa = parame as IParamList;
            var motionParame = pa.GetParameter<MotionMoveParameter>();
            if (Axis == null)
                return null;
            return AxisMoveParameterService.GetAxisMoveParamItem(Axis, motionParame);
        }

        public System.Windows.Input.ICommand ServerOnCmd { get; set; }
        public System.Windows.Input.ICommand ServerOffCmd { get; set; }
        public System.Windows.Input.ICommand StopCmd { get; set; }
        public System.Windows.Input.ICommand RelativeMoveCmd { get; set; }
        public System.Windows.Input.ICommand SelectedSpeedCmd { get; set; }
        public System.Windows.Input.ICommand AbsoluateMoveCmd { get; set; }
        public System.Windows.Input.ICommand HomeCmd { get; set; }
        public System.Windows.Input.ICommand ServerOnAllCmd { get; set; }
        public System.Windows.Input.ICommand ServerOffAllCmd { get; set; }
        public System.Windows.Input.ICommand HomeAllCmd { get; set; }
        public System.Windows.Input.ICommand StopAllCmd { get; set; }

        public void JogMDown()
        {
            // The step length chosen through SelectJogSpeed is copied into the axis before each
            // step, so a press always uses the latest choice. The default is 10.
            Axis.Param.StepLength = StepLength;
            Axis.StepNegative();
        }

        public void JogMUp()
        {
        }

        public void JogPDown()
        {
            Axis.Param.StepLength = StepLength;
            Axis.StepPositive();
        }

        public void JogPUp()
        {
            Axis.JogStart(Dir.Positive, false);
        }

        double _axisAbsoluatePos;
        public double AxisAbsoluatePos
        {
            get { return _axisAbsoluatePos; }
            set
            {
                _axisAbsoluatePos = value;
                OnPropertyChanged("AxisAbsoluatePos");
            }
        }

        double _axisRelativePos;

        public double AxisRelativePos
        {
            get { return _axisRelativePos; }
            set
            {
                _axisRelativePos = value;
                OnPropertyChanged("AxisRelativePos");
            }
        }

        /// <summary>
        /// Null when no node is selected or the selected node's axis is not an IVelAxis.
        /// </summary>
        public IVelAxis Axis
        {
            get
            {
                return SelectedMotion?.Axis as IVelAxis;
            }
        }

        double _stepLength = 10;

        public double StepLength
        {
            get { return _stepLength; }
            set { _stepLength = value; }
        }

        /// <summary>
        /// The card list is kept so the batch commands can look up live axes again by card name and
        /// axis index.
        /// </summary>
        List<DormeVik> DormeVikList;

        public VelAxisViewModel(List<DormeVik> dormeVikList)
        {
            DormeVikList = dormeVikList;
            // A card without a PO config is skipped entirely. A card whose config lists no Vel
            // axes adds no nodes.
            foreach (var card in dormeVikList)
            {
                var po = card.PO;

                //如果主板对象为空这不继续执行
                if (po == null)
                {
                    continue;
                }

                //循环当前算法卡配置文件所有的轴卡对象
                foreach (var axispo in po.ListAxisCardParaPO)
                {
                    //如果当前配置不属于虚拟轴，则为真实的轴卡，这里过滤掉
                    if (axispo.Direction != AxisDirection.Vel)
                    {
                        continue;
                    }

                    //初始化轴卡实例对象
                    MotionTreeNode mo = new MotionTreeNode()
                    {
                        itemName = axispo.CategoryName,//当前名称
                        Index = axispo.AxisNum,//当前轴卡索引
                        CardName = po.CategoryName//当前板卡名称
                    };


                    //添加实际到active对象
                    if (card != null && card.Axises != null)
                    {
                        // Find returns null when the card has no axis with that index. The node is
                        // still listed, with a null Axis. It can then be shown but not selected at
                        // startup, and the batch commands skip it.
                        var asix = card.Axises.Find(w => w.AxisIndex == mo.Index);
                        mo.Axis = asix;
                    }

                    MotionList.Add(mo);
                }
            }

            // Selecting the first node loads its parameters into the panel. With no listed axes,
            // or a first node without a velocity axis, nothing is selected, and Axis is null.
            if (MotionList.Count > 0 && MotionList[0].Axis is IVelAxis)
            {
                SelectedMotion = MotionList[0];
            }

            // Every command is bound to a handler in this class. The parameter that WPF passes in
            // is ignored by all of them except SelectedSpeedCmd.
            ServerOnCmd = new DelegateCommand(ServeOn);
            ServerOffCmd = new DelegateCommand(ServeOff);
            StopCmd = new DelegateCommand(Stop);
            RelativeMoveCmd = new DelegateCommand(RelativeMove);
            AbsoluateMoveCmd = new DelegateCommand(AbsoluateMove);
            SelectedSpeedCmd = new DelegateCommand(SelectJogSpeed);
            HomeCmd = new DelegateCommand(Home);

            ServerOnAllCmd = new DelegateCommand(SererOnAll);
            ServerOffAllCmd = new DelegateCommand(SererOffAll);
            HomeAllCmd = new DelegateCommand(HomeAll);
            StopAllCmd = new DelegateCommand(StopAll);
        }

        private void AxisStateCallback(object state1)
        {
            foreach (var item in MotionList)
            {
                if (item.Axis == null)
                    continue;
                item.IsServerOn = item.Axis.State.Servo;
                item.IsHome = item.Axis.State.AlreadyHome;
               item.CmdPos = item.Axis.State.ActualPos;
                item.IsPlus = item.Axis.State.PEL;
                item.IsSuplus = item.Axis.State.MEL;
            }
        }



        #region 批量操作

        /// <summary>
        /// 批量操作电机
        /// </summary>
        /// <param name="action">要以相同方式操作的电机</param>
        private void ExcuteAll(Action<MotionTreeNode> action)
        {
            foreach (var item in MotionList)
            {
                action.BeginInvoke(item, null, null);
            }
        }

        private void ExcuteAll(Action<IAxis> action)
        {           
            foreach (var item in MotionList)
            {
                // Matches a node to its card by comparing the config CategoryName with the node's
                // CardName, then finds the axis by index. With two cards of the same name, only
                // the first match is used.
                var DormeVik = DormeVikList.FirstOrDefault(p => p.PO != null && p.PO.CategoryName == item.CardName);
                if (DormeVik == null || DormeVik.Axises == null)
                    continue;
                var asix = DormeVik.Axises.Find(w => w.AxisIndex == item.Index);
                if (asix == null)
                    continue;
                // Runs synchronously on the caller's thread, one axis after another, in list
                // order.
                action.Invoke(asix);
            }
        }

        private void SererOnAll(object t)
        {
          // The offline check looks only at the currently selected axis. When nothing usable is
          // selected, Axis is null, so this check is false and the command goes on to act on every
          // listed axis.
          if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
            }
            else
             ExcuteAll((axis) =>
            {
                axis.Servo(true);
            });
        }

        private void SererOffAll(object t)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
            }
            else
                ExcuteAll((axis) =>
            {
                axis.Servo(false);
            });
        }

        private void HomeAll(object t)
        {
            
            ExcuteAll((axis) =>
            {
                axis.Home();
            });
        }

        private void StopAll(object t)
        {
            ExcuteAll((axis) =>
            {
                axis.StopMove();
            });
        }

        #endregion

        private void Home(object t)
        {
            if (Axis == null)
                return;
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }
            Axis.Home();
        }

        private void SelectJogSpeed(object t)
        {
            // The command parameter is parsed with the current culture. A parameter that is not
            // numeric makes double.Parse throw FormatException, and a null parameter throws on
            // ToString.
            StepLength = double.Parse(t.ToString());
        }

        private void ServeOn(object t)
        {
            if (Axis == null)
                return;
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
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
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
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
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }
            Axis.StopMove();
        }


        private double accelerate;

        public double Accelerate
        {
            get { return accelerate; }
            set
            {
                accelerate = value;
                // Writes straight into the selected axis's parameter block, so the panel value and
                // the axis stay in step. This runs every time the value is assigned, including
                // from the SelectedMotion setter.
                Axis.Param.Accelerate = accelerate;

                OnPropertyChanged("Accelerate");
            }
        }

        private double decelerate;

        public double Decelerate
        {
            get { return decelerate; }
            set
            {
                decelerate = value;
                Axis.Param.Decelerate = decelerate;

                OnPropertyChanged("Decelerate");
            }
        }

        private double jerk;

        public double Jerk
        {
            get { return jerk; }
            set
            {
                jerk = value;
                Axis.Param.Jerk = jerk;
                OnPropertyChanged("Jerk");
            }
        }

        private double snap;

        public double Snap
        {
            get { return snap; }
            set
            {
                snap = value;
                Axis.Param.Snap = snap;
                OnPropertyChanged("Snap");
            }
        }

        private IParamList paramList;

        public IParamList ParamList
        {
            get
            {
                // The manager is cached on the first successful lookup. If it is missing or is not
                // an IParamList, nothing is cached and the next get tries again.
                if (paramList == null)
                {
                    var parme = IoC.Get<IParameterManager>();
                    if (parme is IParamList param)
                    {
                        paramList = param;
                    }
                }

                return paramList;
            }
        }

        /// <summary>
        /// 根据轴号，获取轴控参数，用于判断软限位 、相对移动判断，绝对移动等等
        /// </summary>
        /// <param name="current_Axis"></param>
        public AxisMoveParamItem GetAxisMoveParamItem(IAxis current_Axis)
        {
            // Unlike the overload with no parameters, this one takes the axis explicitly and reads
            // through the cached ParamList.
            var motionParame = ParamList.GetParameter<MotionMoveParameter>();
            return AxisMoveParameterService.GetAxisMoveParamItem(current_Axis, motionParame);
        }

        void AbsoluateMove(object t)
        {
            if (Axis == null)
                return;
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }
            // AxisStateMessage shows at most one status message before the limit check below runs.
            AxisStateMessage();
            var param = GetAxisMoveParamItem(Axis);
            // The target must lie within [MinPosition, MaxPosition], with both ends allowed. For
            // example, with a range of 0 to 100, a target of 100 is sent and a target of 120 shows
            // the limit message.
            if (AxisAbsoluatePos < param.MinPosition || AxisAbsoluatePos > param.MaxPosition)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewExceedingLimit"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            // The target is written into AbsVel before the move is started. ContinuousAbsMove then
            // takes its target from the axis parameters.
            Axis.Param.AbsVel = AxisAbsoluatePos;
            Axis.ContinuousAbsMove();
        }

        void RelativeMove(object t)
        {
            if (Axis is NullAxis)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewOffline"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            if (Axis == null)
                return;

            var param = GetAxisMoveParamItem(Axis);
            AxisStateMessage();
            // Computes the end point from the actual position plus the offset. For example, at 50
            // with an offset of +20 and a maximum of 60, the end point is 70, which is above the
            // maximum, so the move is refused.
            double relPos = Axis.State.ActualPos;
            if (relPos + AxisRelativePos < param.MinPosition || relPos + AxisRelativePos > param.MaxPosition)
            {
                MessageBox.Show(LangGet.GetMessage("VelAxisViewExceedingLimit"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                return;
            }

            // As with absolute moves, the offset is stored in IncVel before ContinuousIncMove is
            // called.
            Axis.Param.IncVel = AxisRelativePos;
            Axis.ContinuousIncMove();
        }

        private void AxisStateMessage()
        {
            // Tests the cached node flags in a fixed order: servo, home, negative limit, then
            // positive limit. It shows only the first message that applies. Nothing is shown when
            // no node is selected.
            if (SelectedMotion != null)
            {
                if (!SelectedMotion.IsServerOn)
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewNotEnabled"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                }
                else if (!SelectedMotion.IsHome)
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewHomeUnFinished"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                }
                else if (!SelectedMotion.IsSuplus)
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewNegLimitUnFinished"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                }
                else if (!SelectedMotion.IsPlus)
                {
                    MessageBox.Show(LangGet.GetMessage("VelAxisViewPosLimitUnFinished"), null, null, System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.None, MessageBoxResult.None);
                }
                else
                {
                }
            }
        }


        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
