/*
 * Checks the MwCamera, MwLamp and DormeVik wrappers against demo drivers. FrameCamera raises the
 * NullCamera's private frame event by reflection, so frames arrive as they would from a driver.
 * With trigger mode off, or with a software trigger source, each frame is buffered and each
 * buffered frame is handed out once. Frames under a hardware trigger reach only event subscribers.
 * The remaining tests check open and close results, the exposure limit, lamp channel calls, and
 * the axes a configured card creates.
 */
using System;
using System.Reflection;
using ZalmeFen.Device;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using Xunit;

namespace ZalmeFen.Tests.Device
{
    public class DeviceWrapperTests
    {
        /// <summary>
        /// The demo camera with camera info, whose frames the test hands in as its driver would.
        /// </summary>
        private sealed class FrameCamera : NullCamera
        {
            /// <summary>
            /// CameraInfo is filled in here because the base NullCamera leaves it unset.
            /// </summary>
            public FrameCamera() { CameraInfo = new CameraInfo(); }

            public void Deliver(byte value)
            {
                // Reads the delegate behind NullCamera's private CameraBufferReceived event and
                // invokes it. If the field were renamed, GetField would return null and the
                // GetValue call would throw NullReferenceException.
                var handler = (EventHandler<CameraBufferReceivedEventArgs>)typeof(NullCamera)
                    .GetField("CameraBufferReceived", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);
                // Builds a 2×2 Mono8 frame whose four bytes all equal value, so BufferData[0]
                // identifies which delivery a frame came from.
                var data = new CameraData(new[] { value, value, value, value }, 2, 2, CustomPixelFormat.Mono8, value, DateTime.Now);
                handler(this, new CameraBufferReceivedEventArgs(data, true, 0, ""));
            }
        }

        /// <summary>
        /// Opens an MwCamera over a new FrameCamera and hands the driver back, so the test can push
        /// frames into the opened camera.
        /// </summary>
        private static MwCamera OpenCamera(out FrameCamera driver)
        {
            driver = new FrameCamera();
            var camera = new MwCamera(driver) { ConnectId = new CameraPO() };
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.Open());
            return camera;
        }

        [Fact]
        public void FreeRunFramesAreBufferedAndEachIsHandedOutOnce()
        {
            var camera = OpenCamera(out var driver);
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.SetTriggerMode(CameraTriggerMode.Off));
            camera.StartGrabbing();
            int forwarded = 0;
            camera.CameraBufferReceived += (s, e) => forwarded++;

