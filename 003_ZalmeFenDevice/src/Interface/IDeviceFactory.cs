/*
 * Factory contract that creates a default device and names its device type.
 */
namespace ZalmeFen.Device.Interface
{
   public interface IDeviceFactory
    {
       IMwDevice CreateDeviceFromDefault();

       string DeviceType { get; }
    }
}
