/*
 * Queues command executions on a device and tracks whether the device reports the command as
 * running. Execute does not touch the device: it resolves any older task to false, opens a new one
 * and hands this object to raiseSet. RemoveDifference later sends the command, and ReadIfChanged
 * polls the running state and notifies when it flips.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="ICommandDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectCommandDeviceParam : ICommandDeviceParam, ICircleCallback
    {
        private ICommandDeviceHandle handle;

        /// <summary>
        /// Running state from the last poll; it starts false, so a command can be sent before any
        /// poll.
        /// </summary>
        private bool isExecuteing = false;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectCommandDeviceParam(ICommandDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }
        
        public bool Execute()
        {
            tcs?.TrySetResult(false);
            tcs = new TaskCompletionSource<bool>();
            raiseSet(this);
            // Always returns true because it only queues the request; the device outcome comes
            // through IsSetted.
            return true;
        }

        public Task<bool> IsSetted() => tcs?.Task;

        public bool IsExecuteing { get { return isExecuteing; } }

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            // Unlike the value wrappers this poll has no failure return; it compares the handle's
            // answer with the cached state directly.
            var result = handle.IsExecuteing(timeout, token);
            if (result != isExecuteing)
            {
                isExecuteing = result;
                raisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // The command is sent only while the last poll showed the device idle, and success
            // also requires that state to change afterwards.
            if (!isExecuteing && handle.Execute(timeout, token) && ReadIfChanged(timeout, token))
            {
                tcs?.TrySetResult(true);
                return true;
            }
            else
            {
                tcs?.TrySetResult(false);
                return false;
            }
        }
    }
}
