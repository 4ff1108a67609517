/*
 * Defines border line styles as shared singleton objects that decide how a border of a given width
 * is split into parallel strokes, how wide it is overall, and how it ranks against another style.
 * Solid, multi-line and shaded styles answer through GetSegments, which turns one border into
 * CornerNode entries: a color, a stroke width and an EdgeOffset from a center depth. Dashed and
 * dotted styles instead override Draw, which strokes one fragment between two points with a dash
 * pattern stretched to fit a whole number of repeats. ToOuterWidth and ToInnerWidth convert
 * between the full border width and the width of the main stroke. Most multi-line styles size
 * their strokes and gaps so that together they span exactly border.Length. GetShades supplies the
 * tones for the two three-shade styles, and Invert pairs each asymmetric style with its mirror.
 */
#region Using directives

using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;

#endregion

namespace Dalronia.Formatting
{
    /// <summary>
    /// Base class whose virtual members give plain single-stroke behaviour: one node at full width,
    /// no width conversion, itself as its inverse, zero lines, and a Draw that throws. Subclasses
    /// override only what differs.
    /// </summary>
    internal abstract class BorderStyle
    {
        /// <summary>
        /// Rank used by CompareTo. The values defined here run from 0 for None, Nil and NoBorder up
        /// to 100 for Hidden, with the extended styles at 30.
        /// </summary>
        public abstract int Priority { get; }

        /// <summary>
        /// Orders styles by Priority, and a positive result means this style ranks above other.
        /// Double (8) against Solid (7) gives 1, and Solid against Double gives -1. A null other
        /// returns -1, the same sign as comparing against a higher-priority style.
        /// </summary>
        public virtual int CompareTo(BorderStyle other)
        {
            if (other == null)
                return -1;

            // A plain subtraction is enough because every priority defined here lies between 0 and
            // 100, so the difference stays small.
            return this.Priority - other.Priority;
        }

        /// <summary>
        /// Maps the width of the main stroke to the full width the border occupies; the base treats
        /// them as equal. Each override in this class is the exact inverse of its ToInnerWidth. For
        /// example ThinThickMediumGap turns 2 into 4 here and 4 back into 2 there.
        /// </summary>
        public virtual double ToOuterWidth(double width) { return width; }
        /// <summary>
        /// Mirror image of this style. Symmetric styles return themselves, while the thin-thick
        /// pairs and the two three-shade styles return their counterpart field.
        /// </summary>
        public virtual BorderStyle Invert { get { return this; } }
        /// <summary>
        /// Inverse of ToOuterWidth. Several GetSegments overrides call it on border.Length to find
        /// how wide the main stroke must be so that the thin strokes and gaps fit around it.
        /// </summary>
        public virtual double ToInnerWidth(double width) { return width; }

        /// <summary>
        /// Splits one border into parallel strokes, each placed by an EdgeOffset measured from
        /// depth on the given side. border.Length serves as the full width here, as it does for the
        /// line width in Draw. The base returns one stroke of full width centered on depth. Only
        /// the shaded styles read flow and edge, comparing edge with flow.Top and flow.Left to
        /// choose which tone goes where.
        /// </summary>
        internal virtual BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
            Side side, WritingOrientation flow, Side edge)
        {
            // A single node in the border's own color, border.Length wide, centered on depth.
            return new BorderDrawing.CornerNode[]{
                    new BorderDrawing.CornerNode(border.Color, border.Length, new EdgeOffset(depth, side))
                };
        }

        /// <summary>
        /// Number of strokes the style draws. The base returns 0, which None, Hidden and every
        /// dashed style inherit because none of them override it.
        /// </summary>
        public virtual int GetLineCount() { return 0; }

        /// <summary>
        /// Only DashedStyleBase overrides this. Calling it on any other style throws, so solid,
        /// shaded and multi-line styles cannot be drawn through this method.
        /// </summary>
        public virtual void Draw(Vector2D start, bool firstFragment, Vector2D end, bool lastFragment,
            BorderDrawing.BorderSegment border, GraphicsContext output)
        {
            throw new InvalidOperationException();
        }

        /// <summary>
        /// Gives three tones for the three-stroke shaded styles. The result always contains color
        /// itself, with any Lighter variants listed before it and any Darker variants after it.
        /// Which of the three slots color takes depends only on its first three components.
        /// </summary>
        public ColorValue[] GetShades(ColorValue color)
        {
            // If any of the first three components is exactly 1, color comes first. For example
            // (1, 0.2, 0.2) gives color, color.Darker and color.Darker.Darker.
            if (color.Components[0] == 1d || color.Components[1] == 1d || color.Components[2] == 1d)
                return new ColorValue[] { color, color.Darker, color.Darker.Darker };

            // If no component is 1 but one is at least 0.5, color sits in the middle. For example
            // (0.6, 0.1, 0.1) gives color.Lighter, color and color.Darker.
            if (color.Components[0] >= 0.5 || color.Components[1] >= 0.5 || color.Components[2] >= 0.5)
                return new ColorValue[] { color.Lighter, color, color.Darker };

            // Every other color, such as (0.2, 0.2, 0.2), comes last, after two lightened versions
            // of itself.
            return new ColorValue[] { color.Lighter.Lighter, color.Lighter, color };
        }

