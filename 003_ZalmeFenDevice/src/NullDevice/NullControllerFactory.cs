using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using ZalmeFen.Device.NullDevice;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{ 
    /// <summary>
    /// Internal, but still found through its MEF export.
    /// </summary>
    [Export(typeof(IDeviceFactory))]
    internal class NullControllerFactory : IDeviceFactory
    {
        public string DeviceType => @"\Card\DEMO";
        public IMwDevice CreateDeviceFromDefault()
        {
           return new DormeVik(new NullController());
        }
    }
}
