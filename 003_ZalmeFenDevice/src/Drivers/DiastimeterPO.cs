/*
 * Holds a distance sensor's network address, port and type; CreateDevice opens it through the
 * factory under \Diastimeter\ chosen by that type, and Clone copies it by serializing and reading
 * back.
 */
using System;

namespace ZalmeFen.Device.Drivers
{
    /// <summary>
    /// 这个类是测距传感器卡配置数据类，主要用来加载测距传感器卡配置数据
    /// </summary>
    [Serializable]
    [NamePO("Diastimeter")]
    public class DiastimeterPO : PersistenceObject
    {
     
        /// <summary>
        /// 测距传感器类型（枚举类型）
        /// </summary>
        public override Enum Type => DiastimeterType;

        public string DeviceIp { get; set; }

        public int DevicePort { get; set; }
        /// <summary>
        ///设备类型
        /// </summary>
        public DiastimeterType DiastimeterType { get; set; }

        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // GetEnumDes supplies the last path part: "DEMO" in demo mode, else the type's
            // Description text or member name.
            string devicePath = "\\Diastimeter\\" + GetEnumDes(DiastimeterType);
            return OpenDevice(devicePath);
        }

        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public DiastimeterPO Clone()
        {
            // Returns a new object rebuilt from the serialized text.
            string _xmlSerializeString = SerializeUnit<DiastimeterPO>.XMLSerialize(this);
            var newObject = SerializeUnit<DiastimeterPO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }
    }
}
