/*
 * Builds and measures composite lengths for layout, maps rotated writing modes onto physical
 * sides, and computes Adler-32 checksums. QuadSpan keeps four parallel running totals, called
 * corners, and each corner is a QuadSpan.Data with a fixed min/mid/max body between two
 * FuzzyValue.Data links. Pieces go in through Append, which grows a corner at its left link, or
 * through Prepend, which grows it at its right link; adjacent links are merged with
 * FuzzyValue.Data.Combine. GetLength and Collapse then read or fix the totals at a stretch factor
 * alpha. WritingOrientation precomputes all 32 angle and mode pairs once in a static cache, and
 * Adler32Checksum folds bytes into one packed 32-bit sum.
 */
namespace Dalronia {
    using System;
    using System.Diagnostics;

    internal class QuadSpan {
        /// <summary>
        /// Sentinel link shared by every blank corner; IsEmpty and IsInnerEmpty compare against it
        /// by reference, so an equal but distinct object does not count as empty.
        /// </summary>
        private static readonly FuzzyValue.Data emptyData = FuzzyValue.EmptyData;
        /// <summary>
        /// Reset copies this span's corner10 as the blank corner state, so that corner must keep
        /// its constructed value.
        /// </summary>
        public static readonly QuadSpan Empty = new QuadSpan();
        /// <summary>
        /// Static initializers run in textual order, and CreateZero's constructor reads emptyData,
        /// so this line must stay below the emptyData field.
        /// </summary>
        public static readonly QuadSpan ZeroSpan = CreateZero();

        /// <summary>
        /// Read through the indexer as this[first, second]; corner00 receives every appended or
        /// prepended piece, while the other three receive pieces only under the inverted and
        /// emptiness rules below.
        /// </summary>
        private QuadSpan.Data corner00;
        private QuadSpan.Data corner01;
        private QuadSpan.Data corner10;
        private QuadSpan.Data corner11;

        public QuadSpan() {
            corner00 = default(QuadSpan.Data);
            corner01 = default(QuadSpan.Data);
            corner10 = default(QuadSpan.Data);
            corner11 = default(QuadSpan.Data);
            // Only leftLink is set and rightLink stays null, so each corner's Link yields
            // emptyData and both IsEmpty and IsInnerEmpty start true.
            corner00.leftLink = corner01.leftLink = corner10.leftLink = corner11.leftLink = emptyData;
        }

        public void SetZero() {
            // The corners are structs and are copied, but their links are references, so this span
            // and ZeroSpan then hold the same link objects.
            corner00 = ZeroSpan.corner00;
            corner01 = ZeroSpan.corner01;
            corner10 = ZeroSpan.corner10;
            corner11 = ZeroSpan.corner11;
        }

        public QuadSpan(QuadSpan source, bool reverse) {
            // With reverse, corners 01 and 10 trade places and each corner's two links trade
            // sides; corner00 and corner11 keep their places.
            Set(source, reverse);
        }

        /// <summary>
        /// Returns a copy of the struct, so changing the result leaves the span unchanged; for
        /// example this[true, false] is corner10.
        /// </summary>
        public QuadSpan.Data this[bool first, bool second] {
            get {
                if (!first) {
                    if (!second) {
                        return corner00;
                    }
                    return corner01;
                }
                if (!second) {
                    return corner10;
                }
                return corner11;
            }
        }

        private static QuadSpan CreateZero() {
            QuadSpan span = new QuadSpan();
            span.Append(0d, false);
            return span;
        }

        public static QuadSpan CloneInner(QuadSpan source) {
            // Only the inner corners are copied; corner00 keeps its blank link, so the clone
            // reports IsEmpty true even when the copied corners hold data.
            QuadSpan span = new QuadSpan() { corner01 = source.corner01, corner11 = source.corner11 };
            return span;
        }

        public bool IsEmpty {
            get {
                return ReferenceEquals(corner00.Link, emptyData);
            }
        }

