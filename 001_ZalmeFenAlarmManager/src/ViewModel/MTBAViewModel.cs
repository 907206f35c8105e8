/*
 * Records recipe run windows and alarm windows while the equipment runs, writes them to the
 * database, and lets the user query per-recipe MTBA and MTBF statistics over a chosen time range.
 * Process start and stop events mark a run. An alarm raised and then solved during a run is stored
 * as an MTBA row, and also as an MTBF row when its code is in MTBFCodeList. The two query methods
 * fill MTBAParameter's MTBA and MTBF lists, for the current recipe or for every recipe, after the
 * range has been set by a quick-query preset and then normalized by CheckDateTime. Selecting a
 * result row pools the alarms found inside each of that recipe's run windows and ranks them by how
 * often they occurred. Event handlers run their work through the dispatcher captured in the
 * constructor, so the running and alarm flags change on that thread.
 */
using ZallavoControl.Controls;
using ZallavoControl.Language;
using ZallavoFramework.Core;
using ZallavoFramework.Core.Attributes;
using ZallavoFramework.Core.Events;
using ZallaVoGeneralLog.Extension;
using ZalmeFen.AlarmManager.Data;
using ZalmeFen.AlarmManager.DataBase;
using ZalmeFen.AlarmManager.Enums;
using ZalmeFen.AlarmManager.Event;
using ZalmeFen.AlarmManager.Extends;
using ZalmeFen.AlarmManager.Interface;
using Stylet;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Threading;

namespace ZalmeFen.AlarmManager.ViewModel
{
    /// <summary>
    /// Marked as a singleton for the framework's container, so one instance keeps the run and alarm
    /// state.
    /// </summary>
    [Singleton]
    public class MTBAViewModel : Screen, IHandle<RecipeChanged>, IHandle<ProcessStatusEvent>, IHandle<MTBAProcessSelectedEvent>
    {
        /// <summary>
        /// Delegate that is handed to the alarm manager in the constructor; it carries MTBAHandle,
        /// so alarm events reach this view model through it.
        /// </summary>
        public Action<AlarmEvent> MTBANotify;

        #region 变量
        /// <summary>
        /// Reused buffer for the where-clause text built by ClearMTBAAlarm; it is cleared before
        /// each use.
        /// </summary>
        private StringBuilder filter = new StringBuilder();

        /// <summary>
        /// Earliest allowed time. CheckDateTime lifts earlier starts to it, and treats an end equal
        /// to it as unset and replaces it with now.
        /// </summary>
        private DateTime MinDateTime = new DateTime(2000, 1, 1, 0, 0, 0);

        /// <summary>
        /// Scratch date parts for HandelQuickQuery. The Reduce helpers borrow across them (minute
        /// into hour, hour into day, day into month, month into year) before they are put back
        /// together as StartDateTime.
        /// </summary>
        private int _year;
        private int _month;
        private int _day;
        private int _hour;
        private int _minute;
        private int _second;
        #endregion

        #region  属性
        /// <summary>
        /// Holds the result lists and the current and selected items that the query and selection
        /// methods fill and read.
        /// </summary>
        private MTBAParameter _mtbaParameter = new MTBAParameter();
        public MTBAParameter MTBAParameter
        {
            get => _mtbaParameter;
            set
            {
                if (_mtbaParameter != value)
                {
                    _mtbaParameter = value;
                    OnPropertyChanged("MTBAParameter");
                }
            }
        }

        /// <summary>
        /// Last path segment of the applied recipe, or empty when none is known. Stored rows are
        /// tagged with it, and QueryCurrentClick refuses to query while it is empty.
        /// </summary>
        private string _currentRecipeId = "";
        public string CurrentRecipeId
        {
            get => _currentRecipeId;
            set => _currentRecipeId = value;
        }

        /// <summary>
        /// True between a process start event and its stop event; MTBAHandle ignores alarms while
        /// it is false.
        /// </summary>
        private bool _isRunning = false;
        public bool IsRunning
        {
            get => _isRunning;
            set
            {
                _isRunning = value;
            }
        }

        /// <summary>
        /// Time of the last process start; it becomes the StartTime of the process row written on
        /// stop.
        /// </summary>
        private DateTime _startRunDateTime = DateTime.Now;
        public DateTime StartRunDateTime
        {
            get => _startRunDateTime;
            set => _startRunDateTime = value;
        }

