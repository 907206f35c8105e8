/*
 * A line-scan camera that passes its line-scan calls to the same object it hands to the MwCamera
 * base. The base covers the general camera members, and the kept reference covers the line-scan
 * ones.
 */
using System;
using System.Threading;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device
{
    /// <summary>
    /// 线扫相机（图像采集卡）：在 MwCamera 之上转交线扫相关的调用。
    /// </summary>
    public class MwCameraDASLA : MwCamera, IMwCameraDASLA
    {
        private readonly IMwCameraDASLA _lineScanLogic;

        /// <summary>
        /// One object serves both as the base camera and as the line-scan logic.
        /// </summary>
        public MwCameraDASLA(IMwCameraDASLA camera) : base(camera)
        {
            _lineScanLogic = camera;
        }

        /// <summary>
        /// Handlers are attached directly to the inner camera's event.
        /// </summary>
        public event EventHandler<LineScanCameraBufferReceivedEventArgs> LineScanCameraBufferReceived
        {
            add => _lineScanLogic.LineScanCameraBufferReceived += value;
            remove => _lineScanLogic.LineScanCameraBufferReceived -= value;
        }

        public bool IsSnap => _lineScanLogic.IsSnap;

        public IAsyncStreamReader<LineScanCameraBufferReceivedEventArgs> SnapByMultiple(int w, int h, int count, int timeout, CancellationToken canceltoken)
        {
            return _lineScanLogic.SnapByMultiple(w, h, count, timeout, canceltoken);
        }

        /// <summary>
        /// Snap checks the inherited IsOpen and returns DriverLibDeviceNotOpen without calling the
        /// driver. SnapByMultiple, ClearBuf and Abort pass through without that check.
        /// </summary>
        public DriverLibResult Snap(int w, int h)
        {
            return !IsOpen ? DriverLibResult.DriverLibDeviceNotOpen : _lineScanLogic.Snap(w, h);
        }

        [Obsolete]
        public DriverLibResult ClearBuf(int w = -1, int h = -1)
        {
            return _lineScanLogic.ClearBuf(w, h);
        }

        [Obsolete]
        public void Abort()
        {
            _lineScanLogic.Abort();
        }
    }
}
