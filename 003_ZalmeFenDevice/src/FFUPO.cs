/*
 * Describes a fan filter unit setup as a tree of records. FFUPO carries an address, a port, a
 * model and a list of speed-control groups, each FFUGroupPO carries an index, a name and a list of
 * FFUItemPO units, and each unit carries an index and a name. Only the top record builds a device,
 * from \FFU\ plus the model's description.
 */
using ZalmeFen.Device.Drivers;
using System;
using System.Collections.Generic;

namespace ZalmeFen.Device
{
    [Serializable]
    [NamePO("FFU")]
    public class FFUPO : PersistenceObject
    {
        public string Ip { get; set; }
        public int Port { get; set; }

        public FFUType FFUType { get; set; }
        /// <summary>
        /// Has no initializer, so it is null until a loader or caller assigns it; check it before
        /// iterating, as with the per-group unit list.
        /// </summary>
        public List<FFUGroupPO> FFUGroupList { get; set; }
        public override Enum Type
        {
            get { return FFUType; }
        }

        public override bool CreateDevice()
        {
            string devicetype = @"\FFU\" + GetEnumDes(FFUType);
            return OpenDevice(devicetype);
        }
    }
    /// <summary>
    /// FFU调速分组，
    /// </summary>
    [Serializable]
    public class FFUGroupPO : PersistenceObject
    {
        public int GroupIndex { get; set; }
       
        public string GroupName { get; set; }
        /// <summary>
        /// 调速通道
        /// </summary>
        public List<FFUItemPO> FFUGroupList { get; set; }

    }

    /// <summary>
    /// 单台 FFU
    /// </summary>
    [Serializable]
    public class FFUItemPO : PersistenceObject
    {
        public int Index { get; set; }
        public string Name { get; set; }
    }
}
