/*
 * One robot coordinate frame with six IRobotAxis members and a combined AxisParam. Blocking moves
 * take five values and a config object, while the Task forms take only a timeout and a token.
 * WaitMotionDone uses the same 10000000 default timeout, and GetRobotPos returns six pose values
 * through out parameters.
 */
using ZalmeFen.Device.Motion;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeFen.Device
{
    public interface IRobotCoordinate
    {
        IRobotAxis Axis1 { get; }
        IRobotAxis Axis2 { get; }
        IRobotAxis Axis3 { get; }
        IRobotAxis Axis4 { get; }
        IRobotAxis Axis5 { get; }
        IRobotAxis Axis6 { get; }
        AxisParam CombineParam { get; }

        bool GetRobotPos(out double x, out double y, out double z, out double rx, out double ry, out double rz);
        bool WaitMotionDone(int timeout = 10000000, CancellationToken token = default);
        void BeginSetPos();

        bool RelativeMove(double offset1, double offset2, double offset3, double offset4, double offset5, object config);
        Task<bool> RelativeMoveAsync(int timeout = 10000000, CancellationToken token = default);
        bool AbsoluteMove(double pos1, double pos2, double pos3, double pos4, double pos5, object config);
        Task<bool> AbsoluteMoveAsync(int timeout = 10000000, CancellationToken token = default);
    }
}
