/*
 * Collects every DormeVik from the device manager and pairs each of its axes with a direction from
 * the card's parameter list. The resulting AxisStateAModel rows feed the view's grid.
 * IsShowAllColumns switches four motion-parameter columns in and out of axisDG by editing its
 * Columns collection directly, using the column count as the state marker: 6 when hidden, 10 when
 * shown. Because the flag can be set before the view exists, OnViewLoaded applies it again once
 * the grid is available.
 */
using System.Collections.Generic;
using Stylet;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using System.Linq;
using ZalmeFen.ManagerService;
using System.Windows.Controls;
using System.Windows.Data;

namespace ZalmeFen.Controls.UIControl.Axis
{
    /// <summary>
    /// Builds one row per axis of every DormeVik and toggles the motion parameter columns.
    /// </summary>
    public class AxisStateAViewModel : Screen
    {
        List<DormeVik> _cardLs;

        /// <summary>
        /// 板卡
        /// </summary>
        public List<DormeVik> CardList
        {
            get
            {
                return _cardLs;
            }
            set
            {
                SetAndNotify(ref _cardLs, value);
            }
        }

        List<AxisStateAModel> axisStateList;

        /// <summary>
        /// 存储轴数据
        /// </summary>
        public List<AxisStateAModel> AxisStateAList
        {
            get
            {
                return axisStateList;
            }
            set
            {
                SetAndNotify(ref axisStateList, value);
            }
        }

        private bool isShowAllColumns;

        /// <summary>
        /// 列配置
        /// </summary>
        public bool IsShowAllColumns
        {
            get { return isShowAllColumns; }
            // Raises no PropertyChanged; it only reshapes the grid, and it has no effect while
            // View is not yet an AxisStateAView.
            set
            {
                isShowAllColumns = value;
                UpdateDataGridColumns();
            }
        }


        public AxisStateAViewModel(IDeviceManager manager)
        {
            // If the manager is not an IDeviceList, neither list is assigned and both stay null.
            List<AxisStateAModel> axisStateALst = new List<AxisStateAModel>();

            if (manager is IDeviceList)
            {
                CardList = ((IDeviceList)manager).GetDevices<DormeVik>();

                foreach (DormeVik item in CardList)
                {
                    AxisCardPO cardPo = item.ConnectId as AxisCardPO;
                    foreach (var axs in item.Axises)
                    {
                        // The first parameter entry whose AxisNum equals the axis index supplies
                        // the direction.
                        AxisCardParaPO axisCardPara = cardPo.ListAxisCardParaPO.FirstOrDefault(po => po.AxisNum == axs.AxisIndex);
                        axisStateALst.Add(new AxisStateAModel(axs, axisCardPara.Direction));
                    }
                }
                AxisStateAList = axisStateALst;
            }
        }

        protected override void OnViewLoaded()
        {
            // Only the show case is re-applied; hiding needs no action on a grid that never
            // received the extra columns.
            if (isShowAllColumns)
            {
                UpdateDataGridColumns();
            }
        }

        private void UpdateDataGridColumns()
        {
            if (View is AxisStateAView view)
            {
                var dataGrid = view.axisDG;
                // The count checks make repeated calls harmless: columns are added only to a
                // 6-column grid and removed only from a 10-column one, and any other count leaves
                // the grid unchanged.
                if (dataGrid.Columns.Count == 6 && isShowAllColumns)
                {
                    // Binds to each row's Axis.Param, not to the row's own Velocity-style
                    // properties. F4 shows four decimals, so 12.5 displays as 12.5000. Inserting
                    // at 2 to 5 turns [a,b,c,d,e,f] into [a,b,V,A,J,D,c,d,e,f].
                    dataGrid.Columns.Insert(2, new DataGridTextColumn { Header = "速度", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Axis.Param.Velocity") { StringFormat = "{0:F4}" } });
                    dataGrid.Columns.Insert(3, new DataGridTextColumn { Header = "加速度", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Axis.Param.Accelerate") { StringFormat = "{0:F4}" } });
                    dataGrid.Columns.Insert(4, new DataGridTextColumn { Header = "加加速度", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Axis.Param.Jerk") { StringFormat = "{0:F4}" } });
                    dataGrid.Columns.Insert(5, new DataGridTextColumn { Header = "减速度", Width = new DataGridLength(1, DataGridLengthUnitType.Star), Binding = new System.Windows.Data.Binding("Axis.Param.Decelerate") { StringFormat = "{0:F4}" } });
                }
                else if (dataGrid.Columns.Count == 10 && !isShowAllColumns)
                {
                    // Removing from the highest index down keeps the lower indices in place, so
                    // exactly the four inserted columns go and [a,b,c,d,e,f] is restored.
                    dataGrid.Columns.RemoveAt(5);
                    dataGrid.Columns.RemoveAt(4);
                    dataGrid.Columns.RemoveAt(3);
                    dataGrid.Columns.RemoveAt(2);
                }
            }
        }
    }
}
