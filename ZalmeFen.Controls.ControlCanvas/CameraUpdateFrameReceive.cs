/*
 * Attaches one frame handler per camera that copies each valid frame's bytes on the thread raising
 * the event, then queues the bitmap update and the callback on the dispatcher of the thread that
 * called StartUIFrame. A static dictionary, locked on every access, remembers each camera's
 * handler so StopUIFrame can detach it. StartUIFrame calls StopUIFrame first, so restarting never
 * leaves two handlers on one camera.
 */
using System;
using System.Collections.Generic;
using System.Windows.Threading;
using ZalmeFen.Device;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Controls.ControlCanvas.DrawingControl
{
    /// <summary>
    /// Hands the frames a camera grabs to a view: each frame becomes the camera's WriteableBitmap on
    /// the thread that started the hand-off (the UI thread) and is passed to camera.OnUpdateImage.
    /// </summary>
    public static class CameraUpdateFrameReceive
    {
        private static readonly Dictionary<MwCamera, EventHandler<CameraBufferReceivedEventArgs>> receivers = new Dictionary<MwCamera, EventHandler<CameraBufferReceivedEventArgs>>();

        public static void StartUIFrame(MwCamera camera, OnUpdateImage onUpdateImage)
        {
            StopUIFrame(camera);
            camera.OnUpdateImage = onUpdateImage;
            // Captured at start, so StartUIFrame must be called on the UI thread.
            var dispatcher = Dispatcher.CurrentDispatcher;
            EventHandler<CameraBufferReceivedEventArgs> receiver = (sender, e) =>
            {
                var frame = e.CameraData;
                if (!e.IsValid || frame?.BufferData == null) return;
                // The queued action works on this copy, so later writes to the camera's buffer
                // cannot change a frame waiting on the dispatcher.
                var pixels = (byte[])frame.BufferData.Clone();
                int width = (int)frame.Width, height = (int)frame.Height, channels = frame.Bit;
                // OnUpdateImage is read when the action runs, so the callback of the latest
                // StartUIFrame is used; a null callback skips the call.
                dispatcher.BeginInvoke(new Action(() => camera.OnUpdateImage?.Invoke(camera.UpdateWritableBitmap(pixels, width, height, channels))));
            };
            lock (receivers) receivers[camera] = receiver;
            camera.CameraBufferReceived += receiver;
        }

        public static void StopUIFrame(MwCamera camera)
        {
            lock (receivers)
            {
                // A camera that was never started returns here unchanged.
                if (!receivers.TryGetValue(camera, out var receiver)) return;
                camera.CameraBufferReceived -= receiver;
                receivers.Remove(camera);
            }
        }
    }
}
