/*
 * Defines attribute definitions that turn the text of an attribute into a typed value on an XML
 * node. Each class tries some base TryParse helpers in a fixed order and calls ReportUnknownValue
 * when none succeeds. Several classes call OnAttach after a successful parse to OR a bit into the
 * node's Depth. KeepTogetherAttribute.ResolveKeep later tests bit 32 before folding keep values
 * into a SizeSpec. IdAttribute also records each accepted id in the context's NodesByName map, and
 * checks that map for duplicates. The classes in the nested Formatting namespace do not set a bit:
 * their OnAttach calls the CssValueParser they were given.
 */
#region Using Directives
using System;
using Dalronia.Xml.Attributes;
using System.Xml;
using Dalronia.Formatting;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Collections;
#endregion

namespace Dalronia.Xml.Css.Attributes
{
	#region Element-name or pair of element-names only

	/// <summary>
	/// Stores an element's id as a StringAttribute and registers it in NodesByName, keeping each id
	/// bound to at most one element.
	/// </summary>
	class IdAttribute : CssValueAttribute
	{
		#region Constructors
		internal IdAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		#endregion

		#region Methods
		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Trimming comes first, so a value made only of whitespace counts as empty and is
			// dropped with no attribute set and no warning.
			value = value.Trim();
			if (value.Length > 0)
			{
				string id = value.ToString();
				// For a duplicate id the first element keeps the name. This element gets only a
				// warning, and the early return leaves it with no id attribute.
				if (treeBuilder.NodesByName.ContainsKey(id))
				{
					treeBuilder.Log.WarningInXml(
						correspondingElement.UnknownAttribute,
						"Element with given id already exists.",
						correspondingElement,
						lineInfo,
						value,
						this);
					return;
				}

				// Both steps run only for a new id, so the id attributes on nodes and the entries
				// in NodesByName stay in step.
				correspondingElement.Attributes[this] = new StringAttribute(id);
				treeBuilder.NodesByName.Add(id, correspondingElement);
			}
		}