        public bool IsInnerEmpty {
            get {
                return ReferenceEquals(corner11.Link, emptyData);
            }
        }

        /// <summary>
        /// Folds a link into the left end of corner00 and, unless it is inverted and corner01 is
        /// still blank, into corner01 as well. A non-inverted piece then overwrites corner10 and
        /// corner11 with copies of the updated 00 and 01.
        /// </summary>
        internal void Append(FuzzyValue.Data data, bool inverted) {
            corner00.Append(data);
            if (!inverted || !ReferenceEquals(corner01.Link, emptyData)) {
                corner01.Append(data);
            }
            if (!inverted) {
                corner10 = corner00;
                corner11 = corner01;
            }
        }

        /// <summary>
        /// Unlike the link overload above, the copy into corners 10 and 11 waits until corner01
        /// holds something. Traced on a blank span: Append(4, true) gives corner00 body 4, skips
        /// corner01 and copies nothing. Append(2, false) then gives corner00 body 4 plus its left
        /// link's values plus 2, gives corner01 body 2, and copies both.
        /// </summary>
        public void Append(double length, bool inverted) {
            corner00.Append(length);
            if (!inverted || !ReferenceEquals(corner01.Link, emptyData)) {
                corner01.Append(length);
            }
            if (!ReferenceEquals(corner01.Link, emptyData) && !inverted) {
                corner10 = corner00;
                corner11 = corner01;
            }
        }

        public void Set(QuadSpan source, bool reverse) {
            if (reverse) {
                // Data.Set swaps each corner's links, and the swapped row and column put
                // corner10's data into corner01 and the reverse.
                corner00.Set(source.corner00, true);
                corner01.Set(source.corner10, true);
                corner10.Set(source.corner01, true);
                corner11.Set(source.corner11, true);
                return;
            }
            corner00 = source.corner00;
            corner01 = source.corner01;
            corner10 = source.corner10;
            corner11 = source.corner11;
        }

        public void Reset() {
            // All four corners become the blank state, so IsEmpty is true again.
            corner00 = corner01 = corner10 = corner11 = Empty.corner10;
        }

        /// <summary>
        /// A null or empty other changes nothing, and an empty this takes a copy of other.
        /// Otherwise each corner appends the matching corner of other, with other's 01 and 10
        /// swapped when reverse is set.
        /// </summary>
        public void Append(QuadSpan other, bool reverse) {
            if (other == null) {
                return;
            }
            if (other.IsEmpty) {
                return;
            }
            if (IsEmpty) {
                Set(other, reverse);
                return;
            }
            // Captured before the copy below, because that copy can overwrite corner11 and change
            // the answer.
            bool innerEmpty = IsInnerEmpty;
            if (!other.IsInnerEmpty) {
                // When other has inner content, the inner corners restart from the current outer
                // totals before it is added.
                corner11 = corner01;
                corner10 = corner00;
            }
            // Which of other's corners feeds corner11 and corner01 depends on whether this span's
            // inner corners were blank on entry.
            if (innerEmpty) {
                corner11.Append(other.corner11, reverse);
                corner01.Append(reverse ? other.corner10 : other.corner01, reverse);
            } else {
                corner11.Append(reverse ? other.corner01 : other.corner10, reverse);
                corner01.Append(other.corner00, reverse);
            }
            corner00.Append(other.corner00, reverse);
            corner10.Append(reverse ? other.corner01 : other.corner10, reverse);
        }

        /// <summary>
        /// Same merge as the QuadSpan overload, but the copy is chosen by group.Inverted, and
        /// IsInnerEmpty is tested after that copy rather than before it.
        /// </summary>
        internal void Append(FuzzyValue.Group group, bool reverse) {
            if (group == null) {
                return;
            }
            if (group.IsEmpty) {
                return;
            }
            if (!group.Inverted) {
                corner11 = corner01;
                corner10 = corner00;
            }
            if (IsInnerEmpty) {
                corner11.Append(group.Corner11);
                corner01.Append(reverse ? group.Corner10 : group.Corner01);
            } else {
                corner11.Append(reverse ? group.Corner01 : group.Corner10);
                corner01.Append(group.Corner00);
            }
            corner00.Append(group.Corner00);
            corner10.Append(reverse ? group.Corner01 : group.Corner10);
        }

