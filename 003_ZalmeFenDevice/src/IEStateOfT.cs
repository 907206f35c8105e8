/*
 * Adds a typed Value and GetValue for struct types, hiding the object-typed members of IEState.
 */
namespace ZalmeFen.Device
{
    public interface IEState<T> : IEState where T : struct
    {
        T Value { get; }

        bool GetValue(out T value);
    }
}
