using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class DeviceManagementTests
    {
        [Fact]
        public void DemoCameraFactoryIsFoundByItsTypeAndItsDeviceOpens()
        {
            var factory = DeviceManagement.GetInstance().GetDeviceFactory(@"\Camera\DEMO");

            Assert.NotNull(factory);
            var camera = (MwCamera)factory.CreateDeviceFromDefault();
            camera.ConnectId = new CameraPO();
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.Open());
            Assert.True(camera.IsOpen);
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.Close());
        }
    }
}
