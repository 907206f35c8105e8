/*
 * Declares a device parameter that holds one readable and writable boolean value.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    public interface IBoolDeviceParam : IBaseParam
    {
        bool Value { get; set; }
    }
}
