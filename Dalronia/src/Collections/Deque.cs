using System;

namespace Dalronia.Collections
{
    /// <summary>
    /// Generic double ended queue.
    /// </summary>
    /// <typeparam name="T">type of values</typeparam>
    internal class Deque<T>
    {
        #region private fields

        /// <summary>
        /// Begin position pointer
        /// </summary>
        private int begin = 0;

        /// <summary>
        /// End position pointer
        /// </summary>
        private int end = 0;

        /// <summary>
        /// Capacity
        /// </summary>
        private int capacity = 8;

        /// <summary>
        /// Values of queue
        /// </summary>
        private T[] values;

        /// <summary>
        /// Is queue end equals to begin.
        /// </summary>
        private bool full = false;

        #endregion


        #region constructor

        /// <summary>
        /// Creates new double ended queue with default capacity
        /// </summary>
        public Deque()
        {
            // Starts with begin at 0 and end at 1, which is the empty state.
            values = new T[capacity + 1];

            begin = 0;
            end = 1;
        }

        /// <summary>
        /// Creates new double ended queue with given capacity.
        /// </summary>
        /// <param name="capacity">capacity</param>
        public Deque(int capacity)
        {
            if (capacity <= 0)
                throw new Exception("Incorrect capacity value");

            this.capacity = capacity;
            values = new T[capacity + 1];

            begin = 0;
            end = 1;
        }

        #endregion


        #region private methods

        /// <summary>
        /// Grows up internal storage and copy all items to a new storage.
        /// </summary>
        private void Grow()
        {
            // Doubles the capacity. The part from index 0 up to end stays in place, and the part
            // after begin moves up by the amount added, which keeps the wrap-around order.
            full = false;

            int oldCapacity = capacity;
            capacity *= 2;

            T[] newArray = new T[capacity + 1];
            Array.Copy(values, 0, newArray, 0, end);
            Array.Copy(values, begin + 1, newArray, (capacity - oldCapacity) + begin + 1, oldCapacity - begin);
            begin = (capacity - oldCapacity) + end;

            values = newArray;
        }
        #endregion


        #region public interface

        /// <summary>
        /// Returns whether queue contains any items.
        /// </summary>
        public bool Empty
        {
            get
            {
                // The second test covers an empty deque where begin sits on the last slot and end
                // has wrapped to 0.
                return (end == begin + 1 || begin - capacity == end);
            }
        }

        /// <summary>
        /// Returns count of items in queue.
        /// </summary>
        public int Count
        {
            get
            {
                if (end > begin) return end - begin - 1;
                return (capacity - begin + end);
            }
        }

        /// <summary>
        /// Returns first item in queue.
        /// </summary>
        public T First
        {
            get
            {
                if (Empty)
                    throw new Exception("Deque is empty");

                if (begin == capacity)
                    return values[0];

                return values[begin + 1];
            }
        }

        /// <summary>
        /// Returns last item in queue.
        /// </summary>
        public T Last
        {
            get
            {
                if (Empty)
                    throw new Exception("Deque is empty");

                if (end == 0)
                    return values[capacity];

                return values[end - 1];
            }
        }

        /// <summary>
        /// Removes and returns item from begin of queue.
        /// </summary>
        public T RemoveFirst()
        {
            if (Empty)
                throw new Exception("Deque is empty");

            full = false;

            // Begin wraps from the last slot, index capacity, back to 0.
            if (begin == capacity)
                return values[begin = 0];

            return values[++begin];
        }

        /// <summary>
        /// Removes and returns item from end of queue.
        /// </summary>
        public T RemoveLast()
        {
            if (Empty)
                throw new Exception("Deque is empty");

            full = false;

            if (end == 0)
                return values[end = capacity];

            return values[--end];
        }

        /// <summary>
        /// Inserts item in front of begin of queue.
        /// </summary>
        public void AddFirst(T item)
        {
            // full is set once begin meets end after an insert, so storage is grown before the
            // next insert.
            if (full) Grow();

            values[begin] = item;

            if (begin == 0)
                begin = capacity;
            else
                begin--;

            if (begin == end) full = true;
        }

        /// <summary>
        /// Inserts item at end of queue.
        /// </summary>
        public void AddLast(T item)
        {
            if (full) Grow();

            values[end] = item;

            if (end == capacity)
                end = 0;
            else
                end++;

            if (begin == end) full = true;
        }

        /// <summary>
        /// Clears queue.
        /// </summary>
        public void Clear()
        {
            begin = 0;
            end = 1;
            full = false;
        }

        /// <summary>
        /// Returns nth item in queue.
        /// </summary>
        /// <param name="index">index</param>
        public T this[int index]
        {
            get
            {
                if (Count < index)
                    throw new Exception("Deque doesn't contain " + index.ToString() + " elements");

                return values[(begin + 1 + index) % (capacity + 1)];
            }
        }

        #endregion
    }
}
