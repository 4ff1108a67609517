/*
 * Provides a read-only dictionary that always stays empty. Because the constructor is private,
 * Instance is the only way to get one, and there is one per closed generic type. Lookups report
 * absence: ContainsKey, Contains and TryGetValue return false, and the indexer getter throws
 * KeyNotFoundException. Add, Remove, Clear and the indexer setter throw NotSupportedException.
 * Keys, Values and enumeration are taken from a private Dictionary that nothing ever fills, so
 * each of them yields nothing.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    internal class EmptyDictionary<TKey, TValue> : IDictionary<TKey, TValue>
    {
        #region Fields

        /// <summary>
        /// Built once per closed generic type by the static initializer, before Instance can first
        /// be read.
        /// </summary>
        readonly static EmptyDictionary<TKey, TValue> instance = new EmptyDictionary<TKey, TValue>(); // static instance for an empty dictionary

        /// <summary>
        /// Nothing writes to this dictionary. It exists so that Keys, Values and the enumerator can
        /// return empty collections of the right types.
        /// </summary>
        private readonly Dictionary<TKey, TValue> items =
            new Dictionary<TKey, TValue>();
        #endregion

        #region Constructor

        /// <summary>
        /// Private, so callers cannot create further instances and must use Instance.
        /// </summary>
        private EmptyDictionary() {}

        #endregion

        #region Properties
        public static EmptyDictionary<TKey, TValue> Instance
        {
            get { 
                return instance;
            }
        }
        #endregion

        #region IDictionary<TKey,TValue Members

        bool IDictionary<TKey, TValue>.ContainsKey(TKey key)
        {
            return false;
        }

        void IDictionary<TKey, TValue>.Add(TKey key, TValue value)
        {
            throw new NotSupportedException();
        }

        bool IDictionary<TKey, TValue>.Remove(TKey key)
        {
            throw new NotSupportedException();
        }

        bool IDictionary<TKey, TValue>.TryGetValue(TKey key, out TValue value)
        {
            // An out parameter must be assigned even on a miss, so the default of TValue goes out
            // together with false.
            value = default(TValue);
            return false;
        }

        TValue IDictionary<TKey, TValue>.this[TKey key]
        {
            // Reading any key fails the same way a missing key fails in a normal dictionary.
            get { throw new KeyNotFoundException(); }
            set { throw new NotSupportedException(); }
        }

        ICollection<TKey> IDictionary<TKey, TValue>.Keys
        {
            get {
                return items.Keys;
            }
        }

        ICollection<TValue> IDictionary<TKey, TValue>.Values
        {
            get {
                return items.Values;
            }
        }

        #endregion

        #region ICollection<KeyValuePair<TKey,TValue Members

        void ICollection<KeyValuePair<TKey, TValue>>.Add(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        void ICollection<KeyValuePair<TKey, TValue>>.Clear()
        {
            throw new NotSupportedException();
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Contains(KeyValuePair<TKey, TValue> item)
        {
            return false;
        }

        /// <summary>
        /// There is nothing to copy, so the array is left as it is and neither array nor arrayIndex
        /// is checked.
        /// </summary>
        void System.Collections.Generic.ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>.CopyTo(KeyValuePair<TKey, TValue>[] array, int arrayIndex)
        {
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.Remove(KeyValuePair<TKey, TValue> item)
        {
            throw new NotSupportedException();
        }

        int ICollection<KeyValuePair<TKey, TValue>>.Count
        {
            get { return 0; }
        }

        bool ICollection<KeyValuePair<TKey, TValue>>.IsReadOnly
        {
            // Reporting read-only is consistent with every mutating member throwing
            // NotSupportedException.
            get { return true; }
        }

        #endregion

        #region IEnumerable<KeyValuePair<TKey,TValue Members

        IEnumerator<KeyValuePair<TKey, TValue>> IEnumerable<KeyValuePair<TKey, TValue>>.GetEnumerator()
        {
            return items.GetEnumerator();
        }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
        {
            // The non-generic path goes through the generic enumerator, so both yield the same
            // empty sequence.
            return ((IEnumerable<KeyValuePair<TKey, TValue>>)this).GetEnumerator();
        }

        #endregion
    }
}
