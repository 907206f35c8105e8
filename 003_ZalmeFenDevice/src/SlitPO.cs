/*
 * Settings record for a slit that holds its serial port name and model. CreateDevice passes \Slit\
 * plus the model's GetEnumDes text to OpenDevice and returns that result.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("Slit")]
    public class SlitPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return SlitType; }
        }

        public string SPortName { get; set; }

        public EnumSlitType SlitType { get; set; }

        public override bool CreateDevice()
        {
            string devicetype = @"\Slit\" + GetEnumDes(SlitType);
            return OpenDevice(devicetype);
        }
    }
}
