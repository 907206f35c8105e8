/*
 * Declares a handle for an enumeration setting held as strings. GetAllValues lists the options and
 * CanSetValue checks one of them. Get/Set calls and their Try variants read and write the value
 * with an optional timeout and token.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    public interface IEnumDeviceHandle : IBaseHandle, IDisposable
    {
        bool CanSetValue(string value);

        IEnumerable<string> GetAllValues();

        string GetValue(int timeout = -1, CancellationToken token = default(CancellationToken));

        void SetValue(string value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TryGetValue(out string value, int timeout = -1, CancellationToken token = default(CancellationToken));

        bool TrySetValue(string value, int timeout = -1, CancellationToken token = default(CancellationToken));
    }
}
