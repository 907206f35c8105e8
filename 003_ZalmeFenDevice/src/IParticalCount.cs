/*
 * Declares a device with ParticalCountPO settings that reads channel one and channel two data into
 * ref doubles, each read returning a bool.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using System.Runtime.CompilerServices;

    public interface IParticalCount : IMwDevice
    {
        ParticalCountPO PO { get; }

        bool GetChannelOneData(ref double number);

        bool GetChannelTwoData(ref double number);
    }
}
