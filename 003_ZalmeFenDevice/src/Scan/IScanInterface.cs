using System;
using System.Collections.Generic;
using ZalmeFen.Driver;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.Scan
{
    public interface IScanInterface : IMwDevice
    {
        #region 公用方法

        /// <summary>
        /// 获取连接设备对应的名称。
        /// </summary>
        /// <param name="friendly">设备群组名称。</param>
        /// <returns>本机任一设备名称。</returns>
        /// <remarks>在驱动层获取设备连接对应的名称。</remarks> 
        string GetUniqueName(string friendly);

        /// <summary>
        /// 获取设备连接群组名。
        /// </summary>
        /// <param name="unique">任一设备名称。</param>
        /// <returns>设备群组名称。</returns>
        /// <remarks>在驱动层获取设备连接群组名称。</remarks> 
        string GetFriendlyName(string unique);

        /// <summary>设备发生变化
        /// </summary>
        event EventHandler<DeviceChangeEventArgs> OnDeviceChange;

        /// <summary>
        /// 发生状态改变
        /// </summary>
        event EventHandler<MDeviceStateChangedEventArgs> ScanDeviceStateChanged;

        /// <summary>网关出错
        /// </summary>
        event EventHandler<GatewayFailedEventArgs> OnGateFailure;

        /// <summary>
        /// Keyed by device name. A name must be present here before it is used with the per-device
        /// calls below.
        /// </summary>
        Dictionary<string, ScanStatus> DeviceNames { get; }

        /// <summary>
        /// 获取包含所有设备的唯一名称的数组
        /// </summary>
        /// <returns>所有设备的唯一名称数组。</returns>
        string[] GetUniqueNames();

        /// <summary>
        /// Counterpart of GetUniqueNames, giving group names that GetUniqueName can turn back into
        /// device names.
        /// </summary>
        string[] GetFriendlyNames();

        /// <summary>
        /// makeActive selects whether the uploaded table becomes the one in use.
        /// correctionTableNumber picks the table slot on the card.
        /// </summary>
        void UploadCorrectionFile(string deviceName, string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber);

        #endregion 公用方法

        #region 状态查询

        /// <summary>
        /// Gets the device connection status.
        /// </summary>
        /// <param name="deviceUniqueName">Name of the unique.</param>
        /// <returns>MConnectionStatus.</returns>
        MConnectionStatus GetDeviceConnectStatus(string deviceUniqueName);

        /// <summary>
        /// 获取设备状态快照
        /// </summary>
        /// <param name="deviceUniqueName">模块的名称</param>
        /// <returns>设备状态的对象<see cref="MDeviceStatusSnapshot" /> .</returns>         
        MDeviceStatusSnapshot GetDeviceStatusSnapshot(string deviceUniqueName);

        #endregion 状态查询

        #region 扫描

        /// <summary>
        /// 开始扫描
        /// </summary>
        /// <param name="uniqueName">Name of the device.</param>
        /// <param name="scriptText">The script text.</param>
        void StartScanning(string uniqueName, string scriptText);

        /// <summary>
        /// Returns whether the pause took effect. Resuming is not offered here, so StartScanning is
        /// what runs a script again.
        /// </summary>
        bool PauseScanning(string uniqueName);

        /// <summary>停止扫描，退出跳转
        /// </summary>
        /// <param name="uniqueName">设备名称</param>
        /// <returns>是否操作成功</returns>
        bool StopScanning(string uniqueName);

        /// <summary>
        /// 开始扫描
        /// </summary>
        /// <param name="uniqueName">Name of the device.</param>
        /// <param name="unit">The unit value.</param>
        /// <param name="scriptText">The script text.</param>
        void StartScanning(string uniqueName, int unit, string scriptText);
        #endregion 扫描

        /// <summary>
        /// power is a percentage, so the expected range is 0 to 100.
        /// </summary>
        void SetLaserPowerPercentage(string deviceName, float power);

        /// <summary>
        /// Returns a driver result rather than throwing, so the caller must check it.
        /// </summary>
        DriverLibResult ConnectDevice(string uniqueName);



        /// <summary>
        /// Mirrors ConnectDevice and uses the same uniqueName key.
        /// </summary>
        DriverLibResult DisconnectDevice(string uniqueName);

        /// <summary>
        /// Refreshes the device list, which can change DeviceNames and raise OnDeviceChange.
        /// </summary>
        void RescanDevices();

        /// <summary>
        /// Rotates the marking field of the named device.
        /// </summary>
        void SetAngle(string deviceName, double angel);

        /// <summary>
        /// Scale, rotation and offsets are applied together with the table given by uiTableId. With
        /// bWaitForAck the call waits for the card, up to uiTimeout.
        /// </summary>
        void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX,
            double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck);
    }
}
