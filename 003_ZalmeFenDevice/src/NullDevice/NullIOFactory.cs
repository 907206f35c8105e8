/*
 * A MEF-exported factory for the device type \IO\DEMO that returns a new NullIO on each call.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullIOFactory : IDeviceFactory
    {
        public string DeviceType => @"\IO\DEMO";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullIO();
        }
    }
}
