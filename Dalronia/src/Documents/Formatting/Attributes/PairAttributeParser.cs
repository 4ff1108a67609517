/*
 * Parses attribute text into values: lists of number pairs, alignment and spacing keywords, and
 * shape lengths that refer to adjustment slots (#n), guides (@n) or named shape metrics. The
 * parsers share a NumberReader and a position passed by ref. Sub-parsers move that position
 * forward as they consume text, and the pair parsers put it back themselves when a pair cannot be
 * formed. A parsed ShapeLengthAttribute keeps only a kind code and an index. Its number is worked
 * out later by the renderer's current element, so it can only be resolved while an element is
 * being rendered. AttributePair bundles two lengths and resolves them in percent units on the X/Y
 * or width/height axes.
 */
using System;
using Dalronia.Collections;
using Dalronia.Layout.TextPaths;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
#pragma warning disable 1591

namespace Dalronia.Documents.Formatting.Attributes
{
    /// <summary>
    /// Reads a comma-led list of number pairs into a MultipleAttribute whose children are
    /// AttributePair values.
    /// </summary>
    internal class PairAttributeParser : AttributeValueParser
    {
        public PairAttributeParser()
        {
        }

        internal PairAttributeParser(Tag tag, Tag fallbackTag)
            : base(tag, fallbackTag)
        { }

        /// <summary>
        /// Reads two numbers in a row; if either is missing, position is put back to where the pair
        /// started and null is returned, so a half-read pair consumes nothing.
        /// </summary>
        private AttributePair ParsePair(NumberReader reader, ref int position)
        {
            int pos = position;
            var x = ParseNumber(reader, ref position);
            if (x == null)
            {
                position = pos;
                return null;
            }
            // The result is ignored, so the comma between the two numbers is optional.
            reader.TryExpectChar(',', ref position);
            var y = ParseNumber(reader, ref position);
            if (y == null)
            {
                position = pos;
                return null;
            }
            return new AttributePair(x, y);
        }

        public override void Parse(NumberReader reader, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Xml.ParseContext parseContext)
        {
            // Parsing always starts at offset 0 of the reader's text.
            int pos = 0;
            AttributePair point;
            var p = new MultipleAttribute();
            // A pair is read only after TryExpectChar succeeds on a comma; the loop ends at the
            // first missing comma or the first pair that fails, keeping the pairs already read.
            while (reader.TryExpectChar(',', ref pos))
            {
                if ((point = ParsePair(reader, ref pos)) == null)
                    break;
                p.Children.Add(point);
            }
            // With no pair read, the attribute is left unset and the value is reported as unknown.
            if (p.Children.Count == 0)
            {
                ReportUnknownValue(reader, node, lineInfo, parseContext);
                return;
            }
            // The parser instance itself is the key under which the node stores the list.
            node.Attributes[this] = p;
        }
    }

    /// <summary>
    /// Accepts only the alignment keywords below, each mapped to its integer code; any other text
    /// is reported as unknown.
    /// </summary>
    internal class AlignmentParser : AttributeValueParser
    {
        public const int Top = 2;
        public const int Middle = 3;
        public const int Bottom = 4;
        public const int TopCenter = 5;
        public const int MiddleCenter = 6;
        public const int BottomCenter = 7;
        public const int TopBaseline = 8;
        public const int BottomBaseline = 9;
        public const int TopCenterBaseline = 10;
        public const int BottomCenterBaseline = 11;

        /// <summary>
        /// Flat list of alternating code and keyword, turned into a lookup table by
        /// CreateLooseValueTable.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
            Top, "top",
            Middle, "middle",
            Bottom, "bottom",
            TopCenter, "top-center",
            MiddleCenter, "middle-center",
            BottomCenter, "bottom-center",
            TopBaseline, "top-baseline",
            BottomBaseline, "bottom-baseline",
            TopCenterBaseline, "top-center-baseline",
            BottomCenterBaseline, "bottom-center-baseline" });

        public AlignmentParser()
        {
        }

        internal AlignmentParser(Tag tag, Tag fallbackTag)
            : base(tag, fallbackTag)
        { }

        public override void Parse(NumberReader reader, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Xml.ParseContext parseContext)
        {
            if (!TryParseKeyword(reader, node, keywords))
                ReportUnknownValue(reader, node, lineInfo, parseContext);
        }
    }

    /// <summary>
    /// Same keyword-only scheme as AlignmentParser, with the two spacing codes.
    /// </summary>
    internal class SpacingParser : AttributeValueParser
    {
        public const int Tightening = 2;
        public const int Tracking = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
            Tightening, "tightening",
            Tracking, "tracking" });

        public SpacingParser()
        {
        }

        internal SpacingParser(Tag tag, Tag fallbackTag)
            : base(tag, fallbackTag)
        { }

        public override void Parse(NumberReader reader, IXmlNode node, System.Xml.IXmlLineInfo lineInfo, Xml.ParseContext parseContext)
        {
            if (!TryParseKeyword(reader, node, keywords))
                ReportUnknownValue(reader, node, lineInfo, parseContext);
        }
    }
}

