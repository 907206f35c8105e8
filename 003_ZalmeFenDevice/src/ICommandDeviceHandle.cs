/*
 * Declares a handle that runs a device command and checks whether it is still executing. Each call
 * takes an optional timeout and cancellation token.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    public interface ICommandDeviceHandle : IBaseHandle, IDisposable
    {
        bool Execute(int timeout = -1, CancellationToken token = default(CancellationToken));

        bool IsExecuteing(int timeout = -1, CancellationToken token = default(CancellationToken));
    }
}
