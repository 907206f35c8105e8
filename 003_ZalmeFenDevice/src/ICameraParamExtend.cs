/*
 * Gives the same keys as ICameraExtend but returns parameter objects, so each typed name key
 * yields a bool, string, command, enum, float or int parameter.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;

    public interface ICameraParamExtend
    {
        IBoolDeviceParam this[BoolStr name] { get; }

        IStringDeviceParam this[StringStr name] { get; }

        ICommandDeviceParam this[CommandStr name] { get; }

        IEnumDeviceParam this[EnumStr name] { get; }

        IFloatDeviceParam this[FloatStr name] { get; }

        IIntDeviceParam this[IntStr name] { get; }
    }
}
