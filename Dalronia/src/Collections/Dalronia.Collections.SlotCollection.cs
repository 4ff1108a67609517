/*
 * Keeps items in array slots and works in one of two modes. While next is null, the items sit
 * contiguously in slots 0 to count-1 in order. Once InsertBefore, a non-append InsertAfter, or
 * most RemoveAt calls run InitializeLinks, a doubly linked list through next and previous gives
 * the order, and the slots may have gaps. Link arrays store an index plus 2, so 0 marks a free
 * slot and 1 marks no neighbour. Navigation uses -2 for the position before the first item and -1
 * for past the end. Indices passed in and returned are slot numbers, not ordinal positions.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    internal class SlotCollection<T> : ICollection<T>, IIndexedList
    {
        #region Data members

        /// <summary>
        /// The indexers read and write any slot without checking that it holds a live item.
        /// </summary>
        public T[] Items;        

        private int count;

        #region Link Data

        /// <summary>
        /// Null until InitializeLinks runs; a null value here is the contiguous-mode test used
        /// throughout.
        /// </summary>
        private int[] next;
        private int[] previous;

        /// <summary>
        /// Slot numbers of the first and last items in list order, or -1 when the list is empty;
        /// used only in linked mode.
        /// </summary>
        private int head;
        private int tail;
        /// <summary>
        /// In linked mode, this is the lowest free slot, or Items.Length when every slot is used.
        /// Add and the inserts fill it, NextFreeSlot moves it upward, and RemoveAt can lower it.
        /// </summary>
        private int freeSlot;

        #endregion

        #endregion

        #region Constructors

        /// <summary>
        /// Adopts an existing array and treats its first count slots as the items, in contiguous
        /// mode.
        /// </summary>
        internal SlotCollection(T[] items, int count)
        {
            this.Items = items;
            this.count = count;
        }

        #endregion

        #region Public interface

        public SlotCollection()
        {                
        }

        public SlotCollection(int capacity)
        {
            this.Items = new T[capacity];
        }

        #region Public properties

        public int FirstIndex() // gets the first index of the list
        {
            // In contiguous mode the first item is always slot 0; an empty collection gives -1.
            if (next == null)
            {
                if (count == 0)
                    return -1;
                return 0;
            }
            return head;
        }

        public int LastIndex() // gets the last index of the list
        {
            if (next == null)
            {
                if (count == 0)
                    return -1;
                return count - 1;
            }
            return tail;
        }

        public int NextIndex(int index) // get the next valid index
        {
            // -2, the position before the first item (PreviousIndex of the first), steps to the first
            if (index == -2)
                return FirstIndex();
            // In contiguous mode, stepping past slot count-1 gives -1, meaning past the end.
            if (next == null)
            {
                if (index < count - 1)
                    return index + 1;
                return -1;
            }
            // Decodes the stored link: 1 becomes -1 (end), and 0 becomes -2, which means the slot
            // is not in the list, so it is rejected.
            index = next[index] - 2;
            if (index == -2)
                throw new IndexOutOfRangeException("Invalid index value.");
            return index;
        }

        public int PreviousIndex(int index) // get the preceding valid index
        {
            if (next == null)
            {
                // Stepping back from the first item gives -2, so NextIndex(-2) returns to that
                // same item.
                if (index == 0)
                    return -2;
                return index - 1;
            }
            index = previous[index] - 2;
            if (index == -2)
                throw new IndexOutOfRangeException("Invalid index value.");
            // The head's stored previous link is 1, which decodes to -1; it is mapped to -2 to
            // mean "before the first".
            if (index == -1)
                return -2;
            return index;
        }
      
        #endregion

        #region IList<T> Members

        public T this[int index]
        {
            get
            {
                return Items[index];
            }
            set
            {
                Items[index] = value;
            }
        }

        object IIndexedList.this[int index]
        {
            get
            {
                return Items[index];
            }
            set
            {
                Items[index] = (T)value;
            }
        }        

        /// <summary>
        /// Grows to at least double the current length, so 4 slots needing 5 become 8. The new link
        /// entries are 0, so the added slots count as free. A null Items array is created at
        /// exactly capacity.
        /// </summary>
        void EnsureCapacity(int capacity)
        {
            if (Items == null)
            {
                Items = new T[capacity];
                return;
            }
            if (capacity > Items.Length)
            {
                Array.Resize(ref Items, Math.Max(capacity, Items.Length * 2));
                if (next != null)
                {
                    Array.Resize(ref next, Items.Length);
                    Array.Resize(ref previous, Items.Length);
                }
            }                        
        }

        /// <summary>
        /// Scans upward from slot+1 for the first slot whose next link is 0. It returns
        /// Items.Length when none is free, and the next EnsureCapacity(count + 1) then grows the
        /// array so that slot exists.
        /// </summary>
        private int NextFreeSlot(int slot)
        {
            do
            {
                slot++;
            } while (slot < Items.Length && next[slot] != 0);
            return slot;
        }

        /// <summary>
        /// Switches to linked mode by chaining the current contiguous items in order. For count 3,
        /// next becomes [3,4,1] and previous becomes [1,2,3], which decode to 0→1→2→end and
        /// start←0←1. Every later slot stays at 0, meaning free.
        /// </summary>
        internal void InitializeLinks()
        {
            next = new int[Items.Length];
            previous = new int[Items.Length];
            if (count > 0)
            {
                head = 0;
                tail = count - 1;
                freeSlot = tail + 1;
                // forward pointers
                for (int i = 0; i < count - 1; i++)
                    next[i] = i + 1 + 2;
                next[tail] = 1;
                // backward pointers
                for (int i = 1; i < count; i++)
                    previous[i] = i - 1 + 2;
                previous[head] = 1;
            }
            else
            {
                // An empty list has no head or tail, and filling starts at slot 0.
                head = tail = -1;
                freeSlot = 0;
            }
        }

        public virtual void Add(T item)
        {
            // Capacity is ensured before writing in both modes, so the freeSlot index used below
            // always exists.
            EnsureCapacity(count + 1);
            if (next == null)
            {
                Items[count++] = item;
                return;
            }
            Items[freeSlot] = item;
            count++;
            // The new item is linked after the current tail, so Add always appends in list order,
            // whichever slot it lands in.
            Link(freeSlot, -1, tail);
            freeSlot = NextFreeSlot(freeSlot);
        }

        /// <summary>
        /// Takes decoded neighbour indices (-1 for none), stores them plus 2, and either patches
        /// each neighbour's link back to index or moves head or tail when there is no neighbour.
        /// </summary>
        private void Link(int index, int nextIndex, int previousIndex)
        {
            next[index] = nextIndex + 2;
            if (nextIndex == -1)
                tail = index;
            else
                previous[nextIndex] = index + 2;
            previous[index] = previousIndex + 2;
            if (previousIndex == -1)
                head = index;
            else
                next[previousIndex] = index + 2;
        }

        public void InsertBefore(int index, T item)
        {
            EnsureCapacity(count + 1);
            if (next == null)
                InitializeLinks();
            // The new item takes over slot index, and the item that was there moves to freeSlot,
            // which is linked in just ahead of index.
            Items[freeSlot] = Items[index];
            Items[index] = item;
            count++;
            // The previous[index] argument is read before Link overwrites that entry.
            Link(freeSlot, index, previous[index] - 2);
            freeSlot = NextFreeSlot(freeSlot);
        }

        public virtual int InsertAfter(int index, T item)
        {
            EnsureCapacity(count + 1);
            if (next == null)
            {
                // Appending in contiguous mode keeps the collection contiguous. With count 0 and
                // index -1 this path is also taken, so the item goes into slot 0.
                if (index == count - 1)
                {
                    Items[count++] = item;
                    return count - 1;
                }
                InitializeLinks();
            }
            Items[freeSlot] = item;
            count++;
            // An index of -1 means insert at the front, before head. For example, with A,B,C in
            // slots 0 to 2, InsertAfter(0, X) puts X in slot 3 and the order becomes A,X,B,C.
            Link(freeSlot, index == -1 ? head : next[index] - 2, index);
            int result = freeSlot;
            freeSlot = NextFreeSlot(freeSlot);
            // Returns the slot number where the item was stored, not its position in the list.
            return result;
        }

        public virtual void Clear()
        {
            count = 0;
            // Dropping the link arrays returns the collection to contiguous mode; Items keeps its
            // length and old contents, but count 0 hides them from enumeration.
            next = previous = null;
        }

        public bool Contains(T item)
        {
            EqualityComparer<T> cmp = EqualityComparer<T>.Default;
            // Compares with the default equality comparer while walking in list order.
            foreach (T value in this)
                if (cmp.Equals(value, item))
                    return true;
            return false;
        }

        /// <summary>The slot index of the first item equal to item, or -1.</summary>
        public int IndexOf(T item)
        {
            EqualityComparer<T> cmp = EqualityComparer<T>.Default;
            SlotEnumerator enumerator = new SlotEnumerator(this);
            while (enumerator.MoveNext())
                if (cmp.Equals(item, enumerator.Current))
                    return enumerator.position;
            return -1;
        }

        void ICollection<T>.CopyTo(T[] list, int arrayIndex)
        {
            // Copies in list order; the only bounds check is the one the target array performs on
            // each write.
            foreach (T value in this)
                list[arrayIndex++] = value;
        }

        public bool Remove(T item)
        {
            EqualityComparer<T> cmp = EqualityComparer<T>.Default;
            SlotEnumerator enumerator = new SlotEnumerator(this);
            while (enumerator.MoveNext())
                if (cmp.Equals(item, enumerator.Current))
                    return RemoveAt(enumerator.position);
            // When no item matches, this throws instead of returning false; when a match is found,
            // it returns RemoveAt's result, which is true.
            throw new ArgumentException("Item is not in collection.");
        }

        public bool RemoveAt(int index)
        {
            if (next == null)
            {
                // Only removing the sole item at slot 0 stays contiguous. Any other removal,
                // including the last item of a longer contiguous run, switches to linked mode
                // first.
                if (count == 1 && index == 0)
                {
                    count--;
                    return true;
                }
                InitializeLinks();
            }
            int nextIndex = next[index] - 2;
            int previousIndex = previous[index] - 2;
            // Unlinks the item. Removing the head moves head forward, removing the tail moves tail
            // back, and removing the only item leaves both at -1.
            if (index == head)
                head = nextIndex;
            else
                next[previousIndex] = nextIndex + 2;
            if (index == tail)
                tail = previousIndex;
            else
                previous[nextIndex] = previousIndex + 2;
            if (nextIndex == -2)
                throw new IndexOutOfRangeException();
            // Zeroing both links marks the slot free, and taking the minimum keeps freeSlot at the
            // lowest free slot.
            next[index] = previous[index] = 0;
            count--;
            freeSlot = Math.Min(freeSlot, index);
            return true;
        }

        public int Count
        {
            get { return count; }
        }

        bool ICollection<T>.IsReadOnly
        {
            get { return true; }
        }

        /// <summary>
        /// From -2, stepping forward starts at the first item; from -1 it stays past the end. In
        /// linked mode the next link is decoded by subtracting 2.
        /// </summary>
        public int StepForward(int index) // retrieves the index of the next item
        {
            if (index >= 0)
            {
                if (next == null)
                {
                    if (index < count - 1)
                        return index + 1;
                    return -1;
                }
                return next[index] - 2;
            }
            if (index == -2)
                return FirstIndex();
            return -1;
        }

        public int StepBackward(int index)
        {
            // From past the end, stepping back goes to the last item; -2 stays put; any other
            // index goes to its predecessor, which is -2 for the first item.
            if (index == -1)
                index = LastIndex();
            else if (index != -2)
            {
                index = PreviousIndex(index);
            }
            return index;
        }

        #endregion

        #region IEnumerable<T> Members

        IEnumerator<T> IEnumerable<T>.GetEnumerator()
        {
            return new SlotEnumerator(this);
        }
        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            return ((IEnumerable<T>)this).GetEnumerator();
        }
        #endregion

        #region SlotEnumerator

        /// <summary>
        /// Walks the live collection, not a copy. The position is a slot number that starts at -2
        /// and advances through StepForward until it reaches -1.
        /// </summary>
        class SlotEnumerator : IEnumerator<T>
        {
            private readonly SlotCollection<T> collection;
            internal int position = -2;

            public SlotEnumerator(
                SlotCollection<T> collection)
            {
                this.collection = collection;
            }
            #region IEnumerator<T> Members

            public T Current
            {
                get { return collection[position]; }
            }

            #endregion

            #region IDisposable Members

            void IDisposable.Dispose()  {  }

            #endregion

            #region IEnumerator Members

            public bool MoveNext()
            {
                position = collection.StepForward(position);
                return position != -1;
            }

            public void Reset()
            {
                position = -2;
            }

            object IEnumerator.Current
            {
                // Reads the slot directly, as the typed Current does through the indexer.
                get { return collection.Items[position]; }
            }
            #endregion
        }

        #endregion

        #endregion
    }     
}
