/*
 * Registers, through MEF, an IDeviceFactory for the key \DustCollector\DEMO.
 */
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullPureHuaFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\DustCollector\DEMO";

        /// <summary>
        /// Returns a new NullPureHuaDevice on each call, so fan speeds set on one instance are not
        /// seen by another.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullPureHuaDevice();
        }

        #endregion
    }
}
