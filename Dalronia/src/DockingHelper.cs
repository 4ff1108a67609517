/*
 * Answers fixed questions about the four sides Left, Bottom, Right and Top: which side is opposite
 * or on the same axis, which side follows under rotation, which offset and Anchor a side maps to,
 * and in what order to visit all four. Each switch over Side throws ArgumentException for a value
 * outside these four. SideValues and SideFlags use IsOpposite to route a side to their second
 * slot.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Dalronia
{
    internal static class DockingHelper {
        /// <summary>
        /// Each sequence holds all four sides once, starting at a different side and stepping in
        /// RotateClockwise order, so GetSidesFrom only picks one.
        /// </summary>
        public readonly static ReadOnlyCollection<Side> ClockwiseSides = Array.AsReadOnly(
            new Side[] { Side.Left, Side.Bottom, Side.Right, Side.Top });
        private readonly static ReadOnlyCollection<Side> RotatedSequence = Array.AsReadOnly(
            new Side[] { Side.Bottom, Side.Right, Side.Top, Side.Left });
        private readonly static ReadOnlyCollection<Side> UpsideDownSequence = Array.AsReadOnly(
            new Side[] { Side.Right, Side.Top, Side.Left, Side.Bottom });
        private readonly static ReadOnlyCollection<Side> ReverseRotatedSequence = Array.AsReadOnly(
            new Side[] { Side.Top, Side.Left, Side.Bottom, Side.Right });

        /// <summary>
        /// Left, Right, TopLeft and TopRight count as pinned, and every other value, including
        /// values not named in the enum, counts as floating. IsFloating returns the negation of
        /// IsPinned for any input, so the two case lists must be changed together.
        /// </summary>
        public static bool IsPinned(TextAlignment edge) {
            switch (edge) {
                case TextAlignment.Left:
                case TextAlignment.Right:
                case TextAlignment.TopLeft:
                case TextAlignment.TopRight:
                    return true;
                default:
                    return false;
            }
        }

        public static bool IsFloating(TextAlignment edge) {
            switch (edge) {
                case TextAlignment.Left:
                case TextAlignment.Right:
                case TextAlignment.TopLeft:
                case TextAlignment.TopRight:
                    return false;
                default:
                    return true;
            }
        }

        /// <summary>
        /// For example, Bottom gives Bottom, Right, Top, Left. Callers receive the shared read-only
        /// collection.
        /// </summary>
        public static IEnumerable<Side> GetSidesFrom(Side side) {
            switch (side) {
                case Side.Left: return ClockwiseSides;
                case Side.Bottom: return RotatedSequence;
                case Side.Right: return UpsideDownSequence;
                case Side.Top: return ReverseRotatedSequence;
                default: throw new ArgumentException("Unknown side", "side");
            }
        }

        /// <summary>
        /// Only a is checked against the four sides; any other b simply gives false.
        /// </summary>
        public static bool IsOpposite(Side a, Side b) {
            switch (a) {
                case Side.Left:
                    return b == Side.Right;
                case Side.Bottom:
                    return b == Side.Top;
                case Side.Right:
                    return b == Side.Left;
                case Side.Top:
                    return b == Side.Bottom;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        /// <summary>
        /// True when b is a or its opposite: (Left, Right) and (Top, Top) give true, and (Left,
        /// Top) gives false. An unknown b gives false instead of throwing.
        /// </summary>
        public static bool IsSameAxis(Side a, Side b) {
            switch (a) {
                case Side.Left:
                case Side.Right:
                    return b == Side.Left || b == Side.Right;
                case Side.Bottom:
                case Side.Top:
                    return b == Side.Top || b == Side.Bottom;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        /// <summary>
        /// <paramref name="a"/> ve ters tarafini doner.
        /// </summary>
        public static Side Opposite(Side a) {
            // Opposite(Opposite(a)) returns a, and IsOpposite(a, Opposite(a)) is true for each
            // valid a.
            switch (a) {
                case Side.Left:
                    return Side.Right;
                case Side.Bottom:
                    return Side.Top;
                case Side.Right:
                    return Side.Left;
                case Side.Top:
                    return Side.Bottom;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        public static Side RotateClockwise(Side a) {
            switch (a) {
                case Side.Left:
                    return Side.Bottom;
                case Side.Bottom:
                    return Side.Right;
                case Side.Right:
                    return Side.Top;
                case Side.Top:
                    return Side.Left;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        /// <summary>
        /// Undoes RotateClockwise: Left goes to Top here, and RotateClockwise takes Top back to
        /// Left. Two steps in either direction equal Opposite.
        /// </summary>
        public static Side RotateCounterclockwise(Side a) {
            switch (a) {
                case Side.Left:
                    return Side.Top;
                case Side.Bottom:
                    return Side.Left;
                case Side.Right:
                    return Side.Bottom;
                case Side.Top:
                    return Side.Right;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        /// <summary>
        /// Scales the side's direction by r: Left and Right change only the first component, Bottom
        /// and Top only the second. For example, (Bottom, 2) gives (0, -2), and a negative r points
        /// the other way.
        /// </summary>
        public static Vector2D GetOffset(Side a, double r) {
            switch (a) {
                case Side.Left: return new Vector2D(-r, 0);
                case Side.Bottom: return new Vector2D(0, -r);
                case Side.Right: return new Vector2D(r, 0);
                case Side.Top: return new Vector2D(0, r);
                default:
                    throw new ArgumentException("Invalid side", "a");
            }
        }

        public static Anchor ToDockMode(Side a) {
            switch (a) {
                case Side.Left: return Anchor.Left;
                case Side.Bottom: return Anchor.Bottom;
                case Side.Right: return Anchor.Right;
                case Side.Top: return Anchor.Top;
                default:
                    throw new ArgumentException("Invalid side.", "a");
            }
        }

        public static Side ToSide(Anchor mode) {
            switch (mode) {
                case Anchor.Left: return Side.Left;
                case Anchor.Bottom: return Side.Bottom;
                case Anchor.Right: return Side.Right;
                case Anchor.Top: return Side.Top;
                case Anchor.Start: throw new ArgumentException("Given docking mode has no side.", "mode");
                default: throw new ArgumentException("Unknown docking mode", "mode");
            }
        }
    }
}
