/*
 * Camera connection kinds GigE, Usb and CameraLink, plus UnKnown.
 */
namespace ZalmeFen.Device.Model
{
    public enum CameraType
    {
        GigE,
        Usb,
        CameraLink,
        UnKnown
    }
}
