/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullLaser for the Laser demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullLaserFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Laser\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullLaser();
        }
    }
}
