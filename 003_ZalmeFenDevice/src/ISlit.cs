/*
 * Slit contract exposing SlitPO, an aperture size read as a double array and set from x and y, and
 * an angle read that can return null.
 */
using ZalmeFen.Device.Communications;
using ZalmeFen.Device.Delta;
using ZalmeFen.Device.Drivers;
using ZalmeFen.Device.Interface;
using ZalmeFen.Device.Model;
using ZalmeFen.Device.Motion;
using System.Collections.Concurrent;
using System.Windows;
using System.Xml.Serialization;

namespace ZalmeFen.Device
{
    public interface ISlit:IMwDevice
    {
        SlitPO PO { get; }
        
        double[] GetApertureSize();
        bool SetApertureSize(double x,double y);
        double? GetDeg();
        bool SetDeg(double deg);
    }
}
