/*
 * ThCalc device settings: a nested MonitorType, an IP address and a serial port name. CreateDevice
 * opens from "\ThCalc\" plus the GetEnumDes text of SlitType. Each MonitorType Description equals
 * its member name.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;
using System.ComponentModel;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("ThCalc")]
    [Serializable]
    public class ThCalcPO : PersistenceObject
    {
        public override Enum Type => this.SlitType;

        public MonitorType SlitType { get; set; }

        public string IPAddress { get; set; }

        public string SPortName { get; set; }

        public override bool CreateDevice()
        {
            string folderPath = "\\ThCalc\\" + GetEnumDes(SlitType);
            return OpenDevice(folderPath);
        }

        [Serializable]
        public enum MonitorType
        {
            [Description("DEMO")]
            DEMO = 0,

            [Description("PR3000")]
            PR3000 = 1,

            [Description("SensorPID")]
            SensorPID = 2,

            [Description("CSTT311")]
            CSTT311 = 3,
        }
    }
}
