/*
 * 3D sensor settings: type, IP, device ID and sensor count. CreateDevice opens from "\3D\" plus
 * the GetEnumDes text of Camera3DType, which also serves as Type.
 */
using System;
using ZalmeFen.Common;
using ZalmeFen.Extensions;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("3D")]
    [Serializable]
    public class SR3DPO : PersistenceObject
    {
        public override Enum Type => Camera3DType;

        public Enum3DType Camera3DType { get; set; }

        public string IP { get; set; }

        public int DeviceId { get; set; }

        public EnumSensorNum SensorNum { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\3D\\" + GetEnumDes(Camera3DType);
            return OpenDevice(folderPath);
        }
    }
}
