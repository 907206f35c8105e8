using ZalmeFen.Device.Interface;

namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// Exported through MEF for plugin discovery.
    /// </summary>
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullPG310Factory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        /// <summary>
        /// Uses "Demo" casing, while most other factories here use "DEMO"; the key is matched as
        /// written.
        /// </summary>
        public string DeviceType => @"\PatternGenerator\Demo";

        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullPG310Device();
        }

        #endregion
    }
}
