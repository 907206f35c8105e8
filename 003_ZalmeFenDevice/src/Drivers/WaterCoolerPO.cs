/*
 * Water cooler settings: IP address, port, cooler ID and type. CreateDevice opens from
 * "\WaterCooler\" plus the GetEnumDes text of WaterCoolerType. Clone makes a copy by serializing
 * to XML and reading it back.
 */
namespace ZalmeFen.Device.Drivers
{
    using ZalmeFen.Common;
    using ZalmeFen.Extensions;
    using System;

    [NamePO("WaterCooler")]
    [Serializable]
    public class WaterCoolerPO : PersistenceObject
    {
        public override Enum Type => this.WaterCoolerType;

        public WaterCoolerPO()
        {
        }

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public int WaterCoolerId { get; set; }

        public WaterCoolerType WaterCoolerType { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\WaterCooler\\" + GetEnumDes(WaterCoolerType);
            return OpenDevice(folderPath);
        }


        /// <summary>
        /// 克隆
        /// </summary>
        public WaterCoolerPO Clone()
        {
            string xml = SerializeUnit<WaterCoolerPO>.XMLSerialize(this);
            return SerializeUnit<WaterCoolerPO>.DeXMLSerialize(xml);
        }
    }
}
