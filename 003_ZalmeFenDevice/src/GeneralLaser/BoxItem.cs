/*
 * Pairs a name with a laser property object and its LaserPropAttribute.
 */
using ZalmeFen.Device.GeneralLaser.Interface;

namespace ZalmeFen.Device.GeneralLaser
{
    public class BoxItem
    {
        public string Name { get; set; }
        public ILaserObject LaserProp { get; set; }
        public LaserPropAttribute Attr { get; set; }
    }
}
