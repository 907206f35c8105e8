/*
 * Describes one scan device. It joins scanning and file calls from its base interfaces with
 * read-only configuration, naming, connect and disconnect calls, and a state-change event.
 */
using System;
using ZalmeFen.Data.Production.Models;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Driver;
using ZalmeFen.Data.Driver.Models;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// 扫描设备接口
    /// </summary>
    public interface IMwScanItem : IBaseScanning, IScanFile
    {
        /// <summary>
        /// 扫描设备配置
        /// </summary>
        ScanCardPara PO { get; }

        bool IsOffline { get; set; }

        bool IsSpiralExplode { get; }

        string UniqueName { get; set; }

        string ShowName { get; }

        void Connect();

        void DisConnect();

        event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        /// <summary>
        /// Settable here, and this interface does not require the event above to fire on a set.
        /// </summary>
        DeviceStatus ConnectStatus { get; set; }

    }
}
