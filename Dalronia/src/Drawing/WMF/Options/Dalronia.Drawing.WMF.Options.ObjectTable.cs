/*
 * A fixed-size slot table behind the IList interface, in which a null entry marks a free slot. Add
 * puts a value in the lowest free slot and returns its index. Remove and RemoveAt free a slot by
 * setting it to null, and the indexer reads or replaces any slot directly. Indexes therefore stay
 * stable while other slots are filled and freed.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Drawing.WMF.Options
{
    internal class ObjectTable : System.Collections.IList {
        private object[] objects;

        public ObjectTable(int capacity) {
            objects = new object[capacity];
        }

        /// <summary>
        /// Freed slots are reused lowest first: with slots [A, null, C], Add(D) returns 1. When no
        /// slot is null it throws instead of growing.
        /// </summary>
        public int Add(object value) {
            for (int i = 0; i < objects.Length; i++) {
                if (objects[i] == null) {
                    objects[i] = value;
                    return i;
                }
            }
            throw new InvalidOperationException("Not enough space to hold all the objects");
        }

        public void Clear() {
            for (int i = 0; i < objects.Length; i++) {
                objects[i] = null;
            }
        }

        public bool Contains(object value) {
            for (int i = 0; i < objects.Length; i++) {
                // Matching uses ==, which compares references on object, so an equal but distinct
                // object is not found.
                if (objects[i] == value) {
                    return true;
                }
            }
            return false;
        }

        public int IndexOf(object value) {
            for (int i = 0; i < objects.Length; i++) {
                if (objects[i] == value) {
                    return i;
                }
            }
            return -1;
        }

        public void Insert(int index, object value) {
            throw new NotSupportedException();
        }

        public bool IsFixedSize {
            get { return true; }
        }

        public bool IsReadOnly {
            get { return false; }
        }

        public void Remove(object value) {
            int index = IndexOf(value);
            if (index != -1) {
                RemoveAt(index);
            }
        }

        public void RemoveAt(int index) {
            objects[index] = null;
        }

        public object this[int index] {
            get {
                return objects[index];
            }
            set {
                objects[index] = value;
            }
        }

        #region ICollection Members

        /// <summary>
        /// Copies every slot, including free ones as nulls, so the target needs room for the full
        /// capacity starting at index.
        /// </summary>
        public void CopyTo(Array array, int index) {
            Array.Copy(objects, 0, array, index, objects.Length);
        }

        public int Count {
            get {
                // Counts only filled slots and scans the whole array on each call.
                int count = 0;
                for (int i = 0; i < objects.Length; i++) {
                    if (objects[i] != null) {
                        count++;
                    }
                }
                return count;
            }
        }

        public bool IsSynchronized {
            get { return false; }
        }

        public object SyncRoot {
            get { return objects; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates all slots in index order and yields free slots as null.
        /// </summary>
        public System.Collections.IEnumerator GetEnumerator() {
            return objects.GetEnumerator();
        }

        #endregion
    }
}
