/*
 * Gives alarm procedures two base classes that both satisfy IAlarmProcedure, each bridging a
 * synchronous and an asynchronous entry point. The sync-first class implements HandleAsync by
 * running Handle as a task, while the async-first class implements Handle by blocking on
 * HandleAsync. Both carry an AlarmInfo and a TryLockPage list from their shared parent.
 */
using JetBrains.Annotations;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalmeFen.AlarmManager
{
    public abstract class AbstractAlarmProcedureParent
    {
        public List<string> TryLockPage { get; set; }

        public AlarmInfo AlarmInfo { get; set; }
    }

    /// <summary>
    /// 报警过程抽象类
    /// </summary>
    [Obsolete("建议使用AbstractAlarmAsyncProcedure")]
    public abstract class AbstractAlarmProcedure : AbstractAlarmProcedureParent,IAlarmProcedure
    {
        /// <summary>
        /// 操作过程实现同步调用
        /// 默认调用异步方法仅做过渡使用
        /// 建议继承使用专门异步方法
        /// </summary>
        public abstract void Handle([CanBeNull] IAlarmSend inContext = null, [CanBeNull] IAlarmResponse outContext = null);

        Task IAlarmProcedure.HandleAsync(IAlarmSend inContext, IAlarmResponse outContext)
        {
            // Handle runs as a started task, and an exception it throws surfaces through the
            // returned task instead of reaching the caller directly.
            return Task.Factory.StartNew(() => Handle(inContext, outContext));
        }
    }

    /// <summary>
    /// 异步报警操作过程
    /// </summary>
    public abstract class AbstractAlarmAsyncProcedure : AbstractAlarmProcedureParent, IAlarmProcedure
    {
        /// <summary>
        /// 异步方法默认调用异步实现
        /// </summary>
        public abstract Task HandleAsync([CanBeNull] IAlarmSend inContext = null, [CanBeNull] IAlarmResponse outContext = null);

        /// <summary>
        /// 同步操作核心调用使用的异步任务完成
        /// </summary>
        public void Handle(IAlarmSend inContext = null, IAlarmResponse outContext = null)
        {
            // Wait blocks the calling thread until the task ends and rethrows any failure wrapped
            // in an AggregateException.
            HandleAsync(inContext, outContext).Wait();
        }
    }
}
