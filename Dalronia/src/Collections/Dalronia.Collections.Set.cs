/*
 * Counts items by storing each distinct item as a ChainedDictionary key, with its occurrence count
 * as the value. Add hashes the item and looks it up. A new item, or the result of Create when the
 * item implements IFactory, is inserted with count 1. A repeat instead increments the stored
 * count. Enumeration yields the distinct keys only, not the counts.
 */
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    #region class Set<T>

    /// <summary>
    /// A simple set (bag) that counts how often each item was added.
    /// </summary>

    internal class Set<T> : ChainedDictionary<T, int>, IEnumerable<T>
    {
        #region class constructors

        public Set(int capacity) : 
            base(capacity)
        {            
        }

        public Set()
        {            
        }

        #endregion

        public T Add(T item)
        {
            int hc = GetHashCode(item);            
            int entryIndex = FindEntry(item, hc);
            if (entryIndex == -1)
            {
                // The factory's product, not the probe item, becomes the stored key. The lookup
                // itself used the probe's hash and equality.
                IFactory<T> c = item as IFactory<T>;
                if (c != null)
                    item = c.Create();
                Insert(hc, item, 1);
                return item;
            }
            // The count is incremented in place through a ref into the entry array, with no second
            // lookup.
            ref int val = ref Entries[entryIndex].value;
            val++;
            // Returns the stored key rather than the argument, so equal items added later map back
            // to the instance stored first.
            return Entries[entryIndex].Key;
        }

        #region IEnumerable<T> Members

        public new IEnumerator<T> GetEnumerator()
        {
            return Keys.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
        #endregion
    }

    #endregion
}
