/*
 * Modbus settings: a port, an interval and a list of slave entries, each with a name, slave ID and
 * device type. CreateDevice opens from a folder under "\ModbusDevice\", a name that differs from
 * the "Modbus" NamePO label. Clone copies the object by an XML round trip.
 */
using ZalmeFen.Common;
using ZalmeFen.Extensions;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device.Drivers
{
    [NamePO("Modbus")]
    [Serializable]
    public class ModbusPO : PersistenceObject
    {
        /// <summary>
        /// Initialized so a newly built object starts with an empty list rather than null.
        /// </summary>
        public List<ModbusPara> ModbusDevicePOList { get; set; } = new List<ModbusPara>();

        public override Enum Type => ModbusType;

        public ModbusType ModbusType { get; set; }

        public int Port { get; set; }

        public int Interval { get; set; }

        public override bool CreateDevice()
        {
            // The folder is "\ModbusDevice\"; GetEnumDes gives "DEMO" in demo mode.
            string Dir = "\\ModbusDevice\\" + GetEnumDes(ModbusType);
            return OpenDevice(Dir);
        }

        public ModbusPO Clone()
        {
            string xml = SerializeUnit<ModbusPO>.XMLSerialize(this);
            return SerializeUnit<ModbusPO>.DeXMLSerialize(xml);
        }
    }

    [Serializable]
    public class ModbusPara : PersistenceObject
    {
        public ModbusPara()
        {
        }

        public string DeviceType { get; set; }
        public string Name { get; set; }

        public int SlaveID { get; set; }

        public ModbusDeviceType MDType { get; set; }
    }
}
