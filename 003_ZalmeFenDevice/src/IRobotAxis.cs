/*
 * Single robot axis contract with jog and jog stop, absolute and relative moves that take no
 * target arguments, a MoveDone wait, soft limit get and set, and state and parameter objects.
 * Motion calls return MotionErrorCode, where NoError means success.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using System;
using System.Collections.Concurrent;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface IRobotAxis
    {
        RobotAxisType axisType { get;set; }
        RobotCoordinate RobotCoordinate { get; }
        #region 控制
        MotionErrorCode Jog(ZalmeFen.Device.Motion.Dir dir);
        MotionErrorCode JogStop();

        MotionErrorCode AbsoluteMove();
        /// <summary>
        /// The timeout defaults to 10000000 unless given, and the token allows the wait to be
        /// cancelled.
        /// </summary>
        bool MoveDone(int timeout = 10000000, CancellationToken token = default);
        Task<MotionErrorCode> AbsoluteMoveAsync();

        AxisState State { get; }
        AxisParam Param { get; }

        MotionErrorCode RelativeMove();

        MotionErrorCode SetSoftPel(double pos);
        MotionErrorCode GetSoftPel(ref double pos);
        MotionErrorCode SetSoftMel(double pos);
        MotionErrorCode GetSoftMel(ref double pos);

        bool IsRefresh { get;set; }

        event Action<string> StateChanged;
        #endregion
    }
}
