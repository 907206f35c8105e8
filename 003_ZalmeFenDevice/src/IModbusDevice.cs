/*
 * Declares a Modbus device that exposes a list of handle extenders and its ModbusPO settings.
 */
namespace ZalmeFen.Device
{
    using System.Collections.Generic;
    using Device.Drivers;
    using Device.Interface;

    public interface IModbusDevice : IMwDevice
    {
        List<IDeviceExtend> ModbusDevices { get; }

        ModbusPO PO { get; }
    }
}
