/*
 * Specializes the chained table for int keys. Its lookups hash the key directly and compare keys
 * with ==, skipping the virtual GetHashCode and Equals calls. The hash is the key with its sign
 * bit cleared, the same value the base GetHashCode gives for an int, so entries added through
 * either path are found by both.
 */
namespace Dalronia.Collections
{
    internal class IntDictionary<TValue> : ChainedDictionary<int, TValue>
    {
        public IntDictionary()
        {
        }
        public IntDictionary(int capacity)
            : base(capacity)
        {
        }
        /// <summary>
        /// This method and TryGetValue hide the base versions with the same signatures, so a call
        /// through a ChainedDictionary&lt;int, TValue&gt; reference runs the base lookup instead.
        /// </summary>
        public bool ContainsKey(int key)
        {
            // Example: key -5 gives hash 2147483643, which lands in bucket 4 when there are 7
            // buckets.
            int hashCode = key & int.MaxValue;
            int bucket = hashCode % this.Buckets.Length;
            int entry = this.Buckets[bucket];
            while (entry >= 0)
            {
                if (key == this.Entries[entry].Key)
                {
                    return true;
                }
                entry = this.Entries[entry].Next;
            }
            return false;
        }
        public bool TryGetValue(int key, out TValue value)
        {
            int hashCode = key & int.MaxValue;
            int bucket = hashCode % this.Buckets.Length;
            int entry = this.Buckets[bucket];
            while (entry >= 0)
            {
                if (key == this.Entries[entry].Key)
                {
                    value = this.Entries[entry].value;
                    return true;
                }
                entry = this.Entries[entry].Next;
            }
            value = default(TValue);
            return false;
        }
        /// <summary>
        /// Overwrites an existing key's value in place; otherwise it inserts a new entry using the
        /// hash computed here.
        /// </summary>
        public void Set(int key, TValue value)
        {
            int hashCode = key & int.MaxValue;
            int bucket = hashCode % this.Buckets.Length;
            int entry = this.Buckets[bucket];
            while (entry >= 0)
            {
                if (key == this.Entries[entry].Key)
                {
                    this.Entries[entry].value = value;
                    return;
                }
                entry = this.Entries[entry].Next;
            }
            // Insert may grow and relink the table, and it computes its own bucket index from the
            // new length.
            this.Insert(hashCode, key, value);
        }
        /// <summary>
        /// Uses the same chain walk as Set, but inserts only when the walk finds no entry with this
        /// key.
        /// </summary>
        public void AddIfAbsent(int key, TValue value)
        {
            int hashCode = key & int.MaxValue;
            int bucket = hashCode % this.Buckets.Length;
            int entry = this.Buckets[bucket];
            while (entry >= 0)
            {
                if (key == this.Entries[entry].Key)
                {
                    // Key exists, don't overwrite value (this is not hashtable semantic)
                    return;
                }
                entry = this.Entries[entry].Next;
            }
            // Key does not exist, Add the value
            this.Insert(hashCode, key, value);
        }
    }
}
