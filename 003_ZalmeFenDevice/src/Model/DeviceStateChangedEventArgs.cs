/*
 * Reports a device status change, carrying the time, the new DeviceStatus and an error code; all
 * three values are fixed at construction.
 */
using System;

namespace ZalmeFen.Device.Model
{
    public class DeviceStateChangedEventArgs : EventArgs
    {
        // 报警时间
        public DateTime Time { get; }
        // 报警状态
        public DeviceStatus DeviceState { get; }
        // 报警ID
        public int ErrorCode { get; }

        public DeviceStateChangedEventArgs(DateTime time, DeviceStatus state, int errorCode)
        {
            Time = time;
            DeviceState = state;
            ErrorCode = errorCode;
        }
    }
}