		#endregion
	}

	/// <summary>
	/// Tries a percentage before inherit; the default is 100 of kind Percent2, with
	/// InheritByDefault switched on.
	/// </summary>
	class PercentageLengthAttribute : CssValueAttribute
	{
		public PercentageLengthAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(100d, AttributeKind.Percent2);
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParsePercentage(value, correspondingElement)
				&& !TryParseInherit(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	/// <summary>
	/// Parses a keep strength given as a number or a keyword; ResolveKeep later merges such
	/// strengths from several attributes into a SizeSpec.
	/// </summary>
	class KeepTogetherAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Always = 2;

		/// <summary>
		/// Value compares value.Type against these same Auto and Always codes, so the table and the
		/// constants must agree.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", Auto, "auto", Always, "always");

		public KeepTogetherAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// A number is tried before the keywords. Only a successful parse reaches OnAttach, so
			// an invalid value leaves bit 32 clear and ResolveKeep skips the element.
			if (!TryParseNumber(value, correspondingElement)
				&& !TryParseKeyword(value, correspondingElement, attributeOptions))
			{
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
				return;
			}

			OnAttach(correspondingElement);
		}

		public override void OnAttach(IXmlNode correspondingElement)
		{
			// Sets the bit that ResolveKeep tests; OR-ing keeps bits set by other attributes, and
			// repeating the call changes nothing.
			correspondingElement.Depth |= 32;
		}

		#region Static Methods

		/// <summary>
		/// Turns a keep-style attribute into a float where larger is stronger. Always gives
		/// positive infinity, and Type -1 is read as a length with no kind or context. Auto,
		/// Inherit, any other Type, or a missing value gives negative infinity, which can never
		/// raise a Math.Max result in ResolveKeep.
		/// </summary>
		private static float Value(IXmlNode correspondingElement, AttributeDefinition attribute)
		{
			IAttributeValue value = attribute.GetAttribute(correspondingElement);
			if (value != null)
			{
				switch (value.Type)
				{
					case Auto: return float.NegativeInfinity;
					case Always: return float.PositiveInfinity;
					case -1:
						return (float)((Dalronia.Xml.Attributes.LengthAttribute)value).GetLength(
							AttributeKind.None, null, null);
				}
			}

			return float.NegativeInfinity;
		}

		/// <summary>
		/// Only raises the sizeSpec fields, never lowers them, and writes them back through the ref
		/// parameter. For example, keep 'auto' (negative infinity) with a line value of 3 and
		/// RawLength 1 gives RawLength 3, while keep 'always' sets RawLength, RawWeight and Page
		/// all to positive infinity. Leading and trailing attributes may be null, which skips their
		/// flag step.
		/// </summary>
		public static void ResolveKeep(IXmlNode correspondingElement,
			AttributeDefinition leadingAttribute, AttributeDefinition trailingAttribute,
			AttributeDefinition keepAttribute, AttributeDefinition lineAttribute, AttributeDefinition pageAttribute,
			AttributeDefinition columnAttribute, ref SizeSpec sizeSpec)
		{
			// A null element, or one without bit 32 (set by KeepTogetherAttribute.OnAttach),
			// leaves sizeSpec unchanged.
			if (correspondingElement == null || (correspondingElement.Depth & 32) == 0) return;
			float localKeep = Value(correspondingElement, keepAttribute);
			// The pairing is fixed: RawLength takes the line attribute, RawWeight the column
			// attribute and Page the page attribute, each also compared with the element's own
			// keep value.
			sizeSpec.RawLength = Math.Max(sizeSpec.RawLength,
				Math.Max(localKeep, Value(correspondingElement, lineAttribute)));
			sizeSpec.RawWeight = Math.Max(sizeSpec.RawWeight,
				Math.Max(localKeep, Value(correspondingElement, columnAttribute)));
			sizeSpec.Page = Math.Max(sizeSpec.Page,
				Math.Max(localKeep, Value(correspondingElement, pageAttribute)));

			if (leadingAttribute != null)
			{
				IAttributeValue value = leadingAttribute.GetAttribute(correspondingElement);
				// Types 2 to 5 each set one flag; any other Type leaves sizeSpec as it is.
				switch (value.Type)
				{
					case 2:
						sizeSpec.IsContent = true;
						break;
					case 3:
						sizeSpec.IsParagraph = true;
						break;
					case 4:
						sizeSpec.IsFooter = true;
						break;
					case 5:
						sizeSpec.IsHeader = true;
						break;
					default:
						break;
				}
			}
			if (trailingAttribute != null)
			{
				IAttributeValue value = trailingAttribute.GetAttribute(correspondingElement);
				// This mapping differs from the leading one: Type 2 sets IsParagraph rather than
				// IsContent, and Type 3 sets Priority to positive infinity rather than a flag.
				switch (value.Type)
				{
					case 2:
						sizeSpec.IsParagraph = true;
						break;
					case 3:
						sizeSpec.Priority = float.PositiveInfinity;
						break;
					case 4:
						sizeSpec.IsFooter = true;
						break;
					case 5:
						sizeSpec.IsHeader = true;
						break;
					default:
						break;
				}
			}
		}

		#endregion
	}

	class DimensionAttribute : CssValueAttribute
	{
		public DimensionAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Inherit is tried before a length; there is no default value.
			if (!TryParseInherit(value, correspondingElement) &&
				!TryParseLength(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ZeroOrLengthAttribute : CssValueAttribute
	{
		public ZeroOrLengthAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Only TryParseToken is tried; there is no inherit, length or keyword fallback.
			if (!TryParseToken(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class MinimumLinesAttribute : CssValueAttribute
	{
		public MinimumLinesAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is the plain number 1, and only unitless values parse.
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(1d);
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseUnitless(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class FontSizeAttribute2 : CssValueAttribute
	{
		public FontSizeAttribute2(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 24 of kind Percent with InheritByDefault on; a length is tried before
			// inherit.
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(24d, AttributeKind.Percent);
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseLength(value, correspondingElement)
				&& !TryParseInherit(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class TextIndentAttribute : CssValueAttribute
	{
		public TextIndentAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 6 of kind Percent with InheritByDefault on; as in FontSizeAttribute2,
			// length comes before inherit.
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(6d, AttributeKind.Percent);
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseLength(value, correspondingElement)
				&& !TryParseInherit(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ReferenceOrientationAttribute : CssValueAttribute
	{
		public const int Inherit = 0;

		/// <summary>
		/// Only these eight exact strings are accepted, so an angle such as 45 or 360 fails the
		/// lookup and is reported. The table mixes an int code for inherit with IntegerAttribute
		/// instances for the angles.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				new IntegerAttribute(0), "0",
				new IntegerAttribute(90), "90",
				new IntegerAttribute(180), "180",
				new IntegerAttribute(270), "270",
				new IntegerAttribute(-90), "-90",
				new IntegerAttribute(-180), "-180",
				new IntegerAttribute(-270), "-270" });

		public ReferenceOrientationAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// Field initializers run before the constructor body, so the '0' entry already exists
			// when it is picked as the default.
			DefaultValue2 = attributeOptions["0"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ScaleAttribute2 : CssValueAttribute
	{
		public ScaleAttribute2(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(1d, AttributeKind.Percent);
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Only TryParseNumber is tried, even though InheritByDefault is on.
			if (!TryParseNumber(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class AvoidBreakAttribute : CssValueAttribute
	{
		public AvoidBreakAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseInherit(value, correspondingElement)
				&& !TryParseNumber(value, correspondingElement))
			{
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
				return;
			}

			// Bit 8 is set only after inherit or a number parsed; AvoidColumnBreakAttribute and
			// OptionalLengthAttribute set the same bit.
			OnAttach(correspondingElement);
		}

		public override void OnAttach(IXmlNode correspondingElement)
		{
			correspondingElement.Depth |= 8;
		}
	}

	class AvoidColumnBreakAttribute : CssValueAttribute
	{
		public AvoidColumnBreakAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseInherit(value, correspondingElement)
				&& !TryParseLength(value, correspondingElement))
			{
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
				return;
			}

			OnAttach(correspondingElement);
		}

		public override void OnAttach(IXmlNode correspondingElement)
		{
			correspondingElement.Depth |= 8;
		}
	}

	class ContentHeightAttribute : CssValueAttribute
	{
		public ContentHeightAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Inherit is tried before a URI.
			if (!TryParseInherit(value, correspondingElement)
				&& !TryParseUri(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class OptionalLengthAttribute : CssValueAttribute
	{
		public OptionalLengthAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 0 of kind Percent with InheritByDefault on; parsing tries inherit,
			// then a length, before bit 8 is set.
			DefaultValue2 = new Dalronia.Xml.Attributes.NumberAttribute(0d, AttributeKind.Percent);
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseInherit(value, correspondingElement)
				&& !TryParseLength(value, correspondingElement))
			{
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
				return;
			}

			OnAttach(correspondingElement);
		}

		public override void OnAttach(IXmlNode correspondingElement)
		{
			correspondingElement.Depth |= 8;
		}

		/// <summary>
		/// A value whose Type is 0 is returned as null, so callers see no value; any other value
		/// passes through unchanged.
		/// </summary>
		public override IAttributeValue GetAttribute(IXmlNode correspondingElement, IAttributeValue value)
		{
			if (value.Type == 0)
				return null;
			return value;
		}
	}

	class FallbackAttribute : CssValueAttribute
	{
		public FallbackAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Only a string is accepted.
			if (!TryParseString(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	#endregion

	namespace Formatting
	{
		class ConditionalityAttribute : CssValueAttribute
		{
			public const int Discard = 1;
			public const int Retain = 2;

			/// <summary>
			/// The parser that receives OnAttach after each successful parse, so this attribute
			/// sets no Depth bit of its own.
			/// </summary>
			private readonly CssValueParser containingInfo;

			/// <summary>
			/// The table holds only 'discard' and 'retain', coded 1 and 2.
			/// </summary>
			private readonly StringSegmentTable<IAttributeValue> attributeOptions
				= CreateValueTable(Discard, "discard", Retain, "retain");

			internal ConditionalityAttribute(Tag tagBeforeName, Tag tagAfterName,
				CssValueParser containingInfo)
				: base(tagBeforeName, tagAfterName)
			{
				this.containingInfo = containingInfo;
			}

			public override void Parse(
				NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
			{
				if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				{
					ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
					return;
				}

				OnAttach(correspondingElement);
			}

			public override void OnAttach(IXmlNode correspondingElement)
			{
				containingInfo.OnAttach(correspondingElement);
			}
		}

		class ConditionalBreakAttribute : CssValueAttribute
		{
			private readonly CssValueParser containingInfo;

			internal ConditionalBreakAttribute(Tag tagBeforeName, Tag tagAfterName,
				CssValueParser containingInfo)
				: base(tagBeforeName, tagAfterName)
			{
				this.containingInfo = containingInfo;
			}

			public override void Parse(
				NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
			{
				// Only a length is accepted; OnAttach is forwarded only after it parses.
				if (!TryParseLength(value, correspondingElement))
				{
					ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
					return;
				}

				OnAttach(correspondingElement);
			}

			public override void OnAttach(IXmlNode correspondingElement)
			{
				containingInfo.OnAttach(correspondingElement);
			}
		}

		class ForceAttribute : CssValueAttribute
		{
			public const int Forced = 1;

			private readonly CssValueParser containingInfo;

			private readonly StringSegmentTable<IAttributeValue> attributeOptions
				= CreateValueTable(Forced, "force");

			internal ForceAttribute(Tag tagBeforeName, Tag tagAfterName,
				CssValueParser containingInfo)
				: base(tagBeforeName, tagAfterName)
			{
				this.containingInfo = containingInfo;
			}

			public override void Parse(
				NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
			{
				// An integer is tried before the 'force' keyword; either one leads to the
				// forwarded OnAttach.
				if (!TryParseInteger(value, correspondingElement)
					&& !TryParseKeyword(value, correspondingElement, attributeOptions))
				{
					ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
					return;
				}

				OnAttach(correspondingElement);
			}

			public override void OnAttach(IXmlNode correspondingElement)
			{
				containingInfo.OnAttach(correspondingElement);
			}
		}
	}
}
