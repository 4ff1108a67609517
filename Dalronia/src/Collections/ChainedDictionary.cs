/*
 * Implements a hash map with separate chaining stored in two parallel arrays: Buckets holds, per
 * bucket, the index of the first entry in its chain, and Entries holds each entry's key, value,
 * cached hash and next index. New entries are appended at UsedCount and pushed onto the head of
 * their bucket's chain. Removal unlinks an entry and marks its slot free with hash -1, leaving a
 * hole that only Rehash closes. EnsureCapacity decides before each insert whether to compact in
 * place or grow and relink. Version is bumped by mutations and checked by the key, value and pair
 * enumerators, which walk Entries in slot order and skip free slots.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    /// <summary>
    /// The debugger shows Count in summaries and uses DictionaryDebugView to display the contents.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Count = {Count}")]
    [System.Diagnostics.DebuggerTypeProxy(typeof(DictionaryDebugView<,>))]
    internal class ChainedDictionary<TKey, TValue> : IDictionary<TKey, TValue>, ICollection<KeyValuePair<TKey, TValue>>, IEnumerable<KeyValuePair<TKey, TValue>>, System.Collections.IEnumerable
    {
        /// <summary>
        /// Per bucket, the index into Entries of the chain head, or -1 for an empty bucket; the
        /// constructor and Resize always give it the same length as Entries.
        /// </summary>
        internal int[] Buckets;
        /// <summary>
        /// Number of live entries; it equals UsedCount minus the holes that Remove leaves below it.
        /// </summary>
        private int size;
        /// <summary>
        /// Slot storage; slots at or beyond UsedCount are unused, and a slot below UsedCount is
        /// free when its HashCode is -1.
        /// </summary>
        public ChainedDictionary<TKey, TValue>.Entry[] Entries;
        /// <summary>
        /// Index of the next slot Insert fills. Remove lowers it only when the removed slot is the
        /// top one, and Rehash lowers it when it compacts holes.
        /// </summary>
        internal int UsedCount;
        /// <summary>
        /// Incremented by Add, by a successful Remove and by the indexer setter; enumerators
        /// capture it and throw once it changes.
        /// </summary>
        internal int Version;
        /// <summary>
        /// Rounds the capacity through HashHelpers.GetPrime, then fills Buckets with -1 and every
        /// entry with hash -1, so the table starts with no chains and every slot free.
        /// </summary>
        public ChainedDictionary(int capacity)
        {
            capacity = HashHelpers.GetPrime(capacity);
            this.Buckets = CommonUtilities.CreateFilled<int>(capacity, -1);
            this.Entries = CommonUtilities.CreateFilled<ChainedDictionary<TKey, TValue>.Entry>(capacity, new ChainedDictionary<TKey, TValue>.Entry(-1, -1));
        }
        /// <summary>
        /// Starts with the capacity GetPrime returns for 7.
        /// </summary>
        public ChainedDictionary()
            : this(7)
        {
        }
        /// <summary>
        /// Sizes the table from the source's count, then copies each pair through Add, which throws
        /// if two source keys are equal under this class's Equals.
        /// </summary>
        public ChainedDictionary(IDictionary<TKey, TValue> src)
            : this(src.Count)
        {
            foreach (KeyValuePair<TKey, TValue> current in src)
            {
                this.Add(current.Key, current.Value);
            }
        }
        /// <summary>
        /// Key comparison used by every lookup; FindEntry and Remove pass the probe as k1 and the
        /// stored key as k2, so the stored key's Equals decides. It is virtual so that a subclass
        /// can change key equality, which must stay consistent with GetHashCode.
        /// </summary>
        internal virtual bool Equals(TKey k1, TKey k2)
        {
            return k2.Equals(k1);
        }
        /// <summary>
        /// Clears the sign bit so every stored hash is non-negative. This keeps hash %
        /// Buckets.Length a valid index and leaves -1 free as the marker for a free slot. Example:
        /// a key hash of -5 becomes 2147483643.
        /// </summary>
        public virtual int GetHashCode(TKey key)
        {
            return key.GetHashCode() & int.MaxValue;
        }
        /// <summary>
        /// Walks the chain of the key's bucket and compares the cached hash before calling Equals,
        /// so most mismatches skip the comparison; returns the slot index or -1. The hash must come
        /// from GetHashCode, because a negative value would give a negative bucket index.
        /// </summary>
        public int FindEntry(TKey key, int hash)
        {
            int index = hash % this.Buckets.Length;
            int entry = this.Buckets[index];
            while (entry >= 0)
            {
                if (hash == this.Entries[entry].HashCode && this.Equals(key, this.Entries[entry].Key))
                {
                    return entry;
                }
                entry = this.Entries[entry].Next;
            }
            return -1;
        }
        /// <summary>
        /// Makes room for requiredCapacity more appends at UsedCount. When that would pass the
        /// array length, it compacts in place if the holes exceed a third of the live count and the
        /// compacted table would still have more than requiredCapacity free slots; otherwise it
        /// grows. Example with 7 slots and required 1: size 4 and UsedCount 7 gives 3 holes &gt;
        /// 4/3 = 1 and 3 free &gt; 1, so Rehash brings UsedCount to 4. With size 7 and UsedCount 7
        /// there are no holes, so it resizes to GetPrime(14).
        /// </summary>
        internal void EnsureCapacity(int requiredCapacity)
        {
            if (this.UsedCount + requiredCapacity > this.Buckets.Length)
            {
                if (this.UsedCount - this.size > this.size / 3 && this.Buckets.Length - this.size > requiredCapacity)
                {
                    this.Rehash();
                    return;
                }
                this.Resize(HashHelpers.GetPrime(System.Math.Max(this.size * 2, this.size + requiredCapacity)));
            }
        }
        /// <summary>
        /// Appends an entry without checking for an existing key, so callers must first have found
        /// no match. EnsureCapacity runs before the bucket index is taken because growing changes
        /// Buckets.Length. The new entry becomes its bucket's chain head and points at the previous
        /// head.
        /// </summary>
        public void Insert(int hash, TKey key, TValue value)
        {
            this.EnsureCapacity(1);
            int index = hash % this.Buckets.Length;
            this.Entries[this.UsedCount].Next = this.Buckets[index];
            this.Entries[this.UsedCount].Key = key;
            this.Entries[this.UsedCount].value = value;
            this.Entries[this.UsedCount].HashCode = hash;
            this.Buckets[index] = this.UsedCount;
            this.UsedCount++;
            this.size++;
        }
        /// <summary>
        /// Grows both arrays to newCapacity. Array.Resize keeps the existing slots, and the tail
        /// from UsedCount onward is marked free. Rehash then rebuilds all chains, because bucket
        /// indexes depend on the new length, and it also compacts any holes.
        /// </summary>
        private void Resize(int newCapacity)
        {
            this.Buckets = CommonUtilities.CreateFilled<int>(newCapacity, -1);
            Array.Resize<ChainedDictionary<TKey, TValue>.Entry>(ref this.Entries, newCapacity);
            CommonUtilities.Fill<ChainedDictionary<TKey, TValue>.Entry>(this.Entries, this.UsedCount, newCapacity, new ChainedDictionary<TKey, TValue>.Entry(-1, -1));
            this.Rehash();
        }
        /// <summary>
        /// Rebuilds every chain from the cached hashes and moves live entries down over the holes,
        /// keeping their slot order. Example with UsedCount 5 and slots [A, free, B, free, C]: A
        /// relinks in place, slot 1 becomes freeSlot, B moves to 1, slot 3 is skipped, C moves to
        /// 2, and UsedCount ends at 3.
        /// </summary>
        private void Rehash()
        {
            // Old heads must be cleared first; otherwise stale indexes would become Next links of
            // the relinked entries.
            CommonUtilities.Fill<int>(this.Buckets, -1);
            int bucketCount = this.Buckets.Length;
            int freeSlot = -1;
            for (int i = 0; i < this.UsedCount; i++)
            {
                int hashCode = this.Entries[i].HashCode;
                if (hashCode >= 0)
                {
                    int target = i;
                    // Once a hole has been seen, each later live entry is copied down to the next
                    // compacted slot and linked from there.
                    if (freeSlot != -1)
                    {
                        this.Entries[target = freeSlot] = this.Entries[i];
                        freeSlot++;
                    }
                    hashCode %= bucketCount;
                    this.Entries[target].Next = this.Buckets[hashCode];
                    this.Buckets[hashCode] = target;
                }
                else if (freeSlot == -1)
                {
                    // Only the first hole is recorded; later holes are skipped because freeSlot
                    // already advances past each compacted entry.
                    freeSlot = i;
                }
            }
            // When there were no holes, UsedCount stays unchanged.
            if (freeSlot != -1)
            {
                this.UsedCount = freeSlot;
            }
        }
        public bool ContainsKey(TKey key)
        {
            // ReferenceEquals with null rejects null reference keys; value-type keys are boxed
            // here and never match.
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            return this.FindEntry(key, this.GetHashCode(key)) != -1;
        }
        /// <summary>
        /// Version is incremented before the duplicate check, so an Add that throws for a duplicate
        /// key still invalidates open enumerators.
        /// </summary>
        public void Add(TKey key, TValue value)
        {
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            if (this.IsReadOnly)
            {
                throw new NotSupportedException("The dictionary is read-only.");
            }
            this.Version++;
            int customHashCode = this.GetHashCode(key);
            int entry = this.FindEntry(key, customHashCode);
            if (entry == -1)
            {
                this.Insert(customHashCode, key, value);
                return;
            }
            throw new ArgumentException("An element with the same key already exists in the dictionary.", "key");
        }
        /// <summary>
        /// Walks the chain itself rather than calling FindEntry, because unlinking needs the
        /// previous entry in the chain.
        /// </summary>
        public bool Remove(TKey key)
        {
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            if (this.IsReadOnly)
            {
                throw new NotSupportedException("The dictionary is read-only.");
            }
            int hashCode = this.GetHashCode(key);
            int bucket = hashCode % this.Buckets.Length;
            int previous = -1;
            int entry = this.Buckets[bucket];
            while (entry >= 0)
            {
                if (hashCode == this.Entries[entry].HashCode && this.Equals(key, this.Entries[entry].Key))
                {
                    this.Version++;
                    // When the match is the chain head, the bucket takes over its successor.
                    if (previous == -1)
                    {
                        this.Buckets[bucket] = this.Entries[entry].Next;
                    }
                    else
                    {
                        this.Entries[previous].Next = this.Entries[entry].Next;
                    }
                    // Clearing the key and value drops the references the slot held. Hash -1 marks
                    // the slot free for the enumerators, CopyTo and Rehash.
                    this.Entries[entry].Key = default(TKey);
                    this.Entries[entry].value = default(TValue);
                    this.Entries[entry].HashCode = -1;
                    this.size--;
                    // Only a removal at the top slot shrinks UsedCount; any other slot stays as a
                    // hole until Rehash. Example: with UsedCount 4, removing slot 3 sets it to 3,
                    // while removing slot 1 leaves it at 4.
                    if (entry == this.UsedCount - 1)
                    {
                        this.UsedCount--;
                    }
                    return true;
                }
                previous = entry;
                entry = this.Entries[entry].Next;
            }
            return false;
        }
        /// <summary>
        /// A miss sets value to default(TValue) and returns false instead of throwing.
        /// </summary>
        public bool TryGetValue(TKey key, out TValue value)
        {
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            int customHashCode = this.GetHashCode(key);
            int entry = this.FindEntry(key, customHashCode);
            if (entry == -1)
            {
                value = default(TValue);
                return false;
            }
            value = this.Entries[entry].value;
            return true;
        }
        /// <summary>
        /// Unlike the indexer getter, a missing key yields default(TValue) rather than an
        /// exception, so a miss looks the same as a stored default value.
        /// </summary>
        public TValue Get(TKey key)
        {
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            int customHashCode = this.GetHashCode(key);
            int entry = this.FindEntry(key, customHashCode);
            if (entry == -1)
            {
                return default(TValue);
            }
            return this.Entries[entry].value;
        }
        /// <summary>
        /// Returns the key instance that the table holds and Equals matches, which can be a
        /// different object from the argument; returns default(TKey) on a miss.
        /// </summary>
        public TKey GetStoredKey(TKey key)
        {
            if (object.ReferenceEquals(key, null))
            {
                throw new ArgumentNullException("key");
            }
            int customHashCode = this.GetHashCode(key);
            int entry = this.FindEntry(key, customHashCode);
            if (entry == -1)
            {
                return default(TKey);
            }
            return this.Entries[entry].Key;
        }
        public TValue this[TKey key]
        {
            get
            {
                if (object.ReferenceEquals(key, null))
                {
                    throw new ArgumentNullException("key");
                }
                int customHashCode = this.GetHashCode(key);
                int entry = this.FindEntry(key, customHashCode);
                if (entry == -1)
                {
                    throw new KeyNotFoundException();
                }
                return this.Entries[entry].value;
            }
            // Inserts when the key is absent and otherwise overwrites the value in place, keeping
            // the stored key; Version is bumped in both cases.
            set
            {
                if (object.ReferenceEquals(key, null))
                {
                    throw new ArgumentNullException("key");
                }
                if (this.IsReadOnly)
                {
                    throw new NotSupportedException("The dictionary is read-only.");
                }
                this.Version++;
                int customHashCode = this.GetHashCode(key);
                int entry = this.FindEntry(key, customHashCode);
                if (entry == -1)
                {
                    this.Insert(customHashCode, key, value);
                    return;
                }
                this.Entries[entry].value = value;
            }
        }
        /// <summary>
        /// Each call returns a fresh view over this dictionary rather than a copy, so it reflects
        /// later changes.
        /// </summary>
        public ICollection<TKey> Keys
        {
            get
            {
                return new ChainedDictionary<TKey, TValue>.KeyCollection(this);
            }
        }
        public ICollection<TValue> Values
        {
            get
            {
                return new ChainedDictionary<TKey, TValue>.ValueCollection(this);
            }
        }
        /// <summary>
        /// Routes through Add, so a pair whose key is already present throws rather than
        /// overwriting.
        /// </summary>
        void ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>.Add(System.Collections.Generic.KeyValuePair<TKey, TValue> keyValuePair)
        {
            this.Add(keyValuePair.Key, keyValuePair.Value);
        }
        /// <summary>
        /// Resets both arrays in place and keeps their length, so capacity is not released; when
        /// UsedCount is 0 nothing is touched.
        /// </summary>
        public void Clear()
        {
            if (this.IsReadOnly)
            {
                throw new NotSupportedException("The dictionary is read-only.");
            }
            if (this.UsedCount > 0)
            {
                this.UsedCount = 0;
                CommonUtilities.Fill<int>(this.Buckets, -1);
                CommonUtilities.Fill<ChainedDictionary<TKey, TValue>.Entry>(this.Entries, new ChainedDictionary<TKey, TValue>.Entry(-1, -1));
                this.size = 0;
            }
        }
        /// <summary>
        /// Matches only when the key is present and its stored value equals the pair's value under
        /// object.Equals.
        /// </summary>
        bool ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>.Contains(System.Collections.Generic.KeyValuePair<TKey, TValue> keyValuePair)
        {
            TValue tValue;
            return this.TryGetValue(keyValuePair.Key, out tValue) && object.Equals(tValue, keyValuePair.Value);
        }
        /// <summary>
        /// The space check uses the live count, and the loop skips free slots, so Count pairs are
        /// written in slot order starting at index.
        /// </summary>
        void ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>.CopyTo(System.Collections.Generic.KeyValuePair<TKey, TValue>[] array, int index)
        {
            if (object.ReferenceEquals(array, null))
            {
                throw new ArgumentNullException("array");
            }
            if (index < 0)
            {
                throw new ArgumentOutOfRangeException("arrayIndex", index, "arrayIndex is less than 0.");
            }
            if (array.Rank != 1)
            {
                throw new ArgumentException("array is multidimensional.", "array");
            }
            if (index + this.size > array.Length)
            {
                throw new ArgumentException("The number of elements in the source collection is greater than the available space from arrayIndex to the end of the destination array.");
            }
            for (int i = 0; i < this.UsedCount; i++)
            {
                if (this.Entries[i].HashCode >= 0)
                {
                    array[index++] = new System.Collections.Generic.KeyValuePair<TKey, TValue>(this.Entries[i].Key, this.Entries[i].value);
                }
            }
        }
        bool ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>.Remove(System.Collections.Generic.KeyValuePair<TKey, TValue> keyValuePair)
        {
            // Removes only when the stored value matches the pair as well as the key.
            return ((ICollection<System.Collections.Generic.KeyValuePair<TKey, TValue>>)this).Contains(keyValuePair) && this.Remove(keyValuePair.Key);
        }
        public int Count
        {
            get
            {
                return this.size;
            }
        }
        /// <summary>
        /// Add, Remove, the indexer setter and Clear check this value and throw
        /// NotSupportedException when it is true.
        /// </summary>
        public virtual bool IsReadOnly
        {
            get
            {
                return false;
            }
        }
        public System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>> GetEnumerator()
        {
            return new ChainedDictionary<TKey, TValue>.Enumerator(this);
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return new ChainedDictionary<TKey, TValue>.Enumerator(this);
        }
        /// <summary>
        /// One shared read-only instance per closed generic type; it has default-capacity arrays,
        /// but the checked mutators throw.
        /// </summary>
        public static ChainedDictionary<TKey, TValue> Empty
        {
            get
            {
                return ChainedDictionary<TKey, TValue>.emptyInstance;
            }
        }
        private static readonly ChainedDictionary<TKey, TValue>.EmptyDictionary emptyInstance = new ChainedDictionary<TKey, TValue>.EmptyDictionary();
        /// <summary>
        /// One slot: HashCode holds the masked key hash or -1 when the slot is free, and Next holds
        /// the index of the next entry in the same bucket chain, or -1 at the chain's end.
        /// </summary>
        public struct Entry
        {
            public TKey Key;
            public TValue value;
            public int HashCode;
            public int Next;
            /// <summary>
            /// Builds a slot with a default key and value; (-1, -1) is the free, end-of-chain value
            /// used to fill the arrays.
            /// </summary>
            public Entry(int hashCode, int next)
            {
                this.Key = default(TKey);
                this.value = default(TValue);
                this.HashCode = hashCode;
                this.Next = next;
            }
            /// <summary>
            /// Shows free slots as #Empty, for example in the debugger.
            /// </summary>
            public override string ToString()
            {
                if (HashCode == -1)
                {
                    return "#Empty";
                }
                return string.Format("Key={0}; Value={1}", Key, value);
            }
        }
        /// <summary>
        /// Read-only live view of the keys: Contains uses the dictionary's hash lookup and Count
        /// reads its live count, while every mutator throws NotSupportedException.
        /// </summary>
        private class KeyCollection : ICollection<TKey>, System.Collections.Generic.IEnumerable<TKey>, System.Collections.IEnumerable
        {
            private readonly ChainedDictionary<TKey, TValue> dictionary;
            public KeyCollection(ChainedDictionary<TKey, TValue> dictionary)
            {
                this.dictionary = dictionary;
            }
            void ICollection<TKey>.Add(TKey key)
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            void ICollection<TKey>.Clear()
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            bool ICollection<TKey>.Contains(TKey key)
            {
                // Goes through the dictionary's virtual GetHashCode and FindEntry, so a subclass's
                // key equality applies here too.
                return this.dictionary.FindEntry(key, this.dictionary.GetHashCode(key)) != -1;
            }
            /// <summary>
            /// Writes Count keys in slot order, skipping free slots, after the same argument and
            /// space checks as the pair CopyTo.
            /// </summary>
            void ICollection<TKey>.CopyTo(TKey[] array, int index)
            {
                if (object.ReferenceEquals(array, null))
                {
                    throw new ArgumentNullException("array");
                }
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("arrayIndex", index, "arrayIndex is less than 0.");
                }
                if (array.Rank != 1)
                {
                    throw new ArgumentException("array is multidimensional.", "array");
                }
                if (index + this.dictionary.size > array.Length)
                {
                    throw new ArgumentException("The number of elements in the source collection is greater than the available space from arrayIndex to the end of the destination array.");
                }
                for (int i = 0; i < this.dictionary.UsedCount; i++)
                {
                    if (this.dictionary.Entries[i].HashCode >= 0)
                    {
                        array[index++] = this.dictionary.Entries[i].Key;
                    }
                }
            }
            bool ICollection<TKey>.Remove(TKey key)
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            int ICollection<TKey>.Count
            {
                get
                {
                    return this.dictionary.size;
                }
            }
            bool ICollection<TKey>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            System.Collections.Generic.IEnumerator<TKey> System.Collections.Generic.IEnumerable<TKey>.GetEnumerator()
            {
                return new ChainedDictionary<TKey, TValue>.KeyCollection.KeyEnumerator(this.dictionary);
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return new ChainedDictionary<TKey, TValue>.KeyCollection.KeyEnumerator(this.dictionary);
            }
            /// <summary>
            /// Walks Entries in slot order starting from index -1 and skips free slots. It captures
            /// Version at creation, so any later mutation makes MoveNext, Current and Reset throw.
            /// </summary>
            private class KeyEnumerator : System.Collections.Generic.IEnumerator<TKey>, IDisposable, System.Collections.IEnumerator
            {
                private int index;
                private readonly int version;
                private readonly ChainedDictionary<TKey, TValue> dictionary;
                public KeyEnumerator(ChainedDictionary<TKey, TValue> dictionary)
                {
                    this.dictionary = dictionary;
                    this.index = -1;
                    this.version = dictionary.Version;
                }
                TKey System.Collections.Generic.IEnumerator<TKey>.Current
                {
                    get
                    {
                        if (this.version != this.dictionary.Version)
                        {
                            throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                        }
                        // Valid only after MoveNext returned true; index is -1 before the first
                        // call and UsedCount after the last.
                        return this.dictionary.Entries[this.index].Key;
                    }
                }
                void System.IDisposable.Dispose()
                {
                }
                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        if (this.version != this.dictionary.Version)
                        {
                            throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                        }
                        return this.dictionary.Entries[this.index].Key;
                    }
                }
                /// <summary>
                /// Example with UsedCount 3 and slots [A, free, B]: the first call lands on 0 (A),
                /// the next skips 1 to reach 2 (B), and the third reaches 3 and returns false. The
                /// early check makes every later call return false without moving further.
                /// </summary>
                bool System.Collections.IEnumerator.MoveNext()
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    if (this.index >= this.dictionary.UsedCount)
                    {
                        return false;
                    }
                    do
                    {
                        this.index++;
                    }
                    while (this.index < this.dictionary.UsedCount && this.dictionary.Entries[this.index].HashCode < 0);
                    return this.index < this.dictionary.UsedCount;
                }
                void System.Collections.IEnumerator.Reset()
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    this.index = -1;
                }
            }
        }
        /// <summary>
        /// Read-only live view of the values; every mutator throws NotSupportedException, and Count
        /// reads the dictionary's live count.
        /// </summary>
        private class ValueCollection : ICollection<TValue>, System.Collections.Generic.IEnumerable<TValue>, System.Collections.IEnumerable
        {
            private readonly ChainedDictionary<TKey, TValue> dictionary;
            public ValueCollection(ChainedDictionary<TKey, TValue> dictionary)
            {
                this.dictionary = dictionary;
            }
            void ICollection<TValue>.Add(TValue value)
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            void ICollection<TValue>.Clear()
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            /// <summary>
            /// Values are not indexed, so this is a linear scan over all used slots.
            /// </summary>
            bool ICollection<TValue>.Contains(TValue value)
            {
                for (int i = 0; i < this.dictionary.UsedCount; i++)
                {
                    // Uses object.Equals, so a null stored value of a reference type compares
                    // without throwing.
                    if (this.dictionary.Entries[i].HashCode >= 0 && object.Equals(this.dictionary.Entries[i].value, value))
                    {
                        return true;
                    }
                }
                return false;
            }
            /// <summary>
            /// Writes Count values in slot order, skipping free slots.
            /// </summary>
            void ICollection<TValue>.CopyTo(TValue[] array, int index)
            {
                if (object.ReferenceEquals(array, null))
                {
                    throw new ArgumentNullException("array");
                }
                if (index < 0)
                {
                    throw new ArgumentOutOfRangeException("arrayIndex", index, "arrayIndex is less than 0.");
                }
                if (array.Rank != 1)
                {
                    throw new ArgumentException("array is multidimensional.", "array");
                }
                if (index + this.dictionary.size > array.Length)
                {
                    throw new ArgumentException("The number of elements in the source collection is greater than the available space from arrayIndex to the end of the destination array.");
                }
                for (int i = 0; i < this.dictionary.UsedCount; i++)
                {
                    if (this.dictionary.Entries[i].HashCode >= 0)
                    {
                        array[index++] = this.dictionary.Entries[i].value;
                    }
                }
            }
            bool ICollection<TValue>.Remove(TValue value)
            {
                throw new NotSupportedException("The collection is read-only.");
            }
            int ICollection<TValue>.Count
            {
                get
                {
                    return this.dictionary.size;
                }
            }
            bool ICollection<TValue>.IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            System.Collections.Generic.IEnumerator<TValue> System.Collections.Generic.IEnumerable<TValue>.GetEnumerator()
            {
                return new ChainedDictionary<TKey, TValue>.ValueCollection.ValueEnumerator(this.dictionary);
            }
            System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
                return new ChainedDictionary<TKey, TValue>.ValueCollection.ValueEnumerator(this.dictionary);
            }
            /// <summary>
            /// Uses the same slot walk and version check as the key enumerator, but yields values.
            /// </summary>
            private class ValueEnumerator : System.Collections.Generic.IEnumerator<TValue>, IDisposable, System.Collections.IEnumerator
            {
                private int index;
                private readonly int version;
                private readonly ChainedDictionary<TKey, TValue> dictionary;
                public ValueEnumerator(ChainedDictionary<TKey, TValue> dictionary)
                {
                    this.dictionary = dictionary;
                    this.index = -1;
                    this.version = dictionary.Version;
                }
                TValue System.Collections.Generic.IEnumerator<TValue>.Current
                {
                    get
                    {
                        if (this.version != this.dictionary.Version)
                        {
                            throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                        }
                        return this.dictionary.Entries[this.index].value;
                    }
                }
                void System.IDisposable.Dispose()
                {
                }
                object System.Collections.IEnumerator.Current
                {
                    get
                    {
                        if (this.version != this.dictionary.Version)
                        {
                            throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                        }
                        return this.dictionary.Entries[this.index].value;
                    }
                }
                bool System.Collections.IEnumerator.MoveNext()
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    if (this.index >= this.dictionary.UsedCount)
                    {
                        return false;
                    }
                    do
                    {
                        this.index++;
                    }
                    while (this.index < this.dictionary.UsedCount && this.dictionary.Entries[this.index].HashCode < 0);
                    return this.index < this.dictionary.UsedCount;
                }
                void System.Collections.IEnumerator.Reset()
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    this.index = -1;
                }
            }
        }
        /// <summary>
        /// Builds a new KeyValuePair from the current slot on each read of Current, with the same
        /// slot walk and version check as the key enumerator.
        /// </summary>
        private class Enumerator : System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>>, IDisposable, System.Collections.IEnumerator
        {
            private int index;
            private readonly int version;
            private readonly ChainedDictionary<TKey, TValue> dictionary;
            public Enumerator(ChainedDictionary<TKey, TValue> dictionary)
            {
                this.dictionary = dictionary;
                this.index = -1;
                this.version = dictionary.Version;
            }
            System.Collections.Generic.KeyValuePair<TKey, TValue> System.Collections.Generic.IEnumerator<System.Collections.Generic.KeyValuePair<TKey, TValue>>.Current
            {
                get
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    return new System.Collections.Generic.KeyValuePair<TKey, TValue>(this.dictionary.Entries[this.index].Key, this.dictionary.Entries[this.index].value);
                }
            }
            void System.IDisposable.Dispose()
            {
            }
            object System.Collections.IEnumerator.Current
            {
                get
                {
                    if (this.version != this.dictionary.Version)
                    {
                        throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                    }
                    return new System.Collections.Generic.KeyValuePair<TKey, TValue>(this.dictionary.Entries[this.index].Key, this.dictionary.Entries[this.index].value);
                }
            }
            bool System.Collections.IEnumerator.MoveNext()
            {
                if (this.version != this.dictionary.Version)
                {
                    throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                }
                if (this.index >= this.dictionary.UsedCount)
                {
                    return false;
                }
                do
                {
                    this.index++;
                }
                while (this.index < this.dictionary.UsedCount && this.dictionary.Entries[this.index].HashCode < 0);
                return this.index < this.dictionary.UsedCount;
            }
            /// <summary>
            /// Rewinds to before the first slot, but only if the dictionary has not changed since
            /// this enumerator was created.
            /// </summary>
            void System.Collections.IEnumerator.Reset()
            {
                if (this.version != this.dictionary.Version)
                {
                    throw new System.InvalidOperationException("The collection was modified after the enumerator was created.");
                }
                this.index = -1;
            }
        }
        /// <summary>
        /// Runs the default constructor, so it owns small allocated arrays, and reports read-only
        /// so that the checked mutators throw.
        /// </summary>
        private class EmptyDictionary : ChainedDictionary<TKey, TValue>
        {
            public override bool IsReadOnly
            {
                get
                {
                    return true;
                }
            }
            public EmptyDictionary()
            {
            }
        }
    }
}
