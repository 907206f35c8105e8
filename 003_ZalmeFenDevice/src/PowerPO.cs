/*
 * Settings record for a power supply that holds a serial port number and the supply model. Type
 * exposes the model, and CreateDevice passes \Power\ plus the model's GetEnumDes text to
 * OpenDevice and returns that result.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("Power")]
    public class PowerPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return PowerType; }
        }

        public int SPortNum { get; set; }

        public EnumPowerType PowerType { get; set; }
        public override bool CreateDevice()
        {
            string devicetype = @"\Power\" + GetEnumDes(PowerType);
            return OpenDevice(devicetype);
        }
    }
}
