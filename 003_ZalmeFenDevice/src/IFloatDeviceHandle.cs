/*
 * Declares a handle for one double device value with its bounds. It offers throwing Get/Set calls
 * and Try variants that return a bool, all with an optional timeout and token.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    public interface IFloatDeviceHandle : IBaseHandle, IDisposable
    {
        /// <summary>
        /// The bounds are read without a timeout or token, unlike the value calls below.
        /// </summary>
        double GetMaximum();

        double GetMinimum();

        double GetValue(int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetValue(double value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetValue(out double value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetValue(double value, int timeout = -1, CancellationToken token = default(CancellationToken));
    }
}
