/*
 * Wafer transfer robot settings: a serial port number and baud rate, an IP and port, and the robot
 * type. CreateDevice opens from "\WaferTransferRobot\" plus the GetEnumDes text of the type. Clone
 * returns a separate copy rebuilt from this object's XML.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("WaferTransferRobot")]
    [Serializable]
    public class WaferTransferRobotPO : PersistenceObject
    {
        public override Enum Type => this.WaferTransferRobotType;

        public int SPortNum { get; set; }

        public int BaudRate { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public WaferTransferRobotType WaferTransferRobotType { get; set; }

        public WaferTransferRobotPO()
        {
        }

        public override bool CreateDevice()
        {
            string folderPath = "\\WaferTransferRobot\\" + GetEnumDes(WaferTransferRobotType);
            return OpenDevice(folderPath);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public WaferTransferRobotPO Clone()
        {
            string xml = SerializeUnit<WaferTransferRobotPO>.XMLSerialize(this);
            return SerializeUnit<WaferTransferRobotPO>.DeXMLSerialize(xml);
        }
    }
}