        public void Append(FuzzyValue value, bool reverse) {
            // The sentinel is matched by reference only.
            if (ReferenceEquals(value, FuzzyValue.Empty)) {
                return;
            }
            FuzzyValue.Scalar scalar = value as FuzzyValue.Scalar;
            if (scalar != null) {
                // The scalar's own Inverted flag is used, so reverse has no effect on scalars.
                Append(scalar.Data, scalar.Inverted);
                return;
            }
            // A null value reaches here as a null Group and is ignored; any other subtype throws
            // InvalidCastException.
            Append((FuzzyValue.Group)value, reverse);
        }

        /// <summary>
        /// Mirror of the link Append: corner10 plays corner01's role, and a non-inverted piece
        /// copies corners 00 and 10 into 01 and 11.
        /// </summary>
        internal void Prepend(FuzzyValue.Data data, bool inverted) {
            corner00.Prepend(data);
            if (!inverted || !ReferenceEquals(corner10.Link, emptyData)) {
                corner10.Prepend(data);
            }
            if (!inverted) {
                corner01 = corner00;
                corner11 = corner10;
            }
        }

        /// <summary>
        /// Adds the number's min, Middle and max at the right end of corner00 and, unless it is
        /// inverted and corner10 is blank, of corner10. Unlike Append(double), the copy into
        /// corners 01 and 11 depends only on inverted.
        /// </summary>
        public void Prepend(FuzzyNumber length, bool inverted) {
            corner00.Prepend(length);
            if (!inverted || !ReferenceEquals(corner10.Link, emptyData)) {
                corner10.Prepend(length);
            }
            if (!inverted) {
                corner01 = corner00;
                corner11 = corner10;
            }
        }

        public void Prepend(double length, bool inverted) {
            corner00.Prepend(length);
            if (!inverted || !ReferenceEquals(corner10.Link, emptyData)) {
                corner10.Prepend(length);
            }
            if (!inverted) {
                corner01 = corner00;
                corner11 = corner10;
            }
        }

        /// <summary>
        /// Same dispatch as Append(FuzzyValue); null becomes a null Group and is ignored.
        /// </summary>
        public void Prepend(FuzzyValue value, bool reverse) {
            if (ReferenceEquals(value, FuzzyValue.Empty)) {
                return;
            }
            FuzzyValue.Scalar scalar = value as FuzzyValue.Scalar;
            if (scalar != null) {
                Prepend(scalar.Data, scalar.Inverted);
                return;
            }
            Prepend((FuzzyValue.Group)value, reverse);
        }

        public void Prepend(QuadSpan other, bool reverse) {
            if (other == null) {
                return;
            }
            if (other.IsEmpty) {
                return;
            }
            if (IsEmpty) {
                Set(other, reverse);
                return;
            }
            if (!other.IsInnerEmpty) {
                corner11 = corner10;
                corner01 = corner00;
            }
            if (IsInnerEmpty) {
                corner11.Prepend(other.corner11, reverse);
                corner10.Prepend(reverse ? other.corner01 : other.corner10, reverse);
            } else {
                corner11.Prepend(reverse ? other.corner10 : other.corner01, reverse);
                corner10.Prepend(other.corner00, reverse);
            }
            corner00.Prepend(other.corner00, reverse);
            corner01.Prepend(reverse ? other.corner10 : other.corner01, reverse);
        }

