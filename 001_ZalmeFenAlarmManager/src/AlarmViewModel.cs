/*
 * View model behind the alarm page. It shows live unresolved alarms, pages through a history of
 * resolved alarms, exports results to CSV, and forwards PLC commands to the alarm manager. The
 * unresolved list is refreshed whenever the manager raises UpdateBackStage. Resolved alarms are
 * fetched with a filter string that QueryResolvedAlarms builds from the date range and sort order.
 * The same filter is reused by page changes and by the full export, so a query must run before
 * paging returns anything. Tab index 2 delegates exports to AlarmStatisticsViewModel, and
 * SelectionClick uses the active tab to decide which button groups are visible.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZallavoFramework.Core;
using ZallavoFramework.Core.Common;
using ZallavoFramework.Core.Interfaces;
using ZallaVoGeneralLog;
using Microsoft.Win32;
using ZalmeFen.AlarmManager.ViewModel;
using Stylet;
using StyletIoC;
using System;
using System.Collections.Generic;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace ZalmeFen.AlarmManager
{
    public class AlarmViewModel : Stylet.Screen, IPage
    {
        public string Name { get; set; } = "Alarm";

        /// <summary>
        /// Filled in by StyletIoC property injection after construction, so it is null inside the
        /// constructor.
        /// </summary>
        [Inject]
        public IRouter router;

        /// <summary>
        /// These are static, so the date range and the paging totals are shared by every instance
        /// and persist when the page is recreated. pageIndex is per instance.
        /// </summary>
        static DateTime? startDateTime, endDateTime;
        DateTime MinDateTime = new DateTime(2000, 1, 1, 0, 0, 0);

        static int pageSize = 15;
        static int dataCount;
        static int pageCount = 1;
        int pageIndex = 1;

        StringBuilder filter = new StringBuilder();

        /// <summary>
        /// Sort labels are localized strings, so the dictionary keys depend on the active language
        /// while the values stay fixed. Assigning AlarmService subscribes to the manager before the
        /// first UpdateAlarms call fills the unresolved list.
        /// </summary>
        public AlarmViewModel(IAlarmManager alarmManager)
        {
            SortDirections =new Dictionary<string, SortDirection>();
            SortDirections.Add(LangGet.GetMessage("HistoryLoggerViewAscOrder"), SortDirection.Ascending);
            SortDirections.Add(LangGet.GetMessage("HistoryLoggerViewDescOrder"), SortDirection.Descending);
            CurrentSort = SortDirection.Descending;
            CurrentType = "All";
            AlarmService = alarmManager;
            UpdateAlarms();
        }

        /// <summary>
        /// Requires the alarm manager to also implement IAlarmViewManager. Otherwise this returns
        /// null and the AlarmService setter throws when it subscribes.
        /// </summary>
        private IAlarmViewManager AlarmViewManager => AlarmService as IAlarmViewManager;

        IAlarmManager alarmService = null;
        public IAlarmManager AlarmService
        {
            get => alarmService;
            set
            {
                // Handlers are removed from the old service before the swap, so a replaced manager
                // can no longer push updates into this view model.
                if (alarmService != null)
                {
                    AlarmViewManager.UpdateBackStage -= UpdateAlarms;
                    alarmService.PLContinueChanged -= UpdatePLCContinue;
                }
                alarmService = value;
                if (alarmService != null)
                {
                    // ContniueState is copied right away because PLContinueChanged only reports
                    // later changes.
                    ContniueState = AlarmViewManager.PLCContinueState;
                    AlarmViewManager.UpdateBackStage += UpdateAlarms;
                    alarmService.PLContinueChanged += UpdatePLCContinue;
                }
            }
        }

        public DateTime? StartDateTime
        {
            get { return startDateTime; }
            set
            {
                startDateTime = value;
                NotifyOfPropertyChange("StartDateTime");
            }
        }
        public DateTime? EndDateTime
        {
            get { return endDateTime; }
            set
            {
                endDateTime = value;
                NotifyOfPropertyChange("EndDateTime");
            }
        }
        public int PageSize
        {
            get { return pageSize; }
            set
            {
                pageSize = value;
                NotifyOfPropertyChange("PageSize");
                // Changing the size re-queries the current page immediately. Before any query has
                // been run, QueryByPageIndex does nothing because the filter is empty.
                QueryByPageIndex(PageIndex, PageSize);
            }
        }
        public int PageCount
        {
            get { return pageCount; }
            set
            {
                pageCount = value;
                NotifyOfPropertyChange("PageCount");
            }
        }
        public int DataCount
        {
            get { return dataCount; }
            set
            {
                dataCount = value;
                NotifyOfPropertyChange("DataCount");
            }
        }
        public int PageIndex
        {
            get { return pageIndex; }
            set
            {
                // A query runs only when the index really changes, so re-assigning the same page
                // number does not hit the service.
                bool flag = pageIndex != value;
                pageIndex = value;
                NotifyOfPropertyChange("PageIndex");
                if (flag)
                {
                    QueryByPageIndex(PageIndex, PageSize);
                }
            }
        }
        int selectedIndex = 0;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set
            {
                selectedIndex = value;
                NotifyOfPropertyChange("SelectedIndex");
            }
        }

        AlarmStatisticsViewModel alarmStatisticsViewModel;
        [Inject]
        public AlarmStatisticsViewModel AlarmStatisticsViewModel
        {
            get
            {
                return alarmStatisticsViewModel;
            }
            set
            {
                alarmStatisticsViewModel = value;
                NotifyOfPropertyChange(nameof(AlarmStatisticsViewModel));
            }
        }


        private MTBAViewModel _MTBAViewModel;

        [Inject]
        public MTBAViewModel MTBAViewModel
        {
            get { return _MTBAViewModel; }
            set 
            {
                _MTBAViewModel = value;
                NotifyOfPropertyChange(nameof(MTBAViewModel));
            }
        }


        int activeTabIndex;
        public int ActiveTabIndex
        {
            get { return activeTabIndex; }
            set
            {
                activeTabIndex = value;
                NotifyOfPropertyChange("ActiveTabIndex");
            }
        }

        /// <summary>
        /// The field initializer resolves IAlarmManager from the container while the object is
        /// being built, so the manager must already be registered at that point.
        /// </summary>
        public bool _useMTBA = IoC.Get<IAlarmManager>().SelectMTBA;
        public bool UseMTBA
        {
            get
            {
                // Read live from the container on every get, so the value follows the manager's
                // current SelectMTBA setting.
                return IoC.Get<IAlarmManager>().SelectMTBA;
            }
            set
            {
                // The assigned value is not stored. The setter only re-reads SelectMTBA and raises
                // the change notification, so bindings refresh from the manager.
                _useMTBA = IoC.Get<IAlarmManager>().SelectMTBA;
                NotifyOfPropertyChange(nameof(UseMTBA));
            }
        }


        AlarmTableItem selectedAlarm;
        public AlarmTableItem SelectedAlarm
        {
            get => selectedAlarm;
            set
            {
                selectedAlarm = value;

                NotifyOfPropertyChange("SelectedAlarm");
            }
        }

        List<AlarmTableItem> unresolvedAlarms;
        public List<AlarmTableItem> UnresolvedAlarms { get => unresolvedAlarms; set => SetAndNotify(ref unresolvedAlarms, value); }

        List<AlarmTableItem> resolvedAlarms = new List<AlarmTableItem>();
        public List<AlarmTableItem> ResolvedAlarms { get => resolvedAlarms;  set => SetAndNotify(ref resolvedAlarms, value); }
        public Dictionary<string, SortDirection> SortDirections { get; set; }

        SortDirection currentSort;
        public SortDirection CurrentSort
        {
            get => currentSort;
            set => SetAndNotify(ref currentSort, value);
        }

        string _currentType;
        public string CurrentType
        {
            get => _currentType;
            set => SetAndNotify(ref _currentType, value);
        }

        public void SelectionClick()
        {
            // Tab 0 shows only the unresolved-alarm controls, tab 3 hides both groups, and every
            // other tab, including 1 and 2, shows the resolved-alarm controls.
            switch (ActiveTabIndex)
            {
                case 0:
                    {
                        IsResolvedVisibility = Visibility.Collapsed;
                        IsUnResolvedVisibility = Visibility.Visible;
                    }
                    break;
                case 3:
                    {
                        IsResolvedVisibility = Visibility.Collapsed;
                        IsUnResolvedVisibility = Visibility.Collapsed;
                    }
                    break;
                default:
                    {
                        IsResolvedVisibility = Visibility.Visible;
                        IsUnResolvedVisibility = Visibility.Collapsed;
                    }
                    break;
            }
        }

        public Visibility isResolvedVisibility = Visibility.Hidden;
        public Visibility IsResolvedVisibility
        {
            get { return isResolvedVisibility; }
            set
            {
                isResolvedVisibility = value;
                NotifyOfPropertyChange(nameof(IsResolvedVisibility));
            }
        }

        public Visibility isUnResolvedVisibility = Visibility.Hidden;
        public Visibility IsUnResolvedVisibility
        {
            get { return isUnResolvedVisibility; }
            set
            {
                isUnResolvedVisibility = value;
                NotifyOfPropertyChange(nameof(IsUnResolvedVisibility));
            }
        }

        bool continueState;



        #region Method



        private void UpdatePLCContinue()
        {
            ContniueState = AlarmViewManager.PLCContinueState;
        }

        /// <summary>
        /// Also used as the UpdateBackStage handler, which may run off the UI thread. The data is
        /// fetched on the calling thread, and only the property assignment is marshalled to the
        /// dispatcher, because it raises change notifications for bound controls.
        /// </summary>
        protected void UpdateAlarms()
        {
            List<AlarmTableItem> alarms = AlarmService.GetAllAlarmInfo();
            Application.Current.Dispatcher.Invoke(() =>
            {
                UnresolvedAlarms = alarms;
            });
        }

        public void QueryResolvedAlarms()
        {
            try
            {
                // Reusing a single builder means that after this method runs, the filter describes
                // the latest query, and both paging and the full export depend on it.
                filter.Clear();
                // CheckDateTime leaves both dates non-null, so both range clauses below are always
                // appended.
                CheckDateTime();
                if (StartDateTime != null)
                {
                    filter.Append(" and record.TriggerTime >= '" + StartDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }
                if (EndDateTime != null)
                {
                    filter.Append(" and record.TriggerTime <= '" + EndDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                }  
                if (CurrentSort == SortDirection.Ascending)
                {
                    filter.Append(" Order by record.TriggerTime");
                }
                if (CurrentSort == SortDirection.Descending)
                {
                    filter.Append(" Order by record.TriggerTime desc");
                }
                // The total count is taken with the same filter before paging, because
                // QueryByPageIndex derives PageCount from DataCount.
                DataCount = AlarmService.GetQueryRecordCount(filter.ToString());
                // If PageIndex was already 1, its setter skips the query, so the first page is
                // fetched explicitly on the next line.
                PageIndex = 1;
                QueryByPageIndex(PageIndex, PageSize);
            }
            catch (Exception ex)
            {
                // Any failure while building or running the query is shown to the user instead of
                // being rethrown.
                ZallavoControl.Controls.MessageBox.Show(ex.Message, null, "", MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }

        /// <summary>
        /// Clamps the start to the range from MinDateTime to now and caps the end at now. If the
        /// end is not after the start, the two are swapped; for example, a start on the 10th and an
        /// end on the 1st of the same month become a range from the 1st to the 10th.
        /// </summary>
        private void CheckDateTime()
        {
            //出始化查询时间
            if (StartDateTime == null || StartDateTime < this.MinDateTime)
            {
                StartDateTime = this.MinDateTime;
            }
            if (StartDateTime > DateTime.Now)
            {
                StartDateTime = DateTime.Now;
            }
            if (EndDateTime == null || EndDateTime > DateTime.Now)
            {
                EndDateTime = DateTime.Now;
            }
            if (EndDateTime > StartDateTime) return;
            DateTime dt = EndDateTime.Value;
            EndDateTime = startDateTime.Value;
            StartDateTime = dt;
        }

        private void QueryByPageIndex(int pageIndex, int pageSize)
        {
            // An empty filter means no resolved-alarm query has been built yet, so nothing is
            // loaded or counted.
            if (filter.Length == 0)
            {
            }
            else
            {
                // Example: DataCount 31 and PageSize 15 give 31 / 15 = 2.07, rounded up to 3
                // pages. A count of 0 gives 0 pages, which the next line raises to 1 so the pager
                // always shows at least one page.
                PageCount = (int)Math.Ceiling((double)DataCount / (double)PageSize);
                PageCount = (PageCount == 0 ? 1 : PageCount);
                ResolvedAlarms = AlarmService.QueryResolvedAlarms(filter.ToString(), pageIndex, pageSize);
                // The selection is reset to the first row of the new page, because the old index
                // refers to the previous page's rows.
                SelectedIndex = 0;
                NotifyOfPropertyChange("SelectedIndex");
                NotifyOfPropertyChange(nameof(PageIndex));
            }
        }

        public void ExportCurrentPageToExcel()
        {
            // On tab 2 the statistics view model handles the export; every other tab exports
            // resolved alarms.
            if(ActiveTabIndex == 2)
            {
                alarmStatisticsViewModel.ExportCurrentPageToExcel();
            }
            else 
            {
                // Only the rows of the page currently shown are written, not the whole filtered
                // result.
                if(ResolvedAlarms.Any() == false)
                {
                    ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("AlarmViewErrorNoMessage"));
                    return;
                }
                var saveFileDialog = new SaveFileDialog()
                {
                    DefaultExt = "csv",
                    Filter = "CSV Files (*.csv)|*.csv|Excel XML (*.xml)|*.xml|All files (*.*)|*.*",
                    FilterIndex = 1
                };
                if (saveFileDialog.ShowDialog() == true)
                {
                    var fileName = saveFileDialog.FileName;

                    var file = new FileInfo(fileName);

                    // The chosen folder is created if it is missing, so the CSV writer does not
                    // fail on a path typed into the dialog.
                    if (!file.Directory.Exists)
                    {
                        file.Directory.Create();
                    }
                    bool isSuccess = ExcelHelper.SaveDataToCSVFile<AlarmTableItem>(ResolvedAlarms, file.FullName);
                    // The success message appears only when the writer returns true; a false
                    // result shows nothing.
                    if (isSuccess)
                    {
                        ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("AlarmViewExportSuccess"));
                    }
                }
            }
        }

        public void ExportAllPageToExcel()
        {
            if(ActiveTabIndex == 2)
            {
                alarmStatisticsViewModel.ExportAllPageToExcel();
            }
            else
            {
                // Reuses the last query's filter and passes 0 as both page index and page size
                // instead of the current paging values.
                var list = AlarmService.QueryResolvedAlarms(filter.ToString(), 0,0);
                if (list.Any() == false)
                {
                    ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("AlarmViewErrorNoMessage"));
                    return;
                }
                var saveFileDialog = new SaveFileDialog()
                {
                    DefaultExt = "csv",
                    Filter = "CSV Files (*.csv)|*.csv|Excel XML (*.xml)|*.xml|All files (*.*)|*.*",
                    FilterIndex = 1
                };
                if (saveFileDialog.ShowDialog() == true)
                {
                    var fileName = saveFileDialog.FileName;

                    var file = new FileInfo(fileName);

                    if (!file.Directory.Exists)
                    {
                        file.Directory.Create();
                    }
                    bool isSuccess = ExcelHelper.SaveDataToCSVFile<AlarmTableItem>(list, file.FullName);
                    if(isSuccess)
                    {
                        ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("AlarmViewExportSuccess"));
                    }
                }
            }
        }


        public void GoBack()
        {
            // Navigation is delegated to the injected router.
            router.GoBack();
        }


        #region 新增屏蔽当前报警、新增屏蔽所有报警功能
        public bool ContniueState
        {
            get { return continueState; }
            set
            {
                continueState = value;
                NotifyOfPropertyChange(nameof(ContniueState));
            }
        }

        public void PLCContinue()
        {
            // Forwards the command. ContniueState is updated later, when the manager raises
            // PLContinueChanged.
            AlarmViewManager.PLCContinue();
        }

        /// <summary>
        /// 清除plc报警
        /// </summary>
        public void ClearPLCAlarm()
        {
            // Both calls are optional delegates on the manager and are skipped when not set. The
            // buzzer is reset only when the last unresolved list exists and is empty; a list that
            // was never loaded (null) does not count as empty.
            try
            {
                AlarmService.ClearPLCAlarm?.Invoke();
                if (unresolvedAlarms?.Count == 0)
                {
                    AlarmService.RestBuzzer?.Invoke();
                }
            }
            catch (Exception ex)
            {
                // Errors are prefixed with a localized device-connection message before the
                // exception text.
                ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("AlarmViewErrorConnectDevice") + "\r\n" + ex.Message);
            }
        }

        public void CloseBuzzer()
        {
            try
            {
                AlarmService.CloseBuzzer?.Invoke();
            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show(ex.Message);
            }
        }

        #endregion
        #endregion



    }
}
