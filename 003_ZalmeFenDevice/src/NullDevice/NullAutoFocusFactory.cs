/*
 * MEF-exported factory for the key \AutoFocus\DEMO. Each CreateDeviceFromDefault call returns a
 * separate NullAutoFocus that has not been opened.
 */
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullAutoFocusFactory : IDeviceFactory
    {
        public string DeviceType => @"\AutoFocus\DEMO";
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullAutoFocus();
        }
    }
}
