/*
 * Declares a handle for reading and writing a slice of int values on a device, chosen by start
 * index and length. It offers throwing Get/Set calls, Try variants returning a bool, and a total
 * length query.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public interface IIntArrayDeviceHandle : IBaseHandle, IDisposable
    {
        /// <summary>
        /// startIndex and length pick the slice. timeout defaults to -1 and token to none, so both
        /// may be left out.
        /// </summary>
        IList<int> GetArray(int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetArray(IList<int> valueArray, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetArray(out IList<int> value, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetArray(IList<int> value, int startIndex, int length, int timeout = -1, CancellationToken token = default(CancellationToken));

        int GetLength();
    }
}
