/*
 * Camera device factory that also lists the supported cameras in the system through an out list.
 */
using System.Collections.Generic;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device.Interface
{
    public interface ICameraFactory : IDeviceFactory
    {
        void GetAllSupportCameraInSystem(out List<CameraInfo> cameraInfos);

        IMwDevice CreateNewDeviceFromDefault();
    }
}
