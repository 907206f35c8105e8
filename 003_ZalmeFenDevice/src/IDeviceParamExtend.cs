/*
 * Declares the parameter counterpart of IDeviceExtend: an enumerable set of device parameters
 * indexed by typed name keys or by a plain string. Unlike IDeviceExtend, it declares no
 * ContainsKey checks.
 */
namespace ZalmeFen.Device
{
    using Device.Interface;
    using System.Collections;
    using System.Collections.Generic;

    public interface IDeviceParamExtend : IEnumerable<IBaseParam>, IEnumerable
    {
        IBoolDeviceParam this[BoolStr name] { get; }

        ICommandDeviceParam this[CommandStr name] { get; }

        IEnumDeviceParam this[EnumStr name] { get; }

        IFloatDeviceParam this[FloatStr name] { get; }

        IIntDeviceParam this[IntStr name] { get; }

        IBoolArrayDeviceParam this[BoolArrayStr name] { get; }

        IFloatArrayDeviceParam this[FloatArrayStr name] { get; }

        IIntArrayDeviceParam this[IntArrayStr name] { get; }

        IStringDeviceParam this[StringStr name] { get; }

        /// <summary>
        /// The string indexer returns only the IBaseParam view, not a typed parameter.
        /// </summary>
        IBaseParam this[string name] { get; }
    }
}
