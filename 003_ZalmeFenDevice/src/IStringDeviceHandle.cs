/*
 * String-valued device handle and parameter contracts. GetValue and SetValue take a timeout
 * defaulting to -1 and a token, and the Try forms return bool.
 */
using System.Threading;
using ZalmeFen.Device.Subscribes;

namespace ZalmeFen.Device
{
    public interface IStringDeviceHandle : IBaseHandle
    {

        string GetValue(int timeout = -1, CancellationToken token = default);
        void SetValue(string value, int timeout = -1, CancellationToken token = default);

        bool TryGetValue(out string value, int timeout = -1, CancellationToken token = default);
        bool TrySetValue(string value, int timeout = -1, CancellationToken token = default);
    }


    public interface IStringDeviceParam : IBaseParam
    {
        string Value
        {
            get; set;
        }

    }
}