namespace Dalronia.Documents.Formatting.Attributes
{
    /// <summary>
    /// A length whose number is not stored but looked up when resolved: kind says what to look up,
    /// and index picks an adjustment slot, a guide number or, for corner keywords, the coordinate
    /// (0 for x, 1 for y).
    /// </summary>
    internal class ShapeLengthAttribute : LengthAttribute
    {
        public const int IndexRef = 1;
        public const int EmuHeight = 2;
        public const int EmuHeight2 = 3;
        public const int EmuWidth = 4;
        public const int EmuWidth2 = 5;
        public const int GuideRef = 6;
        public const int HasFill = 7;
        public const int HasStroke = 8;
        public const int Height = 9;
        public const int PixelHeight = 10;
        public const int PixelLineWidth = 11;
        public const int PixelWidth = 12;
        public const int Width = 13;
        public const int XCenter = 14;
        public const int XLimo = 15;
        public const int YCenter = 16;
        public const int YLimo = 17;
        public const int TopLeft = 18;
        public const int Center = 19;
        public const int BottomRight = 20;

        /// <summary>
        /// Filled once in the static constructor; keywords serves single lengths and cornerKeywords
        /// serves the values inside pairs.
        /// </summary>
        private static readonly TagTable keywords;
        private static readonly TagTable cornerKeywords;
        internal readonly int index;
        internal readonly int kind;

        public ShapeLengthAttribute()
        {
        }

        static ShapeLengthAttribute()
        {
            keywords = new TagTable(Center, false);

            keywords.RegisterTag("width", Width);
            keywords.RegisterTag("height", Height);

            keywords.RegisterTag("xcenter", XCenter);
            keywords.RegisterTag("ycenter", YCenter);
            keywords.RegisterTag("xlimo", XLimo);
            keywords.RegisterTag("ylimo", YLimo);
            keywords.RegisterTag("hasstroke", HasStroke);
            // A second name for HasStroke; ToString writes it back as hasstroke.
            keywords.RegisterTag("linedrawn", HasStroke);
            keywords.RegisterTag("hasfill", HasFill);
            keywords.RegisterTag("pixellinewidth", PixelLineWidth);
            keywords.RegisterTag("pixelwidth", PixelWidth);
            keywords.RegisterTag("pixelheight", PixelHeight);
            keywords.RegisterTag("emuwidth", EmuWidth);
            keywords.RegisterTag("emuheight", EmuHeight);
            keywords.RegisterTag("emuwidth2", EmuWidth2);
            keywords.RegisterTag("emuheight2", EmuHeight2);

            // Corner names are reached only through ParseCornerLength, which stores the coordinate
            // index on the result.
            cornerKeywords = new TagTable(3, false);
            cornerKeywords.RegisterTag("topleft", TopLeft);
            cornerKeywords.RegisterTag("center", Center);
            cornerKeywords.RegisterTag("bottomright", BottomRight);
        }

        private ShapeLengthAttribute(int kind, int index)
        {
            this.kind = kind;
            this.index = index;
        }

        /// <summary>
        /// Context is expected to be an ElementRenderer, and with no current element this throws
        /// InvalidOperationException; the element resolves the reference unitless, and the result
        /// is scaled by the None-to-unit factor on the given axis.
        /// </summary>
        public override double GetLength(AttributeKind unit, IAttributeResolver context, object axis)
        {
            var g = (context as ElementRenderer).CurrentElement;
            if (g == null)
                throw new InvalidOperationException();

            return g.ResolveLength(
                this, AttributeKind.None, context, axis)
                * context.Convert(AttributeKind.None, unit, axis);
        }

