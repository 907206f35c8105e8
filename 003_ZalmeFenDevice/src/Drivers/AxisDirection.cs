/*
 * Axis selector enumeration, numbered 0 to 4 in declaration order.
 */
namespace ZalmeFen.Device.Drivers
{
    public enum AxisDirection
    {
        X,
        Y,
        Z,
        TH,
        Vel
    }
}
