/*
 * Factory exported through MEF as an IDeviceFactory; each call wraps a new NullImageCamera in a
 * new MwCameraDASLA and returns that wrapper.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullImageCardFactory : IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\ImageCard\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new MwCameraDASLA(new NullImageCamera());
        }
    }
}
