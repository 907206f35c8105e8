/*
 * Light meter settings: port, baud rate (115200 unless set), type and an OldVersion switch.
 * CreateDevice opens from "\LightMeter\" plus the GetEnumDes text of UvType.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("LightMeter")]
    [Serializable]
    public class LightMeterPO : PersistenceObject
    {
        public override Enum Type => UvType;

        public int DevicePort { get; set; }

        public int BaudRate { get; set; } = 115200;
        public LightMeterType UvType { get; set; }

        public bool OldVersion { get; set; } = false;

        public override bool CreateDevice()
        {
            string folderPath = "\\LightMeter\\" + GetEnumDes(UvType);
            return OpenDevice(folderPath);
        }
    }
}