        /// <summary>
        /// The unit reported is always None, so the number returned is the unitless value.
        /// </summary>
        public override double GetNumberAndUnit(out AttributeKind unit, IAttributeResolver context, object axis)
        {
            unit = AttributeKind.None;
            return GetLength(unit, context, axis);
        }

        public override void ToString(TextBuilder builder)
        {
            // Writes the forms the parsers accept: #n, @n or the keyword; corner keywords drop
            // their index, and an unknown kind throws.
            switch (kind)
            {
                case IndexRef:
                    builder.Append("#");
                    builder.Append(index);
                    break;
                case GuideRef:
                    builder.Append("@");
                    builder.Append(index);
                    break;
                case Width:
                    builder.Append("width");
                    break;
                case Height:
                    builder.Append("height");
                    break;
                case XCenter:
                    builder.Append("xcenter");
                    break;
                case YCenter:
                    builder.Append("ycenter");
                    break;
                case XLimo:
                    builder.Append("xlimo");
                    break;
                case YLimo:
                    builder.Append("ylimo");
                    break;
                case HasStroke:
                    builder.Append("hasstroke");
                    break;
                case HasFill:
                    builder.Append("hasfill");
                    break;
                case PixelLineWidth:
                    builder.Append("pixellinewidth");
                    break;
                case PixelWidth:
                    builder.Append("pixelwidth");
                    break;
                case PixelHeight:
                    builder.Append("pixelheight");
                    break;
                case EmuWidth:
                    builder.Append("emuwidth");
                    break;
                case EmuHeight:
                    builder.Append("emuheight");
                    break;
                case EmuWidth2:
                    builder.Append("emuwidth2");
                    break;
                case EmuHeight2:
                    builder.Append("emuheight2");
                    break;

                case TopLeft:
                    builder.Append("topleft");
                    break;
                case BottomRight:
                    builder.Append("bottomright");
                    break;
                case Center:
                    builder.Append("center");
                    break;

                default:
                    throw new InvalidOperationException();
            }
        }

        /// <summary>
        /// On '#' followed by an integer, returns an adjustment reference; if no integer follows,
        /// the position steps back onto the '#' and null is returned.
        /// </summary>
        private static LengthAttribute ParseIndexRef(NumberReader reader, ref int position)
        {
            if (reader[position] == '#')
            {
                position++;
                int res;
                if (reader.TryParseInt(ref position, out res))
                    return new ShapeLengthAttribute(IndexRef, res);
                else
                    position--;
            }
            return null;
        }

        /// <summary>
        /// Same as ParseIndexRef, but for '@' and guide references.
        /// </summary>
        private static LengthAttribute ParseGuideRef(NumberReader reader, ref int position)
        {
            if (reader[position] == '@')
            {
                position++;
                int res;
                if (reader.TryParseInt(ref position, out res))
                    return new ShapeLengthAttribute(GuideRef, res);
                else
                    position--;
            }
            return null;
        }

        /// <summary>
        /// Reads the identifier at position and looks it up in table. The position moves past the
        /// identifier even when no tag matches, so a caller that must try something else has to
        /// restore it. The index is stored unchanged on the result.
        /// </summary>
        private static LengthAttribute ParseKeyword(NumberReader reader, ref int position, TagTable table, int index)
        {
            int len;
            var buf = new System.Text.StringBuilder(reader.ToString(position, len = reader.CountIdentifierChars(position)));
            if (buf != null)
            {
                position += len;
                var tag = table.LookupTag(buf, 0, buf.Length);
                if (tag != null)
                    return new ShapeLengthAttribute(tag.Code, index);
            }
            return null;
        }

        internal static LengthAttribute ParseLength(NumberReader reader, ref int position)
        {
            reader.SkipWhitespace(ref position);

            double value;
            if (reader.TryParseDouble(ref position, out value))
                return new NumberAttribute(value);

            LengthAttribute a;
            if ((a = ParseIndexRef(reader, ref position)) != null)
                return a;

            if ((a = ParseGuideRef(reader, ref position)) != null)
                return a;

            if ((a = ParseKeyword(reader, ref position, keywords, 0)) != null)
                return a;

            return null;
        }

