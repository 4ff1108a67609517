/*
 * Turns raw attribute text into typed attribute values for alignment, table, form-input and length
 * attributes. Each parser derives from CssValueParser and overrides Parse. Keyword parsers look
 * the text up in a table built from code/keyword pairs, first as written and then lowercased, and
 * report an unknown value if neither lookup matches. Length parsers read a number, classify its
 * unit through an overridden ParseNumberUnit, store the result on the node keyed by the parser
 * itself, and may OR a render flag into the node's Depth. The public integer constants in each
 * keyword parser mirror the codes its table assigns. StringSourceAttribute is a standalone value
 * holding a drawing context, not a parser.
 */
using System;
using System.Linq;
using System.Xml;

using Dalronia.Collections;
using Dalronia.Publisher.Input;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Html;

///<summary>
/// Namespace contains attributes.
///</summary>
namespace Dalronia.Xml.Alignment.Attributes2
{
	class KeywordOrValueAttribute // Color
		: CssValueParser
	{
		internal KeywordOrValueAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			// Tries an exact match against ColorTable.Colors first and a lowercased copy second,
			// so "Red" or "RED" still matches a lowercase entry. The value is reported only when
			// both attempts fail.
			if (!TryParseColor(buffer, node, ColorTable.Colors) && !TryParseColor(NumberReader.Create(buffer.ToLowerCase()), node, ColorTable.Colors))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}
    class HorizontalAlignAttribute2 // Align
		: CssValueParser
	{
		/// <summary>
		/// These constants must equal the codes paired with each keyword in the table below. The
		/// table lists center before right but pairs them by code, so "center" yields 3.
		/// </summary>
		public const Int32 Left = 1;
		public const Int32 Right = 2;
		public const Int32 Center = 3;

		readonly StringSegmentTable<IAttributeValue> values
			= AttributeDefinition.CreateValueTable(
				1, "left",
				3, "center",
				2, "right"
			);

		public HorizontalAlignAttribute2(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			// For "Center" the first lookup misses and the lowercased "center" hits code 3. A
			// value such as "middle" misses both lookups and goes to ReportUnknownValue.
			if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}
    class SideAttribute // Side
		: CssValueParser
	{
		/// <summary>
		/// Codes 1 to 4 appear in the same order as the table entries.
		/// </summary>
		public const Int32 Left = 1;
		public const Int32 Right = 2;
		public const Int32 Top = 3;
		public const Int32 Bottom = 4;

		readonly StringSegmentTable<IAttributeValue> values
			= AttributeDefinition.CreateValueTable(
				1, "left",
				2, "right",
				3, "top",
				4, "bottom"
			);

		public SideAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}
    class TextAlignAttribute // Text align
		: CssValueParser
	{
		/// <summary>
		/// These codes are not contiguous (2, 4, 5, 6, 15). Any new keyword needs both a constant
		/// and a table entry with the same number.
		/// </summary>
		public const Int32 Center = 2;
		public const Int32 Justify = 4;
		public const Int32 Left = 5;
		public const Int32 Right = 6;
		public const Int32 Char = 15;

		readonly StringSegmentTable<IAttributeValue> values
			= AttributeDefinition.CreateValueTable(new object[] {
				2, "center",
				15, "char",
				4, "justify",
				5, "left",
				6, "right"
			});

		internal TextAlignAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}
}

///<summary>
/// Namespace contains attributes.
///</summary>
namespace Dalronia.Xml.Html
{
	/// <summary>
	/// A thin base in the Html namespace that only forwards tag and alternateTag to CssValueParser.
	/// Its constructor is protected, so it is used only through subclasses.
	/// </summary>
	class ParsedAttributeBase
		: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
        protected ParsedAttributeBase(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}
	}
}

///<summary>
/// Namespace contains attributes.
///</summary>
namespace Dalronia.Xml.Alignment.Attributes2
{
	class LengthFlagAttribute : ParsedAttributeBase
	{
		/// <summary>
		/// Render option bits that are ORed into the node's Depth whenever a value is attached.
		/// </summary>
		protected readonly RenderOptions lengthFlag;

