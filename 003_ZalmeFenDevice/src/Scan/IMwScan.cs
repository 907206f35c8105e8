using System;
using System.Collections;
using System.Collections.Generic;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device.Scan
{
    /// <summary>
    /// 扫描设备管理接口
    /// </summary>
    public interface IMwScan : IEnumerable<IMwScanItem>
    {
        /// <summary>
        /// 设置扫描卡硬件保护对象
        /// </summary>
        /// <param name="PO"></param>
        void SetPO(ScanCardPO PO);

        /// <summary>初始化所有设备
        /// </summary>
        /// <returns></returns>
        bool Initalize();

        /// <summary>重置扫描设备
        /// </summary>
        /// <returns></returns>
        bool RescanDevices();

        /// <summary>关闭管理器
        /// </summary>
        /// <returns></returns>
        bool Close();

        /// <summary>设备列表发生变更
        /// </summary>
        event EventHandler DeviceListChanged;

        /// <summary>扫描设备网关出错
        /// </summary>
        event EventHandler ScanDeviceGatewayFailed;

        /// <summary>设备状态发生变更
        /// </summary>
        event EventHandler DeviceStatusChanged;
    }

}
