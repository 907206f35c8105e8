/*
 * Adds List-style Find and FindAll methods to ObservableCollection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
namespace ZalmeFen.AlarmManager.Extends
{
    public class ObservableCollectionExtension<T> : ObservableCollection<T>
    {
        /// <summary>
        /// Returns the first matching item in collection order, or default(T) when none matches,
        /// which is null for reference types.
        /// </summary>
        public T Find(Predicate<T> match)
        {
            foreach (T item in this)
            {
                if (match(item))
                {
                    return item;
                }
            }
            return default(T);
        }

        /// <summary>
        /// Returns a new List, empty when nothing matches. Changing that list does not change the
        /// collection.
        /// </summary>
        public List<T> FindAll(Predicate<T> match)
        {
            List<T> results = new List<T>();
            foreach (T item in this)
            {
                if (match(item))
                {
                    results.Add(item);
                }
            }
            return results;
        }
    }
}
