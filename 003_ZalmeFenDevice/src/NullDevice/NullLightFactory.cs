/*
 * Factory exported through MEF as an IDeviceFactory; each call wraps a new NullLamp in a new
 * MwLamp and returns that wrapper.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;
using ZalmeFen.Utils;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullLightFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Light\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new MwLamp(new NullLamp());
        }
    }
}
