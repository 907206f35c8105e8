/*
 * Exposes a device float array as a list of doubles, reading and writing the device on every
 * access with no cached copy. Each get of Array reads all Length elements into a fresh
 * NotifyInnerSetList. Assigning an element through that list's IList indexer calls back into this
 * object, which writes only that element and reports a per-index property name.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    internal class DirectFloatArrayDeviceParam : IFloatArrayDeviceParam
    {
        private IFloatArrayDeviceHandle handle;

        private string propertyName;

        private Action<string> raisePropertyChanged;
         
        private int timeout;

        private CancellationToken token;

        public DirectFloatArrayDeviceParam(IFloatArrayDeviceHandle deviceHandle, Action<string> propertyChangeAct, string name, int timeout_ = -1, CancellationToken token_ = default)
        {
            handle = deviceHandle;
            propertyName = name;
            raisePropertyChanged = propertyChangeAct;
            timeout = timeout_;
            token = token_;
        }
        
        public int Length => handle.GetLength();
        
        public IList<double> Array
        {
            // Length is queried from the handle first, so each get costs two device calls and
            // returns a new copy each time.
            get => new NotifyInnerSetList<double>(handle.GetArray(0, Length, timeout, token), ChangedArray_IndexChanged);
            set 
            {
                handle.SetArray(value, 0, Length, timeout, token);
                raisePropertyChanged(propertyName);
            }
        }

        private void ChangedArray_IndexChanged(int index, double v)
        {
            // Writes a one-element list at offset index with count 1; for name "P" and index 3 the
            // raised name is "P_3".
            handle.SetArray(new List<double>() { v }, index, 1, timeout, token);
            raisePropertyChanged(propertyName + $"_{index}");
        }
    }
}