        /// <summary>
        /// Mirror of Append(Group): corner10 takes the place of corner01, and the Prepend methods
        /// of Data add at the right link.
        /// </summary>
        internal void Prepend(FuzzyValue.Group group, bool reverse) {
            if (group == null) {
                return;
            }
            if (group.IsEmpty) {
                return;
            }
            if (!group.Inverted) {
                corner11 = corner10;
                corner01 = corner00;
            }
            if (IsInnerEmpty) {
                corner11.Prepend(group.Corner11);
                corner10.Prepend(reverse ? group.Corner01 : group.Corner10);
            } else {
                corner11.Prepend(reverse ? group.Corner10 : group.Corner01);
                corner10.Prepend(group.Corner00);
            }
            corner00.Prepend(group.Corner00);
            corner01.Prepend(reverse ? group.Corner10 : group.Corner01);
        }

        /// <summary>Append of a length under the names the area layout calls it by: the length goes before the span's start.</summary>
        public void Shift(double length, bool inverted) {
            Append(length, inverted);
        }

        /// <summary>Prepend of a length under the names the area and table layout call it by: the length goes after the span's end.</summary>
        public void Extend(double length, bool inverted) {
            Prepend(length, inverted);
        }

        /// <summary>
        /// Same as Extend: the length is prepended.
        /// </summary>
        public void Grow(double length, bool inverted) {
            Prepend(length, inverted);
        }

        /// <summary>
        /// Same as Extend: the length is prepended.
        /// </summary>
        public void Advance(double length, bool inverted) {
            Prepend(length, inverted);
        }

        /// <summary>Space a placed block takes from the current stage: its length goes after the span's end.</summary>
        public void Consume(double length) {
            Prepend(length, false);
        }

        /// <summary>
        /// Fixes every corner's body at its natural (mid) length so no later stretch or shrink
        /// changes it; the links stay open, since they are shared with other spans.
        /// </summary>
        public void Seal() {
            Collapse(0d, false, false);
        }

        /// <summary>
        /// Adds the amount at the right end of the corners whose second index is 1, with no
        /// inverted test and no copying between corners.
        /// </summary>
        public void ShiftRightSide(double amount) {
            corner11.Prepend(amount);
            corner01.Prepend(amount);
        }

        /// <summary>
        /// Same as ShiftRightSide, but for the corners whose second index is 0.
        /// </summary>
        public void ShiftLeftSide(double amount) {
            corner10.Prepend(amount);
            corner00.Prepend(amount);
        }

        public double GetLength(double alpha) {
            // Only corner11 is measured; the other corners affect the result only through the
            // copies made into it.
            return corner11.GetLength(alpha);
        }

        public double GetLength() {
            return corner11.GetLength();
        }

        /// <summary>
        /// Applied to all four corners alike; see Data.Collapse.
        /// </summary>
        public void Collapse(double alpha, bool collapseLeft, bool collapseRight) {
            corner00.Collapse(alpha, collapseLeft, collapseRight);
            corner01.Collapse(alpha, collapseLeft, collapseRight);
            corner10.Collapse(alpha, collapseLeft, collapseRight);
            corner11.Collapse(alpha, collapseLeft, collapseRight);
        }

        /// <summary>
        /// A corner total: a body of min &lt;= mid &lt;= max (when the pieces obey that order)
        /// between two links. A Data with exactly one link is link-only: it has no body yet, and
        /// Link returns that one link.
        /// </summary>
        public struct Data {
            public FuzzyValue.Data leftLink;
            public double min;
            public double mid;
            public double max;
            public FuzzyValue.Data rightLink;

            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FuzzyValue.Data Link {
                get {
                    if (leftLink == null) {
                        return rightLink;
                    }
                    if (rightLink == null) {
                        return leftLink;
                    }
                    return null;
                }
                set {
                    if (leftLink == null) {
                        rightLink = value;
                        return;
                    }
                    if (rightLink == null) {
                        leftLink = value;
                        return;
                    }
                    throw new InvalidOperationException();
                }
            }

            internal void Set(QuadSpan.Data source, bool reverse) {
                // With reverse, the whole piece is mirrored, so its left link becomes its right
                // link.
                leftLink = reverse ? source.rightLink : source.leftLink;
                min = source.min;
                mid = source.mid;
                max = source.max;
                rightLink = reverse ? source.leftLink : source.rightLink;
            }

