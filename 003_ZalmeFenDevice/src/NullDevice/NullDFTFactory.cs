/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullDFT under the type string it reports.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    class NullDFTFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Electrical\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullDFT();
        }
    }
}
