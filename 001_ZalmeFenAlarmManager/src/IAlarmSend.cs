/*
 * Marker interface for alarm triggers, with a covariant generic variant that exposes SomeData.
 */
namespace ZalmeFen.AlarmManager
{
    /// <summary>
    /// 报警的发起条件
    /// </summary>
    public interface IAlarmSend
    {

    }

    public interface IAlarmSend<out T> : IAlarmSend
    {
        T SomeData { get; }
    }
}
