/*
 * Registers, through MEF, an IDeviceFactory for the key \Scan\DEMO.
 */
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullScanFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\Scan\DEMO";

        /// <summary>
        /// Builds a fresh NullScanDevice on every call; nothing is cached.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullScanDevice();
        }

        #endregion
    }
}
