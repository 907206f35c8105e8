/*
 * Declares a name-keyed collection of device handles that can also be enumerated. Each typed key
 * returns a handle of the matching kind, and a plain string returns the base handle. ContainsKey
 * has one overload per key type plus a string overload, so a name can be checked before indexing.
 */
namespace ZalmeFen.Device
{
    using Device.Interface;
    using System.Collections;
    using System.Collections.Generic;

    public interface IDeviceExtend : IEnumerable<IBaseHandle>, IEnumerable
    {
        IBoolDeviceHandle this[BoolStr name] { get; }

        ICommandDeviceHandle this[CommandStr name] { get; }

        IEnumDeviceHandle this[EnumStr name] { get; }

        IFloatDeviceHandle this[FloatStr name] { get; }

        IIntDeviceHandle this[IntStr name] { get; }

        IBoolArrayDeviceHandle this[BoolArrayStr name] { get; }

        IFloatArrayDeviceHandle this[FloatArrayStr name] { get; }

        IIntArrayDeviceHandle this[IntArrayStr name] { get; }

        IStringDeviceHandle this[StringStr name] { get; }

        bool ContainsKey(BoolStr name);

        bool ContainsKey(CommandStr name);

        bool ContainsKey(EnumStr name);

        bool ContainsKey(FloatStr name);

        bool ContainsKey(IntStr name);

        bool ContainsKey(BoolArrayStr name);

        bool ContainsKey(FloatArrayStr name);

        bool ContainsKey(IntArrayStr name);

        bool ContainsKey(StringStr name);

        /// <summary>
        /// This string overload pairs with the string indexer at the end, which returns only the
        /// IBaseHandle view.
        /// </summary>
        bool ContainsKey(string name);

        IBaseHandle this[string name] { get; }
    }
}
