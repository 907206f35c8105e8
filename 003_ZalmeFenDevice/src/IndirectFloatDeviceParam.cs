/*
 * Caches one floating-point device value and defers writes. Value returns the reading stored by
 * the last ReadIfChanged, while assigning it records a request, resolves any older task to false
 * and calls raiseSet. RemoveDifference writes the request and confirms it with a read, and Min and
 * Max are fetched from the handle on each access.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IFloatDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectFloatDeviceParam : IFloatDeviceParam, ICircleCallback
    {
        private IFloatDeviceHandle handle;
        
        /// <summary>
        /// Starts at 0.0, so a first reading of 0.0 raises no notification.
        /// </summary>
        private double readValue;

        private double referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectFloatDeviceParam(IFloatDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetValue(out double readValue_, timeout, token)) return false;
            // Exact equality, so any difference in the reading counts as a change.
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
            // With 1.5 cached, writing 2.0 reads back 2.0, differs and resolves true; writing 1.5
            // reads back an unchanged value and resolves false.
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

        public double Value 
        {
            get
            {
                // Returns the cached reading, so right after an assignment it still shows the old
                // value until a poll picks up the new one.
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

        public double Min => handle.GetMinimum();

        public double Max => handle.GetMaximum();
    }
}
