/*
 * Combines laser control, execution and configuration interfaces with enumerable BoxItem entries
 * and the device basics, and adds LaserPO settings.
 */
namespace ZalmeFen.Device
{
    using System.Collections;
    using System.Collections.Generic;
    using Device.Drivers;
    using Device.GeneralLaser;
    using Device.GeneralLaser.Interface;
    using Device.Interface;

    public interface ILaser : ILaserController, ILaserExecute, ILaserConfig, IEnumerable<BoxItem>, IEnumerable, IMwDevice
    {
        LaserPO PO { get; }
    }
}