            /// <summary>
            /// Joins other at this corner's right end. Two link-only values merge their links. A
            /// link-only other merges into rightLink. A link-only this merges with other's near
            /// link and takes other's body. Otherwise the two touching links are combined and fixed
            /// into the body.
            /// </summary>
            public void Prepend(QuadSpan.Data other, bool reverse) {
                if (other.Link != null) {
                    if (Link != null) {
                        Link = FuzzyValue.Data.Combine(Link, other.Link);
                        return;
                    }
                    rightLink = FuzzyValue.Data.Combine(rightLink, other.Link);
                    return;
                }
                if (Link != null) {
                    leftLink = FuzzyValue.Data.Combine(Link, reverse ? other.rightLink : other.leftLink);
                    min = other.min;
                    mid = other.mid;
                    max = other.max;
                    rightLink = reverse ? other.leftLink : other.rightLink;
                    return;
                }
                // Example: this body mid 10 and other body mid 5; if the combined link's mid is 2,
                // the new mid is 17, and rightLink becomes other's far link.
                FuzzyValue.Data joint = FuzzyValue.Data.Combine(rightLink, reverse ? other.rightLink : other.leftLink);
                min += joint.min + other.min;
                mid += joint.mid + other.mid;
                max += joint.max + other.max;
                rightLink = reverse ? other.leftLink : other.rightLink;
            }

            /// <summary>
            /// Mirror of Prepend at the left end; Combine gets the pieces in left-to-right order,
            /// other first.
            /// </summary>
            public void Append(QuadSpan.Data other, bool reverse) {
                if (other.Link != null) {
                    if (Link != null) {
                        Link = FuzzyValue.Data.Combine(other.Link, Link);
                        return;
                    }
                    leftLink = FuzzyValue.Data.Combine(other.Link, leftLink);
                    return;
                }
                if (Link != null) {
                    rightLink = FuzzyValue.Data.Combine(reverse ? other.leftLink : other.rightLink, Link);
                    min = other.min;
                    mid = other.mid;
                    max = other.max;
                    leftLink = reverse ? other.rightLink : other.leftLink;
                    return;
                }
                FuzzyValue.Data joint = FuzzyValue.Data.Combine(reverse ? other.leftLink : other.rightLink, leftLink);
                min += joint.min + other.min;
                mid += joint.mid + other.mid;
                max += joint.max + other.max;
                leftLink = reverse ? other.rightLink : other.leftLink;
            }

            /// <summary>
            /// Merges data into leftLink, or into rightLink when there is no leftLink; the body is
            /// not touched.
            /// </summary>
            public void Append(FuzzyValue.Data data) {
                if (leftLink == null) {
                    rightLink = FuzzyValue.Data.Combine(data, rightLink);
                    return;
                }
                leftLink = FuzzyValue.Data.Combine(data, leftLink);
            }

            /// <summary>
            /// With no leftLink, the body is set to the length. A link-only corner moves its link
            /// to the right and adds the length. Otherwise the old left link's values and the
            /// length are fixed into the body. In every case leftLink ends as emptyData, so a later
            /// append measures from the sentinel.
            /// </summary>
            public void Append(double length) {
                if (leftLink == null) {
                    min = mid = max = length;
                    leftLink = QuadSpan.emptyData;
                    return;
                }
                if (rightLink == null) {
                    rightLink = leftLink;
                    min += length;
                    mid += length;
                    max += length;
                } else {
                    min += leftLink.min + length;
                    mid += leftLink.mid + length;
                    max += leftLink.max + length;
                }
                leftLink = QuadSpan.emptyData;
            }

            /// <summary>
            /// A null data is ignored. Otherwise it goes into rightLink, or into leftLink when
            /// there is no rightLink.
            /// </summary>
            public void Prepend(FuzzyValue.Data data) {
                if (data != null) {
                    if (rightLink == null) {
                        leftLink = FuzzyValue.Data.Combine(leftLink, data);
                        return;
                    }
                    rightLink = FuzzyValue.Data.Combine(rightLink, data);
                }
            }

