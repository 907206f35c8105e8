/*
 * Declares a handle for reading and writing a slice of boolean values on a device, chosen by start
 * index and length. It offers throwing Get/Set calls, Try variants that return a bool with the
 * data in or out, and a total length query.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public interface IBoolArrayDeviceHandle : IBaseHandle, IDisposable
    {
        /// <summary>
        /// startIndex and length pick the slice. timeout defaults to -1 and token defaults to none,
        /// so callers may leave out both.
        /// </summary>
        IList<bool> GetArray(int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetArray(IList<bool> valueArray, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetArray(out IList<bool> value, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetArray(IList<bool> value, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        int GetLength();
    }
}
