/*
 * UV LED settings: port, type and an OldVersion switch that defaults to false. CreateDevice opens
 * from "\UvLed\" plus the GetEnumDes text of UvType.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("UvLed")]
    [Serializable]
    public class UvLedPO : PersistenceObject
    {
        public override Enum Type => UvType;

        public int DevicePort { get; set; }

        public UVType UvType { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\UvLed\\" + GetEnumDes(UvType);
            return OpenDevice(folderPath);
        }

        public bool OldVersion { get; set; } = false;
    }
}
