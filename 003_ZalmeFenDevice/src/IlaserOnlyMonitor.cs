/*
 * Laser monitor contract that adds only the LaserPO configuration to the common device interface.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using System.Collections.Concurrent;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface IlaserOnlyMonitor : IMwDevice
    {
        LaserPO PO { get; }
    }

}
