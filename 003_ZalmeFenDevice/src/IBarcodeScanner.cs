/*
 * Barcode scanner contracts. The base interface offers synchronous and task-based scans, a barcode
 * event and start and stop grabbing. The image variant adds scans that return a MessageImage for a
 * given Size, plus an image event.
 */
using System;
using System.Drawing;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    using ZalmeFen.Common;
    using ZalmeFen.Device.Interface;

    /// <summary>
    /// Its Task&lt;bool&gt; StopGrabbing has the same parameters as the inherited bool
    /// StopGrabbing, so an implementing class must implement at least one of them explicitly.
    /// </summary>
    public interface IBarcodeImageSanner : IBarcodeScanner, IMwDevice
    {
        bool TryScan(ref MessageImage BarAndImage, int timeout, Size size);

        System.Threading.Tasks.Task<MessageImage> BeginScan(int timeout, Size size);

        /// <summary>
        /// 初始图像事件
        /// </summary>
        event Action<System.Drawing.Image> BarcodeImageEvent;

        /// <summary>
        /// 停止采集图像
        /// </summary>
        /// <returns>操作成功，返回True，否则返回False</returns>
        System.Threading.Tasks.Task<bool> StopGrabbing();
    }

    public interface IBarcodeScanner : IMwDevice
    {
        BarcodeScannerPO PO { get; }

        bool TryScan(out string barcode, int timeout);

        System.Threading.Tasks.Task<string> BeginScan(int timeout);

        event Action<string> BarcodeEvent;

        bool StartGrabbing();

        /// <summary>
        /// 停止采集图像
        /// </summary>
        /// <returns>操作成功，返回True，否则返回False</returns>
        bool StopGrabbing();
    }
}