        /// <summary>
        /// Narrower form that accepts only a plain number or a guide reference.
        /// </summary>
        internal static LengthAttribute ParseSimpleLength(NumberReader reader, ref int position)
        {
            reader.SkipWhitespace(ref position);

            double value;
            if (reader.TryParseDouble(ref position, out value))
                return new NumberAttribute(value);

            LengthAttribute a;
            if ((a = ParseGuideRef(reader, ref position)) != null)
                return a;

            return null;
        }

        /// <summary>
        /// Like ParseLength, but uses the corner keyword table and tags a keyword result with
        /// index.
        /// </summary>
        private static LengthAttribute ParseCornerLength(NumberReader reader, ref int position, int index)
        {
            reader.SkipWhitespace(ref position);

            double value;
            if (reader.TryParseDouble(ref position, out value))
                return new NumberAttribute(value);

            LengthAttribute a;
            if ((a = ParseIndexRef(reader, ref position)) != null)
                return a;

            if ((a = ParseGuideRef(reader, ref position)) != null)
                return a;

            if ((a = ParseKeyword(reader, ref position, cornerKeywords, index)) != null)
                return a;

            return null;
        }

        // comma separated values:
        internal static AttributePair ParseLengthPair(NumberReader reader, ref int position)
        {
            // Starting position, restored when no pair can be formed.
            int len = position;
            LengthAttribute a;
            LengthAttribute d = null;
            // The first value gets coordinate index 0 and the second gets index 1.
            a = ParseCornerLength(reader, ref position, 0);
            if (a != null)
            {
                if (reader.TryExpectChar(',', ref position))
                    d = ParseCornerLength(reader, ref position, 1);
                // With no second value, a shape reference is reused with index 1: "center" alone
                // gives center/0 and center/1, the x and y of the centre.
                if (d == null)
                {
                    var shapeLength = a as ShapeLengthAttribute;
                    if (shapeLength != null)
                        d = new ShapeLengthAttribute(shapeLength.kind, 1);
                }
                if (d != null)
                    return new AttributePair(a, d);
            }

            // Reached when the first value is missing or stands alone as a plain number: "5"
            // yields a NumberAttribute with nothing to copy, so the position goes back and null is
            // returned.
            position = len;
            return null;
        }

        /// <summary>
        /// Equal only to another ShapeLengthAttribute with the same kind and index; number lengths
        /// never match.
        /// </summary>
        public override bool Equals(LengthAttribute other)
        {
            var length = other as ShapeLengthAttribute;
            return length != null && length.kind == kind && length.index == index;
        }
    }

    /// <summary>
    /// Two lengths read as x and y, or as width and height; the parameterless constructor leaves
    /// both null, and the other members expect them to be set.
    /// </summary>
    internal class AttributePair : IAttributeValue, IEquatable<IAttributeValue>
    {
        public readonly LengthAttribute X;
        public readonly LengthAttribute Y;

        public AttributePair()
        {
        }

        public AttributePair(LengthAttribute x, LengthAttribute y)
        {
            X = x;
            Y = y;
        }

        public AttributePair(double x, double y)
        {
            X = new NumberAttribute(x);
            Y = new NumberAttribute(y);
        }

        /// <summary>
        /// Each Resolve method asks for percent units on its own axis, so the caller decides
        /// whether X is read as a position or as a width.
        /// </summary>
        public double ResolveX(IAttributeResolver context)
        {
            return X.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.X);
        }

        public double ResolveY(IAttributeResolver context)
        {
            return Y.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.Y);
        }

        public double ResolveWidth(IAttributeResolver context)
        {
            return X.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.Width);
        }

        public double ResolveHeight(IAttributeResolver context)
        {
            return Y.GetLength(AttributeKind.Percent, context, Drawing.LengthConverter.ShapeAxis.Height);
        }

        public int Type => -5;

        public void ToString(TextBuilder builder)
        {
            builder.Append(X.ToString());
            builder.Append(',');
            builder.Append(Y.ToString());
        }

        public bool Equals(IAttributeValue value)
        {
            var other = value as AttributePair;
            if (other == null)
                return false;
            // Uses & so both sides are always compared; the result is true only when X and Y each
            // match.
            return X.Equals(other.X) & Y.Equals(other.Y);
        }
    }
}
