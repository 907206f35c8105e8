/*
 * A communicated value holding a list of comparable structs rather than one.
 */
using System;

namespace ZalmeFen.Device.GeneralModbus
{
    public interface IComListValue<T> : IComValue where T : struct , IComparable<T>
    {
        System.Collections.Generic.IList<T> Value { get; set; }
    }
}
