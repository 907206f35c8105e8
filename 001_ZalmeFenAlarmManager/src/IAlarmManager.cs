using ZallavoFramework.Core;
using ZallavoFramework.Core.Events;

using ZalmeFen.AlarmManager.Event;

using Stylet;

using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// AlarmManager:一个通用的报警管理器
    /// 1.此组建为报警管理器
    /// 2.双击Procedure文件夹，添加报警处理过程
    /// 3.此组件启动后直接嵌入使用
    /// </summary>
    public interface IAlarmManager
    {
        //动作
        #region [动作]
        /// <summary>
        /// 打开程序
        /// </summary>
        /// <param name="assemblies">需要加载的程序集</param>
        /// <returns>false=出错</returns>
        bool Open(IEnumerable<Assembly> assemblies);
        /// <summary>
        /// 关闭程序
        /// </summary>
        /// <returns>false=出错</returns>
        bool Close();
        /// <summary>
        /// Callbacks set by the host and run by the manager for PLC alarm reset and for the buzzer.
        /// </summary>
        System.Action ClearPLCAlarm
        {
            get;
            set;

        }
        System.Action RestBuzzer { get; set; }
        System.Action CloseBuzzer { get; set; }
        /// <summary>
        /// The two code lists pick which alarm codes count towards MTBA and towards MTBF.
        /// </summary>
        bool SelectMTBA { get; set; }
         List<long> MTBAAlarmCodeList { get; set; }
         List<long> MTBFAlarmCodeList { get; set; }
        #endregion
        //方法
        #region [方法]
        /// <summary>
        /// 执行报警流程（同步）
        /// </summary>
        /// <param name="code">报警码</param>
        /// <param name="inContext">报警自带数据（如触发报警者密码等）</param>
        /// <param name="outContext">报警呈现数据（如要弹出报警框架构自定义）</param>
        void HandleAlarm(long code, IAlarmSend inContext = null, IAlarmResponse outContext = null);
        /// <summary>
        /// The Enum overloads take an enum member as the alarm code.
        /// </summary>
        void HandleAlarm(Enum code, IAlarmSend inContext = null, IAlarmResponse outContext = null);
        /// <summary>
        /// 执行报警流程（异步）
        /// </summary>
        /// <param name="inContext">详见HandleAlarm(int code, IAlarmSend inContext = null, IAlarmResponse outContext = null)</param>
        /// <param name="outContext"></param>
        /// <returns></returns>
        Task HandleAlarmAsync(long code, IAlarmSend inContext = null, IAlarmResponse outContext = null);
        Task HandleAlarmAsync(Enum code, IAlarmSend inContext = null, IAlarmResponse outContext = null);
        /// <summary>
        /// 解决报警（无条件操作，需报警代码存在）
        /// </summary>
        /// <param name="code">报警码</param>
        void HandleAlarmSolved(long code);

        /// <summary>
        /// 根据报警码获取报警描述等信息
        /// 此为被独立出来后外部使用者调取记录中的alarmId的途径
        /// 否则仅依赖事件
        /// </summary>
        /// <param name="Code"></param>
        /// <returns></returns>
        AlarmTableItem ToAlarmTableItem(long Code);

        /// <summary>
        /// Command raised to the alarm page; PLContinueChanged fires when the PLC continue state
        /// changes.
        /// </summary>
        event System.Action<string> AlarmPageCommand;
        event System.Action PLContinueChanged;

        /// <summary>
        /// 添加报警通知的处理方法
        /// </summary>
        /// <param name="action"></param>
        void AddNotificationAction(System.Action<AlarmEvent> action);
        /// <summary>
        /// 移除报警通知的处理方法
        /// </summary>
        /// <param name="action"></param>
        void RemoveNotificationAction(System.Action<AlarmEvent> action);

        /// <summary>
        /// 运行一个报警
        /// </summary>
        RunResult RunAlarm(long alarmID);

        /// <summary>
        /// 释放一个报警
        /// </summary>
        RunResult ReleaseAlarm(long alarmID);
        #endregion

        //属性
        #region [属性]

        /// <summary>
        /// 报警信息列表
        /// </summary>
        Dictionary<long, AlarmInfo> AlarmInfos { get; }

        /// <summary>
        /// 获取当前未解决报警的报警码
        /// </summary>
        List<long> UnresolvedAlarms { get; }
        /// <summary>
        /// 获取所有的报警信息。1配置文件列表 2数据库记录
        /// </summary>
        /// <returns></returns>
        List<AlarmTableItem> GetAllAlarmInfo();
        /// <summary>
        /// 查询sql内指定数据行的条数
        /// </summary>
        /// <param name="sql"></param>
        /// <returns></returns>
        int GetQueryRecordCount(string sql);
        /// <summary>
        /// 获取已经解决的所有报警记录
        /// </summary>
        /// <returns></returns>
        List<AlarmTableItem> QueryResolvedAlarms(string filter, int pageIndex, int pageSize);
        /// <summary>
        /// 根据条件查询各报警发生次数（不包括未解决报警以及通知）
        /// </summary>
        /// <returns></returns>
        List<AlarmCountItem> QueryAlarmsStatistics(string filter, int pageIndex, int pageSize);

        /// <summary>
        /// 以alarmId为分类计算
        /// 获取报警统计次数，数据库查询结果数量
        /// </summary>
        /// <returns></returns>
        int GetQueryStatisticsCount(string filter);

        /// <summary>
        /// 以时间为分类计算
        /// 获取报警统计次数，数据库查询结果数量
        /// </summary>
        /// <param name="alarmID"></param>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        int GetQueryStatisticsCount(long alarmID, string dateTime);

        /// <summary>
        /// 以months为分类计算
        /// 根据条件查询各报警发生次数，用于导出不限制月份
        /// </summary>
        /// <returns></returns>
        List<AlarmCountItem> QueryAllAlarmsStatistics(string filter);
        
        void ClearAllAlarm();//清空报警数据

        /// <summary>
        /// 根据条件清空报警记录
        /// </summary>
        /// <param name="filter"></param>
        void ClearAlarmRecord(string filter);
        /// <summary>
        /// 根据条件清空MTBA报警记录
        /// </summary>
        /// <param name="filter"></param>
        void ClearMTBAAlarm(string filter);

        #endregion
    }
    /// <summary>
    /// Result of running or releasing an alarm; NotOpen means Open has not succeeded yet.
    /// </summary>
    public enum RunResult
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        Sucess,

        /// <summary>
        /// 未绑定报警操作过程
        /// </summary>
        NotBind,

        /// <summary>
        /// 报警已经运行
        /// </summary>
        AlreadyRun,

        /// <summary>
        /// 报警服务未开启
        /// </summary>
        NotOpen,

        /// <summary>
        /// 报警操作过程失败
        /// </summary>
        Fail
    }
    /// <summary>
    /// Separate release result type; the interface methods above return RunResult instead.
    /// </summary>
    public enum RelsaeResult
    {
        /// <summary>
        /// 操作成功
        /// </summary>
        Sucess,

        Fail
    }
}
