/*
 * Settings record for a spectrometer reached over an IP address and port. Type reports the model,
 * and CreateDevice passes \SpectroMeter\ plus the model's GetEnumDes text to OpenDevice and
 * returns its success flag.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    [NamePO("SpectroMeter")]
    public class SpectroMeterPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return this.SpectroMeterType; }
        }

        public SpectroMeterType SpectroMeterType { get; set; }

        public string IP { get; set; }

        public int Port { get; set; }

        public override bool CreateDevice()
        {
            string devicetype = @"\SpectroMeter\" + GetEnumDes(this.SpectroMeterType);
            return OpenDevice(devicetype);
        }
    }
}