            /// <summary>
            /// Mirror of Append(double) at the right end; rightLink ends as emptyData.
            /// </summary>
            public void Prepend(double length) {
                if (rightLink == null) {
                    min = mid = max = length;
                    rightLink = QuadSpan.emptyData;
                    return;
                }
                if (leftLink == null) {
                    leftLink = rightLink;
                    min += length;
                    mid += length;
                    max += length;
                } else {
                    min += rightLink.min + length;
                    mid += rightLink.mid + length;
                    max += rightLink.max + length;
                }
                rightLink = QuadSpan.emptyData;
            }

            /// <summary>
            /// Same as Prepend(double), but min, Middle and max come from the number separately.
            /// </summary>
            public void Prepend(FuzzyNumber length) {
                if (rightLink == null) {
                    min = length.min;
                    mid = length.Middle;
                    max = length.max;
                    rightLink = QuadSpan.emptyData;
                    return;
                }
                if (leftLink == null) {
                    leftLink = rightLink;
                    min += length.min;
                    mid += length.Middle;
                    max += length.max;
                } else {
                    min += rightLink.min + length.min;
                    mid += rightLink.mid + length.Middle;
                    max += rightLink.max + length.max;
                }
                rightLink = QuadSpan.emptyData;
            }

            public double GetLength() {
                // Natural length: the mids of the body and of any present links.
                return (leftLink == null ? 0d : leftLink.mid) + mid + (rightLink == null ? 0d : rightLink.mid);
            }

            public double GetLength(double alpha) {
                // A missing link adds 0; present links are measured with their own GetLength at
                // the same alpha.
                return (leftLink == null ? 0d : leftLink.GetLength(alpha)) + Interpolate(alpha) + (rightLink == null ? 0d : rightLink.GetLength(alpha));
            }

            /// <summary>
            /// Piecewise linear: -1 gives min, 0 gives mid, 1 gives max, and values outside -1..1
            /// clamp. With min 4, mid 10, max 16, alpha -0.5 gives 7 and 0.25 gives 11.5.
            /// </summary>
            private double Interpolate(double alpha) {
                if (alpha <= -1d) {
                    return min;
                }
                if (alpha <= 0d) {
                    return min + (1d + alpha) * (mid - min);
                }
                if (alpha <= 1d) {
                    return mid + alpha * (max - mid);
                }
                return max;
            }

            public void Collapse(double alpha, bool collapseLeft, bool collapseRight) {
                if (leftLink != null) {
                    if (collapseLeft) {
                        // ApplyAlpha runs only on links that are present and that the caller
                        // selected; a null link is skipped.
                        leftLink.ApplyAlpha(alpha);
                    }
                }
                if (rightLink != null) {
                    if (collapseRight) {
                        rightLink.ApplyAlpha(alpha);
                    }
                }
                // The body is frozen whether or not any link was collapsed, so after this call
                // min, mid and max are equal.
                min = mid = max = Interpolate(alpha);
            }
        }
    }

    /// <summary>
    /// Maps a rotation angle (0, 90, 180 or 270) and a writing mode onto physical sides: Left,
    /// Right, Top and Bottom are the rotated sides, and Begin, End, Over and Under follow from the
    /// mode.
    /// </summary>
    internal class WritingOrientation {
        /// <summary>
        /// Must stay above Default, since Create reads cache and static fields initialize in
        /// textual order.
        /// </summary>
        private static readonly WritingOrientation[] cache = CreateAll();
        public static readonly WritingOrientation Default = Create(0, TextAlignment.LrTb);

        public readonly int Angle;
        public readonly TextAlignment Mode;
        public readonly Side Over;
        public readonly Side Under;
        public readonly Side Begin;
        public readonly Side End;
        public readonly Side Left;
        public readonly Side Right;
        public readonly Side Top;
        public readonly Side Bottom;

