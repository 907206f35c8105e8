/*
 * Backs an alarm statistics screen: it turns a date range into a filter text, asks the alarm
 * manager for per-alarm counts, pages those counts into a grid and charts the first ten as
 * columns. QueryAlarms drives the flow. An optional quick-range choice is first turned into start
 * and end times, CheckDateTime then normalises both bounds, and the result is kept in
 * allAlarmCountItems, which paging, charting, export and clearing all read. ClearAlarms deletes
 * records only after a query has loaded some counts. The date and most paging fields are static,
 * so every instance shares them, and paging needs the view to be loaded first because each page
 * change scrolls the grid.
 */
using LiveCharts;
using LiveCharts.Defaults;
using LiveCharts.Wpf;
using ZallavoControl.Controls;
using Microsoft.Win32;
using ZalmeFen.AlarmManager.Enums;
using Stylet;
using StyletIoC;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.IO;
using ZallavoFramework.Core.Common;
using MessageBox = ZallavoControl.Controls.MessageBox;

namespace ZalmeFen.AlarmManager
{
    public class AlarmStatisticsViewModel : Screen
    {
        /// <summary>
        /// Filled by the StyletIoC container through property injection after construction; GoBack
        /// relies on it.
        /// </summary>
        [Inject]
        public IRouter router;

        public string Name { get; set; } = "Alarm";
        private DataGrid MyDataGrid;
        /// <summary>
        /// Set true by every assignment through StartDateTime or EndDateTime, including those this
        /// class makes itself, not only by the user; the quick-query code reads both flags to
        /// decide which bound still needs a default.
        /// </summary>
        private bool SelectStartDate = false;
        private bool SelectEndDate = false;
        /// <summary>
        /// Earliest time any query or delete may reach; CheckDateTime clamps both bounds to it and
        /// ClearAlarms uses it as the start.
        /// </summary>
        private DateTime MinDateTime = new System.DateTime(2000, 1, 1, 0, 0, 0);

        /// <summary>
        /// Result of the last query, never null; the paging, charting, export and clear methods all
        /// read this one list.
        /// </summary>
        private List<AlarmCountItem> allAlarmCountItems = new List<AlarmCountItem>();

        public AlarmStatisticsViewModel(IAlarmManager alarmManager)
        {
            CurrentQuickQuery = QuickQueryEnum.置空;
            this.AlarmService = alarmManager;
        }

        #region 属性

        /// <summary>
        /// Reused for each query and delete, and cleared before every build.
        /// </summary>
        private StringBuilder filter = new StringBuilder();
        /// <summary>
        /// Static, so the chosen range is shared by all instances of this view model.
        /// </summary>
        private static DateTime? startDateTime;
        private static DateTime? endDateTime;
        public DateTime? StartDateTime
        {
            get
            {
                return startDateTime;
            }
            set
            {
                SelectStartDate = true;
                startDateTime = value;
                this.NotifyOfPropertyChange("StartDateTime");
            }
        }
        public DateTime? EndDateTime
        {
            get
            {
                return endDateTime;
            }
            set
            {
                SelectEndDate = true;
                endDateTime = value;
                this.NotifyOfPropertyChange("EndDateTime");
            }
        }

        /// <summary>
        /// Static like pageCount and dataCount, so these values are shared by every instance.
        /// </summary>
        private static int pageSize = 15;
        public int PageSize
        {
            get
            {
                return pageSize;
            }
            set
            {
                pageSize = value;
                this.NotifyOfPropertyChange("PageSize");
            }
        }

        private static int pageCount = 1;
        public int PageCount
        {
            get
            {
                return pageCount;
            }

            set
            {
                pageCount = value;
                this.NotifyOfPropertyChange("PageCount");
            }
        }

        private static int dataCount;
        public int DataCount
        {
            get
            {
                return dataCount;
            }

            set
            {
                dataCount = value;
                this.NotifyOfPropertyChange("DataCount");
            }
        }

        private int pageIndex = 1;
        public int PageIndex
        {
            get
            {
                return pageIndex;
            }

            // Any assignment, even of the same value, re-slices allAlarmCountItems into
            // CurrentPageAlarms and scrolls the grid.
            set
            {
                pageIndex = value;
                this.NotifyOfPropertyChange("PageIndex");
                QueryByPageIndex(PageIndex, PageSize);
            }
        }


        private int selectedIndex;
        public int SelectedIndex
        {
            get { return selectedIndex; }
            set { selectedIndex = value;
                this.NotifyOfPropertyChange("SelectedIndex");
            }
        }


