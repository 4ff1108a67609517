/*
 * Parses CSS-style attribute values of XML nodes into IAttributeValue trees. It has two kinds of
 * parser. Subclasses of CssValueParser2 override Read, which moves a position by ref and returns a
 * value and a success flag. They build that result from base helpers (ReadKeyword, ReadLength,
 * ReadPrimitive, ReadSequence, ReadSlots) and their own keyword tables, and the slot and sequence
 * helpers call back into ReadSlot or ReadItem. Subclasses of CssValueParser override Parse, which
 * tries whole-text matches in turn, stores a result on node.Attributes or calls
 * ReportUnknownValue. Several composite parsers take their member parsers from a PropertyTable in
 * their constructors, so those table entries must already exist and have the cast types.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;

namespace Dalronia.Xml.Css.Attributes2
{
	/// <summary>
	/// Accepts the keyword "none" or primitive values. With single set it reads one primitive;
	/// otherwise it reads a comma-separated sequence whose items come from ReadItem.
	/// </summary>
	internal class NoneOrListAttribute : CssValueParser2
	{
		public const Int32 None = 1;
        private readonly AttributeTable keywords = new AttributeTable();
		internal NoneOrListAttribute(Tag tag, Tag alternateTag) : base(tag, alternateTag, false, ParseOptions2.Default2)
		{
            // The entry Add returns is kept as ParsedValue; PairAttribute reads the ParsedValue of
            // its part parsers as the fallback for a missing half.
            ParsedValue = keywords.Add("none", None);
		}
		/// <summary>
		/// The keyword is tried before the primitive or sequence path, so "none" is taken as the
		/// keyword and never as a list of one item.
		/// </summary>
		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return ReadKeyword(text, ref position, ref state, single, out value, keywords) || ReadPrimitive(text, ref position, ref state, true, out value,
					                node);
			}

			return ReadKeyword(text, ref position, ref state, single, out value, keywords) || ReadSequence(text, ref position, ref state, single, node,
				out value, ',');
		}
		/// <summary>
		/// List items skip the keyword table, so each item of the comma-separated list must be a
		/// primitive.
		/// </summary>
		protected override Boolean ReadItem(NumberReader text, ref int position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadPrimitive(text, ref position, ref state, true, out value, node);
		}
	}

	/// <summary>
	/// Keyword-only parser for border, padding and content (types 1, 2, 3); "padding" is the
	/// ParsedValue. With single set it reads one keyword; otherwise ReadSequence reads
	/// comma-separated keywords through ReadItem.
	/// </summary>
	internal class BoxPartAttribute : CssValueParser2
	{
        private readonly AttributeTable keywords = new AttributeTable();
		internal BoxPartAttribute(Tag tag, Tag alternateTag) : base(tag, alternateTag, false, ParseOptions2.Default2)
		{
			keywords.Add("border", 1);
			ParsedValue = keywords.Add("padding", 2);
			keywords.Add("content", 3);
		}
		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return ReadKeyword(text, ref position, ref state, true, out value, keywords);
			}

			return ReadSequence(text, ref position, ref state, single, node, out value, ',');
		}
		protected override Boolean ReadItem(NumberReader text, ref int position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadKeyword(text, ref position, ref state, true, out value, keywords);
		}
	}

    /// <summary>
    /// Reads a horizontal and a vertical part in either order and always yields a two-element
    /// ListAttribute ordered [horizontal, vertical], whose text is the consumed substring.
    /// </summary>
    internal class PairAttribute : CssValueParser2
	{
		private readonly TextAlignAttribute horizontal;
		private readonly DisplayAlignAttribute vertical;

		public PairAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
            : base(tag, alternateTag, false, ParseOptions2.Default2)
		{
			// These casts throw InvalidCastException unless the table holds a TextAlignAttribute
			// and a DisplayAlignAttribute for these properties.
			horizontal = (TextAlignAttribute)properties.BackgroundPositionHorizontal;
			vertical = (DisplayAlignAttribute)properties.BackgroundPositionVertical;
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return ReadItem(text, ref position, ref state, single, node, out value);
			}

			return ReadSequence(text, ref position, ref state, single, node, out value, ',');
		}

		protected override Boolean ReadItem(NumberReader text, ref int position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			// The start is kept both to cut out the consumed text and to rewind when neither part
			// can be read.
			Int32 prevPos = position;
			if (horizontal.Read(text, ref position, ref state, true, node, out value))
			{
				List<IAttributeValue> values = new List<IAttributeValue>();
				// Both slots start with the horizontal value, so if no vertical part follows, the
				// first value still fills the list.
				values.Add(value);
				values.Add(value);

				if (vertical.Read(text, ref position, ref state, true, node, out value))
				{
					values[1] = value;
				}
				else
				{
					// With no vertical part, a first value of Type -1 or 2 lets a second
					// horizontal read replace slot 0 while slot 1 keeps the first value; any other
					// type gets the vertical parser's ParsedValue in slot 1.
					if (values[0].Type == -1 || values[0].Type == 2)
					{
						if (horizontal.Read(text, ref position, ref state, true, node, out value))
						{
							values[0] = value;
						}
					}
					else
					{
						values[1] = vertical.ParsedValue;
					}
				}

				// The list text runs from prevPos to the current position, so it covers only what
				// both reads consumed.
				value = new ListAttribute(values, text.Substring(prevPos, position - prevPos));

				return true;
			}

			// Vertical-first input: slot 0 takes the horizontal parser's ParsedValue unless a
			// horizontal part follows, and the output keeps the [horizontal, vertical] order.
			if (vertical.Read(text, ref position, ref state, true, node, out value))
			{
				List<IAttributeValue> values = new List<IAttributeValue>();
				values.Add(horizontal.ParsedValue);
				values.Add(value);

				if (horizontal.Read(text, ref position, ref state, true, node, out value))
				{
					values[0] = value;
				}

				value = new ListAttribute(values, text.Substring(prevPos, position - prevPos));

				return true;
			}

			// Neither order matched, so the position is rewound and no value is returned.
			position = prevPos;
			value = null;

			return false;
		}
	}

    /// <summary>
    /// Parses repeat keywords. repeat-x and repeat-y stand alone; no-repeat, repeat and space may
    /// be followed by a second keyword from the same three.
    /// </summary>
    internal class BackgroundRepeatAttribute : CssValueParser2
	{
		public const Int32 NoRepeat = 1;
		public const Int32 Space = 3;
		public const Int32 Repeat = 2;
		public const Int32 RepeatX = 5;
		public const Int32 RepeatY = 6;

        private readonly AttributeTable keywords = new AttributeTable();
        private readonly AttributeTable pairKeywords = new AttributeTable();

		public BackgroundRepeatAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag, false, ParseOptions2.Default2)
		{
			// pairKeywords reuses the entry that Add returned for the main table, so both tables
			// give the same value objects for these three keywords.
			pairKeywords.Add("no-repeat", keywords.Add("no-repeat", NoRepeat));
			pairKeywords.Add("repeat", keywords.Add("repeat", Repeat));
			pairKeywords.Add("space", keywords.Add("space", Space));
			keywords.Add("repeat-x", RepeatX);
			keywords.Add("repeat-y", RepeatY);
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return ReadItem(text, ref position, ref state, single, node, out value);
			}

			return ReadSequence(text, ref position, ref state, single, node, out value, ',');
		}

		/// <summary>
		/// A repeat-x or repeat-y keyword is returned as is. Any other first keyword yields a
		/// two-element list whose second slot defaults to the first. For example, "repeat space"
		/// gives [Repeat, Space] and "no-repeat" gives [NoRepeat, NoRepeat].
		/// </summary>
		protected override Boolean ReadItem(NumberReader text, ref int position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			Int32 prevPos = position;
			if (ReadKeyword(text, ref position, ref state, true, out value, keywords))
			{
				switch (value.Type)
				{
					case RepeatX:
					case RepeatY:
						return true;
					default:
						List<IAttributeValue> values = new List<IAttributeValue>();
						values.Add(value);
						values.Add(value);

						// Only pairKeywords is searched here, so repeat-x or repeat-y cannot
						// become the second element.
						if (ReadKeyword(text, ref position, ref state, single, out value, pairKeywords))
						{
							values[1] = value;
						}

						value = new ListAttribute(values, text.Substring(prevPos, position - prevPos));

						return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// Reads three slots through ReadSlots. Slots 0 and 1 take a length or "auto", and slot 2 takes
	/// only "round"; "auto" is the ParsedValue.
	/// </summary>
	internal class AutoRoundAttribute : CssValueParser2
	{
		public const Int32 Inherit = 0;
		public const Int32 Auto = 1;
		public const Int32 Round = 2;

        private readonly AttributeTable autoKeywords = new AttributeTable();
        private readonly AttributeTable roundKeywords = new AttributeTable();

		internal AutoRoundAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag, false, ParseOptions2.Default2)
		{
			ParsedValue = autoKeywords.Add("auto", Auto);
			roundKeywords.Add("round", Round);
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return ReadItem(text, ref position, ref state, single, node, out value);
			}

			return ReadSequence(text, ref position, ref state, single, node, out value, ',');
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)
		{
			// The slot index is matched against the constant values, so 0 and 1 share the
			// length-or-auto case and 2 is the round case. Any other index throws.
			Int32 type = index;
			switch (type)
			{
				case Inherit:
				case Auto:
					// The length is tried before the keyword, so numeric input never reaches the
					// auto table.
					return ReadLength(text, ref position, ref state, true, out value) || ReadKeyword(text, ref position, ref state, single, out value, autoKeywords);
				case Round:
					return ReadKeyword(text, ref position, ref state, single, out value, roundKeywords);
				default:
					throw new InvalidOperationException();
			}
		}
		/// <summary>
		/// The count of 3 matches the three indices ReadSlot handles; a larger count would reach
		/// the throwing default case.
		/// </summary>
		protected override Boolean ReadItem(NumberReader text, ref int position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadSlots(text, ref position, ref state, true, node, out value, 3);
		}
	}

	/// <summary>
	/// Reads up to three slots and hands slot 0, 1 and 2 to the width, style and color parsers of
	/// the left border.
	/// </summary>
	internal class AlternativeAttribute : CssValueParser2
	{
		private readonly CssValueParser2[] parts;

		public AlternativeAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
			: base(
				tag, alternateTag, false, ParseOptions2.Border)
		{
			// The array order sets which parser serves each slot index in ReadSlot. The casts
			// throw if the table entries are not CssValueParser2 instances.
			parts = new CssValueParser2[] {(CssValueParser2)properties.BorderLeftWidth, (CssValueParser2)properties.BorderLeftStyle, (CssValueParser2)properties.BorderLeftColor};
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadSlots(text, ref position, ref state, single, node, out value, 3);
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)
		{
			return parts[index].Read(text, ref position, ref state, true, node, out value);
		}
	}

	/// <summary>
	/// Keyword-only border style parser; "none" is the ParsedValue. The numeric constants do not
	/// follow the order in which the keywords are added.
	/// </summary>
	internal class BorderStyleAttribute : CssValueParser2
	{
		public const Int32 None = 1;
		public const Int32 Hidden = 2;
		public const Int32 Dotted = 3;
		public const Int32 DotDot = 4;
		public const Int32 DotDotDash = 5;
		public const Int32 Wave = 6;
		public const Int32 Dashed = 7;
		public const Int32 Solid = 8;
		public const Int32 Double = 9;
		public const Int32 Groove = 10;
		public const Int32 Ridge = 11;
		public const Int32 Inset = 12;
		public const Int32 Outset = 13;

        private readonly AttributeTable keywords = new AttributeTable();

		public BorderStyleAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag, false, ParseOptions2.Border)
		{
			ParsedValue = keywords.Add("none", None);
			keywords.Add("hidden", Hidden);
			keywords.Add("dotted", Dotted);
			keywords.Add("dashed", Dashed);
			keywords.Add("solid", Solid);
			keywords.Add("double", Double);
			keywords.Add("dot-dot", DotDot);
			keywords.Add("dot-dot-dash", DotDotDash);
			keywords.Add("wave", Wave);
			keywords.Add("groove", Groove);
			keywords.Add("ridge", Ridge);
			keywords.Add("inset", Inset);
			keywords.Add("outset", Outset);
		}
		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadKeyword(text, ref position, ref state, single, out value, keywords);
		}
	}

	/// <summary>
	/// Adds nothing of its own: Read hands the whole input to the base ReadDefaultValue.
	/// </summary>
	internal class LengthAttribute2 : CssValueParser2
	{
		public LengthAttribute2(Tag tag, Tag alternateTag)
            : base(tag, alternateTag, false, ParseOptions2.Border)
		{
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadDefaultValue(text, ref position, ref state, single, out value);
		}
	}

	/// <summary>
	/// Accepts a length first and falls back to thin, medium or thick (1, 2, 3); "medium" is the
	/// ParsedValue.
	/// </summary>
	internal class BorderWidthAttribute : CssValueParser2
	{
		public const Int32 Thin = 1;
		public const Int32 Medium = 2;
		public const Int32 Thick = 3;

        private readonly AttributeTable keywords = new AttributeTable();

		public BorderWidthAttribute(Tag tag, Tag alternateTag)
            : base(tag, alternateTag, false, ParseOptions2.Border)
		{
			keywords.Add("thin", Thin);
			ParsedValue = keywords.Add("medium", Medium);
			keywords.Add("thick", Thick);
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadLength(text, ref position, ref state, single, out value) || ReadKeyword(text, ref position, ref state, single, out value, keywords);
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit, collapse and separate. Text that matches none of them
	/// is reported, and DefaultValue gives the "separate" entry.
	/// </summary>
	internal class BorderCollapseAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Collapse = 1;
		public const Int32 Separate = 2;

		private readonly IAttributeValue separateValue;
		/// <summary>
		/// CreateValueTable takes alternating type/keyword pairs, so each keyword maps to a value
		/// carrying the number before it.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "collapse", 2, "separate");

		internal BorderCollapseAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
			// The default is looked up once here so DefaultValue returns the same table entry each
			// time.
			separateValue = keywords["separate"];
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
		protected override IAttributeValue DefaultValue
		{
			get { return separateValue; }
		}
	}

	/// <summary>
	/// With single set it reads one value through itemParser; otherwise it reads four slots, each
	/// also through itemParser with the caller's single flag.
	/// </summary>
	internal class WidthOrLengthAttribute : CssValueParser2
	{
        private readonly LengthAttribute2 itemParser;

		public WidthOrLengthAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
			: base(
				tag, alternateTag, false, ParseOptions2.Border)
		{
			// The item parser is the table's BorderLeftColor entry; the cast throws
			// InvalidCastException unless that entry is a LengthAttribute2.
			itemParser = (LengthAttribute2) properties.BorderLeftColor;
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return itemParser.Read(text, ref position, ref state, single, node, out value);
			}

			return ReadSlots(text, ref position, ref state, single, node, out value, 4);
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)

		{
			return itemParser.Read(text, ref position, ref state, single, node, out value);
		}
	}

	/// <summary>
	/// Reads either the keyword "none" or an image value followed by four lengths, an optional '/'
	/// with four widths, and up to two repeat keywords, all collected into one ListAttribute.
	/// </summary>
	internal class BorderImageAttribute : CssValueParser2
	{
        public const Int32 None = 1;
		public const Int32 Stretch = 2;
		public const Int32 Repeat = 3;
		public const Int32 Round = 4;

        private readonly BorderWidthAttribute widthParser;
        private readonly AttributeTable keywords = new AttributeTable();
        private readonly AttributeTable repeatKeywords = new AttributeTable();

		internal BorderImageAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
			: base(tag, alternateTag, false, ParseOptions2.Border)
		{
			ParsedValue = keywords.Add("none", None);
			repeatKeywords.Add("stretch", Stretch);
			repeatKeywords.Add("repeat", Repeat);
			repeatKeywords.Add("round", Round);
			// Widths after the slash go through the left-border width parser, so they accept a
			// length or thin, medium or thick.
			widthParser = (BorderWidthAttribute) properties.BorderLeftWidth;
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			// The keyword is tried first; the composite path below runs only when "none" does not
			// match.
			if (ReadKeyword(text, ref position, ref state, single, out value, keywords))
			{
				return true;
			}

			Int32 prevPos = position;
			List<IAttributeValue> values = new List<IAttributeValue>();
			if (ReadPrimitive(text, ref position, ref state, true, out value, node))
			{
				values.Add(value);

				//edges
				List<IAttributeValue> borderAttr = new List<IAttributeValue>();
				Int32 borderPos = position;
				// Exactly four lengths are needed; if any is missing, the position rewinds to
				// prevPos and the whole value fails.
				for (Int32 i = 0; i < 4; ++i)
				{
					if (ReadLength(text, ref position, ref state, true, out value))
					{
						borderAttr.Add(value);
					}
					else
					{
						position = prevPos;
						value = null;

						return false;
					}
				}

				values.Add(new MultipleAttribute(borderAttr, text.Substring(borderPos, position - borderPos)));

				List<IAttributeValue> radiusAttr = new List<IAttributeValue>();
				// The radius group is added only when a '/' follows, so the list is shorter
				// without it. For example, without a slash the null sits at index 2, and with one
				// it sits at index 3.
				if (text.TryExpectChar('/', ref position))
				{
					borderPos = position;
					for (Int32 i = 0; i < 4; ++i)
					{
						if (widthParser.Read(text, ref position, ref state, true, node, out value))
						{
							radiusAttr.Add(value);
						}
						else
						{
							position = prevPos;
							value = null;

							return false;
						}
					}

					values.Add(new MultipleAttribute(radiusAttr, text.Substring(borderPos, position - borderPos)));
				}

				// A null element is always added between the size groups and the repeat group.
				values.Add(null);
				List<IAttributeValue> bgAttr = new List<IAttributeValue>();
				borderPos = position;

				// Misses here are not errors: 0, 1 or 2 repeat keywords are taken, and an empty
				// group is still added when none match.
				for (Int32 i = 0; i < 2; ++i)
				{
					if (ReadKeyword(text, ref position, ref state, true, out value, repeatKeywords))
					{
						bgAttr.Add(value);
					}
				}

				values.Add(new MultipleAttribute(bgAttr, text.Substring(borderPos, position - borderPos)));

				value = new ListAttribute(values, text.Substring(prevPos, position - prevPos));

				return true;
			}

			// The value is cleared when no image primitive can be read.
			value = null;

			return false;
		}
	}

	/// <summary>
	/// Reads two slots through ReadSlots, each of them a length.
	/// </summary>
	internal class NumberOrAutoAttribute : CssValueParser2
	{
		internal NumberOrAutoAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag, false, ParseOptions2.Border)
		{
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			return ReadSlots(text, ref position, ref state, single, node, out value, 2);
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)
		{
			return ReadLength(text, ref position, ref state, true, out value);
		}
	}

	/// <summary>
	/// Accepts "inherit" or one or two numbers that together use up the whole text.
	/// </summary>
	internal class PositionAttribute : CssValueParser
	{
		public PositionAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseInherit(text, node))
			{
				return;
			}

			MultipleAttribute composite = new MultipleAttribute();
			Int32 pos = 0;
			// The loop stops at the end of the text or at the first token ReadNumber cannot read,
			// leaving pos there.
			for (IAttributeValue attribute; pos < text.Length && (attribute = ReadNumber(text, ref pos, node)) != null;)
			{
				composite.Children.Add(attribute);
			}

			// For example, "10 20" is stored as two children. "10 20 30" is reported because three
			// is too many, and "10 x" is reported because pos stops before the end.
			if (pos == text.Length && composite.Children.Count > 0 && composite.Children.Count < 3)
			{
				node.Attributes[this] = composite;

				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// With single set it reads one border style; otherwise it reads four slots, each also through
	/// the left-border style parser.
	/// </summary>
	internal class BorderStyleSetAttribute : CssValueParser2
	{
        private readonly BorderStyleAttribute styleParser;

		public BorderStyleSetAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
			: base(tag, alternateTag, false, ParseOptions2.Border)
		{
			// The cast throws InvalidCastException unless BorderLeftStyle holds a
			// BorderStyleAttribute.
			styleParser = (BorderStyleAttribute) properties.BorderLeftStyle;
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return styleParser.Read(text, ref position, ref state, single, node, out value);
			}

			return ReadSlots(text, ref position, ref state, single, node, out value, 4);
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)

		{
			return styleParser.Read(text, ref position, ref state, single, node, out value);
		}
	}

	/// <summary>
	/// With single set it reads one border width; otherwise it reads four slots, each also through
	/// the left-border width parser.
	/// </summary>
	internal class BorderWidthSetAttribute : CssValueParser2
	{
		private readonly BorderWidthAttribute widthParser;

		public BorderWidthSetAttribute(Tag tag, Tag alternateTag, PropertyTable properties)
			: base(
				tag, alternateTag, false, ParseOptions2.Border)
		{
			widthParser = (BorderWidthAttribute) properties.BorderLeftWidth;
		}

		protected internal override Boolean Read(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value)
		{
			if (single)
			{
				return widthParser.Read(text, ref position, ref state, single, node, out value);
			}

			return ReadSlots(text, ref position, ref state, single, node, out value, 4);
		}

		protected override Boolean ReadSlot(NumberReader text, ref Int32 position, ref Int32 state, Boolean single, IXmlNode node, out IAttributeValue value,
			Int32 index)

		{
			return widthParser.Read(text, ref position, ref state, single, node, out value);
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit, content-box and border-box; any other text is
	/// reported.
	/// </summary>
	internal class BoxSizingAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 ContentBox = 1;
		public const Int32 BorderBox = 2;

        private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "content-box", 2, "border-box");

		internal BoxSizingAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit, top, bottom, left and right.
	/// </summary>
	internal class SideAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Top = 1;
		public const Int32 Bottom = 2;
		public const Int32 Left = 3;
		public const Int32 Right = 4;

		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(new object[] {0, "inherit", 1, "top", 2, "bottom", 3, "left", 4, "right"});

		internal SideAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit, left, right, both and none, with "none" as
	/// DefaultValue.
	/// </summary>
	internal class FloatAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Left = 1;
		public const Int32 Right = 2;
		public const Int32 Both = 3;
		public const Int32 None = 4;

		private readonly IAttributeValue noneValue;
		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(new object[] {0, "inherit", 1, "left", 2, "right", 3, "both", 4, "none"});

		internal FloatAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
			noneValue = keywords["none"];
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
		protected override IAttributeValue DefaultValue
		{
			get { return noneValue; }
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit and ten side or placement keywords, numbered 0 to 10
	/// in the order listed.
	/// </summary>
	internal class SideKeywordAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 None = 1;
		public const Int32 Left = 2;
		public const Int32 Top = 3;
		public const Int32 Right = 4;
		public const Int32 Bottom = 5;
		public const Int32 Inside = 6;
		public const Int32 Outside = 7;
		public const Int32 Start = 8;
		public const Int32 End = 9;
		public const Int32 Both = 10;

		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(new object[] {
				0, "inherit", 1, "none", 2, "left", 3, "top", 4, "right", 5, "bottom", 6, "inside", 7, "outside", 8, "start", 9,
				"end", 10, "both"});
		internal SideKeywordAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Accepts "inherit", "auto", or a rect( ... ) form of exactly four comma-separated edges, each
	/// a number or one of the two keywords. "auto" is the DefaultValue.
	/// </summary>
	internal class ClipAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Auto = 1;

		private IAttributeValue autoValue;
		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");

		public ClipAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
			autoValue = keywords["auto"];
		}

		protected override IAttributeValue DefaultValue
		{
			get { return autoValue; }
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (!TryParseKeyword(text, node, keywords))
			{
				Int32 pos = 0;
				// As used here, SkipWhitespace returns true when a non-whitespace character
				// remains, so empty or all-blank text is reported.
				if (!text.SkipWhitespace(ref pos) || !text.StartsWith("rect(", pos))
				{
					ReportUnknownValue(text, node, lineInfo, context);

					return;
				}

				// Moves past the five characters of "rect(".
				pos += 5;
				MultipleAttribute rectangle = new MultipleAttribute(4, text);

				while (pos < text.Length)
				{
					// A comma is required between edges but not before the first one; a missing
					// comma ends the edge loop.
					if (rectangle.Children.Count > 0 && !text.TryExpectChar(',', ref pos))
					{
						break;
					}

					IAttributeValue edge;
					// A number is tried before the keyword table, so an edge may be a number,
					// "auto" or "inherit".
					if ((edge = ReadNumber(text, ref pos, node)) == null)
					{
						edge = ReadTableValue(text, ref pos, node, keywords);
					}

					if (edge == null)
					{
						break;
					}

					rectangle.Children.Add(edge);
				}

				// The rectangle is stored only with exactly four edges, a ')' right at pos, and
				// nothing but whitespace after it. For example, "rect(1,2,3,4)" is stored, while
				// three edges or trailing text is reported.
				if (rectangle.Children.Count == 4 && pos < text.Length && text[pos] == ')')
				{
					++pos;
					if (!text.SkipWhitespace(ref pos))
					{
						node.Attributes[this] = rectangle;

						return;
					}
				}

				ReportUnknownValue(text, node, lineInfo, context);
			}
		}
	}

	/// <summary>
	/// Keyword parser for inherit and none that falls back to a color from ColorTable.Colors; it
	/// reports Inherited as true.
	/// </summary>
	internal class NoneAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 None = 1;

		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "none");

		public NoneAttribute()
		{
		}

		public NoneAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override bool Inherited
		{
			get { return true; }
		}
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords) || TryParseColor(text, node, ColorTable.Colors))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Tries the keyword table (inherit, auto, sRGB), then a URI, then a plain token, and stores
	/// the first that matches.
	/// </summary>
	internal class ColorSpaceAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Auto = 1;
		public const Int32 SRgb = 2;

		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "sRGB");

		internal ColorSpaceAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}
        
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords) || TryParseUri(text, node) || TryParseToken(text, node))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Combines two IAttributeReaders into a two-element pair and accepts their values in either
	/// order. The constructor's params array must hold at least two readers.
	/// </summary>
	internal class OrderedPairAttribute : CssValueParser
	{
		private readonly IAttributeReader[] readers;

		internal OrderedPairAttribute(Tag tag, Tag alternateTag, params IAttributeReader[] readers)
			: base(tag, alternateTag)
		{
			this.readers = readers;
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseInherit(text, node))
			{
				return;
			}

			Int32 start = 0;
			// start is the shared text position; pos is passed as the readers' state argument and
			// starts at -1.
			Int32 pos = -1;
			MultipleAttribute pair = new MultipleAttribute(2, text);
			// The first reader runs first and the second reader continues from where it stopped.
			IAttributeValue firstValue = readers[0].Read(text, ref start, ref pos, node);
			IAttributeValue secValue = readers[1].Read(text, ref start, ref pos, node);

			if (firstValue == null)
			{
				// If the first reader failed at the start, it gets one more try after the second
				// reader, which lets the two values appear in swapped order.
				firstValue = readers[0].Read(text, ref start, ref pos, node);
			}

			if (firstValue == null || secValue == null)
			{
				ReportUnknownValue(text, node, lineInfo, context);

				return;
			}

			// A second value of Type -3 is placed first in the pair; otherwise the reading order
			// is kept.
			if (secValue.Type == -3)
			{
				pair.Children.Add(secValue);
				pair.Children.Add(firstValue);
			}
			else
			{
				pair.Children.Add(firstValue);
				pair.Children.Add(secValue);
			}

			// The pair is stored only when nothing but whitespace follows what the readers
			// consumed.
			if (!text.SkipWhitespace(ref start))
			{
				node.Attributes[this] = pair;

				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Whole-text keyword parser for inherit, auto and always.
	/// </summary>
	internal class PageBreakAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Auto = 1;

		public const Int32 Always = 2;

		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "always");
		
		internal PageBreakAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}
		
		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}
	/// <summary>
	/// Whole-text keyword parser for inherit, auto and avoid.
	/// </summary>
	internal class BreakInsideAttribute : CssValueParser
	{
		public const Int32 Inherit = 0;
		public const Int32 Auto = 1;

		public const Int32 Avoid = 2;
        
		private readonly StringSegmentTable<IAttributeValue> keywords =
			AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto", 2, "avoid");
        
		internal BreakInsideAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}

	/// <summary>
	/// Parses inherit, auto or an integer. It also implements IAttributeReader, so it can serve as
	/// one of OrderedPairAttribute's readers.
	/// </summary>
	internal class AutoOrNumberAttribute : CssValueParser, IAttributeReader
	{
		public const Int32 Inherit = 0;

		public const Int32 Auto = 1;

		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "auto");

		internal AutoOrNumberAttribute(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords) || TryParseInteger(text, node))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}

		/// <summary>
		/// Reader form: a keyword from the table first, then an integer wrapped in an
		/// IntegerAttribute. It returns null when neither matches.
		/// </summary>
		public IAttributeValue Read(NumberReader text, ref Int32 position, ref Int32 state, IXmlNode node)
		{
			IAttributeValue result = ReadTableValue(text, ref position, ref state, node, keywords);
			if (result != null)
			{
				return result;
			}

			Int32 number;
			if (text.TryParseInt(ref position, out number))
			{
				return new IntegerAttribute(number);
			}

			return null;
		}
	}

	/// <summary>
	/// Whole-text parser for inherit or normal, falling back to a number through TryParseNumber.
	/// </summary>
	internal class FontVariantAttribute2 : CssValueParser
	{
		public const Int32 Inherit = 0;

		public const Int32 Normal = 1;

		private readonly StringSegmentTable<IAttributeValue> keywords = AttributeDefinition.CreateValueTable(0, "inherit", 1, "normal");

		internal FontVariantAttribute2(Tag tag, Tag alternateTag)
			: base(tag, alternateTag)
		{
		}

		public override void Parse(NumberReader text, IXmlNode node, IXmlLineInfo lineInfo, ParseContext context)
		{
			if (TryParseKeyword(text, node, keywords) || TryParseNumber(text, node))
			{
				return;
			}

			ReportUnknownValue(text, node, lineInfo, context);
		}
	}
}
