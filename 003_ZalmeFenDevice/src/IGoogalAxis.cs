/*
 * Declares a PID-equipped axis that uploads and downloads reference data by index and count, and
 * waits for homing synchronously or asynchronously. It also exposes an ActionBeforeHome hook that
 * returns bool.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    public interface IGoogalAxis : IPid
    {
        bool UploadAxisRefMP(short index, ref Double axis_ref, short count);
        bool DownloadAxisRefMP(short index, ref Double axis_ref, short count);
        bool WaitHome(int timeout, CancellationToken token);
        Task<bool> WaitHomeAsync(int timeout, CancellationToken token);
        event Func<bool> ActionBeforeHome;
    }
}