        private int activeTabIndex;
        public int ActiveTabIndex
        {
            get { return activeTabIndex; }
            set
            {
                activeTabIndex = value;
                this.NotifyOfPropertyChange("ActiveTabIndex");
            }
        }

        private List<AlarmCountItem> currentPageAlarms;
        public List<AlarmCountItem> CurrentPageAlarms
        {
            get
            {
                return currentPageAlarms;
            }
            set
            {
                SetAndNotify(ref currentPageAlarms, value);
            }
        }
        
        private QuickQueryEnum currentQuickQuery;
        public QuickQueryEnum CurrentQuickQuery
        {
            get { return currentQuickQuery; }
            set { SetAndNotify(ref currentQuickQuery, value); }
        }


        private IAlarmManager alarmService;
        /// <summary>
        /// Yields null when the service does not implement IAlarmViewManager, because of the
        /// as-cast.
        /// </summary>
        private IAlarmViewManager AlarmViewManager
        {
            get => alarmService as IAlarmViewManager;
        }


        // 图表相关
        private SeriesCollection _logPieSeries = new SeriesCollection();
        public SeriesCollection LogPieSeries
        {
            get { return _logPieSeries; }
            set
            {
                _logPieSeries = value;
                OnPropertyChanged("LogPieSeries");
            }
        }
        private SeriesCollection _logHistogramSeries = new SeriesCollection();
        public SeriesCollection LogHistogramSeries
        {
            get { return _logHistogramSeries; }
            set
            {
                _logHistogramSeries = value;
                OnPropertyChanged("LogHistogramSeries");
            }
        }

        private string[] _labels;
        public string[] Labels
        {
            get { return _labels; }
            set
            {
                _labels = value;
                NotifyOfPropertyChange("Labels");
            }
        }
        private Func<double, string> _formatter;
        public Func<double, string> Formatter
        {
            get { return _formatter; }
            set
            {
                _formatter = value;
                NotifyOfPropertyChange("Formatter");
            }
        }
        public IAlarmManager AlarmService { get => alarmService; set { alarmService = value; } }

        /// <summary>
        /// Both start Hidden until SelectionClick shows one tab's parts.
        /// </summary>
        public Visibility isResolvedVisibility = Visibility.Hidden;
        public Visibility isUnResolvedVisibility = Visibility.Hidden;

        public Visibility IsResolvedVisibility
        {
            get { return isResolvedVisibility; }
            set
            {
                isResolvedVisibility = value;
                NotifyOfPropertyChange("IsResolvedVisibility");
            }
        }
        public Visibility IsUnResolvedVisibility
        {
            get { return isUnResolvedVisibility; }
            set
            {
                isUnResolvedVisibility = value;
                NotifyOfPropertyChange("IsUnResolvedVisibility");
            }
        }
        

        /// <summary>
        /// Tab 0 shows the unresolved parts and collapses the resolved ones; any other tab index
        /// does the opposite.
        /// </summary>
        public void SelectionClick()
        {
            if(ActiveTabIndex==0)//未解决
            {
                IsResolvedVisibility = Visibility.Collapsed;
                IsUnResolvedVisibility = Visibility.Visible;
            }
            else
            {
                IsResolvedVisibility = Visibility.Visible;
                IsUnResolvedVisibility = Visibility.Collapsed;
            }
        }

        private Func<ChartPoint, string> _pointLabel;
        private ChartValues<AlarmCountItem> _logChartValues;
        private object _mapper;

        /// <summary>
        /// 图表属性绑定
        /// </summary>
        public SeriesCollection SeriesCollection
        {
            get { return _seriesCollection; }
            set
            {
                _seriesCollection = value;
                this.NotifyOfPropertyChange("SeriesCollection");
            }
        }
        public Func<ChartPoint, string> PointLabel
        {
            get { return _pointLabel; }
            set
            {
                _pointLabel = value;
                this.NotifyOfPropertyChange("PointLabel");
            }
        }
        public ChartValues<AlarmCountItem> LogChartValues
        {
            get { return _logChartValues; }
            set
            {
                _logChartValues = value;
                OnPropertyChanged("LogChartValues");
            }
        }
        public object Mapper
        {
            get { return _mapper; }
            set
            {
                _mapper = value;
                OnPropertyChanged("Mapper");
            }
        }

