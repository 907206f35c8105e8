using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace ZalmeFen.Device.NullDevice
{
    public class NullCognexDevice : IBarcodeImageSanner
    {
        public PersistenceObject ConnectId { get; set; }

        public string DeviceName => string.Empty;

        public string DeviceShowName { get; set; }

        /// <summary>
        /// Fixed at false and not tied to Open, so code that checks IsOpen after Open sees the
        /// device as closed.
        /// </summary>
        public bool IsOpen => false;

        #region 事件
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
        /// 状态改变事件
        /// </summary>
        public event EventHandler<DeviceStateChangedEventArgs> DeviceStateChanged;

        public event Action<long, bool> DeviceAlarmStateChanged;
        public virtual bool InitAlarm()
            => true;
        #endregion
        public DriverLibResult Close()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Open()
        {
            return DriverLibResult.DriverLibNoError;
        }

        public Guid DeviceGuid { get; } = Guid.NewGuid();

        public Devicetype DeviceType { get; } = Devicetype.BarcodeScanner;

        public DeviceStatus DeviceStatus { get; private set; } = DeviceStatus.UnConnected;
        public BarcodeScannerPO PO => ConnectId as BarcodeScannerPO;

        /// <summary>
        /// 异步扫描二维码事件，扫描到二维码后，拍照并触发该事件
        /// </summary>
        public event Action<Image> BarcodeImageEvent;

        /// <summary>
        /// 异步扫描二维码事件，扫描到二维码后触发该事件
        /// </summary>
        public event Action<string> BarcodeEvent;

        /// <summary>
        /// Returns a finished Task whose result is null.
        /// </summary>
        public Task<MessageImage> BeginScan(int timeout, Size size)
        {
            return Task.FromResult<MessageImage>(null);
        }

        /// <summary>
        /// The task is already complete, so awaiting it returns null at once, whatever the timeout.
        /// </summary>
        public Task<string> BeginScan(int timeout)
        {
            return Task.FromResult<string>(null);
        }

        public bool StartGrabbing()
        {
            return false;
        }

        /// <summary>
        /// A finished Task with result false, like the interface version below.
        /// </summary>
        public Task<bool> StopGrabbing()
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// BarAndImage is left as the caller passed it; only the false result shows that no code
        /// was read.
        /// </summary>
        public bool TryScan(ref MessageImage BarAndImage, int timeout, Size size)
        {
            return false;
        }

        public bool TryScan(out string barcode, int timeout)
        {
            // Set to an empty string rather than null, so callers can use barcode without a null
            // check even though the scan failed.
            barcode = "";
            return false;
        }

        /// <summary>
        /// Runs when StopGrabbing is called through an IBarcodeScanner reference; a call through a
        /// NullCognexDevice reference gets the Task version instead.
        /// </summary>
        bool IBarcodeScanner.StopGrabbing()
        {
            return false;
        }
    }
}
