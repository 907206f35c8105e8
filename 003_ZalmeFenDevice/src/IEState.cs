/*
 * Declares an object-typed state value with a Try-style GetValue read.
 */
namespace ZalmeFen.Device
{
    public interface IEState
    {
        object Value { get; }

        bool GetValue(out object value);
    }
}
