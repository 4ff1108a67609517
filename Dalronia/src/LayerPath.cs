/*
 * Ordering key for layering, made of a leading zIndex followed by optional sub-indices and
 * compared element by element like a path. The Create overloads combine an outer path with an
 * inner path or with one more index by concatenating them, and they treat null and the shared
 * empty path as neutral. TryGetNext walks the sequence for CompareTo, GetHashCode and ToString and
 * skips a zero zIndex, so such a path orders as if its sub-indices came first.
 */
namespace Dalronia {
    using System;
    using System.Collections.Generic;

    class LayerPath : IComparable<LayerPath> {
        private readonly double zIndex;
        /// <summary>
        /// Null for paths built with only a zIndex. The list passed to the constructor is stored as
        /// given.
        /// </summary>
        private readonly List<double> subIndices;

        internal LayerPath(double zIndex) { this.zIndex = zIndex; }
        internal LayerPath(double zIndex, List<double> subIndices) {
            this.zIndex = zIndex;
            this.subIndices = subIndices;
        }

        /// <summary>
        /// Zero maps to the shared empty instance, which IsNullOrEmpty recognises by reference.
        /// </summary>
        public static LayerPath Create(double zIndex) { return (zIndex == 0) ? empty : new LayerPath(zIndex); }

        /// <summary>
        /// Concatenates outer.zIndex, outer's sub-indices, inner.zIndex and inner's sub-indices.
        /// Example: outer 2;1 and inner 3 give 2;1;3. If either side is null or empty, the other is
        /// returned unchanged.
        /// </summary>
        public static LayerPath Create(LayerPath outer, LayerPath inner) {
            if (IsNullOrEmpty(outer)) {
                return IsNullOrEmpty(inner) ? empty : inner;
            }
            else if (IsNullOrEmpty(inner)) { return outer; }
            else {
                var indices = new List<double>((CommonUtilities.Count(outer.subIndices) + 1) + CommonUtilities.Count(inner.subIndices));
                CommonUtilities.AddRange(indices, outer.subIndices);
                indices.Add(inner.zIndex);
                CommonUtilities.AddRange(indices, inner.subIndices);

                return new LayerPath(outer.zIndex, indices);
            }
        }

        /// <summary>
        /// Appends one index, and an index of 0 leaves outer unchanged. Example: outer 2 with index
        /// 5 gives 2;5.
        /// </summary>
        public static LayerPath Create(LayerPath outer, double index) {
            if (IsNullOrEmpty(outer)) { return (index == 0) ? empty : new LayerPath(index); }
            else if (index == 0) { return outer; }
            else {
                var indices = new List<double>(CommonUtilities.Count(outer.subIndices) + 1);
                CommonUtilities.AddRange(indices, outer.subIndices);
                indices.Add(index);

                return new LayerPath(outer.zIndex, indices);
            }
        }

        /// <summary>
        /// Parses a first number, then further numbers after a separator. Zero values are not
        /// stored, and while first is still 0 the next nonzero value takes its place. The loop ends
        /// once TrySkipOptional returns false after a nonzero value.
        /// </summary>
        public static Boolean TryParse(NumberReader reader, out LayerPath result) {
            var position = 0;
            Double first;
            if (reader.TrySkipOptional(',', ref position) && reader.TryParseDouble(ref position, out first)) {
                if (reader.TrySkipOptional(',', ref position)) {
                    Double value;
                    var indices = new List<Double>();
                    while (true) {
                        if (!reader.TryParseDouble(ref position, out value)) {
                            result = null;
                            return false;
                        }
                        if (value != 0) {
                            if (first == 0) { first = value; }
                            else { indices.Add(value); }

                            if (!reader.TrySkipOptional(',', ref position)) { break; }
                        }
                    }
                    result = new LayerPath(first, indices);
                    return true;
                }
                else {
                    result = new LayerPath(first);
                    return true;
                }
            }
            result = null;
            return false;
        }

        public static LayerPath Empty { get { return empty; } }

        /// <summary>
        /// Recognises the empty path by reference only. A separately built LayerPath(0) is not
        /// empty here, though CompareTo rates it equal to empty.
        /// </summary>
        public static Boolean IsNullOrEmpty(LayerPath other) {
            return Object.ReferenceEquals(other, null) || Object.ReferenceEquals(empty, other);
        }

        /// <summary>
        /// position −2 means the zIndex is unread. Reading it moves position to −1, and a zero
        /// zIndex falls through to the sub-indices. Later calls step through subIndices, and value
        /// is 0 whenever false is returned.
        /// </summary>
        private Boolean TryGetNext(ref Int32 position, out Double value) {
            value = 0;

            if (position == -2) {
                value = zIndex;
                position++;
                if (value != 0) { return true; }
            }
            if (position < (CommonUtilities.Count(subIndices) - 1)) {
                position++;
                value = subIndices[position];
                return true;
            }
            return false;
        }

        /// <summary>
        /// Walks both sequences in step, and once one runs out it contributes 0, so trailing zeros
        /// don't change the order. Example: 5 against 5;−1 compares 0 with −1 at the second step
        /// and returns 1.
        /// </summary>
        public Int32 CompareTo(LayerPath other) {
            if (Object.ReferenceEquals(other, null)) { throw new ArgumentNullException("index"); }

            var position = -2;
            var otherPosition = -2;

            var result = 0;
            while (result == 0) {
                Double value;
                Boolean hasValue = TryGetNext(ref position, out value);
                Double otherValue;
                Boolean otherHasValue = other.TryGetNext(ref otherPosition, out otherValue);

                if (!hasValue && !otherHasValue) { break; }

                result = value.CompareTo(otherValue);
            }

            return result;
        }

        public Boolean Equals(LayerPath other) {
            if (Object.ReferenceEquals(other, null)) { return false; }
            if (Object.ReferenceEquals(other, this)) { return true; }

            return CompareTo(other) == 0;
        }

        public override Boolean Equals(Object obj) { return Equals(obj as LayerPath); }

        /// <summary>
        /// XORs over the same sequence that CompareTo walks.
        /// </summary>
        public override Int32 GetHashCode() {
            var hash = 0;

            Double value;
            var position = -2;
            while (TryGetNext(ref position, out value)) { hash ^= value.GetHashCode(); }

            return hash;
        }

        /// <summary>
        /// Joins the values with "; ". A path with a zero zIndex and no sub-indices prints "0".
        /// </summary>
        public override String ToString() {
            Double value;
            var position = -2;
            if (TryGetNext(ref position, out value)) {
                var builder = new TextBuilder();
                builder.Append(value);
                while (TryGetNext(ref position, out value)) {
                    builder.Append("; ");
                    builder.Append(value);
                }

                return builder.ToString();
            } else { return "0"; }
        }

        /// <summary>
        /// Shared empty path, returned by the Create overloads for zero input and matched by
        /// IsNullOrEmpty.
        /// </summary>
        static readonly LayerPath empty = new LayerPath(0);
    }
}
