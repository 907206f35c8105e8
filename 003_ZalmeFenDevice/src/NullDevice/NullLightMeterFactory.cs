/*
 * A MEF-exported factory for the device type \LightMeter\DEMO that returns a new NullUVLightMeter
 * on each call.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullLightMeterFactory : IDeviceFactory
    {
        public string DeviceType => @"\LightMeter\DEMO";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullUVLightMeter();
        }
    }
}