		internal LengthFlagAttribute(Tag tag, Tag alternateTag,
            RenderOptions lengthFlag)
			: base(tag, alternateTag)
		{
			this.lengthFlag = lengthFlag;
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			// Parsing starts at offset 0. A null result means no number was read, and the text is
			// then reported instead of stored.
			Int32 position = 0;
			Dalronia.Xml.Attributes.NumberAttribute value = ParseNumber(buffer, ref position);
			if (value != null)
			{
				// The parser instance is the key, so a later successful parse of the same
				// attribute replaces the earlier value, and OnAttach sets the flag again.
				node.Attributes[this] = value;
				OnAttach(node);
				return;
			}

			ReportUnknownValue(buffer, node, lineInfo, context);
		}

		//raw attribute parsing function
		protected override Dalronia.Xml.Attributes.AttributeKind ParseNumberUnit(NumberReader buffer, ref Int32 position)
		{
			// Both '%' and '*' give Percent2, and anything else gives Pixel. Every branch moves
			// position to the end of the buffer, so characters after the unit are never inspected.
			// For example, "40*" and "40%" both give Percent2, and "40px" gives Pixel.
			if (buffer[position] == '%')
			{
				position = buffer.Length;
				return Dalronia.Xml.Attributes.AttributeKind.Percent2;
			}
			if (buffer[position] == '*')
			{
				position = buffer.Length;
				return Dalronia.Xml.Attributes.AttributeKind.Percent2;
			}
			position = buffer.Length;
			return Dalronia.Xml.Attributes.AttributeKind.Pixel;
		}

		public override void OnAttach(IXmlNode node)
		{
			// A bitwise OR only adds bits, so flags set earlier on the same node stay set.
			node.Depth |= (Int32)lengthFlag;
		}
	}

	class SignedLengthAttribute : Dalronia.Xml.Css.Attributes2.CssValueParser // Sign and integer
	{
		internal SignedLengthAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
            // The result holds two children in order: a sign marker, then the integer. The marker
            // is IdentifierAttribute 1 when the first non-blank character is '+' or '-', and 0
            // otherwise.
            Dalronia.Xml.Attributes.MultipleAttribute attr = new Dalronia.Xml.Attributes.MultipleAttribute();

			Int32 position = 0;
			// The sign check reads the character at position without advancing, so the sign stays
			// in the buffer for ReadInteger.
			if (buffer.SkipWhitespace(ref position))
				if (buffer[position] == '+' || buffer[position] == '-')
                    attr.Children.Add(new Dalronia.Xml.Attributes.IdentifierAttribute(1,null));
				else
                    attr.Children.Add(new Dalronia.Xml.Attributes.IdentifierAttribute(0,null));

            Dalronia.Xml.Attributes.IAttributeValue number;
			if ((number = ReadInteger(buffer, ref position, node)) != null)
                attr.Children.Add(number);

            // The value is accepted only when the whole buffer was consumed and both children
            // exist. If SkipWhitespace returns false, no marker is added. If ReadInteger returns
            // null, the number is missing. Either way the count is below 2 and the value is
            // reported.
            if (position == buffer.Length && attr.Children.Count == 2)
			{
                node.Attributes[this] = attr;
				return;
			}

			ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}

