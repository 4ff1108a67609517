namespace Dalronia.Collections
{
    /// <summary>
    /// Integer-key variant whose fast paths skip the virtual GetHashCode and Equals calls and
    /// compare keys directly with ==.
    /// </summary>
    internal class IntDictionary<TValue> : ChainedDictionary<int, TValue>
    {
        public IntDictionary()
        {
        }
        public IntDictionary(int capacity)
            : base(capacity)
        {
        }
        public bool ContainsKey(int key)
        {
            // Same hash as the base GetHashCode for int keys, since an int hashes to itself; both
            // paths must agree or lookups would miss entries.
            int num = key & 2147483647;
            int num2 = num % this.Buckets.Length;
            int num3 = this.Buckets[num2];
            while (num3 >= 0)
            {
                if (key == this.Entries[num3].Key)
                {
                    return true;
                }
                num3 = this.Entries[num3].Next;
            }
            return false;
        }
        public bool TryGetValue(int key, out TValue value)
        {
            int num = key & 2147483647;
            int num2 = num % this.Buckets.Length;
            int num3 = this.Buckets[num2];
            while (num3 >= 0)
            {
                if (key == this.Entries[num3].Key)
                {
                    value = this.Entries[num3].value;
                    return true;
                }
                num3 = this.Entries[num3].Next;
            }
            value = default(TValue);
            return false;
        }
        /// <summary>
        /// Unlike Add, it never throws on an existing key and ignores IsReadOnly and Version.
        /// </summary>
        public void Set(int key, TValue value)
        {
            int num = key & 2147483647;
            int num2 = num % this.Buckets.Length;
            int num3 = this.Buckets[num2];
            while (num3 >= 0)
            {
                if (key == this.Entries[num3].Key)
                {
                    this.Entries[num3].value = value;
                    return;
                }
                num3 = this.Entries[num3].Next;
            }
            // Insert can resize, so the bucket index computed above is not reused.
            this.Insert(num, key, value);
        }
        public void AddIfAbsent(int key, TValue value)
        {
            int num = key & 2147483647;
            int num2 = num % this.Buckets.Length;
            int num3 = this.Buckets[num2];
            while (num3 >= 0)
            {
                if (key == this.Entries[num3].Key)
                {
                    // Key exists, don't overwrite value (this is not hashtable semantic)
                    return;
                }
                num3 = this.Entries[num3].Next;
            }
            // Key does not exist, Add the value
            this.Insert(num, key, value);
        }
    }
}
