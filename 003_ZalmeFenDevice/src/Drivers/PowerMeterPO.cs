/*
 * Power meter settings: serial port name, IP and port, wavelength, display switches and comm type.
 * CreateDevice opens from "\PowerMeter\" plus the GetEnumDes text of PMType, and Clone copies the
 * object by an XML round trip.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("PowerMeter")]
    [Serializable]
    public class PowerMeterPO : PersistenceObject
    {
        public PowerMeterPO()
        {

        }

        public override Enum Type => PMType;

        public string SPortName { get; set; }

        public string IP { get; set; }

        public int IpPort { get; set; }

        public int WaveLength { get; set; }

        public bool IsShowPort { get; set; }

        public bool IsShowWaveLength { get; set; }

        public bool IsShowLaserFrequency { get; set; }

        public PowerMeterType PMType { get; set; }

        public CommType CommType { get; set; }

        /// <summary>
        /// The sn argument goes into SPortName. IP, IpPort, CommType and the IsShow flags keep
        /// their defaults: null, 0, the zero value and false.
        /// </summary>
        public PowerMeterPO(string pmName, PowerMeterType type, string sn, int waveLength)
        {
            CategoryName = pmName;
            PMType = type;
            SPortName = sn;
            WaveLength = waveLength;
        }

        public override bool CreateDevice()
        {
            string folderPath = "\\PowerMeter\\" + GetEnumDes(PMType);
            return OpenDevice(folderPath);
        }

        /// <summary>
        /// 克隆
        /// </summary>
        public PowerMeterPO Clone()
        {
            string xml = SerializeUnit<PowerMeterPO>.XMLSerialize(this);
            return SerializeUnit<PowerMeterPO>.DeXMLSerialize(xml);
        }
    }
}
