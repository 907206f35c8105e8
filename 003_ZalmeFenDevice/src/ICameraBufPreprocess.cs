/*
 * Declares one processing step that takes camera data and returns camera data.
 */
namespace ZalmeFen.Device
{
    using Device.Model;

    public interface ICameraBufPreprocess
    {
        CameraData Process(CameraData data);
    }
}