        /// <summary>
        /// One shared instance per style. The style classes are private nested types, so these
        /// fields are the only way code outside BorderStyle can obtain a style. Each class's Equals
        /// compares by exact runtime type.
        /// </summary>
        public static readonly BorderStyle None = new NoneStyle();
        public static readonly BorderStyle Hidden = new HiddenStyle();
        public static readonly BorderStyle Solid = new SolidStyle();
        public static readonly BorderStyle Double = new DoubleStyle();
        public static readonly BorderStyle Dashed = new DashedStyle();
        public static readonly BorderStyle Dotted = new DottedStyle();
        public static readonly BorderStyle Groove = new GrooveStyle();
        public static readonly BorderStyle Ridge = new RidgeStyle();
        public static readonly BorderStyle Inset = new InsetStyle();
        public static readonly BorderStyle Outset = new OutsetStyle();
        public static readonly BorderStyle Single = new SingleStyle();
        public static readonly BorderStyle FineDotted = new FineDottedStyle();
        public static readonly BorderStyle DashSmallGap = new DashSmallGapStyle();
        public static readonly BorderStyle LargeDashed = new LargeDashedStyle();
        public static readonly BorderStyle DotDash = new DotDashStyle();
        public static readonly BorderStyle DotDotDash = new DotDotDashStyle();
        public static readonly BorderStyle ThinThickSmallGap = new ThinThickSmallGapStyle();
        public static readonly BorderStyle ThickThinSmallGap = new ThickThinSmallGapStyle();
        public static readonly BorderStyle ThinThickThinSmallGap = new ThinThickThinSmallGapStyle();
        public static readonly BorderStyle ThinThickMediumGap = new ThinThickMediumGapStyle();
        public static readonly BorderStyle ThickThinMediumGap = new ThickThinMediumGapStyle();
        public static readonly BorderStyle ThinThickThinMediumGap = new ThinThickThinMediumGapStyle();
        public static readonly BorderStyle ThinThickLargeGap = new ThinThickLargeGapStyle();
        public static readonly BorderStyle ThickThinLargeGap = new ThickThinLargeGapStyle();
        public static readonly BorderStyle ThinThickThinLargeGap = new ThinThickThinLargeGapStyle();
        /// <summary>
        /// The Emboss field holds an EngraveStyle and the Engrave field holds an EmbossStyle. Each
        /// class's Invert returns the other field, so inverting either style yields an instance of
        /// the other class.
        /// </summary>
        public static readonly BorderStyle Emboss = new EngraveStyle();
        public static readonly BorderStyle Engrave = new EmbossStyle();
        public static readonly BorderStyle Triple = new TripleStyle();
        public static readonly BorderStyle DoubleGap = new DoubleGapStyle();
        public static readonly BorderStyle Nil = new NilStyle();
        public static readonly BorderStyle NoBorder = new NoBorderStyle();
        public static readonly BorderStyle BasicDashes = new BasicDashesStyle();
        public static readonly BorderStyle BasicDots = new BasicDotsStyle();
        public static readonly BorderStyle BasicSquares = new BasicSquaresStyle();
        public static readonly BorderStyle BasicThinLines = new BasicThinLinesStyle();
        public static readonly BorderStyle ThinDotted = new ThinDottedStyle();
        public static readonly BorderStyle HeavyDotted = new HeavyDottedStyle();
        public static readonly BorderStyle LongDash = new LongDashStyle();
        public static readonly BorderStyle HeavyLongDash = new HeavyLongDashStyle();
        public static readonly BorderStyle Dash = new DashStyle2();
        public static readonly BorderStyle HeavyDash = new HeavyDashStyle();
        public static readonly BorderStyle DashDot = new DashDotStyle();
        public static readonly BorderStyle HeavyDashDot = new HeavyDashDotStyle();
        public static readonly BorderStyle NarrowDotDotDash = new NarrowDotDotDashStyle();
        public static readonly BorderStyle HeavyDashDotDot = new HeavyDashDotDotStyle();
        public static readonly BorderStyle WideDouble = new WideDoubleStyle();
        public static readonly BorderStyle Thick = new ThickStyle();

        /// <summary>
        /// Integer codes for the style kinds. None of the style classes below refer to these
        /// constants; each declares its own private ID, which its GetHashCode returns.
        /// </summary>
        protected internal class StyleIds
        {
            public const int None = 0;
            public const int Hidden = 1;
            public const int Solid2 = 2;
            public const int Double = 3;
            public const int Dashed = 4;
            public const int Dotted = 5;
            public const int Groove = 6;
            public const int Ridge = 7;
            public const int Inset = 8;
            public const int Outset = 9;
            public const int Single = 10;
            public const int FineDotted = 11;
            public const int DashSmallGap = 12;
            public const int LargeDashed = 13;
            public const int DotDash = 14;
            public const int DotDotDash = 15;
            public const int DoubleGap = 16;
            public const int Triple = 17;
            public const int ThinThickSmallGap = 18;
            public const int ThickThinSmallGap = 19;
            public const int ThinThickMediumGap = 20;
            public const int ThickThinMediumGap = 21;
            public const int ThinThickThinMediumGap = 22;
            public const int ThinThickLargeGap = 23;
            public const int ThickThinLargeGap = 24;
            public const int ThinThickThinLargeGap = 25;
            public const int Emboss = 26;
            public const int Engrave = 27;

            /// <summary>
            /// Basic and Fallback sit outside the 0 to 27 range used by the named styles above.
            /// </summary>
            public const int Basic = 30;
            public const int Fallback = 100;
        };

        /// <summary>
        /// No border: priority 0, no lines, and the inherited single full-width segment.
        /// </summary>
        private class NoneStyle : BorderStyle
        {
            private const int ID = 0;

