/*
 * Declares a Modbus device that exposes a list of parameter extenders and its ModbusPO settings.
 */
namespace ZalmeFen.Device
{
    using System.Collections.Generic;
    using Device.Drivers;
    using Device.Interface;

    public interface IModbusCircleReadDevice : IMwDevice
    {
        List<IDeviceParamExtend> ModbusDevices { get; }

        ModbusPO PO { get; }
    }
}
