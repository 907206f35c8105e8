/*
 * Keeps a cached copy of a device integer array and applies writes later. Array hands out a copy
 * of the last read array whose element assignments build a request, and assigning Array sets the
 * whole request. The request sits in referenceValue with a task tracking it, and raiseSet receives
 * this object. RemoveDifference writes the request and reads the array back, while ReadIfChanged
 * replaces the cache and notifies on any difference.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IIntArrayDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectIntArrayDeviceParam : IIntArrayDeviceParam, ICircleCallback
    {
        private IIntArrayDeviceHandle handle;

        /// <summary>
        /// Null until the first successful read; Array returns null until then.
        /// </summary>
        private IList<int> readValue;

        private IList<int> referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        private TaskCompletionSource<bool> tcs = null;

        public IndirectIntArrayDeviceParam(IIntArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        /// <summary>
        /// Element edits update referenceValue from the pending or last read array and queue a set.
        /// </summary>
        private void ChangedArray_IndexChanged(int index, int v)
        {
            // Open requests gather edits: from a read of [4,5,6], setting index 0 to 1 gives
            // [1,5,6], and then setting index 1 to 2 before the write gives [1,2,6] with the same
            // task.
            bool pending = tcs != null && !tcs.Task.IsCompleted && referenceValue != null;
            var list = new List<int>(pending ? referenceValue : readValue);
            // An index outside the list throws before any request or task changes.
            list[index] = v;
            if (!pending) tcs = new TaskCompletionSource<bool>();
            referenceValue = list;
            raiseSet(this);
        }

        public IList<int> Array
        {
            get
            {
                if (readValue == null) return null;
                return new NotifyInnerSetList<int>(readValue, ChangedArray_IndexChanged);
            }
            set
            {
                // A whole-array assignment replaces the pending request, whose task resolves to
                // false.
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
            if (!handle.TryGetArray(out IList<int> array, 0, Length, timeout, token)) return false;
            // The flag stays true only when every element matches; a first read or any mismatch
            // clears it, storing the new array and notifying.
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
            // On failure tcs is completed with false.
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
