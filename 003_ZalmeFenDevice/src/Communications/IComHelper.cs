/*
 * Exposes assignable message, timeout and error event delegates, plus calls that raise or clear an
 * error state.
 */
using ZalmeFen.Device.Model;
using System;

namespace ZalmeFen.Device.Communications
{
    public interface IComHelper
    {
        DeviceMessageEvent MessageEvent { get; set; }
        DeviceTimeoutEvent TimeoutEvent { get; set; }
        DeviceErrorEvent ErrorEvent { get; set; }

        void InvokeError(string v);



        System.Action ClearError { get; }
        void InvokeNoError();
    }
}
