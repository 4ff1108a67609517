/*
 * Maps integer positions to values through ranges that are appended in order. AddRange places each
 * new range at nextStart and then advances nextStart, so the ranges stay sorted, adjacent and
 * non-overlapping. The indexer and GetRangeLength depend on that order when they binary-search the
 * list through Range.CompareTo. On a miss, the indexer sets IsMissing, and both lookups return
 * either a zero/default result or the last range's data, depending on useLast. valueSet counts
 * every value added.
 */
using System;
using System.Collections.Generic;

namespace Dalronia.Collections
{
    internal class RangeMap<T>
    {
        #region Data members

        /// <summary>
        /// Start of the next range to be added, which is the end of the last one.
        /// </summary>
        internal int nextStart;
        internal int limit;
        internal List<Range> ranges;
        /// <summary>
        /// Set by each indexer read and cleared by AddRange; IsMissing reports it, so read
        /// IsMissing right after the lookup it describes.
        /// </summary>
        bool missing;
        #endregion

        #region Constructors

        public RangeMap(int start, T defaultValue) :
            this(start, int.MaxValue)
        {
            // The single default range covers start up to 2147483645. For example, with start 10
            // the length is 2147483636 and nextStart + length = 2147483646, which passes the limit
            // check against int.MaxValue.
            AddRange(2147483646 - start, defaultValue);
            valueSet.Add(defaultValue);
        }
        /// <summary>
        /// Field initializers run before the constructor bodies, so this set already exists when
        /// the first constructor calls AddRange.
        /// </summary>
        internal Set<T> valueSet = new Set<T>();


        public RangeMap(int start, int limit)
        {
            this.nextStart = start;
            this.limit = limit;
            this.ranges = new List<Range>();
        }

        #endregion

        #region Properties

        public T this[int index, bool useLast]
        {
            get
            {
                missing = false;
                // Returns the position of the range containing index, or -1 when no range contains
                // it.
                int found = CommonUtilities.BinarySearchIndex<Range, int>(ranges, index);
                if (found != -1)
                    return ranges[found].value;
                missing = true;
                if (!useLast) 
                    return default(T);
                // With useLast, a miss falls back to the value of the most recently added range.
                return ranges[ranges.Count - 1].value;
            }
        }

        public int GetRangeLength(int index, bool useLast)
        {
            int found = CommonUtilities.BinarySearchIndex<Range, int>(ranges, index);
            // Same search and fallback as the indexer, but it returns the range length and leaves
            // IsMissing untouched.
            if (found != -1)
                return ranges[found].length;
            if (!useLast)
                return 0;
            return ranges[ranges.Count - 1].length;
        }

        public bool IsMissing
        {
            get { return missing; }
        }

        #endregion

        public bool AddRange(int length, T value)
        {
            missing = false;
            // Rejects a range that would run past limit, or any add once nextStart is negative; on
            // false nothing changes.
            if (nextStart + length > limit || nextStart < 0)
                return false;
            ranges.Add(new Range()
            {
                start = nextStart,
                length = length,
                value = value,
            });
            valueSet.Add(value);
            nextStart += length;
            return true;
        }

        #region struct Range

        internal struct Range : IComparable<int>
        {
            public int start;
            public int length;
            public T value;

            /// <summary>
            /// The sign is from the range's point of view. For start 5 and length 3 (positions 5 to
            /// 7), position 4 gives 1, position 8 gives -1, and position 6 gives 0.
            /// </summary>
            public int CompareTo(int position)
            {
                if (position < start)
                    return 1;
                if (position >= start + length)
                    return -1;
                return 0;
            }
        }
        #endregion
    }
}
