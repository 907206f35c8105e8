/*
 * Mutable 3D point class; references that share one point see each other's coordinate changes.
 */
namespace ZalmeFen.Device.Scan
{
    public class MwPoint
    {
        public MwPoint() { }
        public double Z { get; set; }
        public double Y { get; set; }
        public double X { get; set; }
    }
}
