/*
 * Declares a handle for one int device value with its bounds. It offers throwing Get/Set calls and
 * Try variants that return a bool, all with an optional timeout and token.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    public interface IIntDeviceHandle : IBaseHandle, IDisposable
    {
        int GetMaximum();

        int GetMinimum();

        /// <summary>
        /// The bounds above take no timeout or token, while the value calls do.
        /// </summary>
        int GetValue(int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetValue(int value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetValue(out int value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetValue(int value, int timeout = -1, CancellationToken token = default(CancellationToken));
    }
}
