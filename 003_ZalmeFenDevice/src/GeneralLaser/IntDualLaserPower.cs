/*
 * Closes the generic dual laser power model over double values.
 */
using ZalmeFen.Device.GeneralLaser.DataModel;

namespace ZalmeFen.Device.GeneralLaser
{
    public class IntDualLaserPower : DualLaserPower<double> { }
}
