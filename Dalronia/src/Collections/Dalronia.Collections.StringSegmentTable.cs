/*
 * A string-keyed ChainedDictionary that can also be searched by a slice of a string, char array or
 * StringBuilder. Case sensitivity is fixed at construction and drives both hashing and equality.
 * Every GetHashCode overload applies the same rule, hc = 359 * hc + char (upper-cased when
 * case-insensitive), then masks off the sign bit, so a slice hashes the same as a stored key with
 * the same characters. TryGetValue hashes the slice, and FindIndex then walks the bucket chain,
 * checking stored hash codes before characters. The char array path compares in place, while the
 * string and StringBuilder paths first copy the slice into a new string.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Dalronia.Collections
{
    #region StringDictionary

    internal class StringSegmentTable<T> : ChainedDictionary<string, T>
    {
        #region Fields

        /// <summary>
        /// Used by both hashing and equality, so the two always agree on which keys count as the
        /// same.
        /// </summary>
        private readonly bool caseSensitive;

        #endregion

        #region Constructors

        public StringSegmentTable(int capacity, bool caseSensitive) : 
            base(capacity)
        {
            this.caseSensitive = caseSensitive;
        }

        /// <summary>
        /// Defaults to an initial capacity of 7 with case-sensitive keys.
        /// </summary>
        public StringSegmentTable() : 
            base(7)
        {
            this.caseSensitive = true;
        }

        public StringSegmentTable(bool caseSensitive, params NamedValue<T>[] items) : 
            base(items.Length)
        {
            // Assigned before the loop, so every Add hashes and compares with the requested case
            // rule.
            this.caseSensitive = caseSensitive;
            foreach (NamedValue<T> item in items)
                Add(item.key, item.value);
        }

        public StringSegmentTable(IDictionary<string, T> src) :
            base(src)
        {
            this.caseSensitive = true;
        }

        #endregion

        #region Custom hash and equality handlers

        /// <summary>
        /// Example: case-sensitive "ab" gives 97 and then 359*97+98 = 34921. Case-insensitive "ab"
        /// and "AB" both give 65 and then 359*65+66 = 23401.
        /// </summary>
        public override int GetHashCode(string key)
        {
            int hc = 0;
            unchecked
            {
                if (caseSensitive)
                    foreach (char c in key)                 
                        hc = 359 * hc + c;                
                else
                    foreach (char c in key)
                        hc = 359 * hc + char.ToUpper(c);                
                // Clearing the sign bit keeps hc % Buckets.Length non-negative in FindIndex.
                return hc & 0x7fffffff;
            }
        }

        internal override bool Equals(string x, string y)
        {
            if (caseSensitive)
                return y.Equals(x);
            // Case-insensitive keys must have the same length and match character by character
            // after ToUpper.
            if (x.Length != y.Length)
                return false;
            for (int i = 0; i < y.Length; i++)
                if (char.ToUpper(y[i]) != char.ToUpper(x[i]))
                    return false;

            return true;
        }

        /// <summary>
        /// Must stay in step with GetHashCode(string); any difference would make slice lookups miss
        /// keys that are present.
        /// </summary>
        protected virtual int GetHashCode(char[] buffer, int offset, int length)
        {
            unchecked
            {
                int hc = 0;
                if (caseSensitive)
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + buffer[offset + i];   
                }
                else
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + char.ToUpper(buffer[offset + i]);
                }
                return hc & 0x7fffffff;
            }
        }

        protected internal virtual int GetHashCode(string text, int offset, int length)
        {
            unchecked
            {
                int hc = 0;
                if (caseSensitive)
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + text[offset + i];
                }
                else
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + char.ToUpper(text[offset + i]);
                }
                return hc & 0x7fffffff;
            }
        }

        protected internal virtual int GetHashCode(StringBuilder builder, int offset, int length)
        {
            unchecked
            {
                int hc = 0;
                if (caseSensitive)
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + builder[offset + i];
                }
                else
                {
                    for (int i = 0; i < length; i++)
                        hc = hc * 359 + char.ToUpper(builder[offset + i]);
                }
                return hc & 0x7fffffff;
            }
        }

        protected virtual bool Equals(char[] buffer, int offset, int length, string y)
        {
            // Only the length characters starting at offset are compared with y; a length mismatch
            // ends the comparison early.
            if (length != y.Length)
                return false;
            if (caseSensitive)
            {
                for (int i = 0; i < y.Length; i++)
                        if (y[i] != buffer[i + offset])
                            return false;
            }
            else
            {
                for (int i = 0; i < y.Length; i++)
                        if (char.ToUpper(y[i]) != char.ToUpper(buffer[i + offset]))
                            return false;
            }
            return true;
        }

        protected internal virtual bool Equals(string buffer, int offset, int length, string y)
        {
            if (length != y.Length)
                return false;
            if (caseSensitive)
            {
                // The length check above means comparing length characters covers all of y.
                return string.CompareOrdinal(buffer, offset, y, 0, length) == 0;
            }
            else
            {
                for (int i = 0; i < y.Length; i++)
                    if (char.ToUpper(y[i]) != char.ToUpper(buffer[i + offset]))
                        return false;
            }
            return true;
        }

        public bool TryGetValue(
                string buffer, 
                int offset, 
                int length, 
                out T value)
        {
            // Hashes the slice with the same rule as stored keys, then searches; on a miss it
            // returns the default of T and false.
            int entryIndex = FindIndex(buffer, offset, length,
                GetHashCode(buffer, offset, length));
            if (entryIndex == -1)
            {
                value = default(T);
                return false;
            }
            value = Entries[entryIndex].value;
            return true;
        }

        /// <summary>
        /// The char array overload compares the slice in place, without building a string.
        /// </summary>
        public bool TryGetValue(
                char[] buffer,
                int offset,
                int length,
                out T value)
        {
            int entryIndex = FindIndex(buffer, offset, length,
                GetHashCode(buffer, offset, length));
            if (entryIndex == -1)
            {
                value = default(T);
                return false;
            }
            value = Entries[entryIndex].value;
            return true;
        }


        protected internal virtual bool Equals(StringBuilder buffer, int offset, int length, string y)
        {
            // Same rule as the char array overload, reading the builder by position.
            if (length != y.Length)
                return false;
            if (caseSensitive)
            {
                for (int i = 0; i < y.Length; i++)
                    if (y[i] != buffer[i + offset])
                        return false;
            }
            else
            {
                for (int i = 0; i < y.Length; i++)
                    if (char.ToUpper(y[i]) != char.ToUpper(buffer[i + offset]))
                        return false;
            }
            return true;
        }

        public bool TryGetValue(
                StringBuilder buffer,
                int offset,
                int length,
                out T value)
		{
            int entryIndex = FindIndex(buffer, offset, length,
                GetHashCode(buffer, offset, length));
            if (entryIndex == -1)
            {
                value = default(T);
                return false;
            }
            value = Entries[entryIndex].value;
            return true;
        }




        internal int FindIndex(
                char[] buffer,
                int offset,
                int length, 
                int hc)
        {
            // The hash code is non-negative, so this bucket index is in range; a negative entry
            // index ends the chain.
            int i = hc % Buckets.Length;
            int entryIndex = Buckets[i];
            while (entryIndex >= 0)
            {
    			// The stored hash code is compared first as a cheap filter before any character
    			// comparison.
    			if (hc == Entries[entryIndex].HashCode &&
                                Equals(buffer, offset, length, Entries[entryIndex].Key))
                    return entryIndex;
                entryIndex = Entries[entryIndex].Next;
            }
            return -1;
        }

        internal int FindIndex(
                string text, 
                int offset,
                int length, 
                int hc)
        {
            int i = hc % Buckets.Length;
            // Copies the slice; an offset or length outside the text makes Substring throw
            // ArgumentOutOfRangeException.
            string s1 = text.Substring(offset, length);
            int entryIndex = Buckets[i];
            while (entryIndex >= 0)
            {
                // The copied slice is compared with the full-string Equals, which applies the same
                // case rule.
                if (hc == Entries[entryIndex].HashCode && Equals(s1, Entries[entryIndex].Key))
                    return entryIndex;
                entryIndex = Entries[entryIndex].Next;
            }
            return -1;
        }

        internal int FindIndex(
                StringBuilder builder, 
                int offset,
                int length,
                int hc)
        {
            int i = hc % Buckets.Length;
            // Copies the builder's slice so that it can be compared with the full-string Equals.
            string s1 = builder.ToString(offset, length);
            int entryIndex = Buckets[i];
            while (entryIndex >= 0)
            {
                if (hc == Entries[entryIndex].HashCode && Equals(s1, Entries[entryIndex].Key))
                    return entryIndex;
                entryIndex = Entries[entryIndex].Next;
            }
            return -1;
        }
        #endregion
    }

    #endregion
}
