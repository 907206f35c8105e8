/*
 * Gives synchronous access to one integer device value. Reads of Value go straight to the device,
 * and writes send the value and then notify under the stored name. Every call reuses the timeout
 * and cancellation token fixed at construction, and Min and Max are read from the handle each time
 * they are accessed.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    /// <summary>
    /// Wraps <see cref="IIntDeviceHandle"/> with direct device access.
    /// </summary>
    internal class DirectIntDeviceParam : IIntDeviceParam
    {
        private IIntDeviceHandle handle;

        private string propertyName;

        private Action<string> raisePropertyChanged;

        private int timeout;

        private CancellationToken token;

        public DirectIntDeviceParam(IIntDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }

        public int Value
        {
            get => handle.GetValue(timeout, token);
            set
            {
                handle.SetValue(value, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        public int Min => handle.GetMinimum();

        public int Max => handle.GetMaximum();
    }
}
