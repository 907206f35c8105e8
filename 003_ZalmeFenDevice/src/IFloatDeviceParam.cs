/*
 * Declares a device parameter holding one settable double value with read-only Min and Max.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    public interface IFloatDeviceParam : IBaseParam
    {
        double Value { get; set; }

        double Min { get; }

        double Max { get; }
    }
}
