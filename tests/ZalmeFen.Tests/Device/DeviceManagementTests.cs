/*
 * Checks that the DeviceManagement singleton returns device factories by type paths such as
 * \Camera\DEMO. Each listed factory must come back as the same instance for its own type, and an
 * unknown type must give null. The lookup must still work after Initialize has been given
 * persistence records and an extra plugin folder.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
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
            // The default device gets an empty CameraPO as its ConnectId before Open.
            var camera = (MwCamera)factory.CreateDeviceFromDefault();
            camera.ConnectId = new CameraPO();
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.Open());
            Assert.True(camera.IsOpen);
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.Close());
        }

        [Fact]
        public void EveryExportedDemoFactoryIsFoundByItsDeviceType()
        {
            var management = DeviceManagement.GetInstance();
            // The lookup runs before DeviceFactories is read, so the list is inspected only after
            // the registry has been queried once.
            management.GetDeviceFactory(@"\Camera\DEMO");

            var types = management.DeviceFactories.Select(f => f.DeviceType).ToList();
            Assert.Contains(@"\SpectroMeter\DEMO", types);
            Assert.Contains(@"\PatternGenerator\DEMO", types);
            Assert.Contains(@"\IO\DEMO", types);
            foreach (var factory in management.DeviceFactories)
            {
                // Each factory must come back as the same instance, not just an equal one.
                Assert.Same(factory, management.GetDeviceFactory(factory.DeviceType));
            }
            Assert.Null(management.GetDeviceFactory(@"\Camera\NoSuchDriver"));
        }

        [Fact]
        public void PluginFoldersAreMatchedAgainstADustCollectorRecord()
        {
            // Creates an empty DeviceMoudles\Light\OPT folder under the working directory before
            // Initialize runs.
            Directory.CreateDirectory(Path.Combine("DeviceMoudles", "Light", "OPT"));
            var management = DeviceManagement.GetInstance();

            // Initialize receives a dust collector record and a light record. The demo camera
            // factory must still be found afterwards.
            management.Initialize(new List<PersistenceObject> { new DustCollectorPO(), new LightPO() });

            Assert.NotNull(management.GetDeviceFactory(@"\Camera\DEMO"));
        }
    }
}
