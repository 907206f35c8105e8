using System;
using System.ComponentModel;
using System.Reflection;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("GeneralDevicePO")]
    [Serializable]
    public class GeneralDevicePO : PersistenceObject
    {
        public override Enum Type => GeneralDeviceType;
        public GeneralDevicePO() { }
        public string IPAddress { get; set; }
        public int NetPort { get; set; }
        public string SPortName { get; set; }
        public GeneralDeviceType GeneralDeviceType { get; set; }
        public override bool CreateDevice()
        {
            // Resolved through the hiding GetEnumDes below; in demo mode it gives "DEMO".
            string devicePath = "\\GeneralDevice\\" + GetEnumDes(GeneralDeviceType);
            return OpenDevice(devicePath);
        }
        /// <summary>
        /// This hides the base GetEnumDes; like it, it gives "DEMO" in demo mode and otherwise the
        /// real description.
        /// </summary>
        public string GetEnumDes(System.Enum enumValue)
        {
            if (DeviceManagement.GetInstance().IsDemo) return "DEMO";
            string str = enumValue.ToString();
            FieldInfo field = enumValue.GetType().GetField(str);
            object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            if (objs == null || objs.Length == 0) return str;
            DescriptionAttribute da = (DescriptionAttribute)objs[0];
            return da.Description;
        }
        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public GeneralDevicePO Clone()
        {
            // Deep copy by XML round-trip; the runtime Device reference is not copied.
            string _xmlSerializeString = SerializeUnit<GeneralDevicePO>.XMLSerialize(this);
            var newObject = SerializeUnit<GeneralDevicePO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }
}
