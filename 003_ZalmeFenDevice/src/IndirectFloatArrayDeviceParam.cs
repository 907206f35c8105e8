/*
 * Keeps a cached copy of a device float array and applies writes later. Array hands out a copy of
 * the last read array whose element assignments build a request, while assigning Array sets the
 * whole request at once. Either way referenceValue holds the request, a task tracks it and
 * raiseSet receives this object. RemoveDifference writes the request and reads the array back, and
 * ReadIfChanged refreshes the cache and notifies on any difference.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IFloatArrayDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectFloatArrayDeviceParam : IFloatArrayDeviceParam, ICircleCallback
    {
        private IFloatArrayDeviceHandle handle;

        /// <summary>
        /// Null until the first successful read; it is replaced wholesale, never edited in place.
        /// </summary>
        private IList<double> readValue;

        /// <summary>
        /// Array that RemoveDifference writes over the range 0 to Length.
        /// </summary>
        private IList<double> referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectFloatArrayDeviceParam(IFloatArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        /// <summary>
        /// Element edits update referenceValue from the pending or last read array and queue a set.
        /// </summary>
        private void ChangedArray_IndexChanged(int index, double v)
        {
            // While a request is open, edits build on it instead of on the last read. From a read
            // of [1.0,2.0], setting index 1 to 5.0 gives [1.0,5.0]; setting index 0 to 3.0 before
            // the write gives [3.0,5.0] under the same task.
            bool pending = tcs != null && !tcs.Task.IsCompleted && referenceValue != null;
            var list = new List<double>(pending ? referenceValue : readValue);
            list[index] = v;
            if (!pending) tcs = new TaskCompletionSource<bool>();
            referenceValue = list;
            raiseSet(this);
        }
            
        public IList<double> Array
        {
            get
            {
                if (readValue == null) return null;
                // Returns a copy, so edits reach the device only through the callback, never
                // through readValue.
                return new NotifyInnerSetList<double>(readValue, ChangedArray_IndexChanged);
            }
            set
            {
                // Resolves the replaced request to false before a new task is opened for this one.
                tcs?.TrySetResult(false);
                tcs = new TaskCompletionSource<bool>();
                referenceValue = value;
                raiseSet(this);
            }
        }

        /// <summary>
        /// Null until the first write request.
        /// </summary>
        public Task<bool> IsSetted() => tcs?.Task;

        public int Length => handle.GetLength();

        public bool ReadIfChanged(int timeout = -1, CancellationToken token = default)
        {
            if (!handle.TryGetArray(out IList<double> array, 0, Length, timeout, token))
            {
                return false;
            }
            // The flag stays true only when all elements match; a first read or the first mismatch
            // clears it, and the cache is replaced and notified.
            bool changed = true;
            if (readValue == null)
            {
                changed = false;
            }
            else
            {
                for (int i = 0; i < Length; i++)
                {
                    if (array[i] != readValue[i])
                    {
                        changed = false;
                        break;
                    }
                }
            }
            if (!changed)
            {
                readValue = array;
                raisePropertyChanged(propertyName);
                return true;
            }
            return false;
        }

        public bool RemoveDifference(int timeout = -1, CancellationToken token = default)
        {
            // A failed attempt completes tcs with false.
            if (handle.TrySetArray(referenceValue, 0, Length, timeout, token) && ReadIfChanged(timeout, token))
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
