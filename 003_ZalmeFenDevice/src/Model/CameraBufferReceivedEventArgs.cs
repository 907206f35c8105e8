/*
 * Defines the immutable argument objects passed with camera grab events. There are single-frame
 * and multi-frame variants for area cameras (CameraData) and line-scan cameras
 * (LineScanCameraData). Each one carries a validity flag plus a grab error code and description. A
 * separate class wraps an encoded WriteableBitmap. All values are fixed by the constructor and
 * exposed only through getters.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;

namespace ZalmeFen.Device.Model
{
    /// <summary>
    ///  抓图响应事件
    /// </summary>
    public class CameraBufferReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// The null and false initializers are always overwritten by the only constructor; readonly
        /// means a handler cannot alter what the next handler sees.
        /// </summary>
        private readonly CameraData _cameraData = null;
        private readonly bool _isValid = false;
        private readonly int _grabErrorCode;
        private readonly string _grabErrorDescription;

        /// <summary>
        /// 相机图片数据
        /// </summary>
        public CameraData CameraData => _cameraData;

        /// <summary>
        /// 图片数据是否合法
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// 抓图错误代码
        /// </summary>
        public int GrabErrorCode => _grabErrorCode;

        /// <summary>
        /// 抓图错误描述
        /// </summary>
        public string GrabErrorDescription => _grabErrorDescription;

        /// <summary>
        /// 相机抓眼响应事件参数
        /// </summary>
        /// <param name="cameraData">数据</param>
        /// <param name="isValid">是否合法</param>
        /// <param name="errorCode">错误代码</param>
        /// <param name="errorDescription">错误描述</param>
        public CameraBufferReceivedEventArgs(CameraData cameraData, bool isValid, int errorCode, string errorDescription)
        {
            // The image object is stored by reference, not copied, so handlers share the
            // producer's CameraData instance.
            this._isValid = isValid;
            this._cameraData = cameraData;

            _grabErrorCode = errorCode;
            _grabErrorDescription = errorDescription;
        }
    }
    /// <summary>
    /// Line-scan counterpart of CameraBufferReceivedEventArgs; its frame data is a width/height/bit
    /// description plus an unmanaged address, not a managed byte array.
    /// </summary>
    public class LineScanCameraBufferReceivedEventArgs : EventArgs
    {
        private readonly LineScanCameraData _cameraData = null;
        private readonly bool _isValid = false;
        private readonly int _grabErrorCode;
        private readonly string _grabErrorDescription;

        /// <summary>
        /// 相机图片数据
        /// </summary>
        public LineScanCameraData CameraData => _cameraData;

        /// <summary>
        /// 图片数据是否合法
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// 抓图错误代码
        /// </summary>
        public int GrabErrorCode => _grabErrorCode;

        /// <summary>
        /// 抓图错误描述
        /// </summary>
        public string GrabErrorDescription => _grabErrorDescription;

        /// <summary>
        /// 相机抓眼响应事件参数
        /// </summary>
        /// <param name="cameraData">数据</param>
        /// <param name="isValid">是否合法</param>
        /// <param name="errorCode">错误代码</param>
        /// <param name="errorDescription">错误描述</param>
        public LineScanCameraBufferReceivedEventArgs(LineScanCameraData cameraData, bool isValid, int errorCode, string errorDescription)
        {
            this._isValid = isValid;
            // Only the address-bearing object is kept; the memory it points to is neither copied
            // nor owned by these arguments.
            this._cameraData = cameraData;

            _grabErrorCode = errorCode;
            _grabErrorDescription = errorDescription;
        }
    }

    /// <summary>
    /// 图像编码事件参数
    /// </summary>
    public class BitmapEncodeEventArgs : EventArgs
    {
        /// <summary>
        /// 编码后的图像
        /// </summary>
        public WriteableBitmap Bitmap { get; set; }

        /// <summary>
        /// Unlike the other argument classes, Bitmap has a public setter, so a handler can replace
        /// the image seen by later handlers.
        /// </summary>
        public BitmapEncodeEventArgs(WriteableBitmap bitmap)
        {
            Bitmap = bitmap;
        }
    }

    /// <summary>
    /// 多帧抓图响应事件
    /// </summary>
    public class CameraBufferListReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Multi-frame variant: one event delivers a list of frames together with a single validity
        /// flag and error for the whole batch.
        /// </summary>
        private readonly List<CameraData> _cameraData = null;
        private readonly bool _isValid = false;
        private readonly int _grabErrorCode;
        private readonly string _grabErrorDescription;

        /// <summary>
        /// 相机图片数据
        /// </summary>
        public List<CameraData> CameraData => _cameraData;

        /// <summary>
        /// 图片数据是否合法
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// 抓图错误代码
        /// </summary>
        public int GrabErrorCode => _grabErrorCode;

        /// <summary>
        /// 抓图错误描述
        /// </summary>
        public string GrabErrorDescription => _grabErrorDescription;

        /// <param name="cameraData">数据</param>
        /// <param name="isValid">是否合法</param>
        /// <param name="errorCode">错误代码</param>
        /// <param name="errorDescription">错误描述</param>
        public CameraBufferListReceivedEventArgs(List<CameraData> cameraData, bool isValid, int errorCode, string errorDescription)
        {
            this._isValid = isValid;
            // The list reference is kept as passed in, so later changes to it by the producer are
            // visible to handlers.
            this._cameraData = cameraData;

            _grabErrorCode = errorCode;
            _grabErrorDescription = errorDescription;
        }
    }

    /// <summary>
    /// 线阵相机多帧抓图响应事件
    /// </summary>
    public class LineScanCameraBufferListReceivedEventArgs : EventArgs
    {
        /// <summary>
        /// Multi-frame line-scan variant, with the same shared-list behavior as the area-camera
        /// list arguments.
        /// </summary>
        private readonly List<LineScanCameraData> _cameraData = null;
        private readonly bool _isValid = false;
        private readonly int _grabErrorCode;
        private readonly string _grabErrorDescription;

        /// <summary>
        /// 相机图片数据
        /// </summary>
        public List<LineScanCameraData> CameraData => _cameraData;

        /// <summary>
        /// 图片数据是否合法
        /// </summary>
        public bool IsValid => _isValid;

        /// <summary>
        /// 抓图错误代码
        /// </summary>
        public int GrabErrorCode => _grabErrorCode;

        /// <summary>
        /// 抓图错误描述
        /// </summary>
        public string GrabErrorDescription => _grabErrorDescription;

        /// <param name="cameraData">数据</param>
        /// <param name="isValid">是否合法</param>
        /// <param name="errorCode">错误代码</param>
        /// <param name="errorDescription">错误描述</param>
        public LineScanCameraBufferListReceivedEventArgs(List<LineScanCameraData> cameraData, bool isValid, int errorCode, string errorDescription)
        {
            this._isValid = isValid;
            this._cameraData = cameraData;

            _grabErrorCode = errorCode;
            _grabErrorDescription = errorDescription;
        }
    }
}
