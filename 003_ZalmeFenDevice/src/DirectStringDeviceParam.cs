/*
 * Gives synchronous access to one string device value. Each get of Value reads from the device and
 * each set writes to it, using the timeout and token fixed at construction.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;

    /// <summary>
    /// Wraps <see cref="IStringDeviceHandle"/> with direct device access.
    /// </summary>
    internal class DirectStringDeviceParam : IStringDeviceParam
    {
        private IStringDeviceHandle handle;

        private string propertyName;

        private Action<string> raisePropertyChanged;

        private int timeout;

        private CancellationToken token;

        public DirectStringDeviceParam(IStringDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }

        public string Value
        {
            get => handle.GetValue(timeout, token);
            set
            {
                // The notification is raised only after SetValue returns, so if SetValue throws,
                // no change is reported.
                handle.SetValue(value, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }
    }
}
