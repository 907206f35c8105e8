/*
 * Extends List<T> so that element assignments made through the IList<T> indexer report the index
 * and new value to a callback. Only that explicit interface indexer notifies; the List<T> indexer
 * on a class-typed variable, and Add, Insert or Remove, do not. The collection constructor copies
 * the items, so edits change this list, not the source.
 */
namespace ZalmeFen.Device
{
    using System;
    using System.Collections.Generic;

    public class NotifyInnerSetList<T> : List<T>, IList<T>
    {
        private Action<int, T> indexChanged;

        public NotifyInnerSetList(Action<int, T> indexChanged_) 
        {
            indexChanged = indexChanged_;
        }

        public NotifyInnerSetList(int capacity, Action<int, T> indexChanged_) : base(capacity) 
        {
            indexChanged = indexChanged_;
        }

        public NotifyInnerSetList(IEnumerable<T> collection, Action<int, T> indexChanged_) : base(collection) 
        {
            indexChanged = indexChanged_;
        }
        
        T IList<T>.this[int index]
        {
            get
            {
                return base[index];
            }
            set
            {
                base[index] = value;
                // Runs after the store; a null callback is skipped, and an out-of-range index
                // throws before it is reached.
                indexChanged?.Invoke(index, value);
            }
        }
    }
}
