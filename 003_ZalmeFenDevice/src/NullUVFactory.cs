/*
 * MEF-exported factory for the key \UvLed\DEMO that returns a new NullUvRawDevice on each call;
 * the factory sets nothing on it.
 */
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.NullDevice;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device
{
    [Export(typeof(IDeviceFactory))]
    public class NullUVFactory : IDeviceFactory
    {
        public string DeviceType => @"\UvLed\DEMO";
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullUvRawDevice();
        }
    }
}