            public override int Priority { get { return 0; } }
            public override string ToString() { return "none"; }
            public override int GetHashCode() { return NoneStyle.ID; }
            /// <summary>
            /// Equality is by exact runtime type, as in each concrete style class below, so any two
            /// NoneStyle objects are equal. Returning the constant ID from GetHashCode keeps equal
            /// objects hashing alike.
            /// </summary>
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(NoneStyle); }
        };

        private class HiddenStyle : BorderStyle
        {
            private const int ID = 1;

            /// <summary>
            /// The highest priority of any style here, so CompareTo ranks Hidden above every other
            /// style, including those at 30.
            /// </summary>
            public override int Priority { get { return 100; } }
            public override string ToString() { return "hidden"; }
            public override int GetHashCode() { return HiddenStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HiddenStyle); }
        };

        private class SolidStyle : BorderStyle
        {
            private const int ID = 2;

            /// <summary>
            /// One full-width stroke drawn from the inherited GetSegments, hence a line count of 1.
            /// </summary>
            public override int Priority { get { return 7; } }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "solid"; }
            public override int GetHashCode() { return SolidStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(SolidStyle); }
        };

        private class DoubleStyle : BorderStyle
        {
            private const int ID = 3;

            public override int Priority { get { return 8; } }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // Two strokes, each a third of the width, centered a third of the width either
                // side of depth. With L = 3 each stroke is 1 wide, one covering depth - 1.5 to
                // depth - 0.5 and the other depth + 0.5 to depth + 1.5. That leaves a gap of 1 and
                // a total span of exactly L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,border.Length/3d,new EdgeOffset(depth-border.Length/3d,side)),
                        new BorderDrawing.CornerNode(border.Color,border.Length/3d,new EdgeOffset(depth+border.Length/3d,side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override string ToString() { return "double"; }
            public override int GetHashCode() { return DoubleStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DoubleStyle); }
        }

        /// <summary>
        /// Shared drawing for dashed and dotted styles. The pattern period comes either from
        /// DashLength times the border width or from an absolute GapLength. Draw fits a whole
        /// number of periods into each fragment, and subclasses only supply the dash array through
        /// DrawPattern.
        /// </summary>
        private abstract class DashedStyleBase : BorderStyle
        {
            /// <summary>
            /// Period of the pattern in multiples of the border width. It is used only when
            /// GapLength is null.
            /// </summary>
            protected readonly double? DashLength;
            /// <summary>
            /// Absolute period in the same units as the fragment length. When set, it takes
            /// precedence over DashLength.
            /// </summary>
            protected readonly double? GapLength;

            /// <summary>
            /// Sets the dash array on output for the unit w, which Draw has already scaled. first
            /// tells whether this is the first fragment; the patterns use it to change their last
            /// entry.
            /// </summary>
            protected abstract void DrawPattern(double w, bool first, GraphicsContext output);

            /// <summary>
            /// Width-relative form. DashedStyle, for example, passes 4 to get a period of four
            /// border widths.
            /// </summary>
            protected DashedStyleBase(double dashLength)
            {
                this.DashLength = dashLength;
                this.GapLength = null;
            }

            /// <summary>
            /// Absolute form. The extended styles pass null for the dash and a fixed period such as
            /// 3 or 12.
            /// </summary>
            protected DashedStyleBase(double? dashLength, double? gapLength)
            {
                this.DashLength = dashLength;
                this.GapLength = gapLength;
            }

            public override void Draw(Vector2D start, bool firstFragment, Vector2D end, bool lastFragment,
                BorderDrawing.BorderSegment border, GraphicsContext output)
            {
                // Length of this fragment from start to end.
                double l = (end - start).Length();
                double w = border.Length;
                // Pattern period. With DashLength 4 and a width of 1 it is 4, while ThinDotted's
                // GapLength makes it 3 whatever the width. If both lengths are null, the period
                // falls back to one border width.
                double s = GapLength ?? (DashLength ?? 1) * border.Length;

                // Number of periods in the fragment. A fragment that is both first and last
                // measures l - w, one open end measures l, and a middle fragment measures l + w.
                // With l = 19, w = 1, s = 4 and both ends closed, ll = 18 / 4 = 4.5.
                double ll = (l - w + (firstFragment ? 0 : w) + (lastFragment ? 0 : w)) / s;
                double f = 1;
                // Rounds ll to a whole count, rounding up only when the fractional part is at
                // least 0.8: 4.5 gives (int)4.7 = 4, while 4.85 gives (int)5.05 = 5. The cast
                // truncates toward zero, so a small or negative ll leaves d below 1 and f at 1.
                int d = (int)(ll + 1 - 0.8);
                // Scale factor that makes exactly d periods fill the fragment. With l = 19, s = 4,
                // d = 4 and ll = 4.5, f = 19 / (19 - 2) ≈ 1.118, which stretches each dash. When d
                // exceeds ll, f drops below 1 and the dashes shrink. An exact fit such as l = 21,
                // where ll = 5 and d = 5, leaves f = 1.
                if (d >= 1)
                    f = l / (l + s * (d - ll));

                // Butt ends are set before DrawPattern runs, so a subclass can replace them;
                // DottedStyle switches to round ends this way.
                output.SetJoinStyle(LineCap2.Butt);
                // The pattern unit is the border width times f, so width-relative patterns stretch
                // or shrink with the fit.
                DrawPattern((border.Length * f), firstFragment, output);
                // The stroke uses border.Length as its line width and border.color as its color,
                // drawn as one straight line from start to end.
                output.SetLineWidth(border.Length);
                output.SetStrokeColor(border.color);
                output.MoveTo(start);
                output.LineTo(end);
                output.StrokePath();
            }
        };

        /// <summary>
        /// Dashes and gaps two widths each, so one dash plus one gap is four widths, matching the
        /// period of 4 passed to the base.
        /// </summary>
        private class DashedStyle : DashedStyleBase
        {
            private const int ID = 4;

            public DashedStyle() : base(4) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // The last entry is half a width, plus one more width on every fragment but the
                // first.
                output.SetDashPattern(new double[]{2*w,2*w,0.5*w+(first?0:w)});
            }

            public override int Priority { get { return 6; } }
            public override string ToString() { return "dashed"; }
            public override int GetHashCode() { return DashedStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DashedStyle); }
        }

        /// <summary>
        /// A near-zero dash drawn with round ends leaves a dot about one stroke width across. The
        /// dash of 0.001 w plus the gap of 1.999 w make up the two-width period passed to the base.
        /// </summary>
        private class DottedStyle : DashedStyleBase
        {
            private const int ID = 5;

            public DottedStyle() : base(2) { }

            public override int Priority { get { return 5; } }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetJoinStyle(LineCap2.Round);
                // This pattern is passed as a NumberList rather than a plain array, and round ends
                // replace the butt ends Draw set just before.
                output.SetDashPattern(new NumberList(new double[]{0.001*w,w*1.999,w*1.5+(first?0:w)}));
            }

            public override string ToString() { return "dotted"; }
            public override int GetHashCode() { return DottedStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DottedStyle); }
        }

        /// <summary>
        /// Two strokes in a lighter and a darker tone of the border color, each half the width,
        /// centered a quarter width either side of depth. With L = 4 they are 2 wide, centered at
        /// depth - 1 and depth + 1, and together cover depth - 2 to depth + 2.
        /// </summary>
        private class GrooveStyle : BorderStyle
        {
            private const int ID = 6;

            public override int Priority { get { return 2; } }
            public override string ToString() { return "groove"; }
            public override int GetHashCode() { return GrooveStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(GrooveStyle); }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // On the edge matching flow.Top or flow.Left the lighter stroke sits at depth -
                // L/4. On any other edge the tones swap, so opposite edges are shaded in reverse.
                if(edge == flow.Top || edge == flow.Left)
                    return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length/2,new EdgeOffset(depth-(1d*border.Length/4d),side)),
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length/2,new EdgeOffset(depth+(1d*border.Length/4d),side))
                    };
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length/2,new EdgeOffset(depth-(1d*border.Length/4d),side)),
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length/2,new EdgeOffset(depth+(1d*border.Length/4d),side))
                    };
            }
            public override int GetLineCount() { return 2; }
        }

        /// <summary>
        /// Same geometry as GrooveStyle, with the lighter and darker tones exchanged on every edge.
        /// </summary>
        private class RidgeStyle : BorderStyle
        {
            private const int ID = 7;

            public override int Priority { get { return 4; } }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                if(edge == flow.Top || edge == flow.Left)
                    return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length/2,new EdgeOffset(depth-(1d*border.Length/4d),side)),
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length/2,new EdgeOffset(depth+(1d*border.Length/4d),side))
                    };
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length/2,new EdgeOffset(depth-(1d*border.Length/4d),side)),
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length/2,new EdgeOffset(depth+(1d*border.Length/4d),side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override string ToString() { return "ridge"; }
            public override int GetHashCode() { return RidgeStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(RidgeStyle); }
        }

        /// <summary>
        /// One full-width stroke in a single tone chosen by edge.
        /// </summary>
        private class InsetStyle : BorderStyle
        {
            private const int ID = 8;

            public override int Priority { get { return 1; } }
            public override string ToString() { return "inset"; }
            public override int GetHashCode() { return InsetStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(InsetStyle); }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // Darker on the edge matching flow.Top or flow.Left, and lighter on the others.
                // OutsetStyle uses the reverse choice.
                if(edge == flow.Top || edge == flow.Left)
                    return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length,new EdgeOffset(depth,side))
                    };
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length,new EdgeOffset(depth,side))
                    };
            }
            public override int GetLineCount() { return 1; }
        }

        /// <summary>
        /// One full-width stroke, lighter on the edge matching flow.Top or flow.Left and darker on
        /// the others, the reverse of InsetStyle.
        /// </summary>
        private class OutsetStyle : BorderStyle
        {
            private const int ID = 9;

            public override int Priority { get { return 3; } }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                if (edge == flow.Top || edge == flow.Left)
                    return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Lighter,border.Length,new EdgeOffset(depth,side))
                    };
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color.Darker,border.Length,new EdgeOffset(depth,side))
                    };
            }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "outset"; }
            public override int GetHashCode() { return OutsetStyle.ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(OutsetStyle); }
        }

        /// <summary>
        /// One full-width stroke like SolidStyle, but with priority 1, the same rank as InsetStyle.
        /// </summary>
        private class SingleStyle : BorderStyle
        {
            private const int ID = 10;

            public override int Priority { get { return 1; } }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "single"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(SingleStyle); }
        }

        /// <summary>
        /// A dash and a gap of one width each, making the two-width period passed to the base.
        /// </summary>
        private class FineDottedStyle : DashedStyleBase
        {
            private const int ID = 11;

            public FineDottedStyle() : base(2) { }

            public override int Priority { get { return 4; } }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // The last entry is 0 on the first fragment and one width on later ones.
                output.SetDashPattern(new double[]{w,w,0+(first?0:w)});
            }

            /// <summary>
            /// ToString shares the name "dotted" with DottedStyle and ThinDottedStyle, so only
            /// Equals and GetHashCode tell these styles apart.
            /// </summary>
            public override string ToString() { return "dotted"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(FineDottedStyle); }
        }

        private class DashSmallGapStyle : DashedStyleBase
        {
            private const int ID = 12;

            /// <summary>
            /// A four-width dash and a one-width gap, the five-width period passed to the base.
            /// </summary>
            public DashSmallGapStyle() : base(5) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{4*w,1*w,1.5*w+(first?0:w)});
            }

            public override int Priority { get { return 20; } }
            public override string ToString() { return "dashSmallGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DashSmallGapStyle); }
        }

        private class LargeDashedStyle : DashedStyleBase
        {
            private const int ID = 13;

            /// <summary>
            /// Dashes and gaps four widths each, giving the eight-width period passed here.
            /// </summary>
            public LargeDashedStyle() : base(8) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{w*4,w*4,w*1.5+(first?0:w)});
            }

            public override int Priority { get { return 5; } }
            /// <summary>
            /// ToString shares the name "dashed" with DashedStyle.
            /// </summary>
            public override string ToString() { return "dashed"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(LargeDashedStyle); }
        }

        private class DotDashStyle : DashedStyleBase
        {
            private const int ID = 14;

            public DotDashStyle() : base(16) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // A three-width dash, a one-width gap, a one-width dot and a one-width gap. On
                // fragments after the first, the last entry grows by three widths rather than one.
                output.SetDashPattern(new double[]{3*w,1*w,1*w,1*w,1*w+(first?0:3*w)});
            }

            public override int Priority { get { return 6; } }
            public override string ToString() { return "dotDash"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DotDashStyle); }
        }

        private class DotDotDashStyle : DashedStyleBase
        {
            private const int ID = 15;

            public DotDotDashStyle() : base(16) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // A six-width dash followed by two-width gap, dot, gap, dot and gap. These entries
                // sum to sixteen widths, the period passed to the base.
                output.SetDashPattern(new double[]{6*w,2*w,2*w,2*w,2*w,2*w,2.5*w+(first?0:w)});
            }

            public override int Priority { get { return 7; } }
            public override string ToString() { return "dotDotDash"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DotDotDashStyle); }
        }

        /// <summary>
        /// A thin stroke of fixed width 0.72, a 0.72 gap, then the thick stroke, all within
        /// border.Length.
        /// </summary>
        private class ThinThickSmallGapStyle : BorderStyle
        {
            private const int ID = 18;

            public override int Priority { get { return 9; } }
            /// <summary>
            /// The outer width is the thick stroke plus one thin stroke and one gap, each 0.72
            /// wide.
            /// </summary>
            public override double ToOuterWidth(double width) { return width + 0.72 + 0.72; }
            public override double ToInnerWidth(double width) { return width - 0.72 - 0.72; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 3 the thick stroke is 1.56 wide. The thin stroke is centered at depth -
                // 1.14 and covers depth - 1.5 to depth - 0.78. The thick stroke is centered at
                // depth + 0.72 and covers depth - 0.06 to depth + 1.5. That leaves a 0.72 gap and
                // spans exactly L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth-((ToInnerWidth(border.Length) + 0.72)/2d),side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth+0.72,side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThickThinSmallGap; } }
            public override string ToString() { return "thinThickSmallGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickSmallGapStyle); }
        }

        /// <summary>
        /// Mirror of ThinThickSmallGap: the thick stroke comes first and the 0.72 thin stroke last.
        /// </summary>
        private class ThickThinSmallGapStyle : BorderStyle
        {
            private const int ID = 19;

            public override int Priority { get { return 10; } }
            public override double ToOuterWidth(double width) { return width + 0.72 + 0.72; }
            public override double ToInnerWidth(double width) { return width - 0.72 - 0.72; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 3 the thick stroke, 1.56 wide at depth - 0.72, covers depth - 1.5 to
                // depth + 0.06. The thin stroke at depth + 1.14 covers depth + 0.78 to depth +
                // 1.5.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth-0.72,side)),
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth+((ToInnerWidth(border.Length) + 0.72)/2d),side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThinThickSmallGap; } }
            public override string ToString() { return "thickThinSmallGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThickThinSmallGapStyle); }
        }

        private class ThinThickThinSmallGapStyle : BorderStyle
        {
            private const int ID = 19;

            public override int Priority { get { return 11; } }
            /// <summary>
            /// Two thin strokes and two gaps of 0.72 each add 2.88 to the width of the middle
            /// stroke.
            /// </summary>
            public override double ToOuterWidth(double width) { return width + 2.88; }
            public override double ToInnerWidth(double width) { return width - 2.88; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 4 the middle stroke is 1.12 wide, centered on depth and covering depth
                // ± 0.56. Each thin stroke is centered (1.12 + 2.16) / 2 = 1.64 from depth and
                // covers 1.28 to 2.0 on its side. That leaves 0.72 gaps and a total span of L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth-(ToInnerWidth(border.Length)+2.16)/2d,side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth,side)),
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth+(ToInnerWidth(border.Length)+2.16)/2d,side))
                    };
            }
            public override int GetLineCount() { return 3; }
            public override string ToString() { return "thinThickThinSmallGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickThinSmallGapStyle); }
        }

        private class ThinThickMediumGapStyle : BorderStyle
        {
            private const int ID = 20;

            public override int Priority { get { return 12; } }
            /// <summary>
            /// The thick stroke is half the full width; the thin stroke is half that, and so is the
            /// gap.
            /// </summary>
            public override double ToOuterWidth(double width) { return 2d * width; }
            public override double ToInnerWidth(double width) { return width / 2d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 4 the thick stroke is 2 wide. The thin stroke, 1 wide at depth - 1.5,
                // covers depth - 2 to depth - 1. The thick stroke at depth + 1 covers depth to
                // depth + 2, leaving a gap of 1.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-(3d*ToInnerWidth(border.Length)/4d), side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth+(ToInnerWidth(border.Length)/2d), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThickThinMediumGap; } }
            public override string ToString() { return "thinThickMediumGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickMediumGapStyle); }
        }

        /// <summary>
        /// Mirror of ThinThickMediumGap: the thick stroke on the depth - side and the thin stroke
        /// on the depth + side.
        /// </summary>
        private class ThickThinMediumGapStyle : BorderStyle
        {
            private const int ID = 21;

            public override int Priority { get { return 13; } }
            public override double ToOuterWidth(double width) { return 2d * width; }
            public override double ToInnerWidth(double width) { return width / 2d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 4 the thick stroke, 2 wide at depth - 1, covers depth - 2 to depth. The
                // thin stroke, 1 wide at depth + 1.5, covers depth + 1 to depth + 2.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth-(ToInnerWidth(border.Length)/2d), side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+(3d*ToInnerWidth(border.Length)/4d), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThinThickMediumGap; } }
            public override string ToString() { return "thickThinMediumGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThickThinMediumGapStyle); }
        }

        private class ThinThickThinMediumGapStyle : BorderStyle
        {
            private const int ID = 22;

            public override int Priority { get { return 14; } }
            /// <summary>
            /// The middle stroke is a third of the full width; each thin stroke and each gap is
            /// half of that.
            /// </summary>
            public override double ToOuterWidth(double width) { return width * 3d; }
            public override double ToInnerWidth(double width) { return width / 3d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 6 the middle stroke is 2 wide over depth ± 1. Each thin stroke is 1
                // wide, centered 2.5 from depth, and covers 2 to 3 on its side. That leaves gaps
                // of 1 and a total span of L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-(ToInnerWidth(border.Length)*5d/4d), side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length),new EdgeOffset(depth, side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+(ToInnerWidth(border.Length)*5d/4d), side))
                    };
            }
            public override int GetLineCount() { return 3; }
            public override string ToString() { return "thinThickThinMediumGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickThinMediumGapStyle); }
        }

        private class ThinThickLargeGapStyle : BorderStyle
        {
            private const int ID = 23;

            public override int Priority { get { return 15; } }
            /// <summary>
            /// The full width is one and a half times the inner width plus the fixed 0.72 thin
            /// stroke.
            /// </summary>
            public override double ToOuterWidth(double width) { return 3d * width / 2d + 0.72; }
            public override double ToInnerWidth(double width) { return 2d * (width - 0.72) / 3d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 3.72 the inner width is 2. The 0.72 thin stroke at depth - 1.5 covers
                // depth - 1.86 to depth - 1.14. The second stroke, half the inner width (1), at
                // depth + 1.36 covers depth + 0.86 to depth + 1.86. That leaves a gap of 2 and a
                // total span of L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth-(3d*ToInnerWidth(border.Length)/4d), side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+((ToInnerWidth(border.Length) + 0.72) / 2d), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThickThinLargeGap; } }
            public override string ToString() { return "thinThickLargeGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickLargeGapStyle); }
        }

        /// <summary>
        /// Mirror of ThinThickLargeGap, with the same widths placed on the opposite sides of depth.
        /// </summary>
        private class ThickThinLargeGapStyle : BorderStyle
        {
            private const int ID = 24;

            public override int Priority { get { return 16; } }
            public override double ToOuterWidth(double width) { return 3d * width / 2d + 0.72; }
            public override double ToInnerWidth(double width) { return 2d * (width - 0.72) / 3d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 3.72 the stroke 1 wide covers depth - 1.86 to depth - 0.86, and the
                // 0.72 thin stroke covers depth + 1.14 to depth + 1.86.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-((ToInnerWidth(border.Length) + 0.72) / 2d), side)),
                        new BorderDrawing.CornerNode(border.Color,0.72,new EdgeOffset(depth+(3d*ToInnerWidth(border.Length)/4d), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override BorderStyle Invert { get { return BorderStyle.ThinThickLargeGap; } }
            public override string ToString() { return "thickThinLargeGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThickThinLargeGapStyle); }
        }

        private class ThinThickThinLargeGapStyle : BorderStyle
        {
            private const int ID = 25;

            public override int Priority { get { return 17; } }
            /// <summary>
            /// The full width is two and a half times the inner width plus two fixed 0.72 thin
            /// strokes.
            /// </summary>
            public override double ToOuterWidth(double width) { return 5d * width / 2d + 1.44; }
            public override double ToInnerWidth(double width) { return 2d * (width - 1.44) / 5d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 6.44 the inner width is 2 and the middle stroke, half of that, covers
                // depth ± 0.5. Each 0.72 thin stroke is centered 2.86 from depth and covers 2.5 to
                // 3.22 on its side. That leaves gaps of 2 and a total span of L.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,0.72,
                            new EdgeOffset(depth-((5d*ToInnerWidth(border.Length)/4d) + 0.36), side)),
                        new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,
                            new EdgeOffset(depth, side)),
                        new BorderDrawing.CornerNode(border.Color,0.72,
                            new EdgeOffset(depth+((5d*ToInnerWidth(border.Length)/4d) + 0.36), side))
                    };
            }
            public override int GetLineCount() { return 3; }
            public override string ToString() { return "thinThickThinLargeGap"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinThickThinLargeGapStyle); }
        }

        /// <summary>
        /// Three touching strokes in the three GetShades tones, with no gaps between them.
        /// </summary>
        private class EngraveStyle : BorderStyle
        {
            private const int ID = 27;

            public override int Priority { get { return 23; } }
            public override double ToOuterWidth(double width) { return 2d * width; }
            public override double ToInnerWidth(double width) { return width / 2d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // GetShades is applied once to the border color, and shades[0] goes on the depth -
                // side.
                ColorValue[] shades = GetShades(border.Color);
                // With L = 4 the inner width is 2. The outer strokes are 1 wide, covering depth -
                // 2 to depth - 1 and depth + 1 to depth + 2, and the middle stroke covers depth ±
                // 1, so the three fill L exactly.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(shades[0],ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-(3d*ToInnerWidth(border.Length)/4d), side)),
                        new BorderDrawing.CornerNode(shades[1],ToInnerWidth(border.Length),new EdgeOffset(depth, side)),
                        new BorderDrawing.CornerNode(shades[2],ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+(3d*ToInnerWidth(border.Length)/4d), side))
                };
            }
            public override int GetLineCount() { return 3; }
            public override BorderStyle Invert { get { return BorderStyle.Engrave; } }
            public override string ToString() { return "threeDEngrave"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(EngraveStyle); }
        }

        /// <summary>
        /// Same geometry as EngraveStyle.
        /// </summary>
        private class EmbossStyle : BorderStyle
        {
            private const int ID = 26;

            public override int Priority { get { return 22; } }
            public override double ToOuterWidth(double width) { return 2d * width; }
            public override double ToInnerWidth(double width) { return width / 2d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // The shades are placed in reverse order, so shades[2] is on the depth - side and
                // shades[0] on the depth + side.
                var shades = GetShades(border.Color);
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(shades[2],ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-(3d*ToInnerWidth(border.Length)/4d), side)),
                        new BorderDrawing.CornerNode(shades[1],ToInnerWidth(border.Length),new EdgeOffset(depth, side)),
                        new BorderDrawing.CornerNode(shades[0],ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+(3d*ToInnerWidth(border.Length)/4d), side))
                };
            }
            public override int GetLineCount() { return 3; }
            public override BorderStyle Invert { get { return BorderStyle.Emboss; } }
            public override string ToString() { return "threeDEmboss"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(EmbossStyle); }
        }

        /// <summary>
        /// Three equal strokes, each a fifth of the width, separated by gaps of a fifth.
        /// </summary>
        private class TripleStyle : BorderStyle
        {
            private const int ID = 17;

            public override int Priority { get { return 8; } }
            public override double ToOuterWidth(double width) { return width * 5d; }
            public override double ToInnerWidth(double width) { return width / 5d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 5 the strokes are 1 wide, centered at depth - 2, depth and depth + 2.
                // They cover depth - 2.5 to depth + 2.5 with gaps of 1.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,border.Length/5d,new EdgeOffset(depth-(2d*border.Length/5d), side)),
                        new BorderDrawing.CornerNode(border.Color,border.Length/5d,new EdgeOffset(depth, side)),
                        new BorderDrawing.CornerNode(border.Color,border.Length/5d,new EdgeOffset(depth+(2d*border.Length/5d), side))
                    };
            }
            public override int GetLineCount() { return 3; }
            public override string ToString() { return "triple"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(TripleStyle); }
        }

        /// <summary>
        /// Same two-stroke geometry as DoubleStyle, with a threefold width conversion added;
        /// ToString also returns "double".
        /// </summary>
        private class DoubleGapStyle : BorderStyle
        {
            private const int ID = 16;

            public override int Priority { get { return 3; } }
            public override double ToOuterWidth(double width) { return width * 3d; }
            public override double ToInnerWidth(double width) { return width / 3d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,border.Length/3d,new EdgeOffset(depth-(border.Length/3d), side)),
                        new BorderDrawing.CornerNode(border.Color,border.Length/3d,new EdgeOffset(depth+(border.Length/3d), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override string ToString() { return "double"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DoubleGapStyle); }
        }

        /// <summary>
        /// Priority 0 like NoneStyle, but it reports one line and inherits the single full-width
        /// segment.
        /// </summary>
        private class NilStyle : BorderStyle
        {
            private const int ID = 28;

            public override int Priority { get { return 0; } }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "nil"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(NilStyle); }
        };

        /// <summary>
        /// ToString returns "none" like NoneStyle, but this style reports one line and is a
        /// distinct type for Equals.
        /// </summary>
        private class NoBorderStyle : BorderStyle
        {
            private const int ID = 29;

            public override int Priority { get { return 0; } }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "none"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(NoBorderStyle); }
        };

        private class BasicDashesStyle : DashedStyleBase
        {
            private const int ID = 30;

            /// <summary>
            /// A three-width dash and a two-width gap, the five-width period passed to the base.
            /// </summary>
            public BasicDashesStyle() : base(5) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{w*3,w*2,w*1.5+(first?0:w)});
            }

            /// <summary>
            /// Returns its ID constant, which is 30, the same rank as the other extended styles.
            /// </summary>
            public override int Priority { get { return ID; } }
            public override string ToString() { return "basicBlackDashes"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(BasicDashesStyle); }
        }

        private class BasicDotsStyle : DashedStyleBase
        {
            private const int ID = 31;

            public BasicDotsStyle() : base(3) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // A one-width dash and a two-width gap, the three-width period passed to the base.
                // The last entry is 0 on the first fragment.
                output.SetDashPattern(new double[]{w,w*2,0+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override string ToString() { return "basicBlackDots"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(BasicDotsStyle); }
        }

        private class BasicSquaresStyle : DashedStyleBase
        {
            private const int ID = 32;

            public BasicSquaresStyle() : base(3) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // Same dash and gap as BasicDotsStyle, but the last entry starts at one and a half
                // widths.
                output.SetDashPattern(new double[]{w,w*2,w*1.5+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override string ToString() { return "basicBlackSquares"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(BasicSquaresStyle); }
        }

        /// <summary>
        /// Two strokes, each half the width, centered half a width either side of depth.
        /// </summary>
        private class BasicThinLinesStyle : BorderStyle
        {
            private const int ID = 33;

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return 8d * width; }
            public override double ToInnerWidth(double width) { return width / 8d; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 2 each stroke is 1 wide, covering depth - 1.5 to depth - 0.5 and depth
                // + 0.5 to depth + 1.5, a span of 1.5 L with a gap of L/2.
                return new BorderDrawing.CornerNode[]{
                        new BorderDrawing.CornerNode(border.Color,0.5*border.Length,new EdgeOffset(depth-(0.5*border.Length), side)),
                        new BorderDrawing.CornerNode(border.Color,0.5*border.Length,new EdgeOffset(depth+(0.5*border.Length), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override string ToString() { return "basicThinLinesStyle"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(BasicThinLinesStyle); }
        }

        private class ThinDottedStyle : DashedStyleBase
        {
            private const int ID = 70;

            /// <summary>
            /// Absolute period of 3, independent of the border width.
            /// </summary>
            public ThinDottedStyle() : base(null, 3) { }

            public override int Priority { get { return 30; } }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                // The dash and gap are fixed at 1.5, summing to the period of 3. They do not scale
                // with w, so the fit factor from Draw affects only the last entry.
                output.SetDashPattern(new double[]{1.5,1.5,0+(first?0:w)});
            }

            public override string ToString() { return "dotted"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThinDottedStyle); }
        }

        /// <summary>
        /// Same pattern and period as ThinDottedStyle. It differs only in name, in its higher outer
        /// width and in its lower inner width, each by 0.5.
        /// </summary>
        private class HeavyDottedStyle : DashedStyleBase
        {
            private const int ID = 71;

            public HeavyDottedStyle() : base(null, 3) { }

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{1.5,1.5,0+(first?0:w)});
            }

            public override string ToString() { return "dottedHeavy"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HeavyDottedStyle); }
        }

        private class LongDashStyle : DashedStyleBase
        {
            private const int ID = 74;

            /// <summary>
            /// Absolute period of 12, matching the fixed 8 dash plus 4 gap below.
            /// </summary>
            public LongDashStyle() : base(null, 12) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{8,4,1.5*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override string ToString() { return "dashLong"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(LongDashStyle); }
        }

        private class HeavyLongDashStyle : DashedStyleBase
        {
            private const int ID = 75;

            /// <summary>
            /// Same pattern and period as LongDashStyle, with the ±0.5 width conversion.
            /// </summary>
            public HeavyLongDashStyle() : base(null, 12) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{8,4,1.5*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }
            public override string ToString() { return "dashLongHeavy"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HeavyLongDashStyle); }
        }

        private class DashStyle2 : DashedStyleBase
        {
            private const int ID = 72;

            /// <summary>
            /// Absolute period of 6, matching the fixed 4 dash plus 2 gap.
            /// </summary>
            public DashStyle2() : base(null, 6) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{4,2,w*1.5+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override string ToString() { return "dash"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DashStyle2); }
        }

        private class HeavyDashStyle : DashedStyleBase
        {
            private const int ID = 73;

            /// <summary>
            /// Same pattern and period as DashStyle2, with the ±0.5 width conversion.
            /// </summary>
            public HeavyDashStyle() : base(null, 6) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{4,2,w*1.5+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }
            public override string ToString() { return "dashHeavy"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HeavyDashStyle); }
        }

        private class DashDotStyle : DashedStyleBase
        {
            private const int ID = 76;

            /// <summary>
            /// Absolute period of 5.88: the entries 0.96, 0.96, 3 and 0.96 below add up to it.
            /// </summary>
            public DashDotStyle() : base(null, 5.88) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{0.96,0.96,3,0.96,3*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            /// <summary>
            /// ToString shares the name "dotDash" with DotDashStyle.
            /// </summary>
            public override string ToString() { return "dotDash"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(DashDotStyle); }
        }

        private class HeavyDashDotStyle : DashedStyleBase
        {
            private const int ID = 77;

            /// <summary>
            /// Same pattern and period as DashDotStyle, with the ±0.5 width conversion.
            /// </summary>
            public HeavyDashDotStyle() : base(null, 5.88) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{0.96,0.96,3,0.96,3*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }
            public override string ToString() { return "dashDotHeavy"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HeavyDashDotStyle); }
        }

        private class NarrowDotDotDashStyle : DashedStyleBase
        {
            private const int ID = 78;

            /// <summary>
            /// Absolute period of 5.8: five entries of 0.72 plus one of 2.2.
            /// </summary>
            public NarrowDotDotDashStyle() : base(null, 5.8) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{0.72,0.72,0.72,0.72,2.2,0.72,2.5*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            /// <summary>
            /// ToString shares the name "dotDotDash" with DotDotDashStyle.
            /// </summary>
            public override string ToString() { return "dotDotDash"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(NarrowDotDotDashStyle); }
        }

        private class HeavyDashDotDotStyle : DashedStyleBase
        {
            private const int ID = 79;

            /// <summary>
            /// Same pattern and period as NarrowDotDotDashStyle, with the ±0.5 width conversion.
            /// </summary>
            public HeavyDashDotDotStyle() : base(null, 5.8) { }

            protected override void DrawPattern(double w, bool first, GraphicsContext output)
            {
                output.SetDashPattern(new double[]{0.72,0.72,0.72,0.72,2.2,0.72,2.5*w+(first?0:w)});
            }

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }
            public override string ToString() { return "dashDotDotHeavy"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(HeavyDashDotDotStyle); }
        }

        /// <summary>
        /// Two strokes whose widths come from dividing the full width by 1.9.
        /// </summary>
        private class WideDoubleStyle : BorderStyle
        {
            private const int ID = 80;

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width * 1.9; }
            public override double ToInnerWidth(double width) { return width / 1.9; }
            internal override BorderDrawing.CornerNode[] GetSegments(Border border, double depth,
                Side side, WritingOrientation flow, Side edge)
            {
                // With L = 1.9 the inner width is 1. Each stroke is 0.5 wide and centered 0.7 from
                // depth, covering 0.45 to 0.95 on its side. That leaves a gap of 0.9 and a total
                // span of L.
                return new BorderDrawing.CornerNode[]{
                            new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth-(0.7d*ToInnerWidth(border.Length)), side)),
                            new BorderDrawing.CornerNode(border.Color,ToInnerWidth(border.Length)/2d,new EdgeOffset(depth+(0.7d*ToInnerWidth(border.Length)), side))
                    };
            }
            public override int GetLineCount() { return 2; }
            public override string ToString() { return "double"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(WideDoubleStyle); }
        }

        /// <summary>
        /// A single full-width stroke from the inherited GetSegments, with the ±0.5 width
        /// conversion and priority 30.
        /// </summary>
        private class ThickStyle : BorderStyle
        {
            private const int ID = 81;

            public override int Priority { get { return 30; } }
            public override double ToOuterWidth(double width) { return width + 0.5; }
            public override double ToInnerWidth(double width) { return width - 0.5; }
            public override int GetLineCount() { return 1; }
            public override string ToString() { return "thick"; }
            public override int GetHashCode() { return ID; }
            public override bool Equals(object obj) { return obj != null && obj.GetType() == typeof(ThickStyle); }
        }
    }
}
