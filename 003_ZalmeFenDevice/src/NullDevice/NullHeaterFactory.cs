/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullHeaterManager for the Heater demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullHeaterFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\Heater\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullHeaterManager();
        }
    }
}
