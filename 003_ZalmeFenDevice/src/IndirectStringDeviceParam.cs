/*
 * Caches one string device value and defers writes. ReadIfChanged polls the device, stores a
 * differing string and notifies under the stored name. Assigning Value records a request, resolves
 * any older task to false, opens a new one and hands this object to raiseSet. RemoveDifference
 * writes the request and reads back, resolving the task to true only when that read shows a
 * change.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IStringDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectStringDeviceParam : IStringDeviceParam, ICircleCallback
    {
        private IStringDeviceHandle handle;

        /// <summary>
        /// Null until the first successful read, so the first non-null reading always notifies.
        /// </summary>
        private string readValue;

        private string referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectStringDeviceParam(IStringDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetValue(out string readValue_, timeout, token)) return false;
            // The comparison is by value, so an equal string read as a new instance raises
            // nothing.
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
            // With "a" cached, writing "b" reads back "b" and resolves true; writing "a" again
            // leaves the read unchanged and resolves false.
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

        public string Value
        {
            get
            {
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
    }
}