        /// <summary>
        /// True from an unsolved alarm until a solved one. Only one alarm window is tracked at a
        /// time, so a second unsolved alarm restarts StartAlarmDateTime.
        /// </summary>
        private bool _isAlarm = false;
        public bool IsAlarm
        {
            get => _isAlarm;
            set
            {
                _isAlarm = value;
            }
        }

        /// <summary>
        /// Start of the open alarm window, used as StartTime for the alarm rows stored when it
        /// closes.
        /// </summary>
        private DateTime _startAlarmDateTime = DateTime.Now;
        public DateTime StartAlarmDateTime
        {
            get => _startAlarmDateTime;
            set => _startAlarmDateTime = value;
        }

        private DateTime startDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
        /// <summary>
        /// Set by any assignment through StartDateTime, including the assignments made inside this
        /// class; HandelQuickQueryNullAndAll reads it to decide whether a default start is needed.
        /// </summary>
        private bool SelectStartDate = false;

        public DateTime StartDateTime
        {
            get { return startDateTime; }
            set
            {
                SelectStartDate = true;
                startDateTime = value;
                OnPropertyChanged("StartDateTime");
            }
        }

        private DateTime endDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
        /// <summary>
        /// Follows the same rule as SelectStartDate, but for EndDateTime.
        /// </summary>
        private bool SelectEndDate = false;

        public DateTime EndDateTime
        {
            get
            {
                return endDateTime;
            }
            set
            {
                SelectEndDate = true;
                endDateTime = value;
                OnPropertyChanged("EndDateTime");
            }
        }

        /// <summary>
        /// Range actually used by the most recent query, recorded after the preset and
        /// normalization have been applied.
        /// </summary>
        private DateTime? _nowCountStartTime = null;

        private DateTime? _nowCountEndTime = null;

        /// <summary>
        /// Quick-query preset. 置空 means none, so the query methods keep the dates the user picked.
        /// </summary>
        private QuickQueryEnum currentQuickQuery = QuickQueryEnum.置空;

        public QuickQueryEnum CurrentQuickQuery { get => currentQuickQuery; set { currentQuickQuery = value; OnPropertyChanged("CurrentQuickQuery"); } }

        /// <summary>
        /// Cleared while a query runs and restored in each query's finally block.
        /// </summary>
        private bool queryButtonIsEnabled = true;
        public bool QueryButtonIsEnabled
        {
            get => queryButtonIsEnabled; set
            {
                queryButtonIsEnabled = value;
                OnPropertyChanged("QueryButtonIsEnabled");
            }
        }

        /// <summary>
        /// MTBA报警代码
        /// </summary>
        public List<long> MTBACodeList { get; set; }

        /// <summary>
        /// MTBF报警代码
        /// </summary>
        public List<long> MTBFCodeList { get; set; }

        #endregion

        /// <summary>
        /// Dispatcher of the thread that constructed the view model. Every event handler runs its
        /// work through Invoke on it, which blocks the raising thread until the work is done.
        /// </summary>
        private Dispatcher _currentDispatcher;
        public MTBAViewModel()
        {
            // All wiring happens only when the alarm manager has SelectMTBA on. Otherwise no
            // events are subscribed, and the dispatcher and code lists stay null.
            if (IoC.Get<IAlarmManager>().SelectMTBA)
            {

                _currentDispatcher = Dispatcher.CurrentDispatcher;

                // Unsubscribing before subscribing keeps a repeated construction from registering
                // this instance twice. The delegate and notification action below follow the same
                // remove-then-add pattern.
                var EVENT = IoC.Get<IEventAggregator>();
                EVENT.Unsubscribe(this);
                EVENT.Subscribe(this);
                MTBANotify -= MTBAHandle;
                MTBANotify += MTBAHandle;
                IAlarmManager alarmManager = IoC.Get<IAlarmManager>();
                alarmManager.RemoveNotificationAction(MTBANotify);
                alarmManager.AddNotificationAction(MTBANotify);

                // The recipe id is the text after the last backslash, so a\b\A01 gives A01. Split
                // always returns at least one element, so index is at least 1.
                string path = IoC.Get<IRecipeListGet>().GetCurrentRecipe();
                if (path != null)
                {
                    int index = path.Split('\\').Length;
                    if (index != 0)
                        CurrentRecipeId = path.Split('\\')[index - 1];
                }


                #region MTBA 和 MTBF 报警代码
                // MTBFCodeList later decides in MTBAHandle whether a solved alarm also gets an
                // MTBF row.
                MTBACodeList = IoC.Get<IAlarmManager>().MTBAAlarmCodeList;
                MTBFCodeList = IoC.Get<IAlarmManager>().MTBFAlarmCodeList;
                #endregion

            }
        }

