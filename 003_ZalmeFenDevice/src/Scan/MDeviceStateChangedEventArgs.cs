/*
 * Event argument types for device notifications: a string-keyed map of ScanStatus for device
 * changes, an exception with message and device class for a gateway failure, and a time-stamped
 * status change for one named device.
 */
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// 设备状态改变触发事件类
    /// </summary>
    public class DeviceChangeEventArgs : EventArgs
    {
        /// <summary>
        /// Keyed by string; each entry carries one ScanStatus set of flags.
        /// </summary>
        public Dictionary<string, ScanStatus> Devices { get; set; }
    }
    public class GatewayFailedEventArgs : EventArgs
    {
        public Exception InnerException { get; set; }
        public string Message { get; set; }
        public string DeviceClass { get; set; }
    }
    /// <summary>
    /// Time and DeviceState are fixed by the constructor, while handlers can still reassign
    /// DeviceUniqueName.
    /// </summary>
    public class MDeviceStateChangedEventArgs : EventArgs
    {
        DateTime _time;
        /// <summary>
        /// 设备状态改变发生的时间
        /// </summary>
        public DateTime Time { get => _time; }

        MDeviceStatusCategories _state;
        /// <summary>
        /// 设备变化的状态
        /// </summary>
        public MDeviceStatusCategories DeviceState { get => _state; }

        /// <summary>
        /// 发生事件的设备单元名称
        /// </summary>
        public string DeviceUniqueName { get; set; }

        int _errorCode;
        public MDeviceStateChangedEventArgs(DateTime time, MDeviceStatusCategories state, string uniqueName)
        {
            _time = time;
            _state = state;
            DeviceUniqueName = uniqueName;
        }
    }
}
