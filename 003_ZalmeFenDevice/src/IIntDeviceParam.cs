/*
 * Declares a device parameter holding one settable int with read-only Min and Max.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    public interface IIntDeviceParam : IBaseParam
    {
        int Value { get; set; }

        int Min { get; }

        int Max { get; }
    }
}
