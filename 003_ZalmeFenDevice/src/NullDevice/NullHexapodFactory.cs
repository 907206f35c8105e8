/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullHexapod for the Hexapod demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    class NullHexapodFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Hexapod\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullHexapod();
        }
    }
}
