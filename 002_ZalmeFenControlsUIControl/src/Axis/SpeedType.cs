/*
 * Lists three speed levels: Low, Mid and High.
 */
using ZalmeFen.Device;

namespace ZalmeFen.Controls.UIControl.Axis
{
    internal enum SpeedType
    {
        Low,
        Mid,
        High
    }
}
