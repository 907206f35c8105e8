/*
 * Alarm event delegate and two severities, Alarm and Warning.
 */
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.Model
{
    public delegate void AlarmEvent(object sender, AlarmEventArgs args);
    public enum AlarmLevel
    {
        Alarm,
        Warning
    }
}
