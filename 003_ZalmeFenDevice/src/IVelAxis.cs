/*
 * Velocity axis contract that merges the axis, event, function and position interfaces. It adds
 * continuous absolute and incremental moves, each in a blocking and a Task form returning
 * MotionErrorCode.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Motion;
using ZalmeFen.Device.Delta;
using System.Threading.Tasks;
using System.Xml.Serialization;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.Device
{
    public interface IVelAxis : IAxis, IAxisEvent, IAxisFunc, IAxisPosition
    {
        MotionErrorCode ContinuousAbsMove();
        MotionErrorCode ContinuousIncMove();

        Task<MotionErrorCode> ContinuousAbsMoveAsync();
        Task<MotionErrorCode> ContinuousIncMoveAsync();
    }
}
