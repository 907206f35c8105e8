using System;

namespace ZalmeFen.Device
{
    /// <summary>
    /// Common base of the typed device handles; a handle is released through Dispose.
    /// </summary>
    public interface IBaseHandle : IDisposable
    {
    }
}
