/*
 * Holds the saved settings of one auto-focus device and opens it. CreateDevice picks a device
 * factory by a path built from AutoFocusType, and Clone copies the object by serializing it to
 * text and reading it back.
 */
using ZalmeFen.Device.Drivers.MC2000;
using ML;
using System;

namespace ZalmeFen.Device.Drivers
{

    
    [Serializable]
    [NamePO("AutoFocus")]
    public class AutoFocusPO : PersistenceObject
    {
        public AutoFocusPO() : base()
        {
        }

        /// <summary>
        /// The base class reports the device kind through Type; here it is the same value as
        /// AutoFocusType.
        /// </summary>
        public override Enum Type => AutoFocusType;

        public int SPortNum { get; set; }     

        public int BaudRate { get; set; }

        public string IP { get; set; } 

        public int Port { get; set; }

      
        /// <summary>
        /// 自动对焦类型
        /// </summary>
        public EnumAutoFocusType AutoFocusType { get; set; }

        /// <summary>
        /// 启用Device
        /// </summary>
        /// <returns></returns>
        public override bool CreateDevice()
        {
            // In demo mode GetEnumDes returns "DEMO", so the path becomes \AutoFocus\DEMO whatever
            // AutoFocusType holds.
            string devicePath = "\\AutoFocus\\" + GetEnumDes(AutoFocusType);
            return OpenDevice(devicePath);
        }

        /// <summary>
        /// 深拷贝方式
        /// </summary>
        /// <returns></returns>
        public AutoFocusPO Clone()
        {
            string _xmlSerializeString = SerializeUnit<AutoFocusPO>.XMLSerialize(this);
            var newObject = SerializeUnit<AutoFocusPO>.DeXMLSerialize(_xmlSerializeString);
            return newObject;
        }


    }
}
