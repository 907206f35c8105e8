/*
 * Holds the network address, port and model of one dust collector. Type returns the model, and
 * CreateDevice joins \DustCollector\ with the model's GetEnumDes text and returns whatever
 * OpenDevice reports.
 */
using ZalmeFen.Device.Drivers;
using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Settings record for a dust collector.
    /// </summary>
    [Serializable]
    [NamePO("DustCollector")]
    public class DustCollectorPO : PersistenceObject
    {
        public override Enum Type
        {
            get { return DustCollectorType; }
        }

        public string Ip { get; set; }
        public int Port { get; set; }
        public DustCollectorType DustCollectorType { get; set; }

        public override bool CreateDevice()
        {
            // The key has the same \Category\Name shape as the DeviceType strings the DEMO
            // factories publish, such as \Camera\DEMO.
            string devicetype = @"\DustCollector\" + GetEnumDes(DustCollectorType);
            return OpenDevice(devicetype);
        }
    }
}
