/*
 * Settings record for an IO card that keeps the IO driver type, the card number and a slave node
 * id. It builds its device key from \IO\ plus a description of the type and can copy itself
 * through serialization. GetEnumDes2 reads the Description attribute from the enum member, so the
 * key follows that attribute rather than the member name.
 */
using ZalmeFen.Device.Drivers;
using System;
using System.ComponentModel;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("Card")]
    public class PlcIOsPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return IOType; }
        }

        /// <summary>
        /// Defaults to Omron, with a node id of 0, so a newly built record already names the Omron
        /// driver.
        /// </summary>
        public EnumIOType IOType { get; set; } = EnumIOType.Omron;

        public int CardNum { get; set; }

        public int ECATSlaveNodeID { get; set; } = 0;

        public override bool CreateDevice()
        {
            string devicetype = @"\IO\" + GetEnumDes2(IOType);
            return OpenDevice(devicetype);
        }
        /// <summary>
        /// 带序号的枚举的描述
        /// </summary>
        /// <param name="enumValue"></param>
        /// <returns></returns>
        public string GetEnumDes2(Enum enumValue)
        {
            // In demo mode the driver key is "DEMO", as GetEnumDes gives it to the other records.
            if (DeviceManagement.GetInstance().IsDemo) return "DEMO";
            string str = enumValue.ToString();
            System.Reflection.FieldInfo field = enumValue.GetType().GetField(str);
            object[] objs = field.GetCustomAttributes(typeof(DescriptionAttribute), false);
            // A member without a Description falls back to its own name. For example, a member Foo
            // marked Description Bar gives Bar, and the same member without the attribute gives
            // Foo.
            if (objs == null || objs.Length == 0)
                return str;
            DescriptionAttribute da = (DescriptionAttribute)objs[0];
            return da.Description;
        }
        public PlcIOsPO Clone()
        {
            // Copies the record by a round trip through SerializeUnit, so only members that
            // survive XMLSerialize and DeXMLSerialize carry over to the copy.
            string xmlString = SerializeUnit<PlcIOsPO>.XMLSerialize(this);
            return SerializeUnit<PlcIOsPO>.DeXMLSerialize(xmlString);
        }
    }
}
