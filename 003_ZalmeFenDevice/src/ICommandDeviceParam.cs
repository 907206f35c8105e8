/*
 * Declares a command parameter that can be executed and polled for its running state.
 */
using System.Linq.Expressions;
using System.Runtime.CompilerServices;

namespace ZalmeFen.Device
{
    public interface ICommandDeviceParam : IBaseParam
    {
        bool Execute();

        bool IsExecuteing { get; }
    }
}
