/*
 * An empty parameter set. Every typed indexer and the plain string indexer throw
 * KeyNotFoundException carrying the requested name, and enumeration produces no items. All ten
 * lookups route through one shared generic helper, so they fail in the same way.
 */
using System.Collections;
using System.Collections.Generic;

namespace ZalmeFen.Device.NullDevice
{
    public class NullGeneralParam : IDeviceParamExtend
    {
        // It holds no parameter, so every lookup by name fails as an unknown key does.
        private static T NotFound<T>(string name) => throw new KeyNotFoundException(name);

        /// <summary>
        /// The BoolStr key is passed where NotFound expects a string, so it goes through a
        /// conversion from BoolStr to string; the other typed indexers work the same way.
        /// </summary>
        public IBoolDeviceParam this[BoolStr name] => NotFound<IBoolDeviceParam>(name);

        public ICommandDeviceParam this[CommandStr name] => NotFound<ICommandDeviceParam>(name);

        public IEnumDeviceParam this[EnumStr name] => NotFound<IEnumDeviceParam>(name);

        public IFloatDeviceParam this[FloatStr name] => NotFound<IFloatDeviceParam>(name);

        public IIntDeviceParam this[IntStr name] => NotFound<IIntDeviceParam>(name);

        public IBoolArrayDeviceParam this[BoolArrayStr name] => NotFound<IBoolArrayDeviceParam>(name);

        public IFloatArrayDeviceParam this[FloatArrayStr name] => NotFound<IFloatArrayDeviceParam>(name);

        public IIntArrayDeviceParam this[IntArrayStr name] => NotFound<IIntArrayDeviceParam>(name);

        public IStringDeviceParam this[StringStr name] => NotFound<IStringDeviceParam>(name);

        public IBaseParam this[string name] => NotFound<IBaseParam>(name);

        /// <summary>
        /// An iterator holding only yield break, so a foreach over the set runs zero times and does
        /// not throw.
        /// </summary>
        public IEnumerator<IBaseParam> GetEnumerator()
        {
            yield break;
        }

        /// <summary>
        /// The non-generic IEnumerable path forwards to the generic iterator, so both views are
        /// empty.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
