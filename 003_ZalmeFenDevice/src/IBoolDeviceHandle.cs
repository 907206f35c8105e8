/*
 * Declares a handle for one boolean device value. It offers throwing Get/Set calls and Try
 * variants that return a bool, each with an optional timeout and cancellation token.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    public interface IBoolDeviceHandle : IBaseHandle, IDisposable
    {
        bool GetValue(int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetValue(bool value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetValue(out bool value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetValue(bool value, int timeout = -1, CancellationToken token = default(CancellationToken));
    }
}
