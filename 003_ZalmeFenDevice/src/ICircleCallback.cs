/*
 * Declares a member of a cyclic read loop. It exposes a ReadPriority, ReadIfChanged and
 * RemoveDifference calls that take a timeout and token, and an IsSetted task that completes with a
 * bool.
 */
namespace ZalmeFen.Device
{
    using System.Threading;
    using System.Threading.Tasks;

    public interface ICircleCallback
    {
        int ReadPriority { get; }

        bool ReadIfChanged(int timeout = -1, CancellationToken token = default(CancellationToken));

        bool RemoveDifference(int timeout = -1, CancellationToken token = default(CancellationToken));

        Task<bool> IsSetted();
    }
}
