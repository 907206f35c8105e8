/*
 * Contract for the reply side of an alarm: a read-only DataVector, SendDataVector to deliver it,
 * and a SolvedByOthers event with a companion solution string.
 */
using System;

namespace ZalmeFen.AlarmManager
{
    public interface IAlarmResponse
    {
        string SolvedByOthersSolution { get; set; }
        event Action SolvedByOthers;
        /// <summary>
        /// 当报警被解决，发送的数据向量，用于通知报警流程中的某处资源（线程处理信号比对等）。
        /// </summary>
        object DataVector { get;}
        /// <summary>
        /// 当报警被解决后，请使用“通知”提供的中断符，触发下边方法来恢复报警流程后续
        /// </summary>
        void SendDataVector();
    }

    /// <summary>
    /// 当被解决的时候携带的数据类型为T
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public interface IAlarmResponse<in T> : IAlarmResponse
    {
        /// <summary>
        /// Code is write-only, which is what allows T to be declared contravariant with in.
        /// </summary>
        T Code { set; }
    }
}
