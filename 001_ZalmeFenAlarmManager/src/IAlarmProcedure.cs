/*
 * Contract for an alarm-handling step. HandleAsync receives the sending context and the response
 * object, and TryLockPage exposes a settable list of strings.
 */
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警处理的过程
    /// </summary>
    public interface IAlarmProcedure
    {
        /// <summary>
        /// 报警处理函数。
        /// 在非UI线程执行
        /// </summary>
        /// <returns></returns>
        Task HandleAsync(IAlarmSend inContext, IAlarmResponse outContext);
        List<string> TryLockPage { get; set; }
       
    }
}
