/*
 * Persisted hexapod settings: type, IP address and port. CreateDevice opens from "\Hexapod\" plus
 * the text GetEnumDes gives for HexapodType, and Clone returns a new object rebuilt from this
 * one's XML.
 */
using ZalmeFen.Common;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Hexapod")]
    [Serializable]
    public class HexapodPO : PersistenceObject
    {
        public override Enum Type => this.HexapodType;

        public HexapodType HexapodType { get; set; }

        public string IPAddress { get; set; }

        public int Port { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\Hexapod\\" + GetEnumDes(HexapodType);
            return this.OpenDevice(folderPath);
        }

        public HexapodPO Clone()
        {
            string xml = SerializeUnit<HexapodPO>.XMLSerialize(this);
            return SerializeUnit<HexapodPO>.DeXMLSerialize(xml);
        }
    }
}
