/*
 * Exposes an electric energy meter's ElectricEnergyMeterPO configuration object as a read-only
 * property.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Model;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace ZalmeFen.Device.DeviceInterface
{
    public interface IElectricEnergyMeterConfig
    {
        ElectricEnergyMeterPO PO { get; }
    }

}
