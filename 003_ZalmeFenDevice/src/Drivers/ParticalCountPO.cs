/*
 * Particle counter settings: type, port and IP. CreateDevice opens from "\ParticleCounter\" plus
 * the GetEnumDes text of the type.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("ParticleCounter")]
    [Serializable]
    public class ParticalCountPO : PersistenceObject
    {
        public override Enum Type => this.ParticalCountType;

        public PariticalCounterType ParticalCountType { get; set; }

        public int DevicePort { get; set; }

        public string IP { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\ParticleCounter\\" + GetEnumDes(ParticalCountType);
            return OpenDevice(folderPath);
        }
    }
}
