/*
 * Combines handle indexers, parameter indexers and the device basics, and adds GeneralDevicePO
 * settings.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;

    public interface IGeneralDevice : IDeviceExtend, IMwDevice, IDeviceParamExtend
    {
        GeneralDevicePO PO { get; }
    }
}
