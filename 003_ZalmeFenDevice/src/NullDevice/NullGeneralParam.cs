namespace ZalmeFen.Device.NullDevice
{
    /// <summary>
    /// Empty parameter type; the null Modbus device adds one instance to its slave list so the list
    /// is never empty after Open.
    /// </summary>
    public class NullGeneralParam : IDeviceParamExtend
    {
    }
}
