/*
 * Declares two interpolated-motion channels, MoveCS1 and MoveCS2, each exposed as an
 * IInterpolationMove.
 */
namespace ZalmeFen.Device
{
    using Device.Interface;

    public interface ICardInterpolationExtend
    {
        IInterpolationMove MoveCS1 { get; }

        IInterpolationMove MoveCS2 { get; }
    }
}
