/*
 * Light controller settings holding per-channel entries, plus a separate intensity settings type.
 * CreateDevice opens from "\Light\" plus the GetEnumDes text of the brand. LightPO.Clone and the
 * list extension Clone both copy through an XML string, so the result gets a new list rather than
 * the source's.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Common;
using ZalmeFen.Extensions;
namespace ZalmeFen.Device.Drivers
{
    [NamePO("Light")]
    [Serializable]
    public class LightPO : PersistenceObject
    {
        public LightPO()
        {
            // Starting with an empty list means a default-built object never exposes a null
            // ListLightPara.
            ListLightPara = new List<LightPara>();
        }

        public LightPO(string LightName, LightType LightBrand, string LightSerial, string id, List<LightPara> ListLightPara)
        {
            CategoryName = LightName;
            this.LightBrand = LightBrand;
            // Stores the caller's list reference itself, so later changes to that list show up
            // here. Pass a cloned list if that sharing is unwanted.
            this.ListLightPara = ListLightPara;
            ID = id;
            this.LightSerial = LightSerial;
        }

        public override Enum Type => LightBrand;

        public LightType LightBrand { get; set; }

        public CommType CommType { get; set; }

        public RseeType RseeType { get; set; }

        public string ContrlolWord { get; set; }

        public string LightSerial { get; set; } = string.Empty;

        public List<LightPara> ListLightPara { get; set; }

        public CommandVersion CommandVersion { get; set; } = CommandVersion.Version0;

        public override bool CreateDevice()
        {
            string folderPath = "\\Light\\" + GetEnumDes(LightBrand);
            return OpenDevice(folderPath);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public LightPO Clone()
        {
            string xml = SerializeUnit<LightPO>.XMLSerialize(this);
            return SerializeUnit<LightPO>.DeXMLSerialize(xml);
        }
    }

    public static class LightsParaHelper
    {
        //传的是引用，要克隆下
        public static List<LightPara> Clone(this List<LightPara> tt)
        {
            // Used as someList.Clone(). The result is a new list of new LightPara objects read
            // back from the XML.
            string xml = SerializeUnit<List<LightPara>>.XMLSerialize(tt);
            return SerializeUnit<List<LightPara>>.DeXMLSerialize(xml);
        }
    }

    [Serializable]
    public class LightPara : PersistenceObject
    {
        public LightPara()
        {
        }

        public uint Channel { get; set; }
    }

    [Serializable]
    public class LightSettingPO : PersistenceObject
    {
        public LightSettingPO()
        {
        }

        public int Intensity { get; set; }
    }
}
