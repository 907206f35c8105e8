/*
 * Persisted laser settings: read and write sleep times, an IP address, a serial port name and slot
 * fields. CreateDevice turns LaserType into a folder under "\Laser\" using this class's own
 * GetEnumDes, and Clone copies the object through an XML round trip.
 */
using System;
using ZalmeFen.Device;
using ZalmeFen.Common;
using ZalmeFen.Extensions;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Laser")]
    [Serializable]
    public class LaserPO : PersistenceObject
    {
        public override Enum Type => LaserType;

        /// <summary>
        /// Both sleep times start at 50 and keep that value under either constructor unless set
        /// afterwards.
        /// </summary>
        public int ReadSleepTime { get; set; } = 50;

        public int WriteSleepTime { get; set; } = 50;

        public bool EnableDetailLog { get; set; } = false;

        public LaserPO()
        {
        }

        public string IPAddress { get; set; }

        public string SPortName { get; set; }

        public LaserType LaserType { get; set; }

        public int SlotNo { get; set; }

        public string SlotNoExt { get; set; }

        /// <summary>
        /// Sets only the name, type and port name; IPAddress and the slot fields stay unset.
        /// </summary>
        public LaserPO(string laserName, LaserType type, string sportName)
        {
            CategoryName = laserName;
            LaserType = type;
            SPortName = sportName;
        }

        public override bool CreateDevice()
        {
            // In demo mode every laser type yields the same folder, "\Laser\DEMO", because
            // GetEnumDes returns before reading the enum.
            string folderPath = "\\Laser\\" + GetEnumDes(LaserType);
            return OpenDevice(folderPath);
        }

        /// <summary>
        /// Returns "DEMO" in demo mode, else the enum's Description text, or the member name when it
        /// has none; a value that is not a defined member gives no field and fails.
        /// </summary>
        public string GetEnumDes(Enum enumValue)
        {
            if (DeviceManagement.GetInstance().IsDemo) return "DEMO";
            string str = enumValue.ToString();
            var field = enumValue.GetType().GetField(str);
            var objs = field.GetCustomAttributes(typeof(System.ComponentModel.DescriptionAttribute), false);    //获取描述属性
            if (objs == null || objs.Length == 0)    //当描述属性没有时，直接返回名称
                return str;
            var descriptionAttribute = (System.ComponentModel.DescriptionAttribute)objs[0];
            return descriptionAttribute.Description;

        }

        public LaserPO Clone()
        {
            string xml = SerializeUnit<LaserPO>.XMLSerialize(this);
            return SerializeUnit<LaserPO>.DeXMLSerialize(xml);
        }
    }
}
