/*
 * Keeps a cached copy of a device bool array and applies writes later rather than at once. Array
 * returns the array stored by the last successful ReadIfChanged, which polls the device and
 * notifies when the contents differ. Whole or per-element writes put a requested array in
 * referenceValue, open a TaskCompletionSource and pass this object to raiseSet. RemoveDifference
 * then writes the request to the device and resolves the task, which callers await through
 * IsSetted.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Threading;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// Wraps <see cref="IBoolArrayDeviceHandle"/> with notify property change.
    /// </summary>
    internal class IndirectBoolArrayDeviceParam : IBoolArrayDeviceParam, ICircleCallback
    {
        private IBoolArrayDeviceHandle handle;

        /// <summary>
        /// Last array read from the device; it stays null until the first successful ReadIfChanged,
        /// and until then Array returns null.
        /// </summary>
        private IList<bool> readValue;

        /// <summary>
        /// Requested array waiting for RemoveDifference to write it.
        /// </summary>
        private IList<bool> referenceValue;

        public int ReadPriority { get; set; } = 1;

        private Action<string> raisePropertyChanged;

        private string propertyName;

        private Action<ICircleCallback> raiseSet;

        /// <summary>
        /// Outcome of the latest request: true on success, false on failure or when a newer
        /// whole-array assignment replaces it.
        /// </summary>
        private TaskCompletionSource<bool> tcs = null;

        public IndirectBoolArrayDeviceParam(IBoolArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, Action<ICircleCallback> setAct, string name)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            raiseSet = setAct;
        }

        /// <summary>
        /// Assigning an element through the returned list updates referenceValue and queues a set.
        /// </summary>
        private void ChangedArray_IndexChanged(int index, bool v)
        {
            // Edits pile up while a request is open. After a read of [true,false,true], setting
            // index 0 to false gives [false,false,true]. Setting index 2 to false before the write
            // lands builds on that, giving [false,false,false] under the same task.
            bool pending = tcs != null && !tcs.Task.IsCompleted && referenceValue != null;
            var list = new List<bool>(pending ? referenceValue : readValue);
            list[index] = v;
            if (!pending) tcs = new TaskCompletionSource<bool>();
            referenceValue = list;
            raiseSet.Invoke(this);
        }

        public IList<bool> Array
        {
            get
            {
                if (readValue == null) return null;
                // The wrapper copies readValue, so editing it changes only the request, not the
                // cached array.
                return new NotifyInnerSetList<bool>(readValue, ChangedArray_IndexChanged);
            }
            set
            {
                // A whole-array assignment replaces any pending request, so the old task resolves
                // to false.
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
            if (!handle.TryGetArray(out IList<bool> array, 0, Length, timeout, token)) return false;
            // The flag stays true only when every element matches the cached array. A first read
            // or any differing element clears it, which stores the new array, notifies and returns
            // true.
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
            // Success completes tcs with true; failure completes it with false, as in the scalar
            // wrappers.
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
