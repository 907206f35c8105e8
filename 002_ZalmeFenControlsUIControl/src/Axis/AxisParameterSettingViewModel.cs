/*
 * Builds one editable row per axis of every DormeVik card from the stored motion parameters, and
 * writes edits back. The constructor fills axisList with all axes and AxisListModel with one row
 * per distinct card and axis number pair, hooking each row's PropertyChanged. A row change goes to
 * the debouncer, whose action runs WriteToParameter and then publishes a
 * RefreshAxisParamEventArgs. WriteToParameter copies every row into the MotionMoveParameter,
 * pushes soft limits to the matching axis, pushes maximum motion values when AxisExtraFunc is set,
 * and then saves once.
 */
using ZallavoFramework.Core.Interfaces;
using ZallavoFramework.Core.Tools;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.ManagerService;
using Stylet;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Documents;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// 轴控制参数设置界面
    /// </summary>
    public class AxisParameterSettingViewModel : Screen
    {
        /// <summary>
        /// 轴额外的功能，包括速度、加速度设置等
        /// </summary>
        public IAxisExtraFunc AxisExtraFunc { get; set; } = null;

        #region 双向绑定属性

        private List<AxisMoveParamItem> axisListModel ;
        /// <summary>
        /// 轴列表
        /// </summary>
        public List<AxisMoveParamItem> AxisListModel
        {
            get { return axisListModel; }
            set { SetAndNotify(ref axisListModel, value); }
        }

        #endregion

        /// <summary>
        /// Holds every axis of every card, including axes that got no row, so WriteToParameter can
        /// find the device for a row by axis index and card number.
        /// </summary>
        private List<IAxis> axisList = null;

        /// <summary>
        /// The constructor reads rows from this object and WriteToParameter writes them back into
        /// it, so both work on the same instance.
        /// </summary>
        private MotionMoveParameter axisParameter = null;
        /// <summary>
        /// There is one debouncer per view model, so changes on any row share it.
        /// </summary>
        private DebounceDispatcher debounce = new DebounceDispatcher(200);
        private IEventAggregator _eventAggregator;
        public AxisParameterSettingViewModel(IParameterManager pm, IDeviceManager manager, IEventAggregator eventAggregator)
        {
            // Both casts must succeed; otherwise nothing is built, and the lists, the parameter
            // and the event aggregator all stay null.
            if (pm is IParamList && manager is IDeviceList)
            {
                axisList = new List<IAxis>();
                AxisListModel = new List<AxisMoveParamItem>();

                var paramList = pm as IParamList;
                var deviceList = manager as IDeviceList;

                axisParameter = paramList.GetParameter<MotionMoveParameter>();
                foreach (var card in deviceList.GetDevices<DormeVik>())
                {
                    var cardNum = (card.ConnectId as AxisCardPO).AxisCardNum;
                    foreach (var axis in card.Axises)
                    {
                        axisList.Add(axis);

                        // An axis with no item (no parameter object) is listed but gets no row.
                        var item = AxisMoveParameterService.GetAxisMoveParamItem(axis, axisParameter);
                        if (item != null)
                        {
                            item.AxisName = (axis as IAxisFunc).PO.AxisName;
                            // Removing the handler before adding it leaves at most one
                            // subscription of this handler per item object, even if the service
                            // hands back an item that was already hooked.
                            item.PropertyChanged -= AxisParamItem_PropertyChanged;
                            item.PropertyChanged += AxisParamItem_PropertyChanged;
                        }
                        // 防止在读取参数时候重复加入相同的轴
                        if (item != null && axisListModel.Find(p => p.AxisNum == item.AxisNum && p.CardNum == item.CardNum) is null)
                        {
                            AxisListModel.Add(item);
                        }
                    }
                }

                _eventAggregator = eventAggregator;
            }
        }

        private void AxisParamItem_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Each change hands this action to the debouncer instead of writing at once, so
            // several quick edits need not each trigger a write.
            debounce.Debounce(() =>
            {
                WriteToParameter();
                // The event is published after the write, so listeners that refresh from the
                // parameters see the new values. It is skipped when no aggregator was set.
                _eventAggregator?.Publish(new RefreshAxisParamEventArgs());
            });
        }
        /// <summary>
        /// 将视图上的设置数据写到参数里面
        /// </summary>
        public void WriteToParameter()
        {
            foreach (var viewParam in axisListModel)
            {
                // Rows and stored entries are matched on the pair of axis number and card number.
                // For example, a row with AxisNum 2 and CardNum 0 that has no stored entry gets a
                // new entry with those two keys appended to the list.
                var axisParam = axisParameter.MoveParameterList.FirstOrDefault(p => p.AxisNum == viewParam.AxisNum && p.CardNum == viewParam.CardNum);
                if (axisParam is null)
                {
                    axisParam = new MotionMoveParameterItem() { AxisNum = viewParam.AxisNum, CardNum = viewParam.CardNum };
                    axisParameter.MoveParameterList.Add(axisParam);
                }
                axisParam.MinVelocity = viewParam.MinVelocity;
                axisParam.MinAccelerate = viewParam.MinAccelerate;
                axisParam.MinDecelerate = viewParam.MinDecelerate;
                axisParam.MinJerk = viewParam.MinJerk;
                axisParam.MinSnap = viewParam.MinSnap;
                axisParam.MinPosition = viewParam.MinPosition;

                axisParam.MaxVelocity = viewParam.MaxVelocity;
                axisParam.MaxAccelerate = viewParam.MaxAccelerate;
                axisParam.MaxDecelerate = viewParam.MaxDecelerate;
                axisParam.MaxJerk = viewParam.MaxJerk;
                axisParam.MaxSnap = viewParam.MaxSnap;
                axisParam.MaxPosition = viewParam.MaxPosition;

                // Clearing first makes the stored segments an exact copy of the row's list, so
                // segments removed in the view do not remain. Only velocity, accelerate,
                // decelerate and jerk are copied for each segment.
                axisParam.MoveParameterList.Clear();
                axisParam.MoveParameterList.AddRange(viewParam.SegmentMoveParamList.Select(param => new ZalmeFen.ManagerService.SegmentionMoveParameterItem
                {
                    Velocity = param.Velocity,
                    Accelerate = param.Accelerate,
                    Decelerate = param.Decelerate,
                    Jerk = param.Jerk,
                }));

                // The card number here comes from the axis's AxisPO cast to AxisCardParaPO,
                // whereas the constructor read it from the card's ConnectId.
                var axis = axisList.FirstOrDefault(p => p.AxisIndex == axisParam.AxisNum && (p.AxisPO as AxisCardParaPO).AxisCardNum == axisParam.CardNum);
                // A row of no listed axis is saved but sets no limits on a card.
                if (axis == null) continue;
                // 下限位 
                (axis as IAxisFunc).SetSoftMel(axisParam.MinPosition);
                // 上限位
                (axis as IAxisFunc).SetSoftPel(axisParam.MaxPosition);

                // 速度、加速度、减速度、加捷度的设置
                if (AxisExtraFunc != null)
                {
                    // If one setter throws, the setters after it for this axis are skipped and the
                    // loop moves on to the next row.
                    try
                    {
                        AxisExtraFunc.SetMaxVel(axis, axisParam.MaxVelocity);
                        AxisExtraFunc.SetMaxAcc(axis, axisParam.MaxAccelerate);
                        AxisExtraFunc.SetMaxDec(axis, axisParam.MaxDecelerate);
                        AxisExtraFunc.SetMaxJerk(axis, axisParam.MaxJerk);
                    }
                    catch (Exception)
                    {

                    }
                }
            }

            // This is called once after all rows, so a single write covers every entry.
            axisParameter.Write();
        }

    }

    public class RefreshAxisParamEventArgs : EventArgs
    {
    }
}
