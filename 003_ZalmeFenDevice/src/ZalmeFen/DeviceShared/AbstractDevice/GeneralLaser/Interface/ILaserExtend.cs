/*
 * Declares a start call and a stop call for a laser cycle.
 */
namespace ZalmeFen.DeviceShared.AbstractDevice.GeneralLaser.Interface
{
    public interface ILaserExtend
    {
        void StartCicle();
        void StopCircle();
    }
}
