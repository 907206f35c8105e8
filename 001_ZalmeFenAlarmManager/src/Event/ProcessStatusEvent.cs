/*
 * Event payload carrying a single flag, IsStart, which is set through the constructor and can be
 * changed afterwards.
 */
namespace ZalmeFen.AlarmManager.Event
{
    public class ProcessStatusEvent
    {
        private bool _isStart;
        public bool IsStart
        {
            get { return _isStart; }
            set { _isStart = value; }
        }
        public ProcessStatusEvent(bool isStart)
        {
            _isStart = isStart;
        }
    }
}
