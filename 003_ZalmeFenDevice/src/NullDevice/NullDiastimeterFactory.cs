/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullDiastimeter for the Diastimeter demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    class NullDiastimeterFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Diastimeter\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullDiastimeter();
        }
    }
}
