/*
 * Exported to MEF as an IDeviceFactory under the key \Robot\DEMO, and it creates a new motionless
 * robot device on each call.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using System.ComponentModel.Composition;

namespace ZalmeFen.DeviceShared.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullRobotFactory :IDeviceFactory
    {
        public string DeviceType => "\\Robot\\DEMO";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullRobotDevice();
        }
    }
}