        #region 方法

        /// <summary>
        /// 查询当前配方的MTBA报警数据
        /// </summary>
        public void QueryCurrentClick()
        {
            // Re-reads the applied recipe so the query uses its latest name. With no recipe, the
            // method returns before it touches the lists or the button.
            string path = IoC.Get<IRecipeListGet>().GetCurrentRecipe();
            if (path == null)
                return;
            int index = path.Split('\\').Length;
            if (index != 0)
                CurrentRecipeId = path.Split('\\')[index - 1];
            // The lists are cleared before the range is set and the database is queried, so
            // earlier results are not shown next to the new range.
            QueryButtonIsEnabled = false;
            MTBAParameter.MTBAParameterItemList.Clear();
            MTBAParameter.MTBFParameterItemList.Clear();
            // A preset overwrites both dates from the current time; without one, the picked dates
            // are used after normalization.
            if (CurrentQuickQuery != QuickQueryEnum.置空)
            {
                HandelQuickQuery();
            }
            CheckDateTime();
            _nowCountStartTime = StartDateTime;
            _nowCountEndTime = EndDateTime;
            try
            {
                // The empty-recipe check sits inside try, so finally still re-enables the button
                // after the message.
                if (_currentRecipeId == "")
                {
                    ZallavoControl.Controls.MessageBox.Show(LangGet.GetMessage("MTBAViewModelNoApplyRecipe"));
                    return;
                }
                // The leading number is 1 here and the recipe's one-based position in
                // QueryAllClick. The same recipe and range are counted once with "MTBA" and once
                // with "MTBF", and each result becomes both the current item and the only entry of
                // its list.
                var item = DataBaseManager.Instance.CountRecipeMTBAData(1, _currentRecipeId, StartDateTime, EndDateTime, "MTBA");
                MTBAParameter.CurrentMTBAParameterItem = item;
                MTBAParameter.MTBAParameterItemList.Add(item);

                var item1 = DataBaseManager.Instance.CountRecipeMTBAData(1, _currentRecipeId, StartDateTime, EndDateTime, "MTBF");
                MTBAParameter.CurrentMTBFParameterItem = item1;
                MTBAParameter.MTBFParameterItemList.Add(item1);
                QueryButtonIsEnabled = true;
            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show(ex.ToString());
            }
            finally
            {
                QueryButtonIsEnabled = true;
            }
            
        }

        /// <summary>
        /// 查询所有配方的MTBA报警数据
        /// </summary>
        public void QueryAllClick()
        {
            QueryButtonIsEnabled = false;
            MTBAParameter.MTBAParameterItemList.Clear();
            MTBAParameter.MTBFParameterItemList.Clear();
            if (CurrentQuickQuery != QuickQueryEnum.置空)
            {
                HandelQuickQuery();
            }
            CheckDateTime();
            _nowCountStartTime = StartDateTime;
            _nowCountEndTime = EndDateTime;
            try
            {
                // Each recipe in the full list gets its own MTBA and MTBF item. Only the one whose
                // name equals _currentRecipeId becomes the current item; if none matches, the
                // current items keep their earlier values.
                ObservableCollection<string> Recipe = IoC.Get<IRecipeListGet>().GetAllRecipe();
                for (int i = 0; i < Recipe.Count; i++)
                {
                    string name = Recipe[i];
                    var item = DataBaseManager.Instance.CountRecipeMTBAData(i + 1, name, StartDateTime, EndDateTime, "MTBA");
                    if (name == _currentRecipeId)
                    {
                        MTBAParameter.CurrentMTBAParameterItem = item;
                    }
                    MTBAParameter.MTBAParameterItemList.Add(item);

                    var item1 = DataBaseManager.Instance.CountRecipeMTBAData(i + 1, name, StartDateTime, EndDateTime, "MTBF");
                    if (name == _currentRecipeId)
                    {
                        MTBAParameter.CurrentMTBFParameterItem = item1;
                    }
                    MTBAParameter.MTBFParameterItemList.Add(item1);
                }
                QueryButtonIsEnabled = true;
            }
            catch (Exception ex)
            {
                // On failure the exception text is shown, followed by a service-notification box
                // about the database connection; finally re-enables the button either way.
                ZallavoControl.Controls.MessageBox.Show(ex.ToString());
                QueryButtonIsEnabled = false;
                if (System.Windows.MessageBox.Show(LangGet.GetMessage("MTBAViewModelDatabaseConnectionFailure"), LangGet.GetMessage("MTBAViewModelTip"), MessageBoxButton.OK,
                    MessageBoxImage.None, MessageBoxResult.OK, MessageBoxOptions.ServiceNotification) == MessageBoxResult.OK)
                {
                    QueryButtonIsEnabled = true;
                }
            }
            finally
            {
                QueryButtonIsEnabled = true;
            }
            
        }

