/*
 * Holds one message value and exposes it read-only through the interface's SomeData member.
 */
namespace ZalmeFen.AlarmManager
{
    public class AlarmSend<T> : IAlarmSend<T>
    {
        T IAlarmSend<T>.SomeData
        {
            get
            {
                return this.Message;
            }
        }

        public T Message { get; set; }
    }
}
