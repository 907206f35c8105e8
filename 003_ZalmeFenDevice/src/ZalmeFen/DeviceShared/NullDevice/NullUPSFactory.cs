/*
 * Exported to MEF as an IDeviceFactory under the key \UPS\DEMO, and each call returns a new UPS
 * device that reaches no hardware.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using System.ComponentModel.Composition;

namespace ZalmeFen.DeviceShared.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullUPSFactory : IDeviceFactory
    {
        public string DeviceType => "\\UPS\\DEMO";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullUPSDevice();
        }
    }
}
