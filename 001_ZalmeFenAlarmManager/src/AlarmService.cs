/*
 * Tracks raised alarms and drives their handling. Callers queue a code with RunAlarm or
 * HandleAlarmAsync. A background action started every 300 ms drains the queue, records each code
 * in the SQLite AlarmRecord table, and starts one handler per code. The handler runs the
 * IAlarmProcedure types bound to that code, and for codes from 10000 up it also waits for a
 * release flag set by HandleAlarmSolved or ClearAllAlarm. UnresolvedAlarms holds what is on
 * display, recordAlarmCodes what is still being handled, and _resolvedPLCAlarm the releases not
 * yet consumed, while a 500 ms action turns the newest unresolved alarm into an equipment status
 * event. Open must run before RunAlarm or ReleaseAlarm accept codes, and the remaining methods
 * page, count and delete stored records with SQL built from caller filters.
 */
using ZallavoControl.Language;
using ZallavoFramework.Core.Data;
using ZallavoFramework.Core.Events;
using ZallavoFramework.Library;
using ZallaVoGeneralLog.Extension;
using Stylet;
using StyletIoC.Internal;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.AlarmManager
{
    public class AlarmService : IAlarmManager, IAlarmViewManager
    {
        public Action ClearPLCAlarm { get; set; }

        public Action RestBuzzer { get; set; }

        public Action CloseBuzzer { get; set; }

        /// <summary>
        /// One queued alarm: the code plus the send and response objects that are passed on to each
        /// bound procedure's HandleAsync.
        /// </summary>
        protected struct AlarmInfoItem
        {
            public long code;
            public IAlarmSend send;
            public IAlarmResponse response;
            public AlarmInfoItem(long code, IAlarmSend send, IAlarmResponse response)
            {
                this.code = code;
                this.send = send;
                this.response = response;
            }
        }

        /// <summary>
        /// Guards _tempAlarmEventList. Callers take it before _lockTempSpinLock and never the other
        /// way round, so the two nest without deadlock.
        /// </summary>
        private object _lockTemp = new object();
        /// <summary>
        /// Serialises HandleAlarmAsync against HandleAlarmSolved, so a release cannot be checked
        /// halfway through a code being queued.
        /// </summary>
        private object _LockOrder = new object();
        /// <summary>
        /// Codes waiting to be picked up by HandleAlarmAction. The whole list is swapped for a new
        /// one on each pickup rather than cleared.
        /// </summary>
        private List<AlarmInfoItem> _tempAlarmEventList = new List<AlarmInfoItem>();
        /// <summary>
        /// Guards UnresolvedAlarms. SpinLock is a mutable struct, so it is kept as a plain
        /// non-readonly field; Enter and Exit must act on this field, not on a copy.
        /// </summary>
        private SpinLock _lockTempSpinLock = default(SpinLock);

        /// <summary>
        /// Maps an alarm code to every procedure type that declared it through AlarmIDAttribute. It
        /// is filled by Open and read when an alarm is handled.
        /// </summary>
        private Dictionary<long, HashSet<Type>> customizeAlarmIdDict;

        /// <summary>
        /// 当前报警 未解决
        /// </summary>
        public List<long> UnresolvedAlarms { get; } = new List<long>();

        /// <summary>
        /// PLC报警 已解除 缓存
        /// </summary>
        private HashSet<long> _resolvedPLCAlarm = new HashSet<long>();

        /// <summary>
        /// 报警记录查看界面 刷新报警
        /// </summary>
        private volatile bool _isCanRefresh = true;

        /// <summary>
        /// Both background actions are handed to the shared AlarmLongThread instance, with spans of
        /// 300 ms for queue processing and 500 ms for the status display.
        /// </summary>
        public AlarmService(Stylet.IEventAggregator eventAggregator)
        {
            this.eventAggregator = eventAggregator;
            this.customizeAlarmIdDict = new Dictionary<long, HashSet<Type>>();
            AlarmLongThread.Instance.AddAction(HandleAlarmAction, TimeSpan.FromMilliseconds(300));
            AlarmLongThread.Instance.AddAction(AlarmEventShowAction, TimeSpan.FromMilliseconds(500));
        }

        /// <summary>
        /// Only the "PauseState" device is used: On sets PLCContinueState to true and any other
        /// status sets it to false.
        /// </summary>
        private void DeviceManager_DeviceState(object sender, DeviceStatusEventArgs e)
        {
            if (e.DeviceName == "PauseState")
            {
                PLCContinueState = e.Status == StatusType.On ? true : false;
            }
        }

        /// <summary>
        /// Scans every type of each assembly that implements IAlarmProcedure and registers its
        /// alarm codes. Calling Open again adds to the existing bindings, and sets are used so a
        /// type is not duplicated under the same code.
        /// </summary>
        public bool Open(IEnumerable<Assembly> assemblies)
        {
            foreach (var assembly in assemblies)
            {
                foreach (var type in assembly.GetTypes().Where(type => type.Implements(typeof(IAlarmProcedure))))
                {
                    HandleType(type);
                }
            }
            // Until this flag is set, RunAlarm and ReleaseAlarm return NotOpen. HandleAlarm and
            // HandleAlarmAsync do not check it.
            isOpen = true;
            return true;
        }

        public bool Close()
        {
            isOpen = false;
            return true;
        }

        private bool isOpen;

        /// <summary>
        /// 报警信息列表：报警表中定义的每个报警
        /// </summary>
        public Dictionary<long, AlarmInfo> AlarmInfos
        {
            get
            {
                // Reads the whole lookup table on every get. ToDictionary throws if two rows share
                // an AlarmID.
                DataTable dt = SqliteHelper.GetDataTable("Select * from AlarmLookupTab");
                return TabletoListHelper.TableToListModel<AlarmInfo>(dt).ToDictionary(info => info.AlarmID);
            }
        }

        /// <summary>
        /// 运行一个报警：自定义报警码(0-9999)需绑定报警操作过程；已在报警中的报警码不再运行。
        /// </summary>
        public RunResult RunAlarm(long alarmID)
        {
            if (!isOpen) return RunResult.NotOpen;
            // Codes below 10000 are custom codes and are refused unless a procedure type was bound
            // to them in Open. For example, 42 with no binding gives NotBind, while 10042 needs no
            // binding.
            if (alarmID < 0) return RunResult.Fail;
            if (alarmID < 10000 && !customizeAlarmIdDict.ContainsKey(alarmID)) return RunResult.NotBind;
            // recordAlarmCodes holds a code from queueing until its handler has finished, so a
            // code that is queued or still being handled reports AlreadyRun.
            lock (recordAlarmCodes)
            {
                if (recordAlarmCodes.Contains(alarmID)) return RunResult.AlreadyRun;
            }
            // The returned task is not awaited. Queueing completes synchronously, because
            // HandleAlarmAsync contains no await.
            HandleAlarmAsync(alarmID);
            return RunResult.Sucess;
        }

        /// <summary>
        /// 释放一个报警：仅对正在报警的报警码有效
        /// </summary>
        public RunResult ReleaseAlarm(long alarmID)
        {
            if (!isOpen) return RunResult.NotOpen;
            lock (recordAlarmCodes)
            {
                // Only codes that are queued or still being handled can be released.
                if (!recordAlarmCodes.Contains(alarmID)) return RunResult.Fail;
            }
            HandleAlarmSolved(alarmID);
            return RunResult.Sucess;
        }

        /// <summary>
        /// Merges the codes from every AlarmIDAttribute on the type. Negative codes are logged and
        /// skipped, and one code may end up bound to several types.
        /// </summary>
        private void HandleType(Type type)
        {
            //获取当前 类型中的自定义特性情况（特性可重复标注，合并所有报警ID）
            var ids = type.GetCustomAttributes<AlarmIDAttribute>().SelectMany(attr => attr.AlarmID).Distinct().ToList();
            if (ids.Count > 0)
            {
                foreach (var id in ids)
                {
                    if (id < 0)
                    {
                        LogManagerExtension.LogErrorWrite(LangGet.GetMessage("AlarmServiceIDOutOfRange"), "Alarm");
                        continue;
                    }
                    if (customizeAlarmIdDict.ContainsKey(id))
                    {
                        customizeAlarmIdDict[id].Add(type);
                        continue;
                    }
                    customizeAlarmIdDict.Add(id, new HashSet<Type> { type });
                }
            }
        }

        /// <summary>
        /// 从数据库查询code的报警信息
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        public AlarmTableItem ToAlarmTableItem(long Code)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Select * from AlarmLookupTab as lookupTab");
            stringBuilder.Append(" left Join AlarmReCord as record on lookupTab.AlarmID == record.AlarmID");
            // The code is a long, so concatenating it can only yield digits and a minus sign. The
            // join plus the descending sort and limit 1 keep only the newest record row for this
            // code.
            stringBuilder.Append(" where lookupTab.AlarmID ==" + Code.ToString());
            stringBuilder.Append(" order by record.TriggerTime desc limit 1");
            DataTable dt = SqliteHelper.GetDataTable(stringBuilder.ToString());
            var loopUpItem = TabletoListHelper.TableToListModel<AlarmTableItem>(dt).FirstOrDefault();
            // A code missing from AlarmLookupTab still yields an item, with a placeholder message
            // and the current time, so callers never receive null.
            if (loopUpItem == null)
            {
                return new AlarmTableItem() { AlarmID = Code, AlarmMessage = "Undefined AlarmID, Please Check Database File", AlarmMessageEN = "Undefined AlarmID, Please Check Database File", AlarmReason = "", AlarmType = "", AlarmLevel = "", AlarmSolution = "", TriggerTime = DateTime.Now };
            }

            return (loopUpItem);
        }

        public List<AlarmTableItem> ToAlarmTableItem(List<long> codeList)
        {
            List<AlarmTableItem> infoList = null;
            // A null or empty list skips the query and returns null. GetAllAlarmInfo relies on its
            // ?. operator and ?? fallback to turn that into an empty list.
            if (codeList != null && codeList.Count > 0)
            {
                StringBuilder stringBuilder = new StringBuilder();
                stringBuilder.Append("select * from ( ");
                stringBuilder.Append(" Select * from AlarmLookupTab as lookupTab");
                stringBuilder.Append(" left Join AlarmReCord as record on lookupTab.AlarmID = record.AlarmID");
                // Codes are joined as digits into an IN list. For example, [5, 10001] becomes "In
                // ( 5,10001 )". The outer GROUP BY then returns one row per AlarmID from the
                // subquery sorted by newest TriggerTime.
                stringBuilder.Append(" where lookupTab.AlarmID In ( " + string.Join(",", codeList.ToArray()) + " )");
                stringBuilder.Append(" order by record.TriggerTime desc limit 999999999 )");
                stringBuilder.Append(" GROUP BY AlarmID");
                DataTable dt = SqliteHelper.GetDataTable(stringBuilder.ToString());
                infoList = TabletoListHelper.TableToListModel<AlarmTableItem>(dt);
                {
                    if (infoList == null) infoList = new List<AlarmTableItem>();
                    // 报警表中没有的报警码以占位信息列出
                    foreach (long item in codeList.Where(code => !infoList.Any(info => info.AlarmID == code)).Distinct().ToList())
                    {
                        infoList.Add(new AlarmTableItem() { AlarmID = item, AlarmMessage = "Undefined AlarmID, Please Check Database File", AlarmMessageEN = "Undefined AlarmID, Please Check Database File", AlarmReason = "", AlarmType = "", AlarmLevel = "", AlarmSolution = "", TriggerTime = DateTime.Now });
                    }
                }
            }
            return infoList;
        }

        [StyletIoC.Inject]
        private Stylet.IEventAggregator eventAggregator { get; set; }

        /// <summary>
        /// 报警处理
        /// </summary>
        /// <param name="Code"></param>
        public void HandleAlarm(long Code, IAlarmSend send = null, IAlarmResponse response = null)
        {
            // Blocks the calling thread. After queueing, it polls once per second until the
            // handler for this code has finished and removed it from recordAlarmCodes.
            HandleAlarmAsync(Code, send, response);
            WaitAlarmResolved(Code);
        }
        public void HandleAlarm(Enum Code, IAlarmSend send = null, IAlarmResponse response = null)
        {
            // Convert.ToInt64 on an enum yields its underlying numeric value, which is used as the
            // alarm code.
            HandleAlarmAsync(Convert.ToInt64(Code), send, response);
            WaitAlarmResolved(Convert.ToInt64(Code));
        }
        public Task HandleAlarmAsync(Enum Code, IAlarmSend send = null, IAlarmResponse response = null)
        {
            return this.HandleAlarmAsync(Convert.ToInt64(Code), send, response);
        }

        private HashSet<long> recordAlarmCodes = new HashSet<long>();
        /// <summary>
        /// 根据报警ID 引发一个异步的报警
        /// </summary>
        /// <param name="Code">报警ID</param>
        public async Task HandleAlarmAsync(long Code, IAlarmSend send = null, IAlarmResponse response = null)
        {
            // The method has no await, so all of it runs synchronously on the caller's thread and
            // returns a completed task.
            var bInsert = true;
            var bLock = false;
            lock (_LockOrder)
            {
                if (bInsert)
                {
                    lock (recordAlarmCodes)
                    {
                        // The code is marked as in handling even when the checks below do not
                        // queue it. WaitAlarmResolved then waits on the handler already running
                        // for that code.
                        recordAlarmCodes.Add(Code);
                    }
                }

                lock (_lockTemp)
                {
                    // A code already waiting in the queue is not queued twice.
                    bInsert = bInsert && !_tempAlarmEventList.Any(item => item.code == Code);
                    if (bInsert)
                    {
                        try
                        {
                            _lockTempSpinLock.Enter(ref bLock);
                            var curAlarmNum = UnresolvedAlarms.Count(i => i.Equals(Code));
                            // A code is queued when it is not on display. It is also queued when
                            // it shows once but its release is already flagged and not yet
                            // consumed, so a code that recurs after being released is handled
                            // again.
                            if (curAlarmNum == 0 || (curAlarmNum == 1 && _resolvedPLCAlarm.Contains(Code)))
                            {
                                _tempAlarmEventList.Add(new AlarmInfoItem(Code, send, response));
                            }
                        }
                        finally
                        {
                            // 只有在获得锁后才释放锁，否则会异常
                            if (bLock) _lockTempSpinLock.Exit();
                        }
                    }
                }
            }
        }




        /// <summary>
        /// 等待报警解决(完全处理完)
        /// </summary>
        /// <param name="code"></param>
        private void WaitAlarmResolved(long code)
        {
            // Polls once per second until the handler for this code has removed it from
            // recordAlarmCodes. If no handler ever ran for the code, this loops forever.
            bool isWait = true;
            do
            {
                lock (recordAlarmCodes)
                {
                    isWait = recordAlarmCodes.Contains(code);
                }
                if (isWait) Thread.Sleep(1000);
            } while (isWait);
        }

        /// <summary>
        /// 清除所有报警
        /// </summary>
        public void ClearAllAlarm()
        {
            // Only codes from 10000 up are flagged, because their handlers wait in
            // AwaitAlarmResolved. Custom codes below 10000 finish only when their procedures
            // complete.
            lock (_resolvedPLCAlarm)
            {
                foreach (var alarmCode in this.UnresolvedAlarms)
                {
                    // 移除非自定义自动清除的报警（PLC报警码从10000起，等待解除信号）
                    if (alarmCode >= 10000)
                    {
                        _resolvedPLCAlarm.Add(alarmCode);
                    }
                }
            }
        }

        /// <summary>
        /// 报警已解决
        /// </summary>
        /// <param name="code"></param>
        public void HandleAlarmSolved(long code)
        {
            // A code counts as active if it is queued or on display; a code with neither is
            // ignored. The flag it sets is consumed by AwaitAlarmResolved.
            bool contains = false;
            var bLock = false;
            lock (_LockOrder)
            {
                lock (_lockTemp)
                {
                    contains = _tempAlarmEventList.Any(item => item.code == code);
                    if (!contains)
                    {
                        try
                        {
                            _lockTempSpinLock.Enter(ref bLock);
                            // This check runs only when the code is not queued, and it takes the
                            // spin lock while already holding _lockTemp, which keeps the lock
                            // order.
                            contains = UnresolvedAlarms.Contains(code);
                        }
                        finally
                        {
                            // 只有在获得锁后才释放锁，否则会异常
                            if (bLock) _lockTempSpinLock.Exit();
                        }
                    }
                    if (contains)
                    {
                        lock (_resolvedPLCAlarm)
                        {
                            _resolvedPLCAlarm.Add(code);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 异步等待code的报警解决(完全处理完)
        /// </summary>
        /// <param name="code"></param>
        /// <returns></returns>
        public Task AwaitAlarmResolved(long code)
        {
            // Polls once per second. Remove both tests and consumes the flag, so one release lets
            // exactly one waiter for that code finish.
            return Task.Run(async () =>
            {
                while (true)
                {
                    lock (_resolvedPLCAlarm)
                    {
                        if (_resolvedPLCAlarm.Remove(code))
                            break;
                    }
                    await Task.Delay(1000).ConfigureAwait(false);
                }
            });
        }

        /// <summary>
        /// 报警异步线程方法
        /// </summary>
        public void HandleAlarmAction()
        {
            try
            {
                List<AlarmInfoItem> infoList = null;
                // Swapping in a new list under the lock lets new codes queue while this batch goes
                // through the database work below, which runs outside the lock.
                lock (_lockTemp)
                {
                    if (_tempAlarmEventList.Count > 0)
                    {
                        //刷新画面报警信息
                        infoList = _tempAlarmEventList;
                        _tempAlarmEventList = new List<AlarmInfoItem>();
                        foreach (var item in infoList)
                        {
                            // Each code is put on display before it is written to the database.
                            // The display action therefore sees it on its next tick even if the
                            // database calls are slow.
                            this.Handle(new AlarmEvent() { AlarmID = item.code, IsSolved = false });
                        }
                    }
                }
                if (infoList != null)
                {
                    //插入数据库
                    var codeList = infoList.Select(item => item.code).ToList();
                    InsertBatchAlarm(codeList);
                    //查询数据库
                    var alarmInfos = ToAlarmTableItem(codeList);
                    //处理报警器
                    foreach (var item in infoList)
                    {
                        var alarmInfo = alarmInfos.Find(info => info.AlarmID == item.code);
                        // The handler task is not awaited. Each handler runs until its first wait,
                        // and then the next one starts, so handlers for a batch wait side by side.
                        HandleAndWaitAlarm(item, alarmInfo);
                    }
                }
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// 处理并等待解决报警
        /// </summary>
        /// <param name="item"></param>
        /// <param name="alarmInfo"></param>
        /// <returns></returns>
        private async Task HandleAndWaitAlarm(AlarmInfoItem item, AlarmTableItem alarmInfo)
        {
            try
            {
                //报警ID执行异步响应
                //找到指定id的对象并处理
                List<Task> customProcedures = new List<Task>();
                if (customizeAlarmIdDict.ContainsKey(item.code))
                {
                    foreach (var alarmType in customizeAlarmIdDict[item.code])
                    {
                        // A new instance is resolved from the container for each alarm. The type
                        // must derive from AbstractAlarmProcedureParent, or the next assignment
                        // throws and the outer catch skips straight to removing the alarm.
                        var procedure = IoC.GetInstance(alarmType, null) as IAlarmProcedure;
                        //此处是特殊接口，将报警码 报警信息 等挂载到 自定义接口上
                        (procedure as AbstractAlarmProcedureParent).AlarmInfo = new AlarmInfo()
                        {
                            AlarmID = item.code,
                            AlarmMessage = alarmInfo.AlarmMessage,
                            AlarmMessageEN = alarmInfo.AlarmMessageEN,
                            AlarmReason = alarmInfo.AlarmReason,
                            AlarmSolution = alarmInfo.AlarmSolution,
                            AlarmType = alarmInfo.AlarmType,
                            TriggerTime = alarmInfo.TriggerTime
                        };
                        try
                        {
                            // Every bound procedure is started before the range checks below, so
                            // they all run side by side.
                            var pt = procedure?.HandleAsync(item.send, item.response);
                            customProcedures.Add(pt);
                        }
                        catch (Exception ex)
                        {
                            LogManagerExtension.LogErrorWrite(ex.Message, "Alarm");
                        }
                    }
                }
                //根据码范围进行 报警处理
                if (item.code < 0)
                {
                    LogManagerExtension.LogErrorWrite(LangGet.GetMessage("AlarmServiceIDCannotBeNegative"), "Alarm");
                }
                else if (item.code >= 0 && item.code < 10000) //0 - 9999	自定义代码
                {
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceCustomAlarmTrigger",alarmInfo.AlarmID,alarmInfo.AlarmMessage,alarmInfo.AlarmReason,alarmInfo.AlarmSolution,alarmInfo.AlarmType), "Alarm");
                    await Task.WhenAll(customProcedures).ConfigureAwait(false);
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceCustomAlarmResolved", alarmInfo.AlarmID, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                }
                else if (item.code >= 10000 && item.code < 20000) // 	10000	-	19999	PLC电气故障警报
                {
                    // The logged number is relative to the range start. For example, code 10025 is
                    // logged as 25.
                    LogManagerExtension.LogErrorWrite(LangGet.GetMessage("AlarmServiceElectricalAlarmTrigger", alarmInfo.AlarmID - 10000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                    // Codes from 10000 up finish only after both their bound procedures have
                    // completed and HandleAlarmSolved or ClearAllAlarm has flagged them.
                    customProcedures.Add(AwaitAlarmResolved(item.code));
                    await Task.WhenAll(customProcedures).ConfigureAwait(false);
                    LogManagerExtension.LogErrorWrite(LangGet.GetMessage("AlarmServiceElectricalAlarmResolved", alarmInfo.AlarmID - 10000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                }
                else if (item.code >= 20000 && item.code < 30000) // 	20000	-	29999	PLC电气警告
                {
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceElectricalWarningTrigger", alarmInfo.AlarmID - 20000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                    customProcedures.Add(AwaitAlarmResolved(item.code));
                    await Task.WhenAll(customProcedures).ConfigureAwait(false);
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceElectricalWarningResolved", alarmInfo.AlarmID - 20000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                }
                else if (item.code >= 30000)  //30000-39999	PLC 硬件故障报警
                {
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceHardwareAlarmTrigger", alarmInfo.AlarmID - 30000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                    customProcedures.Add(AwaitAlarmResolved(item.code));
                    await Task.WhenAll(customProcedures).ConfigureAwait(false);
                    LogManagerExtension.LogWarnWrite(LangGet.GetMessage("AlarmServiceHardwareAlarmResolved", alarmInfo.AlarmID - 30000, alarmInfo.AlarmMessage, alarmInfo.AlarmReason, alarmInfo.AlarmSolution, alarmInfo.AlarmType), "Alarm");
                }
            }
            catch (Exception ex)
            {
                LogManagerExtension.LogErrorWrite(ex.Message, "Alarm");
            }

            //移除报警
            Handle(new AlarmEvent() { AlarmID = item.code, IsSolved = true });
            lock (recordAlarmCodes)
            {
                recordAlarmCodes.Remove(item.code);
            }
        }

        private void AlarmEventShowAction()
        {
            // Handle sets this flag whenever the display list changes, so the status is
            // republished at most once per 500 ms tick and only after a change.
            if (!_isCanRefresh) return;
            try
            {
                var bLock = false;
                // -99999 is a marker for "no unresolved alarm". Because it is negative, it can
                // never be a code that was queued.
                var code = -99999L;
                try
                {
                    _lockTempSpinLock.Enter(ref bLock);
                    if (UnresolvedAlarms.Count > 0)
                    {
                        code = UnresolvedAlarms.Last();
                    }
                }
                finally
                {
                    // The flag is cleared right after the snapshot. A change made during the
                    // database work below sets it again and triggers another refresh.
                    _isCanRefresh = false;

                    if (bLock)
                    {
                        _lockTempSpinLock.Exit();
                    }
                }

                if (!code.Equals(-99999L))//最后的报警成功出报警后才开指示灯
                {
                    var alarmInfo = ToAlarmTableItem(code);
                    EquipmentStatusType status = EquipmentStatusType.Normal;
                    var listAlarmID = GetAllAlarmInfo();
                    // The newest alarm decides the status. If it is a Warning, the status is
                    // raised to Alarm when any unresolved alarm has level Alarm; any other level
                    // of the newest alarm gives Alarm. For example, the newest is Warning and an
                    // older one is Alarm, which gives Alarm.
                    if (alarmInfo.AlarmLevel == EquipmentStatusType.Warning.ToString())
                    {
                        bool temp = false;
                        foreach (var item in listAlarmID)
                        {
                            if (item.AlarmLevel == EquipmentStatusType.Alarm.ToString())
                            {
                                temp = true;
                                break;
                            }
                        }
                        if (temp)
                        {
                            status = EquipmentStatusType.Alarm;
                        }
                        else
                        {
                            status = EquipmentStatusType.Warning;
                        }
                    }
                    else
                    {
                        status = EquipmentStatusType.Alarm;
                    }


                    eventAggregator.PublishOnUIThread(new EquipmentStatusChanged() { Description = alarmInfo.AlarmMessage, Status = status });
                }
                else
                {
                    eventAggregator.PublishOnUIThread(new EquipmentStatusChanged() { Description = "", Status = EquipmentStatusType.Idle });
                }
                // Invoked after every published status, whether or not any alarm is active.
                UpdateBackStage?.Invoke();
            }
            catch (Exception ex)
            {
            }
        }

        public long UnresolvedAlarmTop { get; set; }

        public Action UpdateBackStage { get; set; }

        /// <summary>
        /// AlarmEvent 事件总线方式处理
        /// </summary>
        /// <param name="alarm"></param>
        public void Handle(AlarmEvent alarm)
        {
            var bLock = false;
            try
            {
                _lockTempSpinLock.Enter(ref bLock);
                if (alarm != null)
                {
                    if (alarm.IsSolved)
                    {
                        // List.Remove drops only the first occurrence. A code shown twice through
                        // the requeue case in HandleAlarmAsync needs two solved events to
                        // disappear.
                        UnresolvedAlarms.Remove(alarm.AlarmID);
                        _isCanRefresh = true;
                    }
                    else
                    {
                        UnresolvedAlarms.Add(alarm.AlarmID);
                        _isCanRefresh = true;
                    }
                }
            }
            finally
            {
                if (bLock)
                {
                    _lockTempSpinLock.Exit();
                }
            }
            // Subscribers are called after the spin lock is released, so they may call
            // GetAllAlarmInfo or other code that takes it.
            NotificationActionExecute(alarm);
        }

        /// <summary>
        /// 报警触发/解决提示委托
        /// </summary>
        private Action<AlarmEvent> notificationAction;

        /// <summary>
        /// Static, so every AlarmService instance shares this one lock for its subscriber list.
        /// </summary>
        private static object _notifacationObj = new object();

        private void NotificationActionExecute(AlarmEvent alarm)
        {
            lock (_notifacationObj)
            {
                notificationAction?.Invoke(alarm);
            }
        }

        /// <summary>
        /// 添加报警订阅事件
        /// </summary>
        /// <param name="action"></param>
        public void AddNotificationAction(Action<AlarmEvent> action)
        {
            lock (_notifacationObj)
            {
                // Removing before adding means that subscribing the same delegate twice leaves it
                // registered once.
                notificationAction -= action;
            notificationAction += action;
            }
        }

        public void RemoveNotificationAction(Action<AlarmEvent> action)
        {
            lock (_notifacationObj)
            {
                notificationAction -= action;
            }
        }

        /// <summary>
        /// 获取所有报警信息
        /// </summary>
        /// <returns></returns>
        public List<AlarmTableItem> GetAllAlarmInfo()
        {
            List<AlarmTableItem> sourceItems = null;

            long[] alarmRefreshArr = null;

            var bLock = false;
            try
            {
                _lockTempSpinLock.Enter(ref bLock);
                // The list is copied under the spin lock so the database query below works on a
                // fixed snapshot. An empty snapshot ends up as an empty result through the null
                // fallback.
                alarmRefreshArr = new long[UnresolvedAlarms.Count];
                UnresolvedAlarms.CopyTo(alarmRefreshArr);
            }
            finally
            {
                if (bLock)
                {
                    _lockTempSpinLock.Exit();
                }
            }

            if (alarmRefreshArr != null)
            {
                sourceItems = ToAlarmTableItem(alarmRefreshArr.ToList())?.OrderByDescending(s => s.TriggerTime).ToList();
            }
            return sourceItems ?? new List<AlarmTableItem>();
        }

        public event Action PLContinueChanged;

        public void PLCContinue()
        {
            this.AlarmPageCommand?.Invoke("PLCContinue");
        }
        public event Action<string> AlarmPageCommand;

        public bool PLCContinueState
        {
            get { return state; }
            // PLContinueChanged is raised on every set, even when the value does not change.
            set
            {
                this.state = value;
                this.PLContinueChanged?.Invoke();
            }
        }

        private bool state;

        public bool SelectMTBA { get; set; }

        public List<long> MTBAAlarmCodeList { get; set; }

        public List<long> MTBFAlarmCodeList { get; set; }

        private void InsertBatchAlarm(List<long> codeList)
        {
            List<SQLiteParameter[]> param = new List<SQLiteParameter[]>();
            foreach (long code in codeList)
            {
                param.Add(new SQLiteParameter[]
                {
                    new SQLiteParameter("@Code",code),
                    new SQLiteParameter("@Time", DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss"))
                });
            }
            SqliteHelper.ExecuteBatchInsert("Insert Into AlarmRecord Values(@Code,true,@Time)", param);
        }
        /// <summary>
        /// 获取查询报警记录总页数
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        public int GetQueryRecordCount(string sql)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Select Count(*) From AlarmRecord record");
            stringBuilder.Append(" Where record.IsResolved ");
            // The fragment is appended after "Where record.IsResolved", so it must start with a
            // connector. For example, " And record.AlarmID = 10001" counts that code's rows.
            stringBuilder.Append(sql);
            object obj = SqliteHelper.ExecuteScalar(stringBuilder.ToString());
            return int.Parse(obj.ToString());
        }

        public List<AlarmTableItem> QueryResolvedAlarms(string filter, int pageIndex, int pageSize)
        {
            List<AlarmTableItem> listAlarmRecord = new List<AlarmTableItem>();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Select record.AlarmID,lookUpTab.AlarmMessage,lookUpTab.AlarmLevel as AlarmLevel,lookUpTab.AlarmReason,lookUpTab.AlarmType,lookUpTab.AlarmSolution,record.TriggerTime from AlarmRecord record");
            stringBuilder.Append(" Left Join AlarmLookupTab  lookUpTab on lookUpTab.AlarmID==record.AlarmID");
            stringBuilder.Append(" where record.IsResolved");
            stringBuilder.Append(filter);
            // Paging applies only when both values are non-zero. With pageSize 20 and pageIndex 3,
            // the clause becomes "Limit 20 OFFSET(20 * (3-1))", which returns rows 41 to 60.
            if (pageIndex != 0 && pageSize != 0)
            {
                stringBuilder.Append(string.Format(" Limit {0} OFFSET({0} * ({1}-1))", pageSize, pageIndex));
            }
            DataTable dt = SqliteHelper.GetDataTable(stringBuilder.ToString());
            listAlarmRecord = TabletoListHelper.TableToListModel<AlarmTableItem>(dt);
            return listAlarmRecord;
        }

        public List<AlarmCountItem> QueryAllAlarmsStatistics(string filter)
        {
            List<AlarmTableItem> listAlarmRecord = new List<AlarmTableItem>();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("Select record.AlarmID,lookUpTab.AlarmMessage,lookUpTab.AlarmLevel as AlarmLevel,lookUpTab.AlarmReason,lookUpTab.AlarmType,lookUpTab.AlarmSolution,record.TriggerTime from AlarmRecord record");
            stringBuilder.Append(" Left Join AlarmLookupTab  lookUpTab on lookUpTab.AlarmID==record.AlarmID");
            // The filter follows the join directly, so it must be empty or start with its own
            // Where clause.
            stringBuilder.Append(filter);
            DataTable dt = SqliteHelper.GetDataTable(stringBuilder.ToString());
            listAlarmRecord = TabletoListHelper.TableToListModel<AlarmTableItem>(dt);
            List<AlarmCountItem> listAlarmCountItem = new List<AlarmCountItem>();
            List<AlarmCountItem> listAlarmCountItem1 = new List<AlarmCountItem>();
            List<long> tempList = new List<long>();
            int tempLength = listAlarmRecord.Count;
            for (int i = 0; i < tempLength; i++)
            {
                tempList.Add(listAlarmRecord[i].AlarmID);
            }
            List<long> alarmIdWithoutRepeat = new List<long>();
            alarmIdWithoutRepeat = tempList.Distinct().ToList();

            var manager = IoC.Get<IAlarmManager>();

            for (int i = 0; i < alarmIdWithoutRepeat.Count; i++)
            {
                var item = new AlarmCountItem();
                item.Num = i + 1;
                item.AlarmId = alarmIdWithoutRepeat[i];
                // Each distinct code triggers one more lookup query through the IAlarmManager
                // resolved from the container, and a missing code gets the placeholder message.
                item.AlarmMessage = manager.ToAlarmTableItem(alarmIdWithoutRepeat[i]).AlarmMessage;
                item.Count = tempList.FindAll(x => x.Equals(alarmIdWithoutRepeat[i])).ToList().Count;
                listAlarmCountItem.Add(item);
            }
            // Sorting ascending and then reversing gives descending counts. For example, records
            // [10001, 10001, 5] give 10001 with count 2 and 5 with count 1. Num is then renumbered
            // from 1 in that order.
            listAlarmCountItem.Sort((x, y) => { return x.Count.CompareTo(y.Count); });
            listAlarmCountItem.Reverse();

            for (int i = 0; i < listAlarmCountItem.Count; i++)
            {
                var alarmCountItem = listAlarmCountItem[i];
                alarmCountItem.Num = i + 1;
                listAlarmCountItem1.Add(alarmCountItem);
            }
            return listAlarmCountItem1;
        }

        public List<AlarmCountItem> QueryAlarmsStatistics(string filter, int pageIndex, int pageSize)
        {
            List<AlarmCountItem> listAllAlarmCountItems = new List<AlarmCountItem>();
            listAllAlarmCountItems = QueryAllAlarmsStatistics(filter);
            // Paging happens in memory after all statistics are built. With pageIndex 2 and
            // pageSize 10, it skips 10 items and takes the next 10; Skip treats a negative count
            // as zero.
            List<AlarmCountItem> listAlarmCountItem = listAllAlarmCountItems.Skip(pageSize * (pageIndex - 1)).Take(pageSize).ToList();
            return (listAlarmCountItem);
        }

        /// <summary>
        /// 统计报警种类个数
        /// </summary>
        /// <param name="filter"></param>
        /// <returns></returns>
        public int GetQueryStatisticsCount(string filter)
        {
            List<AlarmCountItem> listAllAlarmCountItems = new List<AlarmCountItem>();
            listAllAlarmCountItems = QueryAllAlarmsStatistics(filter);
            // Returns the number of distinct alarm codes matching the filter, not the number of
            // records.
            return (listAllAlarmCountItems.Count);
        }

        public int GetQueryStatisticsCount(long alarmID, string dateTime)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append(" Select count(*) from AlarmRecord");
            stringBuilder.Append(" Where AlarmID= @AlarmID And TriggerTime > @DateTime");
            // Both values are bound as parameters. TriggerTime is stored in "yyyy-MM-dd HH:mm:ss"
            // text, so dateTime should use the same format for the comparison to follow time
            // order.
            object obj = SqliteHelper.ExecuteScalar(stringBuilder.ToString(), new SQLiteParameter("@AlarmID", alarmID), new SQLiteParameter("@DateTime", dateTime));
            return int.Parse(obj.ToString());
        }

        public void ClearAlarmRecord(string filter)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("delete from AlarmRecord");
            // An empty filter deletes every row in AlarmRecord. A -1 from the helper is turned
            // into an exception.
            stringBuilder.Append(filter);
            int num = SqliteHelper.ExecuteNonQuery(stringBuilder.ToString());
            if (num == -1)
            {
                throw new Exception("清空AlarmRecord失败");
            }
        }

        public void ClearMTBAAlarm(string filter)
        {
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.Append("delete from MTBAAlarm");
            stringBuilder.Append(filter);
            int num = SqliteHelper.ExecuteNonQuery(stringBuilder.ToString());
            if (num == -1)
            {
                throw new Exception("清空MTBAAlarm失败");
            }

            // The same filter is applied to MTBAProcess, so it must fit both tables. This delete
            // runs only if the first delete did not report -1.
            StringBuilder stringBuilder2 = new StringBuilder();
            stringBuilder2.Append("delete from MTBAProcess");
            stringBuilder2.Append(filter);
            int num2 = SqliteHelper.ExecuteNonQuery(stringBuilder2.ToString());
            if (num2 == -1)
            {
                throw new Exception("清空MTBAProcess失败");
            }
        }


        ~AlarmService()
        {
            // Calls DestoryAll on the shared AlarmLongThread instance when this object is
            // finalized.
            AlarmLongThread.Instance.DestoryAll();
        }

    }
}
