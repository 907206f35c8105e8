/*
 * Caches one enumerated device value held as a string and defers writes. ReadIfChanged stores a
 * newly read name and notifies, and Value returns that cached name. Assigning Value records the
 * request, replaces the pending task and calls raiseSet, and RemoveDifference writes it and
 * confirms by reading back. The object also enumerates the names the handle offers and answers
 * whether a name can be set.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IEnumDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectEnumDeviceParam : IEnumDeviceParam, IEnumerable<string>, ICircleCallback
    {
        private IEnumDeviceHandle handle;

        /// <summary>
        /// Null until the first successful read.
        /// </summary>
        private string readValue;

        private string referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectEnumDeviceParam(IEnumDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name) 
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetValue(out string readValue_, timeout, token)) return false;
            // Strings compare by value, so only a different name notifies; a first non-null read
            // differs from the initial null.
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
            // A write is counted only when the read-back name differs from the cached one; writing
            // the name already cached resolves the task to false.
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

        public Task<bool> IsSetted() => tcs?.Task;

        /// <summary>
        /// Indexer form of CanSetValue: param["X"] asks the handle whether X is accepted. The Value
        /// setter does not call it, so callers check before assigning.
        /// </summary>
        public bool this[string value] => CanSetValue(value);
        
        public bool CanSetValue(string value)
        {
            return handle.CanSetValue(value);    
        }

        public IEnumerator<string> GetEnumerator()
        {
            // Enumerates lazily and asks the handle for the full list again on every enumeration.
            foreach (string name in handle.GetAllValues())
                yield return name;
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
