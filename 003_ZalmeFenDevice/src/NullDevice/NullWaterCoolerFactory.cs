/*
 * Exported to MEF as an IDeviceFactory under the key \WaterCooler\DEMO. Each
 * CreateDeviceFromDefault call builds a new NullWaterCooler.
 */
using ZalmeFen.Device.Interface;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullWaterCoolerFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\WaterCooler\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullWaterCooler();
        }
    }
}
