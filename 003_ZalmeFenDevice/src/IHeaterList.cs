/*
 * Declares a device that groups several IHeater instances under one set of HeaterPO settings.
 */
namespace ZalmeFen.Device
{
    using System.Collections.Generic;
    using Device.Drivers;
    using Device.Interface;

    public interface IHeaterList : IMwDevice
    {
        HeaterPO PO { get; }

        List<IHeater> Heaters { get; }
    }
}
