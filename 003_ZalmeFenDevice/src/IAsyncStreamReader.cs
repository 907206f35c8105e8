/*
 * Disposable async reader that is advanced by awaiting MoveNext and then reading Current.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    public interface IAsyncStreamReader<out T> : IDisposable
    {
        T Current { get; }

        Task<bool> MoveNext(CancellationToken cancellationToken);
    }
}
