/*
 * Persisted settings for a heater: type, port, IP, an interval and a list of named entries with
 * slave IDs. CreateDevice builds a folder path from "\Heater\" plus the GetEnumDes text of
 * HeaterType and passes it to OpenDevice. Clone rebuilds a new object from this one's XML text, so
 * the copy's Heaters list is a separate list.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using ZalmeFen.Device;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Heater")]
    [Serializable]
    public class HeaterPO : PersistenceObject
    {
        public override Enum Type => this.HeaterType;

        public HeaterType HeaterType { get; set; }

        public int Port { get; set; }

        public string IP { get; set; }

        public List<HeaterPara> Heaters { get; set; }

        public int Interval { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\Heater\\" + GetEnumDes(HeaterType);
            return OpenDevice(folderPath);
        }

        public HeaterPO Clone()
        {
            string xml = SerializeUnit<HeaterPO>.XMLSerialize(this);
            return SerializeUnit<HeaterPO>.DeXMLSerialize(xml);
        }
    }

    [Serializable]
    public class HeaterPara : PersistenceObject
    {
        public HeaterPara()
        {
        }

        public string Name { get; set; }

        public int SlaveID { get; set; }
    }
}
