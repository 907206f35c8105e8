/*
 * Adds the line-scan camera members to NullCamera without doing any capture: Snap and ClearBuf
 * report success, Abort does nothing, and IsSnap stays false.
 */
using ZalmeFen.Device.Exceptions;
using ZalmeFen.Device.Model;
using System;
using System.Threading;

namespace ZalmeFen.Device
{
    public class NullImageCamera : NullCamera, IMwCameraDASLA
    {
        public bool IsSnap { get; private set; } = false;
        public event EventHandler<LineScanCameraBufferReceivedEventArgs> LineScanCameraBufferReceived;

        public void Abort()
        {
           
        }

        public DriverLibResult ClearBuf(int w = -1, int h = -1)
        {
           
            return DriverLibResult.DriverLibNoError;
        }

        public DriverLibResult Snap(int w, int h)
        {
            return DriverLibResult.DriverLibNoError;

        }

        /// <summary>
        /// Returns null instead of a stream, so callers must test for null before reading; the
        /// count, the timeout and the token are ignored.
        /// </summary>
        public IAsyncStreamReader<LineScanCameraBufferReceivedEventArgs> SnapByMultiple(int w, int h, int count, int timeout, CancellationToken canceltoken )
        {
            return null;    
        }
    }
}
