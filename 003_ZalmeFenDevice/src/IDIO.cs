/*
 * Declares a digital IO device that belongs to a parent motion controller and enumerates its
 * IOBindable entries. It finds IO parameters by typed key, by single IO name or by group name, and
 * can list its group names.
 */
namespace ZalmeFen.Device
{
    using Device.Drivers;
    using Device.Interface;
    using Device.Model;
    using System.Collections;
    using System.Collections.Generic;

    public interface IDIO : IEnumerable<IOBindable>, IEnumerable, IMwDevice
    {
        PlcIOsPO PO { get; }
        IMotionController Parent { get; } 

        IOParam<bool> this[BoolStr name] { get; }

        IOParam<int> this[IntStr name] { get; }

        IOParam<double> this[FloatStr name] { get; }

        IEnumerable<IOParam> GetGroupByName(string groupName);
        IOParam GetIOByName(string IOName);
        IEnumerable<string> GetGroupNames();
    }

}
