/*
 * Defines one small parser class per attribute kind, each a CssValueParser that turns an
 * attribute's text in a NumberReader into an IAttributeValue and can supply a default. Keyword
 * sets live in a per-instance StringSegmentTable built by AttributeDefinition.CreateValueTable
 * from id/keyword pairs, and the public int constants repeat those ids so parsed values can be
 * compared against names. Parse overrides take a few shapes: a keyword only, a number or integer
 * tried before a keyword, or a list read item by item. Each failing path ends in
 * ReportUnknownValue with the buffer, node, line info and context. List parsers store into
 * node.Attributes themselves after a SkipWhitespace check, while single-value parsers only hand
 * the node to the base TryParse helpers.
 */
#region Using Directives

using System.Xml;

using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css.Attributes2;

#endregion

namespace Dalronia.Xml.Alignment.Attributes
{

    /// <summary>
    /// Accepts a number or the keyword auto, in that order, so numeric text is never looked up in
    /// the keyword table.
    /// </summary>
    internal class AutoFitAttribute : CssValueParser
    {
        public const int NamedSpace = 1;
        /// <summary>
        /// Equal to the id paired with auto in the table below, so a parsed keyword can be matched
        /// against this constant.
        /// </summary>
        public const int Auto = 2;
        public const int Fit = 3;

        /// <summary>
        /// The single pair maps id 2 to auto, the only keyword this parser looks up.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          2, "auto");

        public AutoFitAttribute()
        {
        }

        internal AutoFitAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Number first, then keyword: for the text auto the number attempt returns false and
            // TryParseKeyword searches values; text that neither helper accepts goes to
            // ReportUnknownValue with the line info for the message.
            if (!base.TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Indexes the table by keyword, so the default is the table's own entry for auto rather
        /// than a separately built value.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }
    }

    /// <summary>
    /// Integer-only attribute with no keyword table; its default is the integer 10.
    /// </summary>
    internal class SpacingAttribute : CssValueParser
    {
        /// <summary>
        /// Created once per instance and returned by DefaultValue on every read.
        /// </summary>
        private readonly IAttributeValue defaultValue = new IntegerAttribute(10);

        public SpacingAttribute()
        {
        }

        internal SpacingAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // There is no fallback after TryParseInteger: any text it rejects is reported at once.
            if (!base.TryParseInteger(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Keyword attribute for false and true with false as the default; unlike
    /// InheritedBooleanAttribute it keeps the base Inherited value.
    /// </summary>
    internal class BooleanAttribute : CssValueParser
    {
        public const int False = 1;
        public const int True = 2;

        /// <summary>
        /// Ids 1 and 2 line up with the False and True constants above.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "false",
          2, "true");

        public BooleanAttribute()
        {
        }

        internal BooleanAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }
        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Only the two table keywords are tried; a number such as 1 is not a table key and is
            // reported.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["false"]; } }
    }

    /// <summary>
    /// Four keywords, two plain and two hyphenated, with closed as the default.
    /// </summary>
    internal class OpenClosedAttribute : CssValueParser
    {
        public const int Open = 1;
        public const int Closed = 2;
        public const int OpenClosed = 3;
        public const int ClosedOpen = 4;

        /// <summary>
        /// Keys are whole keywords, so open-closed and closed-open are looked up as single entries
        /// rather than built from open and closed.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "open",
          2, "closed",
          3, "open-closed",
          4, "closed-open");

        public OpenClosedAttribute()
        {
        }

        internal OpenClosedAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // A single keyword lookup; the hyphenated forms match only as complete keys.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["closed"]; } }
    }

    /// <summary>
    /// Single keyword of center, left or right; it has only the two-argument constructor, so every
    /// instance is built with a Tag and parent Tag.
    /// </summary>
    internal class HorizontalAlignAttribute : CssValueParser
    {
        public const int Center = 1;
        public const int Left = 2;
        public const int Right = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "center",
          2, "left",
          3, "right");

