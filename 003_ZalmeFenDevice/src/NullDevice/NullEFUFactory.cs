/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullEFUDevice for the FFU demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullEFUFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\FFU\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullEFUDevice();
        }
    }
}
