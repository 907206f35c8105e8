/*
 * Declares a light controller with ChannelNumber channels, each switched, dimmed, queried or
 * software-triggered by a uint channel index. Every call returns a DriverLibResult, and reads fill
 * ref arguments.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System.Runtime.CompilerServices;

    public interface IMwLamp : IMwDevice
    {
        LightPO PO { get; }

        DriverLibResult Turn(uint channel, bool onOff);

        DriverLibResult GetIntensity(uint channel, ref int intensity);

        DriverLibResult SetIntensity(uint channel, int value);

        DriverLibResult GetState(uint channel, ref bool onOff);

        DriverLibResult SoftwareTrigger(uint channel, int time);

        uint ChannelNumber { get; }
    }
}
