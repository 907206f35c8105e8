/*
 * Caches one device bool and defers writes to a later pass. Value returns the last value picked up
 * by ReadIfChanged, not the value just assigned. Assigning stores the request, opens a new task
 * that resolves any older one to false, and hands this object to raiseSet. RemoveDifference writes
 * the request, then reads it back, and resolves the task.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading.Tasks;
    using System.Threading;

    /// <summary>
    /// Wraps <see cref="IBoolDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectBoolDeviceParam : IBoolDeviceParam, ICircleCallback
    {
        private IBoolDeviceHandle handle;

        /// <summary>
        /// Starts false, so a first poll returning false reports no change and raises nothing.
        /// </summary>
        private bool readValue;

        private bool referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;
        
        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectBoolDeviceParam(IBoolDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }
        
        public bool Value 
        {
            get { return readValue; }
            set
            {
                tcs?.TrySetResult(false);
                tcs = new TaskCompletionSource<bool>();
                referenceValue = value;
                raiseSet(this);
            }
        }

        /// <summary>
        /// Null until Value is first assigned.
        /// </summary>
        public Task<bool> IsSetted() => tcs?.Task;

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetValue(out bool readValue_, timeout, token)) return false;
            if (readValue != readValue_)
            {
                readValue = readValue_;
                raisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // Success needs both the write and a visible change on the follow-up read. With false
            // cached, writing true reads back true, differs, and resolves the task to true.
            // Writing the value already cached leaves the read unchanged, so the task resolves to
            // false.
            if (handle.TrySetValue(referenceValue, timeout, token) && ReadIfChanged(timeout, token))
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
