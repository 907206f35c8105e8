/*
 * A communicated value checked by InitCheck and synced by TrySync, with update and set-attempt
 * events; the typed form adds Value, Min and Max.
 */
using System;

namespace ZalmeFen.Device.GeneralModbus
{
    public interface IComValue
    {
        bool InitCheck();
        bool TrySync(int interval);
        event EventHandler OnUpdate;
        event EventHandler OnTrySetData;
    }
    public interface IComValue<T> : IComValue
        where T : struct , IComparable<T>
    {
        T Value { get; set; }
        T Max { get; }
        T Min { get; }
    }
}
