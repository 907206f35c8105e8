/*
 * MEF export that registers an IDeviceFactory under the key \ModbusDevice\DEMO.
 */
namespace ZalmeFen.Device.NullDevice
{
    [System.ComponentModel.Composition.Export(typeof(ZalmeFen.Device.Interface.IDeviceFactory))]
    public class NullModbusDeviceFactory : ZalmeFen.Device.Interface.IDeviceFactory
    {
        #region IDeviceFactory 成员

        /// <summary>
        /// A verbatim string, so the backslashes are literal characters in the key.
        /// </summary>
        public string DeviceType => @"\ModbusDevice\DEMO";

        /// <summary>
        /// Nothing is cached; each call returns a new NullModbusDevice with its own DeviceGuid.
        /// </summary>
        public ZalmeFen.Device.Interface.IMwDevice CreateDeviceFromDefault()
        {
            return new NullModbusDevice();
        }

        #endregion
    }
}
