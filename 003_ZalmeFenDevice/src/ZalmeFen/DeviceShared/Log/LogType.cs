/*
 * Holds the logger name used for core device log entries.
 */
namespace ZalmeFen.DeviceShared.Log
{
    public class LogType
    {
        public const string DeviceCore = "DeviceCore";
    }
}
