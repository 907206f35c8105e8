/*
 * Drives the camera-and-lights group and the log viewer model straight from code. The group is
 * built from the registry's single demo camera and the DemoLight lamp. Its properties are set, and
 * UpdateDevice pushes them to the devices. The log test writes one tagged warning and queries it
 * back by day.
 */
using System;
using System.Linq;
using Xunit;
using ZallaVoGeneralLog.Extension;
using ZalmeFen.Controls.UIControl;
using ZalmeFen.Controls.UIControl.ViewModel;
using ZalmeFen.Device;

namespace ZalmeFen.Tests.Controls
{
    /// <summary>
    /// What the camera screens run through without a window: the camera-and-lights group over the
    /// demo camera and lamp, and the log query.
    /// </summary>
    public class CameraScreenTests
    {
        [Fact]
        public void TheCameraGroupClampsGainAndExposureToWhatTheCameraSupports()
        {
            var camera = TestHost.Devices.GetDevices<MwCamera>().Single();
            var lamp = TestHost.Devices.GetDevice<MwLamp>("DemoLight");
            var device = new HardwareDevice { Camera = new MwCameraExtend(camera, "Top", "cam-1") };
            device.Lights.Add(new MwLight("Ring", lamp, 1));
            device.Lights.Add(new MwLight("Coax", lamp, 2));

            // Both values lie outside the camera's range. The assertions expect 5000 to come back
            // as 1000 and -3 as 0, and the driver itself to report the clamped gain.
            device.Gain = 5000;
            device.Exposure = -3;
            device.Intensity1 = 70;
            device.UpdateDevice();

            Assert.Equal((1000, 0, true), (device.Gain, device.Exposure, device.IsOpen));
            double gain = 0;
            camera.GetGain(ref gain);
            Assert.Equal(1000, gain);
            // Intensity1 keeps the 70 set above while Intensity stays 0. Lights[1] is the Coax
            // light on lamp channel 2.
            Assert.Equal((0, 70), (device.Intensity, device.Intensity1));
            Assert.True(device.Lights[1].SetIntensity(90));
        }

        [Fact]
        public void TheLogViewerQueriesTheDaysItIsGiven()
        {
            // A fresh GUID in N format makes the line unique, so Single picks out exactly this
            // test's record.
            var marker = Guid.NewGuid().ToString("N");
            ("camera grabbed " + marker).LogWarnWrite("Camera");
            var vm = new LogViewModel();
            Assert.Equal(new[] { "Info", "Warn", "Error", "Trace" }, vm.LogModels.Select(m => m.Level.ToString()));

            vm.QueryDataCmd.Execute(null);
            var record = vm.LogRecords.Single(r => r.LogContent.Contains(marker));
            Assert.Equal(("WARN", "Camera"), (record.Level, record.LogUser));

            // Limiting both dates to yesterday must leave out the line written today.
            vm.StrMaxDate = vm.StrMinDate = DateTime.Today.AddDays(-1);
            vm.QueryDataCmd.Execute(null);
            Assert.DoesNotContain(vm.LogRecords, r => r.LogContent.Contains(marker));
        }
    }
}
