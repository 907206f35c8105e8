/*
 * MEF-exported factory that returns a new NullCognexDevice for the key \BarcodeScanner\DEMO, which
 * has the same prefix that BarcodeScannerPO.CreateDevice builds.
 */
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.NullDevice;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    [Export(typeof(IDeviceFactory))]
    public class NullCognexFactory : IDeviceFactory
    {
        public string DeviceType => @"\BarcodeScanner\DEMO";
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullCognexDevice();
        }
    }
}
