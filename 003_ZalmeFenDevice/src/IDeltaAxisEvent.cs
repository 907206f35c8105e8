/*
 * Declares an event raised with an axis and a bool when homing finishes.
 */
namespace ZalmeFen.Device
{
    using System;

    public interface IDeltaAxisEvent
    {
        event Action<IAxis, bool> HomeFinished;
    }
}
