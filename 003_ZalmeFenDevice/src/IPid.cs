/*
 * Groups a position PID accessor and a velocity PID accessor.
 */
namespace ZalmeFen.Device
{
    public interface IPid
    {
        IPosPid PosPid { get; }

        IVelPid VelPid { get; }
    }
}
