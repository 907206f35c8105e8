/*
 * Caches one integer device value and defers writes. Value reads the cached value from the last
 * ReadIfChanged. Assigning it stores a request, resolves any older task to false, opens a new one
 * and calls raiseSet. RemoveDifference writes the request, confirms it with a read-back, and
 * settles the task; Min and Max query the handle each time.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IIntDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectIntDeviceParam : IIntDeviceParam, ICircleCallback
    {
        private IIntDeviceHandle handle;

        /// <summary>
        /// Starts at 0, so a first reading of 0 is not reported as a change.
        /// </summary>
        private int readValue;

        private int referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectIntDeviceParam(IIntDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetValue(out int readValue_, timeout, token)) return false;
            if (readValue_ != readValue)
            {
                readValue = readValue_;
                raisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // With 3 cached, writing 7 reads back 7, differs, and resolves true; writing 3 reads
            // back 3 unchanged and resolves false, as does a failed write.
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

        public int Value 
        {
            get
            {
                // Returns the cached value; an assignment shows here only after a later poll reads
                // it back.
                return readValue;
            }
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

        public int Min => handle.GetMinimum();

        public int Max => handle.GetMaximum();
    }
}
