/*
 * Factory exported through MEF as an IDeviceFactory; it reports the GeneralDevice demo type string
 * and returns a new NullGeneralDevice on every CreateDeviceFromDefault call.
 */
using System.ComponentModel.Composition;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullGeneralDeviceFactory: IDeviceFactory
    {
        public string DeviceType
        {
            get { return @"\GeneralDevice\DEMO"; }
        }

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullGeneralDevice();
        }
    }
}
