/*
 * MEF-exported camera factory for the key \Camera\DEMO. CreateDeviceFromDefault wraps a new
 * NullCamera in MwCamera, CreateNewDeviceFromDefault returns null, and camera discovery reports an
 * empty list.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.ImageSensor;
using ZalmeFen.Device.Motion;
using ZalmeFen.Device.NullDevice;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Camera.Mono;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullCameraFactory : ICameraFactory
    {
        public string DeviceType => @"\Camera\DEMO";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new MwCamera(new NullCamera());
        }
        public IMwDevice CreateNewDeviceFromDefault()
        {
            return null;
        }
        public void GetAllSupportCameraInSystem(out List<CameraInfo> cameraInfos)
        {
            // An empty list rather than null, so callers can enumerate the result without a null
            // check.
            cameraInfos = new List<CameraInfo>();
        }
    }
}
