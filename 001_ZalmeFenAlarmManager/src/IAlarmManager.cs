using System.Collections.Generic;
using System.Reflection;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警管理器接口
    /// </summary>
    public interface IAlarmManager
    {
        /// <summary>
        /// 报警信息列表
        /// </summary>
        Dictionary<long, AlarmInfo> AlarmInfos { get; }

        /// <summary>
        /// 载入程序集
        /// </summary>
        bool Open(IEnumerable<Assembly> assemblies);

        /// <summary>
        /// 运行一个报警
        /// </summary>
        RunResult RunAlarm(long alarmID);

        /// <summary>
        /// 释放一个报警
        /// </summary>
        RunResult ReleaseAlarm(long alarmID);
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
