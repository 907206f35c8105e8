using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Scan;
using System;
using System.Collections;
using System.Collections.Generic;

namespace ZalmeFen.Device
{
    public class NullScanDevice : IMwScanDevice
    {
        /// <summary>
        /// Null for every name, including one a caller has just connected, because ConnectDevice
        /// stores nothing.
        /// </summary>
        public IMwScanItem this[string name] => null;

        public PersistenceObject ConnectId { get; set; }

        public string DeviceName { get; protected set; }

        public string DeviceShowName { get; set; }

        public Guid DeviceGuid { get; protected set; }

        public Devicetype DeviceType { get; protected set; } = Devicetype.SCAN;

        public DeviceStatus DeviceStatus { get; protected set; }

        public bool IsOpen { get; private set; }

        /// <summary>
        /// Read-only with no initializer, so it stays null for the whole life of the object.
        /// </summary>
        public Dictionary<string, ScanStatus> DeviceNames { get; }

        /// <summary>
        /// Returns the same NullScan instance on every read; it is created together with this
        /// object.
        /// </summary>
        public IMwScan Scan => scan;

        public ScanCardPO PO => ConnectId as ScanCardPO;

        #region 事件
        /// <summary>
        /// 设备的连接状态发生变化
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;
        /// <summary>
        /// 扫描程序发生变化
        /// </summary>
        public event EventHandler<DeviceChangeEventArgs> OnDeviceChange;
        public event EventHandler<MDeviceStateChangedEventArgs> ScanDeviceStateChanged;
        /// <summary>
        /// 出现gateway failure时，会产生error事件
        /// </summary>
        public event EventHandler<GatewayFailedEventArgs> OnGateFailure;
        private event Action<long, bool> deviceAlarmStateChanged;

        /// <summary>
        /// 设备功能启动超时
        /// </summary>
        public event DeviceTimeoutEvent DeviceTimeoutEvent;
        /// <summary>
        /// 设备错误
        /// </summary>
        public event DeviceErrorEvent DeviceErrorEvent;
        /// <summary>
        /// 设备通知消息
        /// </summary>
        public event DeviceMessageEvent DeviceMessageEvent;
        /// <summary>
        /// Reachable only through an IMwDevice reference; handlers are kept in the private
        /// deviceAlarmStateChanged.
        /// </summary>
        event Action<long, bool> Interface.IMwDevice.DeviceAlarmStateChanged
        {
            add
            {
                this.deviceAlarmStateChanged += value;
            }

            remove
            {
                this.deviceAlarmStateChanged -= value;
            }
        }
        public virtual bool InitAlarm()
            => true;


        #endregion

        /// <summary>
        /// Field initializers run before any constructor body, so Scan never returns null.
        /// </summary>
        private IMwScan scan = new NullScan();
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 连接指定的激光扫描设备
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public DriverLibResult ConnectDevice(string uniqueName)
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 断开指定的激光扫描设备
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public DriverLibResult DisconnectDevice(string uniqueName)
        {
            return DriverLibResult.DriverLibNoError;
        }
        /// <summary>
        /// Reports NotConnected for any name, even after ConnectDevice has reported success.
        /// </summary>
        public MConnectionStatus GetDeviceConnectStatus( string deviceUniqueName)
        {
            return  MConnectionStatus.NotConnected;
        }
        public MDeviceStatusSnapshot GetDeviceStatusSnapshot(string deviceUniqueName)
        {
            // Builds a new snapshot with its parameterless constructor on each call; it carries no
            // data from this device.
            return  new MDeviceStatusSnapshot();
        }

        /// <summary>
        /// 获取设备的类友好名称
        /// </summary>
        /// <param name="unique"></param>
        /// <returns></returns>
        public string GetFriendlyName(string unique)
        {
            return null;
        }

        /// <summary>
        /// 获取该驱动库下所有连接设备的类友好名称
        /// </summary>
        /// <returns></returns>
        public string[] GetFriendlyNames()
        {
            // Returns null rather than an empty array, so a foreach over the result throws; test
            // the result before looping.
            return null;
        }

        /// <summary>
        /// 获取设备的FrontEnd类友好名称
        /// </summary>
        /// <param name="friendly"></param>
        /// <returns></returns>
        public string GetUniqueName(string friendly)
        {
            return null;
        }


        /// <summary>
        /// 获取所有连接设备的FrontEnd类友好名称
        /// </summary>
        /// <returns></returns>
        public string[] GetUniqueNames()
        {
            // Also returns null, so it needs the same check before looping.
            return null;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        /// <summary>
        /// 暂停扫描
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public bool PauseScanning(string uniqueName)
        {
            // Returns false while StopScanning returns true, so a pause reports failure and a stop
            // reports success.
            return false;
        }


        /// <summary>
        /// 重新扫描设备端口
        /// </summary>
        public void RescanDevices()
        {
        }

        /// <summary>
        /// The file name, the scales, the rotation, the offsets and the wait flag are all ignored;
        /// nothing is sent.
        /// </summary>
        public void SendCorrectionData(string deviceName, uint uiTableId, string strCorrTableFileName, double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForAck)
        {
        }

        public void SetAngle(string deviceName, double angel)
        {
        }

        public void SetLaserPowerPercentage(string deviceName, float power)
        {
        }

        /// <summary>
        /// 启动激光扫描
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <param name="scriptText"></param>
        public void StartScanning(string uniqueName, string scriptText)
        {
        }
        public void StartScanning(string uniqueName, int unit, string scriptText)
        {
        }

        /// <summary>
        /// 停止激光扫描
        /// </summary>
        /// <param name="uniqueName"></param>
        /// <returns></returns>
        public bool StopScanning(string uniqueName)
        {
            return true;
        }

        public void UploadCorrectionFile(string deviceName, string correctionTableFileData, string correctionTableFileName, bool makeActive, int correctionTableNumber)
        {
        }

        /// <summary>
        /// The demo device holds no scan item, so enumerating it yields nothing.
        /// </summary>
        IEnumerator<IMwScanItem> IEnumerable<IMwScanItem>.GetEnumerator()
        {
            // The yield break makes this an iterator that ends on its first MoveNext.
            yield break;
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            // Casts to the generic interface so that both enumeration paths share the same empty
            // iterator.
            return ((IEnumerable<IMwScanItem>)this).GetEnumerator();
        }
    }
}
