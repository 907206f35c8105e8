/*
 * Registers, through MEF, an IDeviceFactory for the key \PatternGenerator\DEMO.
 */
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullPG310Factory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\PatternGenerator\DEMO";

        /// <summary>
        /// No instance is cached, so two calls give two NullPG310Device objects with different
        /// DeviceGuid values.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullPG310Device();
        }

        #endregion
    }
}
