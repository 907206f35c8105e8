/*
 * MEF export that registers an IDeviceFactory under the key \3D\DEMO.
 */
using ZalmeFen.Device.Interface;
using System.ComponentModel.Composition;

namespace ZalmeFen.Device.NullDevice
{
    [global::System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullSR3DDeviceFactory : IDeviceFactory
    {
        #region IDeviceFactory 成员

        public string DeviceType => @"\3D\DEMO";

        /// <summary>
        /// Returns a new NullSR3DDevice on each call, so each camera gets its own DeviceGuid.
        /// </summary>
        public IMwDevice CreateDeviceFromDefault()
        {
            return new NullSR3DDevice();
        }

        #endregion
    }
}
