/*
 * Declares typed indexers that map each kind of name key (bool, string, command, enum, float, int)
 * to the matching device handle. The type of the key picks the type of the handle.
 */
namespace ZalmeFen.Device
{
    using Device.Interface;
    using Device.Model;

    public interface ICameraExtend
    {
        IBoolDeviceHandle this[BoolStr name] { get; }

        IStringDeviceHandle this[StringStr name] { get; }

        ICommandDeviceHandle this[CommandStr name] { get; }

        IEnumDeviceHandle this[EnumStr name] { get; }

        IFloatDeviceHandle this[FloatStr name] { get; }

        IIntDeviceHandle this[IntStr name] { get; }
    }
}
