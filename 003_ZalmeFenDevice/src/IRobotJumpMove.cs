/*
 * Jump-move contract with a settable LimitZ and four move kinds, relative or absolute. Each takes
 * a velocity and has a Task form with a timeout defaulting to 10000000 and a cancellation token.
 */
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    public interface IRobotJumpMove
    {
        double LimitZ { get; set; }
        // 同向高度 插补 runrelative
        bool JLInteropRelativeMove(double vel);
        /// <summary>
        /// The Task form adds the timeout and token to the same velocity argument.
        /// </summary>
        Task<bool> JLInteropRelativeMoveAsync(double vel, int timeout = 10000000, CancellationToken token = default);
        // 同向高度 插补 runabsolute
        bool JLInteropAbsoluteMove(double vel);
        Task<bool> JLInteropAbsoluteMoveAsync(double vel, int timeout = 10000000, CancellationToken token = default);
        // 同向高度 MOVET                 
        bool JSRelativeMove(double vel);
        Task<bool> JSRelativeMoveAsync(double vel, int timeout = 10000000, CancellationToken token = default);
        // 同向高度 
        bool JSAbsoluteMove(double vel);
        Task<bool> JSAbsoluteMoveAsync(double vel, int timeout = 10000000, CancellationToken token = default);



    }
}
