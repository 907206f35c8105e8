/*
 * Settings record for a robot controller with a network address, a network port and a COM port.
 * The model defaults to TS3000 and Type returns it, and CreateDevice passes \Robot\ plus the
 * model's GetEnumDes text to OpenDevice.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("Robot")]
    public class RobotPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return this.RobotType; }
        }

        /// <summary>
        /// A public field rather than a property; its initializer runs before the empty constructor
        /// body.
        /// </summary>
        public RobotType RobotType = RobotType.TS3000;
        public RobotPO()
        {

        }
        public string IPAdress
        {
            get;
            set;
        }

        public int IPPort
        {
            get;
            set;
        }

        public int COMPort
        {
            get;
            set;

        }

        public override bool CreateDevice()
        {
            string devicetype = @"\Robot\" + GetEnumDes(this.RobotType);
            return OpenDevice(devicetype);
        }

    }
}
