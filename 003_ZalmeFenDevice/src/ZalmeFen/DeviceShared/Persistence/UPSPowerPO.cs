/*
 * Serializable UPS settings record. CreateDevice opens the device registered under \UPS\ plus
 * GetEnumDes of UPSType, and Type reports that same UPSType.
 */
using System;
using System.Security.Cryptography;
using ZalmeFen.Device.Drivers;

namespace ZalmeFen.DeviceShared.Persistence
{
    [Serializable]
    [NamePO("UPSPower")]
    public class UPSPowerPO : PersistenceObject
    {
        public override Enum Type { get { return UPSType ; } }

        public UPSType UPSType { get; set; }

        public int DevicePort { get; set; }

        public override bool CreateDevice()
        {
            return OpenDevice("\\UPS\\" + GetEnumDes(UPSType));
        }
    }
}
