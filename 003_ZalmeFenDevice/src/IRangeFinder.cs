/*
 * Range finder contract exposing its RangeFinderPO configuration, a Reset returning bool and
 * GetDistance returning a double.
 */
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Delta;
using ZalmeFen.Device.Motion;
using System.Xml.Serialization;
using ZalmeFen.Device.Communications;
using ZalmeFen.Device;

namespace ZalmeFen.Device
{
    public interface IRangeFinder : Interface.IMwDevice
    {
        RangeFinderPO PO { get; }

        bool Reset();
        double GetDistance();
    }
}
