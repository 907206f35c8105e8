/*
 * Range finder settings: a card number and a type. CreateDevice opens from "\RangeFinder\" plus
 * the GetEnumDes text of the type, though the NamePO label is "Card". Clone returns a copy rebuilt
 * from XML.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Card")]
    [Serializable]
    public class RangeFinderPO : PersistenceObject
    {
        public override Enum Type => RangeFinderType;

        public int CardNum { get; set; }

        public RangeFinderType RangeFinderType { get; set; }


        public override bool CreateDevice()
        {
            string folderPath = "\\RangeFinder\\" + GetEnumDes(RangeFinderType);
            return OpenDevice(folderPath);
        }

        public RangeFinderPO Clone()
        {
            string xml = SerializeUnit<RangeFinderPO>.XMLSerialize(this);
            return SerializeUnit<RangeFinderPO>.DeXMLSerialize(xml);
        }
    }
}