            driver.Deliver(7);
            var frame = new CameraData();
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.GetNextFrame(ref frame, 1000));
            Assert.Equal(7, frame.BufferData[0]);
            // The one frame has already been taken, so a second read must report that no new frame
            // is available.
            Assert.Equal(DriverLibResult.DriverLibDeviceGrabNoMoreNewFrame, camera.GetFrameData(ref frame));

            driver.Deliver(8);
            driver.Deliver(9);
            // After two deliveries, GetFrameData returns the latest frame (9). Subscribers have
            // seen all three frames.
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.GetFrameData(ref frame));
            Assert.Equal(9, frame.BufferData[0]);
            Assert.Equal(3, forwarded);
        }

        [Fact]
        public void HardwareTriggeredFramesReachSubscribersButNotTheBuffer()
        {
            var camera = OpenCamera(out var driver);
            camera.SetTriggerMode(CameraTriggerMode.On);
            camera.StartGrabbing();
            int forwarded = 0;
            camera.CameraBufferReceived += (s, e) => forwarded++;

            driver.Deliver(1);

            var frame = new CameraData();
            // Trigger mode is on with its default source, so the frame is forwarded to subscribers
            // but not buffered.
            Assert.Equal(DriverLibResult.DriverLibDeviceGrabNoMoreNewFrame, camera.GetFrameData(ref frame));
            Assert.Equal(1, forwarded);
            // After the source is switched to Software, the next frame is buffered again.
            camera.SetTriggerSource(CameraTriggerSource.Software);
            driver.Deliver(2);
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.GetFrameData(ref frame));
        }

        [Fact]
        public void CameraCallsNeedAnOpenDeviceAndLimitsComeFromIt()
        {
            // Never opened: StartGrabbing reports not open, and Close reports already closed.
            var camera = new MwCamera(new FrameCamera()) { ConnectId = new CameraPO() };
            Assert.Equal(DriverLibResult.DriverLibDeviceNotOpen, camera.StartGrabbing());
            Assert.Equal(DriverLibResult.DriverLibDeviceAlreadyClose, camera.Close());

            camera.Open();
            Assert.Equal(DriverLibResult.DriverLibNoError, camera.SetExposureTime(500));
            // 500 is accepted and 1001 is refused. The refused call leaves the stored exposure at
            // 500.
            Assert.Equal(DriverLibResult.DriverLibParamErrorOutOfRange, camera.SetExposureTime(1001));
            double exposure = 0;
            camera.GetExposureTime(ref exposure);
            Assert.Equal(500, exposure);
            Assert.Equal(DriverLibResult.DriverLibDeviceAlreadyOpen, camera.Open());
        }

        [Fact]
        public void LampChannelCallsGoToTheDemoLampOnlyWhileItIsOpen()
        {
            // Created through the \Light\DEMO factory, then given an empty LightPO to connect
            // with.
            var lamp = (MwLamp)DeviceManagement.GetInstance().GetDeviceFactory(@"\Light\DEMO").CreateDeviceFromDefault();
            lamp.ConnectId = new LightPO();

            // Channel calls fail until the lamp is opened.
            Assert.Equal(DriverLibResult.DriverLibDeviceNotOpen, lamp.Turn(1, true));
            Assert.Equal(DriverLibResult.DriverLibNoError, lamp.Open());
            // The demo lamp reports 9 channels once open.
            Assert.Equal(9u, lamp.ChannelNumber);
            Assert.Equal(DriverLibResult.DriverLibNoError, lamp.Turn(1, true));
            Assert.Equal(DriverLibResult.DriverLibNoError, lamp.SetIntensity(1, 100));
            int intensity = 5;
            Assert.Equal(DriverLibResult.DriverLibNoError, lamp.GetIntensity(1, ref intensity));
            // The wrapper and its inner Lamp share one ConnectId instance.
            Assert.Same(lamp.ConnectId, lamp.Lamp.ConnectId);
            Assert.Equal(DriverLibResult.DriverLibNoError, lamp.Close());
            // A second Close reports that the lamp is already closed.
            Assert.Equal(DriverLibResult.DriverLibDeviceAlreadyClose, lamp.Close());
        }

        [Fact]
        public void TheDemoCardOpensAnAxisForEachConfiguredAxis()
        {
            var card = (DormeVik)DeviceManagement.GetInstance().GetDeviceFactory(@"\Card\DEMO").CreateDeviceFromDefault();
            // Open fails while no card record is set as ConnectId.
            Assert.Equal(DriverLibResult.DriverLibDeviceOpenFailed, card.Open());

            // Two enabled axes, index 0 named X and index 1 named Y. Open creates one axis object
            // for each, in this order.
            card.ConnectId = new AxisCardPO("Card", EnumCardType.DEMO, 0, "c", new System.Collections.Generic.List<AxisCardParaPO>
            {
                new AxisCardParaPO(true, 0, "X"), new AxisCardParaPO(true, 1, "Y"),
            });
            Assert.Equal(DriverLibResult.DriverLibNoError, card.Open());

            Assert.Equal(new[] { "X", "Y" }, card.Axises.ConvertAll(a => a.Name));
            var y = card.Axises[1];
            // Each relative move adds IncPos, so two moves of 2.5 reach 5. Home returns the axis
            // to 0.
            y.Param.IncPos = 2.5;
            y.RelativeMove();
            y.RelativeMove();
            Assert.Equal(5, y.GetPositionImmediate());
            y.Home();
            Assert.Equal(0, y.GetPositionImmediate());
            Assert.Equal(DriverLibResult.DriverLibNoError, card.Close());
        }
    }
}