        /// <summary>
        /// 清空MTBA数据
        /// </summary>
        public void ClearMTBAAlarm()
        {
            // Resets the range to everything from MinDateTime to now, then asks the alarm manager
            // to clear rows inside it. For example, the filter becomes " where StartTime >=
            // '2000-01-01 00:00:00' and EndTime <= '<now>'".
            try
            {

                // These assignments go through the setters, so both selection flags become true.
                StartDateTime = MinDateTime;
                EndDateTime = DateTime.Now;
                filter.Clear();
                CheckDateTime();

                if (StartDateTime != null)
                    filter.Append(" where StartTime >= '" + StartDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                if (EndDateTime != null)
                    filter.Append(" and EndTime <= '" + EndDateTime.ToString("yyyy-MM-dd HH:mm:ss") + "'");
                // Timestamps are written in 24-hour yyyy-MM-dd HH:mm:ss form inside single quotes.
                // The result lists are emptied after the clear call returns, so on an exception
                // they keep their rows.
                IoC.Get<IAlarmManager>().ClearMTBAAlarm(filter.ToString());
                MTBAParameter.MTBAParameterItemList.Clear();
                MTBAParameter.MTBFParameterItemList.Clear();


            }
            catch (Exception ex)
            {
                ZallavoControl.Controls.MessageBox.Show("异常信息:" + ex.Message, null, "提示", MessageBoxButton.OK, MessageBoxImage.Hand, MessageBoxResult.None);
            }


        }

        /// <summary>
        /// 选择到了某条MTBA记录的事件handle
        /// </summary>
        public void dgvMTBASelectionChanged(string mtType)
        {
            // For the selected result row of the given type, gathers every alarm of that type
            // recorded inside each of the recipe's run windows and builds a list ranked by
            // frequency. The MTBF branch below repeats these steps on SelectedMTBFParameterItem.
            if (mtType == "MTBA")
            {
                try
                {

                    // With no selection there is nothing to rank. Otherwise the alarm list is
                    // reset to empty first, so the detail grid is blank while counting runs.
                    if (MTBAParameter.SelectedMTBAParameterItem == null)
                        return;
                    MTBAParameter.SelectedMTBAParameterItem.AlarmParameterItemList = new ObservableCollectionExtension<AlarmParameterItem>();
                    string recipeName = MTBAParameter.SelectedMTBAParameterItem.RecipeName;
                    ObservableCollectionExtension<AlarmParameterItem> list = new ObservableCollectionExtension<AlarmParameterItem>();
                    List<AlarmParameterItem> Alarmlist = new List<AlarmParameterItem>();
                    List<AlarmParameterItem> Alarmlist2 = new List<AlarmParameterItem>();
                    // Each process item is one run window of the recipe. Alarms from all windows
                    // are pooled into one list before counting.
                    for (int i = 0; i < MTBAParameter.SelectedMTBAParameterItem.ProcessItemList.Count; i++)
                    {
                        DateTime StartTime = MTBAParameter.SelectedMTBAParameterItem.ProcessItemList[i].StartTime;
                        DateTime EndTime = MTBAParameter.SelectedMTBAParameterItem.ProcessItemList[i].EndTime;
                        ObservableCollectionExtension<AlarmParameterItem> alarmPIList = DataBaseManager.Instance.CountRecipeAlarmData(mtType, recipeName, StartTime, EndTime);
                        for (int j = 0; j < alarmPIList.Count; j++)
                        {
                            Alarmlist.Add(alarmPIList[j]);
                        }
                    }
                    List<int> alarmId = new List<int>();
                    for (int i = 0; i < Alarmlist.Count; i++)
                    {
                        alarmId.Add(Alarmlist[i].AlarmId);
                    }
                    var alarmIdWithoutRepeat = new List<int>();
                    // Distinct keeps the order in which ids were first seen, which sets each
                    // item's provisional Num.
                    alarmIdWithoutRepeat = alarmId.Distinct().ToList();//移去重复元素
                    var alarmManager = IoC.Get<IAlarmManager>();
                    for (int i = 0; i < alarmIdWithoutRepeat.Count; i++)
                    {
                        var item = new AlarmParameterItem();
                        item.Num = i + 1;
                        item.AlarmId = alarmIdWithoutRepeat[i];
                        // The message text comes from the alarm manager's alarm table entry for
                        // that id.
                        item.AlarmMessage = alarmManager.ToAlarmTableItem(alarmIdWithoutRepeat[i]).AlarmMessage;
                        // MTType is copied from the first pooled row carrying that id.
                        item.MTType = Alarmlist.FirstOrDefault(s => s.AlarmId == item.AlarmId)?.MTType;
                        // Occurrence count in the pooled list. For example, ids 5,3,5,7,5,3 give
                        // 5→3, 3→2 and 7→1.
                        item.Count = alarmId.FindAll((item1) => item1.Equals(alarmIdWithoutRepeat[i])).ToList().Count();
                        Alarmlist2.Add(item);
                    }
                    // An ascending sort followed by Reverse gives descending counts, so the
                    // example yields 5, 3, 7. List.Sort is unstable, so the order among equal
                    // counts is not fixed.
                    Alarmlist2.Sort((x, y) => x.Count.CompareTo(y.Count));
                    Alarmlist2.Reverse();
                    // Num is rewritten as the rank after sorting, replacing the first-seen number
                    // set above.
                    for (int i = 0; i < Alarmlist2.Count; i++)
                    {
                        AlarmParameterItem item = Alarmlist2[i];
                        item.Num = i + 1;
                        list.Add(item);
                    }
                    // The new collection replaces the empty one assigned at the start, so the view
                    // sees the finished ranking at once.
                    MTBAParameter.SelectedMTBAParameterItem.AlarmParameterItemList = list;
                }
                catch (Exception ex)
                {
                    ZallavoControl.Controls.MessageBox.Show(ex.ToString());
                }


            }

            // Runs independently of the MTBA branch and uses SelectedMTBFParameterItem's windows
            // with the "MTBF" type filter.
            if (mtType == "MTBF")
            {
                try
                {

                    if (MTBAParameter.SelectedMTBFParameterItem == null)
                        return;
                    MTBAParameter.SelectedMTBFParameterItem.AlarmParameterItemList = new ObservableCollectionExtension<AlarmParameterItem>();
                    string recipeName = MTBAParameter.SelectedMTBFParameterItem.RecipeName;
                    ObservableCollectionExtension<AlarmParameterItem> list = new ObservableCollectionExtension<AlarmParameterItem>();
                    List<AlarmParameterItem> Alarmlist = new List<AlarmParameterItem>();
                    List<AlarmParameterItem> Alarmlist2 = new List<AlarmParameterItem>();
                    for (int i = 0; i < MTBAParameter.SelectedMTBFParameterItem.ProcessItemList.Count; i++)
                    {
                        DateTime StartTime = MTBAParameter.SelectedMTBFParameterItem.ProcessItemList[i].StartTime;
                        DateTime EndTime = MTBAParameter.SelectedMTBFParameterItem.ProcessItemList[i].EndTime;
                        ObservableCollectionExtension<AlarmParameterItem> alarmPIList = DataBaseManager.Instance.CountRecipeAlarmData(mtType, recipeName, StartTime, EndTime);
                        for (int j = 0; j < alarmPIList.Count; j++)
                        {
                            Alarmlist.Add(alarmPIList[j]);
                        }
                    }
                    List<int> alarmId = new List<int>();
                    for (int i = 0; i < Alarmlist.Count; i++)
                    {
                        alarmId.Add(Alarmlist[i].AlarmId);
                    }
                    var alarmIdWithoutRepeat = new List<int>();
                    alarmIdWithoutRepeat = alarmId.Distinct().ToList();//移去重复元素
                    var alarmManager = IoC.Get<IAlarmManager>();
                    for (int i = 0; i < alarmIdWithoutRepeat.Count; i++)
                    {
                        var item = new AlarmParameterItem();
                        item.Num = i + 1;
                        item.AlarmId = alarmIdWithoutRepeat[i];
                        item.AlarmMessage = alarmManager.ToAlarmTableItem(alarmIdWithoutRepeat[i]).AlarmMessage;
                        item.MTType = Alarmlist.FirstOrDefault(s => s.AlarmId == item.AlarmId)?.MTType;
                        item.Count = alarmId.FindAll((item1) => item1.Equals(alarmIdWithoutRepeat[i])).ToList().Count();
                        Alarmlist2.Add(item);
                    }

                    Alarmlist2.Sort((x, y) => x.Count.CompareTo(y.Count));
                    Alarmlist2.Reverse();
                    for (int i = 0; i < Alarmlist2.Count; i++)
                    {
                        AlarmParameterItem item = Alarmlist2[i];
                        item.Num = i + 1;
                        list.Add(item);
                    }

                    // Publishes the ranked MTBF alarm list on the selected MTBF item.
                    MTBAParameter.SelectedMTBFParameterItem.AlarmParameterItemList = list;
                }
                catch (Exception ex)
                {
                    ZallavoControl.Controls.MessageBox.Show(ex.ToString());
                }


            }
        }
        #endregion

        #region helper
        /// <summary>
        /// Turns the preset into a start time counted back from now and sets the end to now.
        /// Subtraction is done part by part, with each helper borrowing from the next larger unit
        /// when needed.
        /// </summary>
        private void HandelQuickQuery()
        {
            bool _IsChange = true;

            // All parts come from one DateTime.Now read, so they describe the same instant.
            var now = DateTime.Now;
            _year = now.Year;
            _month = now.Month;
            _day = now.Day;
            _hour = now.Hour;
            _minute = now.Minute;
            _second = now.Second;

            switch (currentQuickQuery)
            {
                case QuickQueryEnum.置空:
                    _IsChange = HandelQuickQueryNullAndAll(_IsChange);
                    break;
                // Minute presets may borrow an hour, which may borrow a day, and so on upward.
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
                // Only the month moves, and the day is clamped below, so March 31 becomes February
                // 28 or 29.
                case QuickQueryEnum.前一个月:
                    HandelReduceMonth(ref _month, 1);
                    break;
                // 全部 sets the full range directly and skips the rebuild below.
                case QuickQueryEnum.全部:
                    HandelSelectAllLog();
                    _IsChange = false;
                    break;
                default:

                    break;
            }

            // Worked case: at 2024-03-01 00:05:00, 前十分钟 gives minute 55, hour 23, day 29 (2024
            // passes the leap test) and month 2, so StartDateTime is 2024-02-29 23:55:00.
            if (_IsChange)
            {
                // Clamping keeps a day such as 31 valid after the month has moved to a shorter
                // month.
                _day = Math.Min(_day, DateTime.DaysInMonth(_year, _month));
                StartDateTime = new DateTime(_year, _month, _day, _hour, _minute, _second);
                EndDateTime = DateTime.Now;
            }
        }
        /// <summary>
        /// 查询所有日志
        /// </summary>
        private void HandelSelectAllLog()
        {
            // Same floor as MinDateTime, with the end at the current time.
            StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            EndDateTime = DateTime.Now;
        }
        /// <summary>
        /// Fills in a default start (2000-01-01) or end (now) for whichever date the user has not
        /// set. It returns false in every case that leaves a date to the user, so HandelQuickQuery
        /// does not rebuild the start.
        /// </summary>
        private bool HandelQuickQueryNullAndAll(bool _IsChange)
        {
            if (SelectStartDate == true && SelectEndDate == true)
                _IsChange = false;
            if (SelectStartDate == false)
            {
                _IsChange = false;
                StartDateTime = new DateTime(2000, 1, 1, 0, 0, 0);
            }
            if (SelectEndDate == false)
            {
                _IsChange = false;
                EndDateTime = DateTime.Now;
            }
            return _IsChange;
        }

        /// <summary>
        /// The month parameter is bound to _month, and the year borrow changes _year directly. For
        /// example, month 1 minus 1 gives 12 of the previous year. The formula holds for num up to
        /// 12.
        /// </summary>
        private void HandelReduceMonth(ref int month, int num)
        {
            if (month > num)
                month = month - num;
            else
            {
                month = month + (12 - num);
                _year--;
            }
        }
        /// <summary>
        /// When the day would drop to zero or below, it borrows the length of the previous month,
        /// chosen by the current _month. For example, in a year that fails the leap test, March 5
        /// minus 10 gives 5 + 28 - 10 = 23, which is February 23.
        /// </summary>
        private void HandelReduceDay(ref int day, int num)
        {
            if (day > num)
                day = day - num;
            else
            {
                // These are months whose preceding month has 31 days (January follows December).
                if (_month == 1 || _month == 11 || _month == 9 || _month == 8 || _month == 6 || _month == 4 || _month == 2)
                {
                    day = day + (31 - num);
                }
                else if (_month == 5 || _month == 7 || _month == 10 || _month == 12)
                {
                    day = day + (30 - num);
                }
                else if (_month == 3)
                {
                    // The leap test used is divisible by 4 and not by 100.
                    if ((_year % 4 == 0) && (_year % 100 != 0))
                        day = day + (29 - num);
                    else
                        day = day + (28 - num);
                }
                // The month is lowered only after the day is computed, because the borrowed length
                // depends on _month before the change.
                HandelReduceMonth(ref _month, 1);
            }
        }
        /// <summary>
        /// For example, 02:00 minus 3 hours gives 23:00 and borrows one day.
        /// </summary>
        private void HandelReduceHour(ref int hour, int num)
        {
            if (hour < num)
            {
                hour = hour + (24 - num);
                HandelReduceDay(ref _day, 1);
            }
            else
                hour = hour - num;
        }
        /// <summary>
        /// For example, minute 5 minus 10 gives 55 and borrows one hour.
        /// </summary>
        private void HandelReduceMin(ref int min, int num)
        {
            if (min < num)
            {
                min = min + (60 - num);
                HandelReduceHour(ref _hour, 1);
            }
            else
                min = min - num;
        }
        /// <summary>
        /// Clamps the start to the range from MinDateTime to now, caps the end at now, and turns an
        /// unset end into now. If the end is not after the start, the two are swapped. Because
        /// these assignments go through the setters, both selection flags become true.
        /// </summary>
        private void CheckDateTime()
        {
            StartDateTime = StartDateTime < MinDateTime ? MinDateTime : StartDateTime;
            StartDateTime = StartDateTime > DateTime.Now ? DateTime.Now : StartDateTime;
            EndDateTime = EndDateTime > DateTime.Now ? DateTime.Now : EndDateTime;
            if (EndDateTime == MinDateTime)
                EndDateTime = DateTime.Now;
            if (EndDateTime <= StartDateTime)
            {
                // The new end is read from the startDateTime field, which still holds the start at
                // this point, so the two values are exchanged.
                var tempDateTime = EndDateTime;
                EndDateTime = startDateTime;
                StartDateTime = tempDateTime;
            }
        }
        #endregion handle

        #region IHandle
        /// <summary>
        /// Keeps CurrentRecipeId in step with the applied recipe, so later process and alarm rows
        /// are tagged with the new name.
        /// </summary>
        public void Handle(RecipeChanged message)
        {
            _currentDispatcher.Invoke(new Action(() =>
            {
                CurrentRecipeId = message.RecipeName;
            }));
        }
        /// <summary>
        /// A start event opens a run window. A stop event closes it and stores one process row,
        /// whose windows dgvMTBASelectionChanged later reads.
        /// </summary>
        public void Handle(ProcessStatusEvent message)
        {
            _currentDispatcher.Invoke(new Action(() =>
            {
                try
                {
                    if (message.IsStart)
                    {
                        IsRunning = true;
                        StartRunDateTime = DateTime.Now;
                        string msg = "MTBA流程启动，配方：" + CurrentRecipeId;

                        LogManagerExtension.LogInfoWrite(msg, "MTBA流程");
                    }
                    else
                    {
                        // A stop with no open run is ignored, so no row is written with a stale
                        // start time.
                        if (!IsRunning)
                            return;

                        IsRunning = false;

                        // The row object comes from DataBaseManager and is inserted through its
                        // SQOperation. It carries the recipe, the start time saved at the start
                        // event, and the current time as its end.
                        MTBAProcessItemBase item = DataBaseManager.Instance.GetMTBAProcessItemInstance();
                        item.RecipeId = CurrentRecipeId;
                        item.StartTime = StartRunDateTime;
                        item.EndTime = DateTime.Now;
                        DataBaseManager.Instance.SQOperation.InsertMTBAProcessItem(item);

                        string msg = "MTBA流程结束，配方：" + CurrentRecipeId;

                        LogManagerExtension.LogInfoWrite(msg, "MTBA流程");
                    }


                }
                catch (Exception ex)
                {

                    LogManagerExtension.LogErrorWrite(ex.Message, "MTBA流程");
                }

            }));
        }
        /// <summary>
        /// Tracks alarm windows only while a run is open. An unsolved alarm opens the window, and a
        /// solved alarm closes it and stores it. The solved alarm's own ID is the one recorded.
        /// </summary>
        public void MTBAHandle(AlarmEvent message)
        {
            _currentDispatcher.Invoke(() =>
            {
                try
                {
                    if (!IsRunning)
                        return;

                    if (!message.IsSolved)
                    {
                        IsAlarm = true;
                        StartAlarmDateTime = DateTime.Now;

                        string msg = "MTBA报警开始，配方：" + CurrentRecipeId + " 报警ID：" + message.AlarmID;
                        LogManagerExtension.LogInfoWrite(msg, "MTBA报警");
                    }
                    else
                    {
                        // A solved event with no open window is ignored.
                        if (!IsAlarm)
                            return;

                        IsAlarm = false;

                        // The alarm ID is narrowed to int for the row.
                        MTBAAlarmItemBase item = DataBaseManager.Instance.GetMTBAAlarmItemInstance();
                        item.RecipeId = CurrentRecipeId;
                        item.AlarmId = (int)message.AlarmID;
                        item.StartTime = StartAlarmDateTime;
                        item.EndTime = DateTime.Now;
                        item.MTType = "MTBA";
                        DataBaseManager.Instance.SQOperation.InsertMTBAAlarmItem(item);

                        string msg = "MTBA报警结束，配方：" + CurrentRecipeId + " 报警ID：" + message.AlarmID + " 类型：" + item.MTType;
                        LogManagerExtension.LogInfoWrite(msg, "MTBA报警");

                        // A code listed in MTBFCodeList is stored a second time. The same item
                        // object is reused with MTType changed to "MTBF", so the one window
                        // appears in both the MTBA and the MTBF statistics.
                        if (MTBFCodeList != null)
                        {
                            if (MTBFCodeList.Any(s => s == message.AlarmID))
                            {
                                item.MTType = "MTBF";
                                DataBaseManager.Instance.SQOperation.InsertMTBAAlarmItem(item);

                                string msg1 = "MTBF报警结束，配方：" + CurrentRecipeId + " 报警ID：" + message.AlarmID + " 类型：" + item.MTType;
                                LogManagerExtension.LogInfoWrite(msg1, "MTBF报警");
                            }
                        }

                    }

                }
                catch (Exception ex)
                {

                    LogManagerExtension.LogErrorWrite(ex.Message, "MTBA报警");
                }
            });
        }
        #endregion

        /// <summary>
        /// Lets a selection made elsewhere trigger the same alarm ranking as the grid's own
        /// selection handler, run on the captured dispatcher.
        /// </summary>
        public void Handle(MTBAProcessSelectedEvent message)
        {
            _currentDispatcher.Invoke(new Action(() =>
            {
                try
                {

                    dgvMTBASelectionChanged(message.MTType);

                }
                catch (Exception ex)
                {
                    System.Windows.MessageBox.Show(ex.ToString());
                }
            }));
        }
    }
}