	class TableFrameAttribute // Frame side
        : CssValueParser
    {
        /// <summary>
        /// Nine frame codes, 1 to 9, in the same order as the table.
        /// </summary>
        public const Int32 Void = 1;
        public const Int32 Above = 2;
        public const Int32 Below = 3;
        public const Int32 HSides = 4;
        public const Int32 VSides = 5;
        public const Int32 Lhs = 6;
        public const Int32 Rhs = 7;
        public const Int32 Box = 8;
        public const Int32 Border = 9;

        readonly StringSegmentTable<IAttributeValue> values
            = AttributeDefinition.CreateValueTable(new object[] {
                1, "void",
                2, "above",
                3, "below",
                4, "hsides",
                5, "vsides",
                6, "lhs",
                7, "rhs",
                8, "box",
                9, "border"
            });

        public TableFrameAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    class InputTypeAttribute // Input type
		: CssValueParser
	{
		/// <summary>
		/// Codes 1 to 10 follow the alphabetical order of the keywords in the table.
		/// </summary>
		public const Int32 Button = 1;
		public const Int32 Checkbox = 2;
		public const Int32 File = 3;
		public const Int32 Hidden = 4;
		public const Int32 Image = 5;
		public const Int32 Password = 6;
		public const Int32 Radio = 7;
		public const Int32 Reset = 8;
		public const Int32 Submit = 9;
		public const Int32 Text = 10;

		readonly StringSegmentTable<IAttributeValue> values
			= AttributeDefinition.CreateValueTable(new object[] {
				1, "button",
				2, "checkbox",
				3, "file",
				4, "hidden",
				5, "image",
				6, "password",
				7, "radio",
				8, "reset",
				9, "submit",
				10, "text"
			});

		public InputTypeAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}

	class TableRulesAttribute // Rules
		: CssValueParser
	{
		/// <summary>
		/// There are five rule codes, and "none" maps to 1, not 0.
		/// </summary>
		public const Int32 None = 1;
		public const Int32 Groups = 2;
		public const Int32 Rows = 3;
		public const Int32 Cols = 4;
		public const Int32 All = 5;

		readonly StringSegmentTable<IAttributeValue> values
			= AttributeDefinition.CreateValueTable(new object[] {
				1, "none",
				2, "groups",
				3, "rows",
				4, "cols",
				5, "all"
			});

		public TableRulesAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
				ReportUnknownValue(buffer, node, lineInfo, context);
		}
	}

	class StringSourceAttribute : IAttributeValue // Image content marker
        , System.IEquatable<IAttributeValue>
	{
        /// <summary>
        /// Held together with the flag and the source text, but only this reference takes part in
        /// equality.
        /// </summary>
        private readonly DrawingContext image;
		private readonly bool isStringContent;
		private readonly string source;

		public StringSourceAttribute(DrawingContext image, string source, bool isStringContent)
		{
			this.image = image;
			this.isStringContent = isStringContent;
			this.source = source;
		}

		public DrawingContext Image { get { return image; } }
		public bool IsStringContent { get { return isStringContent; } }

		#region IEquatable<IAttributeValue> Members
		/// <summary>
		/// Two values are equal only when both are StringSourceAttribute instances holding the very
		/// same DrawingContext object. Source and IsStringContent are not compared, and any other
		/// attribute type gives false.
		/// </summary>
		public bool Equals(Dalronia.Xml.Attributes.IAttributeValue other)
		{
			StringSourceAttribute attribute = other as StringSourceAttribute;
			if (attribute == null)
				return false;

            if (ReferenceEquals(attribute.image, image))
				return true;

			return false;
		}
		#endregion
		/// <summary>
		/// A fixed negative type code shared by every instance.
		/// </summary>
		public Int32 Type { get { return -7; } }
		/// <summary>
		/// Writes the same fixed text for every instance, while the override below includes the
		/// source string.
		/// </summary>
		public void ToString(TextBuilder builder)
		{
			builder.Append("string content");
		}
        public override String ToString()  
        {
            return String.Format("SOURCE: {0}", source);
        }
    }

