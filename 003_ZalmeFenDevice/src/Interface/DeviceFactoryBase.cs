/*
 * Default IDeviceFactory that reports a null device path and throws NotSupportedException when
 * asked to create a device.
 */
using System;

namespace ZalmeFen.Device.Interface
{
    public class DeviceFactoryBase : IDeviceFactory
    {
        public virtual string DeviceType => @"\Device\Null";

        public virtual IMwDevice CreateDeviceFromDefault()
        {
            throw new NotSupportedException();
        }
    }
}