        private WritingOrientation(int angle, TextAlignment mode) {
            Angle = angle;
            Mode = mode;
            // Each quarter turn moves every side one place; for example, at 90 the Left field
            // holds Side.Bottom.
            switch (angle) {
            case 0:
                Left = Side.Left;
                Bottom = Side.Bottom;
                Right = Side.Right;
                Top = Side.Top;
                break;
            case 90:
                Left = Side.Bottom;
                Bottom = Side.Right;
                Right = Side.Top;
                Top = Side.Left;
                break;
            case 180:
                Left = Side.Right;
                Bottom = Side.Top;
                Right = Side.Left;
                Top = Side.Bottom;
                break;
            // Covers 270 and any other angle passed in.
            default:
                Left = Side.Top;
                Bottom = Side.Left;
                Right = Side.Bottom;
                Top = Side.Right;
                break;
            }
            // Each mode names the reading direction (Begin to End) and the line stacking (Over to
            // Under) in terms of the rotated sides above.
            switch (mode) {
            case TextAlignment.LrTb:
                Begin = Left;
                End = Right;
                Over = Top;
                Under = Bottom;
                return;
            case TextAlignment.LrBt:
                Begin = Left;
                End = Right;
                Over = Bottom;
                Under = Top;
                return;
            case TextAlignment.RlTb:
                Begin = Right;
                End = Left;
                Over = Top;
                Under = Bottom;
                return;
            case TextAlignment.RlBt:
                Begin = Right;
                End = Left;
                Over = Bottom;
                Under = Top;
                return;
            case TextAlignment.TbLr:
                Begin = Top;
                End = Bottom;
                Over = Left;
                Under = Right;
                return;
            case TextAlignment.TbRl:
                Begin = Top;
                End = Bottom;
                Over = Right;
                Under = Left;
                return;
            case TextAlignment.BtLr:
                Begin = Bottom;
                End = Top;
                Over = Left;
                Under = Right;
                return;
            case TextAlignment.BtRl:
                Begin = Bottom;
                End = Top;
                Over = Right;
                Under = Left;
                return;
            default:
                throw new ArgumentException("Unknown writing-mode", "wm");
            }
        }

        private static WritingOrientation[] CreateAll() {
            // 32 entries: four quarter turns times eight modes.
            WritingOrientation[] all = new WritingOrientation[32];
            for (int quarter = 0; quarter < 4; quarter++) {
                // Index is quarter * 8 + the mode's place among the eight writing modes, which
                // follow LrTb in TextAlignment (LrTb, LrBt, RlTb, RlBt, TbLr, TbRl, BtLr, BtRl).
                for (int mode = 0; mode < 8; mode++) {
                    all[quarter * 8 + mode] = new WritingOrientation(quarter * 90, TextAlignment.LrTb + mode);
                }
            }
            return all;
        }

        /// <summary>
        /// Angles are normalised into 0..359 first, so -90 maps to 270 and 450 to 90; angle / 90
        /// truncates, so 100 is treated as 90. A mode that is not one of the eight writing modes
        /// reads a wrong entry or throws IndexOutOfRangeException.
        /// </summary>
        public static WritingOrientation Create(int angle, TextAlignment mode) {
            angle %= 360;
            if (angle < 0) {
                angle += 360;
            }
            return cache[angle / 90 * 8 + (mode - TextAlignment.LrTb)];
        }

        /// <summary>
        /// Maps a side name to the physical side after rotation; values other than the four sides
        /// throw.
        /// </summary>
        public Side this[Side side] {
            get {
                switch (side) {
                case Side.Bottom:
                    return Bottom;
                case Side.Left:
                    return Left;
                case Side.Right:
                    return Right;
                case Side.Top:
                    return Top;
                default:
                    throw new Exception("Unknown side");
                }
            }
        }