    class PositionAttribute // Table caption align
        : CssValueParser
    {
        /// <summary>
        /// Bottom precedes Top here (3 and 4), the reverse of SideAttribute, where top is 3 and
        /// bottom is 4.
        /// </summary>
        public const Int32 Left = 1;
        public const Int32 Right = 2;
        public const Int32 Bottom = 3;
        public const Int32 Top = 4;
        public const Int32 Middle = 5;

        readonly StringSegmentTable<IAttributeValue> values =
            AttributeDefinition.CreateValueTable(new object[] {
                1, "left",
                2, "right",
                3, "bottom",
                4, "top",
                5, "middle"
            });

        public PositionAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag)
        {
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            if (!TryParseKeyword(buffer, node, values) && !TryParseKeyword(NumberReader.Create(buffer.ToLowerCase()), node, values))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }
    }

    class NamedValueAttribute
        : CssValueParser
    {
        /// <summary>
        /// Exposed as the base class's DefaultValue. The parser itself has no keyword table.
        /// </summary>
        private readonly Xml.Attributes.IntegerAttribute defaultValue;

        internal NamedValueAttribute(Tag tag, Tag alternateTag, Xml.Attributes.IntegerAttribute defaultValue)
            : base(tag, alternateTag)
        {
            this.defaultValue = defaultValue;
        }

        public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
        {
            // TryParseInteger stores the value on success. Any text it rejects is reported.
            if (!TryParseInteger(buffer, node))
                ReportUnknownValue(buffer, node, lineInfo, context);
        }

        protected override IAttributeValue DefaultValue
        {
            get { return defaultValue; }
        }
    }

	class PercentageLengthAttribute : ParsedAttributeBase
	{
		protected readonly RenderOptions lengthFlag;

        internal PercentageLengthAttribute(Tag tag, Tag alternateTag, RenderOptions lengthFlag)
			: base(tag, alternateTag)
		{
			this.lengthFlag = lengthFlag;
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			Int32 position = 0;
            Dalronia.Xml.Attributes.NumberAttribute value = ParseNumber(buffer, ref position);
			if (value != null)
			{
				node.Attributes[this] = value;
				OnAttach(node);
				return;
			}

			ReportUnknownValue(buffer, node, lineInfo, context);
		}

		//raw attribute parsing function
		protected override Dalronia.Xml.Attributes.AttributeKind ParseNumberUnit(NumberReader buffer, ref Int32 position)
		{
			// Works like LengthFlagAttribute without the '*' case: only '%' gives Percent2, so
			// "3*" is read as Pixel. Position still jumps to the end of the buffer.
			if (buffer[position] == '%')
			{
				position = buffer.Length;
				return Dalronia.Xml.Attributes.AttributeKind.Percent2;
			}

			position = buffer.Length;
			return Dalronia.Xml.Attributes.AttributeKind.Pixel;
		}

		public override void OnAttach(IXmlNode node)
		{
			node.Depth |= (Int32)lengthFlag;
		}
	}

	class PercentageAttribute : Dalronia.Xml.Css.Attributes2.CssValueParser // Size
	{
		internal PercentageAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader buffer, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			Int32 position = 0;
			// ParseList takes its items from ParseListItem below, where each item is one number.
			// The value is stored only when a value came back and position reached the end of the
			// buffer.
			IAttributeValue value = ParseList(buffer, ref position);
			if (position == buffer.Length && value != null)
			{
				node.Attributes[this] = value;
				return;
			}

			ReportUnknownValue(buffer, node, lineInfo, context);
		}

		//raw attribute parsing function
		protected override Dalronia.Xml.Attributes.AttributeKind ParseNumberUnit(NumberReader buffer, ref Int32 position)
		{
			// Unlike the length parsers, this advances past the '%' alone and leaves position on
			// the next character, so the list parsing can continue. With no '%', nothing is
			// consumed and the number is Pixel.
			if (buffer[position] == '%')
			{
				++position;
				return Dalronia.Xml.Attributes.AttributeKind.Percent2;
			}

			return Dalronia.Xml.Attributes.AttributeKind.Pixel;
		}

		protected override IAttributeValue ParseListItem(NumberReader buffer, ref Int32 position)
		{
			return ParseNumber(buffer, ref position);
		}
	}

	/// <summary>
	/// Inherits Parse and OnAttach from PercentageLengthAttribute and replaces only the unit
	/// parsing.
	/// </summary>
	class AutoLengthAttribute : PercentageLengthAttribute
	{
		internal AutoLengthAttribute(Tag tag, Tag alternateTag, RenderOptions lengthFlag)
			: base(tag, alternateTag, lengthFlag)
		{
		}

		//raw attribute parsing function
		protected override Dalronia.Xml.Attributes.AttributeKind ParseNumberUnit(NumberReader buffer, ref Int32 position)
		{
			// Every number counts as Pixel and the rest of the buffer is skipped, so "50%" yields
			// a Pixel value here.
			position = buffer.Length;
			return Dalronia.Xml.Attributes.AttributeKind.Pixel;
		}
	}
}
