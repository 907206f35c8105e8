/*
 * Exposes a device integer array as a list of ints, with no cached copy. Each get of Array reads
 * all Length elements into a fresh NotifyInnerSetList. Element assignments made through that
 * list's IList indexer come back to CA_IndexChanged, which writes the single element to the device
 * and raises a per-index property name.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class DirectIntArrayDeviceParam : IIntArrayDeviceParam
    {
        private IIntArrayDeviceHandle handle;

        private string propertyName;

        private Action<string> raisePropertyChanged;
         
        private int timeout;

        private CancellationToken token;

        public DirectIntArrayDeviceParam(IIntArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }
        
        public int Length => handle.GetLength();
        
        public IList<int> Array
        {
            get => new NotifyInnerSetList<int>(handle.GetArray(0, Length, timeout, token), CA_IndexChanged);
            set 
            {
                // The whole assigned list is written over the range 0 to Length, and one
                // notification carries the plain name.
                handle.SetArray(value, 0, Length, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        private void CA_IndexChanged(int index, int v)
        {
            // For name "P" and index 2 the raised name is "P_2", which keeps per-element changes
            // apart from whole-array ones.
            handle.SetArray(new List<int>() { v }, index, 1, timeout, token);
            raisePropertyChanged(propertyName + $"_{index}");
        }
    }
}
