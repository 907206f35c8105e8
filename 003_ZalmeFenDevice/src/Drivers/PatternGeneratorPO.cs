/*
 * Pattern generator settings: port, IP and type. CreateDevice uses the folder "\PatternGenerator\"
 * plus the GetEnumDes text of the type, while the NamePO label is "PG310".
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("PG310")]
    [Serializable]
    public class PatternGeneratorPO : PersistenceObject
    {
        public override Enum Type => this.PatternGeneratorType;

        public int Port { get; set; }

        public string IP { get; set; }

        public PatternGeneratorType PatternGeneratorType { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\PatternGenerator\\" + GetEnumDes(PatternGeneratorType);
            return OpenDevice(folderPath);
        }
    }
}
