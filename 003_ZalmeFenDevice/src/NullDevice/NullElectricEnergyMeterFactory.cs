/*
 * Factory exported through MEF as an IDeviceFactory; each CreateDeviceFromDefault call returns a
 * new NullElectricEnergyMeter for the ElectricEnergyMeter demo type.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullElectricEnergyMeterFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\ElectricEnergyMeter\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullElectricEnergyMeter();
        }
    }
}
