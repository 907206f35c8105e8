/*
 * Registers, through MEF, an IDeviceFactory for the key \Slit\DEMO.
 */
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullSlitFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\Slit\DEMO";

        /// <summary>
        /// Each call returns a new NullSlit; no instance is reused.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullSlit();
        }

        #endregion
    }
}
