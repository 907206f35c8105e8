/*
 * Declares extra camera settings for the balance ratio of each CameraBalanceRatio channel and for
 * shutter mode. Getters fill a ref argument, and every call returns a DriverLibResult.
 */
namespace ZalmeFen.Device
{
    public interface ICameraEnhancedExtension
    {
        DriverLibResult GetBalanceRatio(CameraBalanceRatio wb, ref double ratio);

        DriverLibResult SetBalanceRatio(CameraBalanceRatio wb, double ratio);

        DriverLibResult GetShutterMode(ref CameraShutterMode shutterMode);

        DriverLibResult SetShutterMode(CameraShutterMode shutterMode);
    }
}
