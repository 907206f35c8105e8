using System;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Interface
{
    /// <summary>
    /// 设备接口
    /// </summary>
    public interface IMwDevice
    {
        /// <summary>
        /// ID
        /// </summary>
        [Obsolete("请使用PO代替")]
        PersistenceObject ConnectId { get; set; }
        /// <summary>
        /// 名称
        /// </summary>
        [Obsolete]
        string DeviceName { get; }
        /// <summary>
        /// 设备显示名称
        /// </summary>
        [Obsolete]
        string DeviceShowName { get; set; }
        /// <summary>
        /// 设备GUID
        /// </summary>
        Guid DeviceGuid { get; }
        /// <summary>
        /// 设备类型
        /// </summary>
        Devicetype DeviceType { get; }
        /// <summary>
        /// 设备状态
        /// </summary>
        DeviceStatus DeviceStatus { get; }
        /// <summary>
        /// 是否连接
        /// </summary>
        bool IsOpen { get; }
        /// <summary>
        /// 设备超时事件
        /// </summary>
        [Obsolete]
        event DeviceTimeoutEvent DeviceTimeoutEvent;
        /// <summary>
        /// 设备异常事件
        /// </summary>
        [Obsolete]
        event DeviceErrorEvent DeviceErrorEvent;
        /// <summary>
        /// 设备消息事件
        /// </summary>
        [Obsolete]
        event DeviceMessageEvent DeviceMessageEvent;


        /// <summary>
        /// 设备状态改变事件
        /// </summary>
        event System.EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// Alarm callback with a long code and whether that alarm is set or cleared.
        /// </summary>
        event System.Action<long, bool> DeviceAlarmStateChanged;
        /// <summary>
        /// Sets up alarm monitoring so DeviceAlarmStateChanged can be raised.
        /// </summary>
        bool InitAlarm();

        /// <summary>
        /// 设备连接
        /// </summary>
        /// <returns>操作信息</returns>
        DriverLibResult Open();

        /// <summary>
        /// 关闭设备
        /// </summary>
        /// <returns>操作信息</returns>
        DriverLibResult Close();
    }
}
