/*
 * Gives synchronous access to one floating-point device value. Every read of Value queries the
 * device, and every write sends the value and then raises a change notification under the stored
 * name. The timeout and token given at construction are reused for every call, and Min and Max are
 * fetched from the handle on each access.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    /// <summary>
    /// Wraps <see cref="IFloatDeviceHandle"/> with direct device access.
    /// </summary>
    internal class DirectFloatDeviceParam : IFloatDeviceParam
    {
        private IFloatDeviceHandle handle;
        
        private string propertyName;

        private Action<string> raisePropertyChanged;

        private int timeout;

        private CancellationToken token;

        public DirectFloatDeviceParam(IFloatDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }

        public double Value
        {
            get => handle.GetValue(timeout, token);
            set
            {
                handle.SetValue(value, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        public double Min => handle.GetMinimum();

        public double Max => handle.GetMaximum();
    }
}
