/*
 * Exported to MEF as an IDeviceFactory under the key \WaferTransferRobot\DEMO. Each
 * CreateDeviceFromDefault call returns a new robot with its own Guid.
 */
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Drivers;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullWaferTransferRobotFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\WaferTransferRobot\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullWaferTransferRobotDevice();
        }
    }
}