        /// <summary>
        /// Walks Begin, Under, End, Over and back to Begin. For LrTb at 0 that is Left, Bottom,
        /// Right, Top; a side not among the four throws ArgumentException.
        /// </summary>
        public Side NextSide(Side side) {
            if (side == Begin) {
                return Under;
            }
            if (side == Under) {
                return End;
            }
            if (side == End) {
                return Over;
            }
            if (side == Over) {
                return Begin;
            }
            throw new ArgumentException();
        }

        public bool IsVertical {
            get {
                // True when Begin is Left or Right, for example for LrTb at 0; false for TbLr at
                // 0.
                return Begin == Left || Begin == Right;
            }
        }

        public override string ToString() {
            // For example, "wm=LrTb,α=0°" for Default.
            return string.Format("wm={0},α={1}°", Mode, Angle);
        }
    }

    /// <summary>
    /// A side map that returns one value for every side.
    /// </summary>
    internal class UniformValue<T> : SideMap<T>, IIndexedValue<T> {
        private readonly T value;

        public UniformValue(T value) {
            this.value = value;
        }

        public SideMap<T> Clone(bool reverse) {
            // Every side holds the same value, so reversing changes nothing and the same instance
            // is returned.
            return this;
        }

        public T this[Side side] {
            get {
                return value;
            }
            // Writes are ignored, so the value never changes.
            set {
            }
        }
    }
}

namespace Dalronia.Compression.Streams {
    using System;

    /// <summary>
    /// Adler-32: the sum of bytes in the low 16 bits and the sum of those running sums in the high
    /// 16 bits, both modulo 65521.
    /// </summary>
    internal sealed class Adler32Checksum : IChecksum {
        /// <summary>
        /// 65521 is the largest prime below 65536, as the Adler-32 standard specifies.
        /// </summary>
        private static readonly uint Base = 65521u;

        private uint checksum;

        public long Value {
            get {
                return checksum;
            }
        }

        public Adler32Checksum() {
            Reset();
        }

        public void Reset() {
            // Adler-32 starts with low sum 1 and high sum 0.
            checksum = 1u;
        }

        /// <summary>
        /// Only the low byte of value counts. Example from the reset state: value 321 gives byte
        /// 65, so low = 66, high = 66, and the checksum becomes 66 &lt;&lt; 16 + 66 = 4325442.
        /// </summary>
        public void Update(int value) {
            uint low = checksum & 65535u;
            uint high = checksum >> 16;
            low = (low + (uint)(value & 255)) % Base;
            high = (low + high) % Base;
            checksum = (high << 16) + low;
        }

        public void Update(byte[] buffer) {
            // A null buffer throws NullReferenceException here, on buffer.Length, before the
            // overload's null check is reached.
            Update(buffer, 0, buffer.Length);
        }

        public void Update(byte[] buffer, int offset, int count) {
            if (buffer == null) {
                throw new ArgumentNullException("buf");
            }
            // Rejects a range that falls outside the buffer; a count of 0 leaves the checksum
            // unchanged.
            if (offset < 0 || count < 0 || offset + count > buffer.Length) {
                throw new ArgumentOutOfRangeException();
            }
            uint low = checksum & 65535u;
            uint high = checksum >> 16;
            while (count > 0) {
                // The modulo is deferred for up to 3800 bytes, and the unsigned sums cannot
                // overflow in that time. In the worst case high grows from below 65521 by 3800 *
                // 65520 + 255 * 3800 * 3801 / 2, about 2.09e9, which stays under the uint limit of
                // about 4.29e9.
                int chunk = 3800;
                if (chunk > count) {
                    chunk = count;
                }
                count -= chunk;
                while (--chunk >= 0) {
                    low += buffer[offset++] & 255u;
                    high += low;
                }
                // Both sums are reduced once per chunk, which gives the same result as reducing
                // after every byte.
                low %= Base;
                high %= Base;
            }
            // Packs the two 16-bit sums back into one value; Value returns it widened to long.
            checksum = high << 16 | low;
        }
    }
}