        /// <summary>
        /// Stores the view's grid so QueryByPageIndex can find its scroll viewer; until this runs
        /// MyDataGrid is null.
        /// </summary>
        protected override void OnViewLoaded()
        {
            MyDataGrid = (base.View as AlarmStatisticsView).dgv1;
            base.OnViewLoaded();
        }

        #endregion
        private LiveCharts.SeriesCollection _seriesCollection;
        /// <summary>
        /// 图形化分析
        /// </summary>
        private void Graphical(List<AlarmCountItem> allAlarmCountItems)
        {
            // Charts at most the first ten items in the order the service returned them, one
            // column per alarm id: 25 items give 10 columns, 4 items give 4. This local list
            // shadows the Labels property, which is set from it at the end.
            List<string> Labels = new List<string>();//X轴数据，这里是String类型
            ChartValues<ObservableValue> observableData = new ChartValues<ObservableValue>();//图标中间数据，这里是int类型
            // A new collection replaces the previous chart's series instead of adding to them.
            SeriesCollection = new SeriesCollection();//几条柱形
            for (int i = 0; i < allAlarmCountItems.Take(10).ToList().Count; i++)
            {
                AlarmCountItem curAlarm = allAlarmCountItems[i];

                Labels.Add(curAlarm.AlarmId.ToString());
                observableData.Add(new ObservableValue { Value = curAlarm.Count });
            }
            SeriesCollection.Add(new ColumnSeries 
            {
                Title = "Count:",
                Values = observableData,
                LabelPoint = point => point.Y.ToString(),
                DataLabels = true//显示折线点数值
            });
            this.Labels = Labels.ToArray(); //ToArray是为了性能优化
            // The "N" format shows group separators and two decimals, e.g. 1234 as 1,234.00 under
            // en-US.
            Formatter = value => value.ToString("N");
        }

        #region 查询日志

