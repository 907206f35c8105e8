/*
 * Camera setting enums with explicit values starting at 0, so the default of each is its first
 * member: Red, Global, Off, Software or Unknown.
 */
namespace ZalmeFen.Device
{
    public enum CameraBalanceRatio
    {
        Red = 0,
        Green = 1,
        Blue = 2,
    }

    public enum CameraShutterMode
    {
        Global = 0,
        Rolling = 1,
        GlobalReset = 2,
    }

    public enum CameraTriggerMode
    {
        Off = 0,
        On = 1,
    }

    public enum CameraTriggerSource
    {
        Software = 0,
        Hardware = 1,
    }

    public enum CustomPixelFormat
    {
        Unknown = 0,
        Mono8 = 1,
        Yuv422Uyvy = 2,
        Rgb8Packed = 3,
        BayRG8 = 4,
    }
}
