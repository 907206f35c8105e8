/*
 * Holds an electrical device's serial port name, baud rate and type; CreateDevice opens it through
 * the factory under \Electrical\ named by that type, and Clone copies it by serializing and
 * reading back.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是电气设备卡配置数据类，主要用来加载电气设备卡配置数据
    /// </summary>
    [Serializable]
    [NamePO("Electrical")]
    public class ElectricalPO : PersistenceObject
    {
        /// <summary>
        /// 电气设备类型（枚举类型）
        /// </summary>
        public override Enum Type => ElectricalType;

        /// <summary>
        /// 设备类型（ElectricalType）
        /// </summary>
        public ElectricalType ElectricalType { get; set; }

        /// <summary>
        /// 串口的名称
        /// </summary>
        public string ComName { get; set; }

        /// <summary>
        /// A new object starts at 115200 until another rate is assigned, such as one read from a
        /// saved file.
        /// </summary>
        private int _bardRate = 115200;
        /// <summary>
        /// 波特率
        /// </summary>
        public int BardRate
        {
            get
            {
                return _bardRate;
            }
            set
            {
                _bardRate = value;
            }
        }

        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // In demo mode the path is \Electrical\DEMO whatever ElectricalType holds.
            string devicePath = "\\Electrical\\" + GetEnumDes(ElectricalType);
            return OpenDevice(devicePath);
        }

        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public ElectricalPO Clone()
        {
            // The copy is a separate object rebuilt from the serialized text.
            string _xmlSerializeString = SerializeUnit<ElectricalPO>.XMLSerialize(this);
            var newObject = SerializeUnit<ElectricalPO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }


}
