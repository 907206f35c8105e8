using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;

namespace ZalmeFen.Device
{
    public partial class NullCamera : IMwCamera, IMwDevice
    {
    }
}