        /// <summary>
        /// 日志查询按钮
        /// </summary>
        public void QueryAlarms()
        {
            try
            {
                // Turns a chosen quick range into StartDateTime and EndDateTime before the bounds
                // are checked; with 置空 the dates already set are used as they are.
                if (CurrentQuickQuery != QuickQueryEnum.置空)//非点击查询按钮事件，如点击每五分钟复选框
                {
                    HandelQuickQuery();
                }

                filter.Clear();

                // Ensures both bounds have values, so the filter always starts with " where" and
                // the " and" clause never stands alone.
                CheckDateTime();

                if (StartDateTime.HasValue)
                {
                    // The filter names the column record.TriggerTime and is handed unchanged to
                    // QueryAllAlarmsStatistics.
                    filter.Append(" where record.TriggerTime >= '" + StartDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss")+"'");
                   
                }

                if (EndDateTime.HasValue)
                {
                    filter.Append(" and record.TriggerTime <= '" + EndDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss")+"'");
                   
                }

                allAlarmCountItems = this.AlarmService.QueryAllAlarmsStatistics(filter.ToString());
                int LogCount = allAlarmCountItems.Count;
                // Example: 31 counts with a page size of 15 give 3 pages; 0 counts give 0, which
                // is raised to 1 two lines below.
                PageCount = (int)Math.Ceiling((double)LogCount / PageSize);
                DataCount = (int)Math.Ceiling((double)LogCount);
                PageCount = PageCount == 0 ? 1 : PageCount;//数据中有时查询的数量是0，这里需要保证用户体验
                // The PageIndex setter already slices the first page.
                PageIndex = 1;
                QueryByPageIndex(PageIndex, PageSize);

                // The chart is drawn from the whole result, not only the current page.
                Graphical(allAlarmCountItems);
            }
            catch (Exception e)
            {
                // Any failure, from the service or from the grid lookup, is shown in an error box
                // instead of propagating.
                MessageBox.Show("异常信息:" + e.Message, null, "提示", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
            }
        }
        #endregion

        #region 清空历史数据
        /// <summary>
        /// 清空历史数据
        /// </summary>
        public void ClearAlarms()
        {
            try
            {
                // Only an explicit No cancels; Yes is the default button.
                MessageBoxResult result = MessageBox.Show("是否清空数据库","","提示",MessageBoxButton.YesNo,MessageBoxImage.Question,MessageBoxResult.Yes);
                if (result == MessageBoxResult.No)
                {
                    return;
                }
                // Resets the paging state; assigning PageIndex also re-slices the still-loaded
                // list once.
                SelectedIndex = 1;
                PageIndex = 1;
                PageCount = 1;
                DataCount = 0;
                // Widens the range from MinDateTime to now, so the delete covers every stored
                // record up to the present; both setters also mark the dates as chosen.
                StartDateTime = MinDateTime;
                EndDateTime = DateTime.Now;
                CurrentQuickQuery = QuickQueryEnum.置空;

                NotifyOfPropertyChange("SelectedIndex");
                NotifyOfPropertyChange("PageIndex");
                NotifyOfPropertyChange("PageCount");
                NotifyOfPropertyChange("DataCount");


                // Nothing is deleted unless an earlier query loaded at least one count, even
                // though the paging and range were already reset.
                if (allAlarmCountItems == null || allAlarmCountItems.Count == 0)
                {
                    return;
                }


                filter.Clear();
                // With the range set above this only clamps; this filter names the bare
                // TriggerTime column rather than record.TriggerTime.
                CheckDateTime();//检验用户输入的时间是否合理，属性为空的情况下，设置默认属性
                if (StartDateTime.HasValue)
                {
                    filter.Append(" where TriggerTime >= '" + StartDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss")+"'"); 
                    
                }

                if (EndDateTime.HasValue)
                {
                    filter.Append(" and TriggerTime <= '" + EndDateTime.Value.ToString("yyyy-MM-dd HH:mm:ss")+"'"); 
                    
                }
                
                this.AlarmService.ClearAlarmRecord(filter.ToString());
                // Empties the loaded list and the visible page in place, then redraws the chart,
                // which has no columns afterwards.
                allAlarmCountItems.Clear();

                CurrentPageAlarms.Clear();
                Graphical(allAlarmCountItems);
            }
            catch (Exception e)
            {
                MessageBox.Show("异常信息:" + e.Message, null, "提示", MessageBoxButton.OK, MessageBoxImage.Error, MessageBoxResult.None);
            }
        }
        #endregion

        #region 检查查询日志的时间有效性
        /// <summary>
        /// 检查查询日志的时间有效性
        /// </summary>
        private void CheckDateTime()
        {
            // The end is handled first: unset becomes now, then it is clamped into MinDateTime
            // through now. The start defaults to one day before that end and is clamped the same
            // way. Example: both unset at 14:00 gives 14:00 yesterday to 14:00 today.
            DateTime now = DateTime.Now;
            EndDateTime = EndDateTime == null ? now : EndDateTime;
            EndDateTime = EndDateTime < MinDateTime ? MinDateTime : EndDateTime;
            EndDateTime = EndDateTime > now ? now : EndDateTime;
            StartDateTime = StartDateTime == null ? EndDateTime.Value.AddDays(-1) : StartDateTime;
            StartDateTime = StartDateTime < MinDateTime ? MinDateTime : StartDateTime;
            StartDateTime = StartDateTime > now ? now : StartDateTime;
            // When the end is not after the start the two are swapped, so start 10:00 and end
            // 09:00 become 09:00 to 10:00; equal bounds swap to the same values.
            if (EndDateTime > StartDateTime) return;
            var oldEnd = EndDateTime.Value;
            EndDateTime = startDateTime.Value;
            StartDateTime = oldEnd;
        }
        #endregion

        #region 根据页码数据查询
        /// <summary>
        /// 根据页码数据查询
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        private void QueryByPageIndex(int pageIndex, int pageSize)
        {
            // Pages start at 1: page 3 with size 15 skips 30 items and takes items 31 to 45, and a
            // page past the end yields an empty list.
            CurrentPageAlarms = allAlarmCountItems.Skip(pageSize * (pageIndex - 1)).Take(pageSize).ToList();

            SelectedIndex = 0;
            NotifyOfPropertyChange("SelectedIndex");
            NotifyOfPropertyChange("PageIndex");
            // Needs OnViewLoaded to have stored the grid; the lookup takes the first ScrollViewer
            // found depth-first in its visual tree.
            ScrollViewer scrollViewer = FindVisualChild<ScrollViewer>(MyDataGrid);//滚动到顶部
            scrollViewer.ScrollToTop();
        }

        #endregion

        #region 导出日志

        /// <summary>
        /// 导出到EXCEL-当前页
        /// </summary>
        public async void ExportCurrentPageToExcel()
        {
            // Returns quietly when no page has been loaded or the page is empty, so no dialog
            // appears.
            if (CurrentPageAlarms == null) return;
            if (!CurrentPageAlarms.Any())
            {
                return;
            }

            // CSV is the preselected filter; the content written is CSV text whichever extension
            // is picked.
            SaveFileDialog objSFD = new SaveFileDialog
            {
                DefaultExt = "csv",
                Filter = "CSV Files (*.csv)|*.csv|Excel XML (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 1
            };


            if (objSFD.ShowDialog() == true)
            {



                string strFormat = objSFD.FileName;

                FileInfo fi = new FileInfo(strFormat);

                // Creates a missing target folder before writing.
                if (!fi.Directory.Exists)
                {

                    fi.Directory.Create();

                }

                await SaveDataToCSVFileAsync(fi.FullName, CurrentPageAlarms);
            }
        }

        /// <summary>
        /// 导出到EXCEL-全部
        /// </summary>
        public async void ExportAllPageToExcel()
        {
            
            // allAlarmCountItems starts as an empty list, so no null test is needed here.
            if (!allAlarmCountItems.Any()) return;

            SaveFileDialog objSFD = new SaveFileDialog
            {
                DefaultExt = "csv",
                Filter = "CSV Files (*.csv)|*.csv|Excel XML (*.xml)|*.xml|All files (*.*)|*.*",
                FilterIndex = 1
            };


            if (objSFD.ShowDialog() == true)
            {



                string strFormat = objSFD.FileName;

                FileInfo fi = new FileInfo(strFormat);

                if (!fi.Directory.Exists)
                {

                    fi.Directory.Create();

                }

                await SaveDataToCSVFileAsync(fi.FullName, allAlarmCountItems);
            }



        }

        /// <summary>
        /// Excel文件的生成
        /// </summary>

        /// <param name="filePath">Excel文件的保存路径</param>

        public async Task SaveDataToCSVFileAsync(string filePath, List<AlarmCountItem> data)
        {
            bool result = false;
            // Writes on a task created with LongRunning, which hints the scheduler to use a
            // separate thread; the flag is set inside the closure and read only after the await
            // completes.
            await Task.Factory.StartNew(() =>
            {
                result = ExcelHelper.SaveDataToCSVFile<AlarmCountItem>(data, filePath);
            }, TaskCreationOptions.LongRunning);
            if (result)
            {
                // The success message is shown on the UI thread through the dispatcher; a failed
                // write shows nothing.
                Application.Current.Dispatcher.Invoke(() =>
                {
                    MessageBox.Show(ZallavoControl.Language.LangGet.GetMessage("AlarmViewExportSuccess"));
                });
            }
        }

        #endregion

        /// <summary>
        /// 返回操作
        /// </summary>
        public void GoBack()
        {
            router.GoBack();
        }

        #region 快速查询日志（快捷）操作
        /// <summary>
        /// 快速查询日志（快捷）
        /// </summary>
        private void HandelQuickQuery()
        {
            // The split fields _year to _second hold the working date so each helper can borrow
            // from the next larger unit, like subtraction with carries.
            bool _IsChange = true;

            DateTime now = DateTime.Now;

            _year = now.Year;

            _month = now.Month;

            _day = now.Day;

            _hour = now.Hour;

            _minute = now.Minute;

            _second = now.Second;

            // Example: at 2024-03-01 00:05:00, 前十分钟 takes the minute to 55 and borrows an hour to
            // 23, which borrows a day into February, 29 days long in 2024, giving 2024-02-29
            // 23:55:00.
            switch (currentQuickQuery)
            {
                case QuickQueryEnum.置空:
                    _IsChange = HandelQuickQueryNullAndAll(_IsChange);
                    break;
                case QuickQueryEnum.前一分钟:
                    HandelReduceMin(ref _minute, 1);
                    break;
                case QuickQueryEnum.前十分钟:
                    HandelReduceMin(ref _minute, 10);
                    break;
                case QuickQueryEnum.前三十分钟:
                    HandelReduceMin(ref _minute, 30);
                    break;
                case QuickQueryEnum.前一小时:
                    HandelReduceHour(ref _hour, 1);
                    break;
                case QuickQueryEnum.前三小时:
                    HandelReduceHour(ref _hour, 3);
                    break;
                case QuickQueryEnum.前十二小时:
                    HandelReduceHour(ref _hour, 12);
                    break;
                case QuickQueryEnum.前一天:
                    HandelReduceDay(ref _day, 1);
                    break;
                case QuickQueryEnum.前三天:
                    HandelReduceDay(ref _day, 3);
                    break;
                case QuickQueryEnum.前十天:
                    HandelReduceDay(ref _day, 10);
                    break;
                case QuickQueryEnum.前一个月:
                    HandelReduceMonth(ref _month, 1);
                    break;
                // 全部 sets a fixed range itself and skips the rebuild below.
                case QuickQueryEnum.全部:
                    HandelSelectAllLog();
                    _IsChange = false;
                    break;
            }
            if (_IsChange)
            {
                // Clamps the day after a month step, e.g. March 31 minus one month gives February
                // 31, which becomes 28 or 29.
                _day = Math.Min(_day, DateTime.DaysInMonth(_year, _month));

                StartDateTime = new DateTime(_year, _month, _day, _hour, _minute, _second);

                // The end is read again from the clock, a moment after the split fields were
                // taken.
                EndDateTime = DateTime.Now;
            }

        }

        /// <summary>
        /// 查询日志（快捷）--处理查询所有日志的功能
        /// </summary>
        private void HandelSelectAllLog()
        {
            StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            EndDateTime = DateTime.Now;
        }
        /// <summary>
        /// Fills any bound not yet set, the start with 2000-01-01 and the end with now, and returns
        /// false in every case, so the caller keeps these bounds instead of building a start from
        /// the split fields.
        /// </summary>
        private bool HandelQuickQueryNullAndAll(bool _IsChange)
        {
            if (SelectStartDate && SelectEndDate) _IsChange = false;

            if(!SelectStartDate)
            {
                _IsChange = false;
                StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            }
            if (!SelectEndDate)
            {
                _IsChange = false;
                EndDateTime = DateTime.Now;
            }
            return _IsChange;
        }

        /// <summary>
        /// Borrows a year when the month would reach zero or below: January minus 1 gives 12, and
        /// _year drops by one.
        /// </summary>
        private void HandelReduceMonth(ref int month, int num)
        {
            if (month > num)
            {
                month -= num;
            }
            else
            {
                month += (12 - num);
                _year -= 1;
            }
        }
        /// <summary>
        /// When the day would fall to zero or below, it adds the length of the month before _month,
        /// read before _month is lowered: 31 for months 1, 2, 4, 6, 8, 9 and 11, 30 for 5, 7, 10
        /// and 12, and 28 or 29 for March.
        /// </summary>
        private void HandelReduceDay(ref int day, int num)
        {
            if (day > num)
            {
                day -= num;
            }
            else
            {
                if (_month == 1 || _month == 11 || _month == 9 || _month == 8
                            || _month == 6 || _month == 4 || _month == 2)
                {
                    day += (31 - num);
                }
                else if (_month == 5 || _month == 7 || _month == 10 || _month == 12)
                {
                    day += (30 - num);
                }
                else if(_month==3)
                {
                    // February counts 29 days when _year divides by 4 and not by 100. Example:
                    // March 2, 2023 minus 3 days gives 2 + 25 = 27, then the month step gives
                    // February 27.
                    if (_year % 4 == 0 && _year % 100 != 0)
                    {
                        day += (29 - num);
                    }
                    else
                    {
                        day += (28 - num);
                    }
                }
                HandelReduceMonth(ref _month, 1);
            }
        }
        /// <summary>
        /// Borrows a day when the hour would go negative: 02:00 minus 3 hours gives 23 on the
        /// previous day.
        /// </summary>
        private void HandelReduceHour(ref int hour, int num)
        {
            if (hour < num)
            {
                hour += (24 - num);
                HandelReduceDay(ref _day, 1);
            }
            else
            {
                hour -= num;
            }
        }
        /// <summary>
        /// Borrows an hour when the minute would go negative: minute 5 minus 10 gives 55 and one
        /// hour less.
        /// </summary>
        private void HandelReduceMin(ref int min, int num)
        {
            if (min < num)
            {
                min += (60 - num);
                HandelReduceHour(ref _hour, 1);
            }
            else
            {
                min -= num;
            }
        }
        #endregion


        /// <summary>
        /// Scratch date parts shared by HandelQuickQuery and its helpers, which change them both
        /// through ref and directly; they mean something only during one quick-query run.
        /// </summary>
        private int _year;
        private int _month;
        private int _day;
        private int _hour;
        private int _minute;
        private int _second;

        #region 找到DataGrid的滚动框

        /// <summary>
        /// Depth-first search of the visual tree that returns the first descendant of type T, or
        /// null if there is none.
        /// </summary>
        private T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T)
                {
                    return (T)child;
                }
                else
                {
                    T childItem = FindVisualChild<T>(child);
                    if (childItem != null) return childItem;
                }
            }
            return null;
        }
        #endregion
    }
}
