using ZalmeFen.Device.DeviceInterface;
using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// Has no Export attribute, so MEF does not discover it; its key has no leading backslash,
    /// unlike the other factories.
    /// </summary>
    public class NullSpectroMeterFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"SpectroMeter\Demo";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullSpectroMeter();
        }

        #endregion
    }
}
