/*
 * Scan card settings: a type and a list of parameter entries with scale, correction subfield,
 * rotation and orientation values. CreateDevice opens from "\Scan\" plus the GetEnumDes text of
 * ScanType.
 */
using System;
using System.Collections.Generic;
using ZalmeFen.Common;
using ZalmeFen.Extensions;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Scan")]
    [Serializable]
    public class ScanCardPO : PersistenceObject
    {
        public override Enum Type => this.ScanType;

        public ScanType ScanType { get; set; }

        public List<ScanCardPara> ListScanCardPara { get; set; }

        public ScanCardPO()
        {
            // The list starts empty, so ListScanCardPara is not null on a default-built object.
            ListScanCardPara = new List<ScanCardPara>();
        }

        public override bool CreateDevice()
        {
            string folderPath = "\\Scan\\" + GetEnumDes(this.ScanType);
            return OpenDevice(folderPath);
        }
    }

    [Serializable]
    public class ScanCardPara : PersistenceObject
    {
        /// <summary>
        /// New entries start with every scale at 1 except UltraTHAxisScale, which has no
        /// initializer and so is 0.
        /// </summary>
        public double PowerScale { get; set; } = 1;

        public double Power2Scale { get; set; } = 1;

        public double XScale { get; set; } = 1;

        public double YScale { get; set; } = 1;

        public double XCorrSubField { get; set; } = 1000; //X轴校正子场宽度
        public double YCorrSubField { get; set; } = 1000; //Y轴校正子场宽度

        public double XYCorrRotate { get; set; } = 0; //X成像方向与Y成像方向的垂直度
        public ScanCardPara()
        {
        }

        public ScanCardPara(bool IsUsed, string uniqueName, string friendlyName)
        {
            // Only the two names are set; all other properties keep their initial values.
            UniqueName = uniqueName;
            FriendlyName = friendlyName;
        }

        public string UniqueName { get; set; }

        public string LogFilePath { get; set; }

        public string FriendlyName { get; set; }

        public bool XOrient { get; set; } = false;

        public bool YOrient { get; set; } = false;
        public bool XYRotate { get; set; } = false;

        public double UltraTHAxisScale { get; set; }
    }
}