        public HorizontalAlignAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Defaults to the table entry for center, the first pair listed.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["center"]; } }
    }

    /// <summary>
    /// Accepts a sequence of the same three keywords as HorizontalAlignAttribute, read by
    /// ReadAttributeList into one ListAttribute that is stored directly on the node.
    /// </summary>
    internal class HorizontalAlignListAttribute : CssValueParser
    {
        public const int Center = 1;
        public const int Left = 2;
        public const int Right = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "center",
          2, "left",
          3, "right");

        public HorizontalAlignListAttribute()
        {
        }

        public HorizontalAlignListAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Reading starts at offset 0; ReadAttributeList advances position, so afterwards it
            // marks where the list stopped.
            int position = 0;

            Xml.Attributes.ListAttribute result = ReadAttributeList(buffer, ref position, node, values);

            // Storing needs both a non-null list and a false SkipWhitespace return at the position
            // where the list stopped; otherwise nothing is stored and ReportUnknownValue is
            // called, so no partial list reaches node.Attributes.
            if ((result != null) && !buffer.SkipWhitespace(ref position))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// The default is the single keyword value for center, not a ListAttribute, even though
        /// Parse stores lists.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["center"]; } }
    }

    /// <summary>
    /// Same list logic as HorizontalAlignListAttribute over none, solid and dashed;
    /// LineStyleAttribute uses the same three words but accepts only one.
    /// </summary>
    internal class BorderStyleAttribute : CssValueParser
    {
        public const int None = 1;
        public const int Solid = 2;
        public const int Dashed = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "none",
          2, "solid",
          3, "dashed");

        public BorderStyleAttribute()
        {
        }

        public BorderStyleAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int position = 0;

            // ReadAttributeList advances position past the keywords it accepts; a null result
            // means no list came back.
            Xml.Attributes.ListAttribute result = ReadAttributeList(buffer, ref position, node, values);

            // As in the other list parsers, leftover text judged by SkipWhitespace rejects the
            // whole list rather than storing the part already read.
            if ((result != null) && !buffer.SkipWhitespace(ref position))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Defaults to the single none entry.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["none"]; } }
    }

    /// <summary>
    /// Reads a run of numbers or namedspace keywords into a ListAttribute with its own loop instead
    /// of ReadAttributeList, trying a number before the table at each step.
    /// </summary>
    internal class SpaceListAttribute : CssValueParser
    {
        public const int NamedSpace = 1;

        /// <summary>
        /// One pair, id 1 for namedspace, matching the NamedSpace constant.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "namedspace");

        /// <summary>
        /// Default of 0.8 in Em units, held as a single NumberAttribute rather than a list.
        /// </summary>
        private readonly Xml.Attributes.NumberAttribute defaultValue = new Xml.Attributes.NumberAttribute(.8, Xml.Attributes.AttributeKind.Em);

        public SpaceListAttribute()
        {
        }

        internal SpaceListAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int i = 0;
            // The 10 is a constructor argument of ListAttribute; the loop below does not count
            // items against it.
            Xml.Attributes.ListAttribute result = new Xml.Attributes.ListAttribute(10);

            // Ends when i reaches buffer.Length or when neither reader yields a value; i is the
            // only state the loop condition checks, so each successful read must move it forward.
            while (i < buffer.Length)
            {
                // The ?? runs ReadTableValue only when ParseNumber returns null, starting at the
                // same i. For a number followed by namedspace, the first pass yields the number
                // and the second yields the table value for namedspace.
                IAttributeValue value = ParseNumber(buffer, ref i) ??
                  CssValueParser.ReadTableValue(buffer, ref i, node, values);

                // A null here is not reported on its own; whatever text is left is judged by
                // SkipWhitespace below.
                if (value == null)
                    break;

                result.Children.Add(value);
            }
        
            // An empty buffer skips the loop and leaves the list empty, so whether that empty list
            // is stored depends only on SkipWhitespace at offset 0.
            if (!buffer.SkipWhitespace(ref i))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Integer-only attribute with default 1; it has only the two-argument constructor.
    /// </summary>
    internal class SingleLengthAttribute : CssValueParser
    {
        private readonly IAttributeValue defaultValue = new IntegerAttribute(1);

        internal SingleLengthAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Same single-step check as SpacingAttribute; only the default differs.
            if (!TryParseInteger(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Same hand-written loop as SpaceListAttribute, but each item may be a number or one of
    /// namedspace, auto and fit.
    /// </summary>
    internal class SizeListAttribute : CssValueParser
    {
        public const int NamedSpace = 1;
        public const int Auto = 2;
        public const int Fit = 3;

        /// <summary>
        /// Ids 1 to 3 match NamedSpace, Auto and Fit above.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "namedspace",
          2, "auto",
          3, "fit");

        public SizeListAttribute()
        {
        }

        internal SizeListAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int i = 0;
            Xml.Attributes.ListAttribute result = new Xml.Attributes.ListAttribute(10);

            while (i < buffer.Length)
            {
                // Numbers take priority at each position; ReadTableValue is tried only when
                // ParseNumber returns null.
                IAttributeValue value = ParseNumber(buffer, ref i) ??
                  CssValueParser.ReadTableValue(buffer, ref i, node, values);

                // Stops collecting at the first unreadable item; the check below decides whether
                // the text after it rejects the list.
                if (value == null)
                    break;

                result.Children.Add(value);
            }

            // A list is stored even if it holds no items, as long as SkipWhitespace returns false
            // at i.
            if (!buffer.SkipWhitespace(ref i))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Defaults to the auto table entry, a single value rather than a list.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }
    }

    /// <summary>
    /// Keyword attribute for block or inline, defaulting to inline, the second pair.
    /// </summary>
    internal class DisplayStyleAttribute : CssValueParser
    {
        public const int Block = 1;
        public const int Inline = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "block",
          2, "inline");

        public DisplayStyleAttribute()
        {
        }

        internal DisplayStyleAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["inline"]; } }
    }

    /// <summary>
    /// Same false and true keywords as BooleanAttribute, but it overrides Inherited to return true
    /// and has no DefaultValue override of its own, so its default is the one it inherits.
    /// </summary>
    internal class InheritedBooleanAttribute : CssValueParser
    {
        public const int False = 1;
        public const int True = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "false",
          2, "true");

        public InheritedBooleanAttribute()
        {
        }

        internal InheritedBooleanAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Only the two keywords are accepted; anything else is reported.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Returns true unconditionally, overriding the base Inherited value.
        /// </summary>
        public override bool Inherited { get { return true; } }
    }

    /// <summary>
    /// Unitless number with a default supplied by the caller, so several tags can share this parser
    /// with different defaults.
    /// </summary>
    internal class NumericValueAttribute : CssValueParser
    {
        private readonly Xml.Attributes.NumberAttribute defaultValue;

        internal NumericValueAttribute(Tag Tag, Tag parentTag, Xml.Attributes.NumberAttribute defaultValue)
            : base(Tag, parentTag)
        {
            // Stored as passed; DefaultValue returns exactly this object.
            this.defaultValue = defaultValue;
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // TryParseUnitless is the only reader tried; there is no keyword table.
            if (!base.TryParseUnitless(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Keyword attribute for left or right, defaulting to left.
    /// </summary>
    internal class SideAttribute : CssValueParser
    {
        public const int Left = 1;
        public const int Right = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "left",
          2, "right");

        public SideAttribute()
        {
        }

        internal SideAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["left"]; } }
    }

    /// <summary>
    /// Keyword attribute for prefix, infix or postfix; it does not override DefaultValue, so its
    /// default is inherited.
    /// </summary>
    internal class OperatorFormAttribute : CssValueParser
    {
        public const int Prefix = 1;
        public const int Infix = 2;
        public const int Postfix = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "prefix",
          2, "infix",
          2, "postfix");

        public OperatorFormAttribute()
        {
        }

        internal OperatorFormAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Only the table keywords are tried; there is no numeric form.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Single keyword of none, solid or dashed, defaulting to none; the same words as
    /// BorderStyleAttribute, which accepts a list.
    /// </summary>
    internal class LineStyleAttribute : CssValueParser
    {
        public const int None = 1;
        public const int Solid = 2;
        public const int Dashed = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "none",
          2, "solid",
          3, "dashed");

        public LineStyleAttribute()
        {
        }

        public LineStyleAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["none"]; } }
    }

    /// <summary>
    /// Exactly two items, each a number or namedspace, stored as a two-child ListAttribute; the
    /// default pair is 0.4 and 0.5 Em.
    /// </summary>
    internal class LengthPairAttribute : CssValueParser
    {
        public const int NamedSpace = 1;

        private readonly Xml.Attributes.ListAttribute defaultValue;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "namedspace");
        public LengthPairAttribute()
        {
        }

        internal LengthPairAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
            // The default list is built here in the two-argument constructor, with its two
            // children in a fixed order.
            defaultValue = new Xml.Attributes.ListAttribute(2);

            // First child of the default, 0.4 Em.
            defaultValue.Children.Add(new Xml.Attributes.NumberAttribute(.4, Xml.Attributes.AttributeKind.Em));
            // Second child of the default, 0.5 Em.
            defaultValue.Children.Add(new Xml.Attributes.NumberAttribute(.5, Xml.Attributes.AttributeKind.Em));
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int i = 0;
            Xml.Attributes.ListAttribute result = new Xml.Attributes.ListAttribute(2);

            // Runs exactly twice, and a missing first or second value reports and returns at once,
            // so nothing is stored. Example: text with one number fills the first child; if the
            // second pass finds no value, ReportUnknownValue is called and the one-child list is
            // dropped.
            for (int j = 0; j < 2; j++)
            {
                // Same number-before-keyword order as the list loops above, applied once per slot.
                IAttributeValue value = ParseNumber(buffer, ref i) ??
                  CssValueParser.ReadTableValue(buffer, ref i, node, values);

                if (value == null)
                {
                    ReportUnknownValue(buffer, node, lineInfo, context);
                    return;
                }

                result.Children.Add(value);
            }

            // Even with both values read, further text judged by SkipWhitespace rejects the pair.
            if (!buffer.SkipWhitespace(ref i))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Single keyword of left, right, center or decimalpoint, defaulting to left.
    /// </summary>
    internal class AlignmentWithPointAttribute : CssValueParser
    {
        public const int Left = 1;
        public const int Right = 2;
        public const int Center = 3;
        public const int DecimalPoint = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "left",
          2, "right",
          3, "center",
          4, "decimalpoint");

        public AlignmentWithPointAttribute()
        {
        }

        public AlignmentWithPointAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["left"]; } }
    }

    /// <summary>
    /// Expects a list of the same four alignment keywords enclosed in braces, for example { left
    /// center }; the default is a one-item list holding left.
    /// </summary>
    internal class GroupedAlignmentAttribute : CssValueParser
    {
        public const int Left = 1;
        public const int Right = 2;
        public const int Center = 3;
        public const int DecimalPoint = 4;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "left",
          2, "right",
          3, "center",
          4, "decimalpoint");

        /// <summary>
        /// Set only in the two-argument constructor.
        /// </summary>
        private readonly Xml.Attributes.ListAttribute defaultValue;

        public GroupedAlignmentAttribute()
        {
        }

        public GroupedAlignmentAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
            // The default list reuses the table's left entry as its only child, so it has the same
            // shape as a parsed braced list.
            defaultValue = new Xml.Attributes.ListAttribute(1);
            defaultValue.Children.Add(values["left"]);
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Leading whitespace is skipped so the brace check looks at the first non-space
            // character; the return value is ignored here.
            int i = 0; buffer.SkipWhitespace(ref i);

            // Without an opening brace nothing is read; the value is reported and Parse returns.
            if (buffer[i] != '{')
            {
                ReportUnknownValue(buffer, node, lineInfo, context);
                return;
            }

            // Steps past the opening brace so ReadAttributeList starts at the first keyword.
            i++;

            Xml.Attributes.ListAttribute result = ReadAttributeList(buffer, ref i, node, values);

            // Whitespace between the last keyword and the closing brace is allowed.
            buffer.SkipWhitespace(ref i);

            // A missing closing brace is reported even when the list itself was read.
            if (buffer[i] != '}')
            {
                ReportUnknownValue(buffer, node, lineInfo, context);
                return;
            }

            // Steps past the closing brace so only text after it is judged below.
            i++;

            // A null list from between the braces is only reported here, after both brace checks
            // pass; stored lists must also pass the SkipWhitespace check.
            if ((result != null) && !buffer.SkipWhitespace(ref i))
                node.Attributes[(AttributeDefinition)this] = result;
            else
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Integer attribute whose default comes from the caller, the integer counterpart of
    /// NumericValueAttribute.
    /// </summary>
    internal class SpacingValueAttribute : CssValueParser
    {
        private readonly IntegerAttribute defaultValue;

        public SpacingValueAttribute()
        {
        }

        internal SpacingValueAttribute(Tag Tag, Tag parentTag, IntegerAttribute defaultValue)
          : base(Tag, parentTag)
        {
            // Stored as passed; DefaultValue returns this object.
            this.defaultValue = defaultValue;
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // No keyword fallback: any text TryParseInteger rejects is reported.
            if (!TryParseInteger(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Keyword attribute with six line-break choices, defaulting to auto.
    /// </summary>
    internal class LineBreakAttribute : CssValueParser
    {
        public const int Auto = 1;

        public const int Newline = 2;

        public const int IndentingNewline = 3;

        public const int NoBreak = 4;

        public const int GoodBreak = 5;

        public const int BadBreak = 6;

        /// <summary>
        /// The pairs are passed as an explicit object array, in the same id/keyword form as the
        /// shorter tables; ids 1 to 6 match the constants above.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(new object[] {
          1, "auto",
          2, "newline",
          3, "indentingnewline",
          4, "nobreak",
          5, "goodbreak",
          6, "badbreak" });

        public LineBreakAttribute()
        {
        }

        internal LineBreakAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Defaults to the auto entry, id 1.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["auto"]; } }
    }

    /// <summary>
    /// Accepts a number, a unitless value or one of thin, medium and thick; the default is 1.0 with
    /// the Percent kind.
    /// </summary>
    internal class LineThicknessAttribute : CssValueParser
    {
        public const int Thin = 1;
        public const int Medium = 2;
        public const int Thick = 3;

        /// <summary>
        /// Not readonly, unlike the defaults in most other classes, but nothing in this class
        /// assigns it after construction.
        /// </summary>
        private Xml.Attributes.NumberAttribute defaultValue = new Xml.Attributes.NumberAttribute(1.0, Xml.Attributes.AttributeKind.Percent);

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "thin",
          2, "medium",
          3, "thick");

        internal LineThicknessAttribute(Tag Tag, Tag parentTag)
            : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            int i = 0;
            // Starts a ParseNumber read at offset 0; i then marks where the number ended.
            Xml.Attributes.NumberAttribute result = ParseNumber(buffer, ref i);

            // A number followed by a false SkipWhitespace return is stored directly under this
            // definition.
            if ((result != null) && !buffer.SkipWhitespace(ref i))
                node.Attributes[(AttributeDefinition)this] = result;

            // This chain runs whether or not the store above happened: TryParseUnitless, then the
            // keyword table, with ReportUnknownValue only when both return false.
            if (!TryParseUnitless(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Accepts a number or the keyword namedspace; it does not override DefaultValue.
    /// </summary>
    internal class NamedSpaceAttribute : CssValueParser
    {
        public const int NamedSpace = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "namedspace");

        public NamedSpaceAttribute()
        {
        }

        internal NamedSpaceAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Number first, keyword second, report last.
            if (!base.TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Accepts a number or one of small, normal and big; it does not override DefaultValue.
    /// </summary>
    internal class MathSizeAttribute : CssValueParser
    {
        public const int Small = 1;
        public const int Normal = 2;
        public const int Big = 3;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "small",
          2, "normal",
          3, "big");

        public MathSizeAttribute()
        {
        }

        public MathSizeAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Numeric text is tried before the three size keywords.
            if (!base.TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Keyword attribute with fourteen variants, defaulting to normal.
    /// </summary>
    internal class MathVariantAttribute : CssValueParser
    {
        public const int Normal = 1;
        public const int Bold = 2;
        public const int Italic = 3;
        public const int BoldItalic = 4;
        public const int DoubleStruck = 5;
        public const int BoldFraktur = 6;
        public const int Script = 7;
        public const int BoldScript = 8;
        public const int Fraktur = 9;
        public const int SansSerif = 10;
        public const int BoldSansSerif = 11;
        public const int SansSerifItalic = 12;
        public const int SansSerifBoldItalic = 13;
        public const int Monospace = 14;

        /// <summary>
        /// Hyphenated variants such as sans-serif-bold-italic are whole keys, matched as written.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(new object[] {
          1, "normal",
          2, "bold",
          3, "italic",
          4, "bold-italic",
          5, "double-struck",
          6, "bold-fraktur",
          7, "script",
          8, "bold-script",
          9, "fraktur",
          10, "sans-serif",
          11, "bold-sans-serif",
          12, "sans-serif-italic",
          13, "sans-serif-bold-italic",
          14, "monospace" });

        public MathVariantAttribute()
        {
        }

        internal MathVariantAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Keyword only: text outside the fourteen entries is reported.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["normal"]; } }
    }

    /// <summary>
    /// Accepts a number or one of the keywords namedspace and infinity; the default is the infinity
    /// entry.
    /// </summary>
    internal class InfinityAttribute : CssValueParser
    {
        public const int NamedSpace = 1;
        public const int Infinity = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "namedspace",
          1, "infinity");

        public InfinityAttribute()
        {
        }

        internal InfinityAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // TryParseNumber runs first, then the keyword table.
            if (!TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// Looks up the default by keyword, not by id.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["infinity"]; } }
    }

    /// <summary>
    /// Accepts a number or namedspace; the default is 0.8 Em, built in the two-argument
    /// constructor.
    /// </summary>
    internal class ScriptSizeMultiplierAttribute : CssValueParser
    {
        public const int NamedSpace = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "namedspace");

        private readonly Xml.Attributes.NumberAttribute defaultValue;

        public ScriptSizeMultiplierAttribute()
        {
        }

        internal ScriptSizeMultiplierAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
            // Created per instance in this constructor.
            defaultValue = new Xml.Attributes.NumberAttribute(.8, Xml.Attributes.AttributeKind.Em);
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Number first, then namedspace, then report.
            if (!base.TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Same parse steps as NamedSpaceAttribute: a number is tried before namedspace, and there is
    /// no DefaultValue override.
    /// </summary>
    internal class NamedSpaceOnlyAttribute : CssValueParser
    {
        public const int NamedSpace = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "namedspace");

        public NamedSpaceOnlyAttribute()
        {
        }

        internal NamedSpaceOnlyAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!base.TryParseNumber(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Accepts an integer or the keyword nary; it uses TryParseInteger where the other
    /// number-or-keyword parsers use TryParseNumber.
    /// </summary>
    internal class NaryAttribute : CssValueParser
    {
        public const int Nary = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(1, "nary");

        public NaryAttribute()
        {
        }

        internal NaryAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // Integer first, then the single-keyword table.
            if (!TryParseInteger(buffer, node))
                if (!TryParseKeyword(buffer, node, values))
                    ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    /// <summary>
    /// Number-only attribute whose default is supplied by the caller.
    /// </summary>
    internal class MultiplierAttribute : CssValueParser
    {
        private readonly Xml.Attributes.NumberAttribute defaultValue;

        public MultiplierAttribute()
        {
        }

        internal MultiplierAttribute(Tag Tag, Tag parentTag, Xml.Attributes.NumberAttribute defaultValue)
          : base(Tag, parentTag)
        {
            this.defaultValue = defaultValue;
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // No keyword table; any text TryParseNumber rejects is reported.
            if (!base.TryParseNumber(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return defaultValue; } }
    }

    /// <summary>
    /// Keyword attribute for prefix, infix or function-model, defaulting to the function-model
    /// entry.
    /// </summary>
    internal class FunctionModelAttribute : CssValueParser
    {
        public const int Prefix = 1;
        public const int Infix = 1;
        public const int FunctionModel = 1;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "prefix",
          1, "infix",
          1, "function-model");

        public FunctionModelAttribute()
        {
        }

        internal FunctionModelAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // The keywords are looked up as whole keys, including the hyphenated function-model.
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["function-model"]; } }
    }

    /// <summary>
    /// Keyword attribute for lexicographic or numeric, defaulting to numeric, the second pair.
    /// </summary>
    internal class OrderingAttribute : CssValueParser
    {
        public const int Lexicographic = 1;
        public const int Numeric = 2;

        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
          1, "lexicographic",
          2, "numeric");

        public OrderingAttribute()
        {
        }

        internal OrderingAttribute(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue { get { return values["numeric"]; } }
    }

    /// <summary>
    /// Keyword attribute with five vertical positions, defaulting to baseline; it has only the
    /// two-argument constructor.
    /// </summary>
    internal class VerticalAlignAttribute2 : CssValueParser
    {
        public const int Top = 1;
        public const int Bottom = 2;
        public const int Center = 3;
        public const int Baseline = 4;
        public const int Axis = 5;

        /// <summary>
        /// Ids 1 to 5 match Top, Bottom, Center, Baseline and Axis above.
        /// </summary>
        private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(new object[] {
          1, "top",
          2, "bottom",
          3, "center",
          4, "baseline",
          5, "axis" });

        public VerticalAlignAttribute2(Tag Tag, Tag parentTag)
          : base(Tag, parentTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        /// <summary>
        /// The default is looked up by the keyword baseline, id 4.
        /// </summary>
        protected override IAttributeValue DefaultValue { get { return values["baseline"]; } }
    }
}
