/*
 * Declares a scan device with ScanCardPO settings and an IMwScan, whose scan items can be
 * enumerated or looked up by name.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Scan;
    using System.Collections;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public interface IMwScanDevice : IEnumerable<IMwScanItem>, IEnumerable, Interface.IMwDevice
    {
        ScanCardPO PO { get; }

        IMwScan Scan { get; }

        IMwScanItem this[string name] { get; }
    }
}
