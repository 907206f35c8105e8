/*
 * Extends the camera contract with line-scan capture. Snap takes a width and height, and
 * SnapByMultiple returns an async stream reader of buffers for a count, a timeout and a
 * cancellation token. It also has an IsSnap flag and a per-buffer event.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using Device.Model;
    using System;
    using System.Runtime.CompilerServices;
    using System.Threading;

    public interface IMwCameraDASLA : IMwCamera, IMwDevice
    {
        event EventHandler<LineScanCameraBufferReceivedEventArgs> LineScanCameraBufferReceived;

        bool IsSnap { get; }

        IAsyncStreamReader<LineScanCameraBufferReceivedEventArgs> SnapByMultiple(int w, int h, int count, int timeout, CancellationToken canceltoken);

        DriverLibResult Snap(int w, int h);

        /// <summary>
        /// ClearBuf and Abort are marked Obsolete, so new code should avoid them.
        /// </summary>
        [Obsolete]
        DriverLibResult ClearBuf(int w = -1, int h = -1);

        [Obsolete]
        void Abort();
    }
}
