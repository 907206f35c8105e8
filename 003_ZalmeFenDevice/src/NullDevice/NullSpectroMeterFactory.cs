/*
 * MEF export that registers an IDeviceFactory under the key \SpectroMeter\DEMO.
 */
using ZalmeFen.Device.DeviceInterface;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(IDeviceFactory))]
    public class NullSpectroMeterFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\SpectroMeter\DEMO";

        /// <summary>
        /// Returns a new NullSpectroMeter per call, so DeviceStatus set on one instance is not seen
        /// by another.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullSpectroMeter();
        }

        #endregion
    }
}
