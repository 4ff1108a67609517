/*
 * Declares more keyword-valued attribute definitions, each built the same way: a field table maps
 * keyword text to public int codes, and the constructor takes a default from that table. Parse
 * accepts a table keyword and, in three classes, falls back to a unitless number, an integer or a
 * length, in a fixed order. LinefeedTreatmentAttribute also ORs bit 4 into the node's Depth after
 * a successful parse. Inherit, where present, is code 0 and is reached only through the keyword
 * table.
 */
#region Using Directives
using System;
using Dalronia.Xml.Attributes;
using System.Xml;
using Dalronia.Collections;
#endregion

namespace Dalronia.Xml.Css.Attributes
{
	#region Attribute-name plus attribute-value specific

	class ForcePageAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Even = 2;
		public const int Odd = 3;
		public const int EndOnEven = 4;
		public const int EndOnOdd = 5;
		public const int NoForce = 6;

		/// <summary>
		/// Seven keywords are accepted, and Inherit is code 0.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				Auto, "auto",
				Even, "even",
				Odd, "odd",
				EndOnEven, "end-on-even",
				EndOnOdd, "end-on-odd",
				NoForce, "no-force" });

		internal ForcePageAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', with no InheritByDefault.
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LimitAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int NoLimit = 1;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", NoLimit, "no-limit");

		internal LimitAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			DefaultValue2 = attributeOptions["no-limit"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Keywords come first, then a unitless number; the default 'no-limit' is inherited by
			// default.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions)
				&& !TryParseUnitless(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class BreakBeforeAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Column = 2;
		public const int Page = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", Auto, "auto",
				Column, "column", Page, "page");

		internal BreakBeforeAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', with InheritByDefault on.
			DefaultValue2 = attributeOptions["auto"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class BreakParityAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int AutoOdd = 2;
		public const int AutoEven = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", Auto, "auto",
				AutoOdd, "auto-odd", AutoEven, "auto-even");

		internal BreakParityAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', with no InheritByDefault.
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// The keyword lookup runs before the integer parse, so 'auto-odd' and the other
			// keywords never reach TryParseInteger.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions)
				&& !TryParseInteger(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class WrapOptionAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int None = 2;
		public const int Line = 3;
		public const int Indent = 4;
		public const int Block = 5;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit", Auto, "auto",
				None, "none", Line, "line",
				Indent, "indent", Block, "block" });

		internal WrapOptionAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', with InheritByDefault on.
			DefaultValue2 = attributeOptions["auto"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ReferenceAreaAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int None = 1;
		public const int ReferenceArea = 2;
		public const int Page = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", None, "none",
				ReferenceArea, "reference-area", Page, "page");

		internal ReferenceAreaAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'none', with InheritByDefault on.
			DefaultValue2 = attributeOptions["none"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LeaderPatternAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Space = 1;
		public const int Rule = 2;
		public const int Dots = 3;
		public const int UseContent = 4;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				Space, "space",
				Rule, "rule",
				Dots, "dots",
				UseContent, "use-content" });

		internal LeaderPatternAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'space', with InheritByDefault on.
			DefaultValue2 = attributeOptions["space"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class AlignmentAttribute2 : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int UseFontMetrics = 1;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", UseFontMetrics, "use-font-metrics");

		internal AlignmentAttribute2(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'use-font-metrics', with InheritByDefault on.
			DefaultValue2 = attributeOptions["use-font-metrics"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// A length is tried before the keywords, the opposite of LimitAttribute, where the
			// keywords come first.
			if (!TryParseLength(value, correspondingElement)
				&& !TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LetterSchemeAttribute : CssValueAttribute
	{
		/// <summary>
		/// There is no inherit code here; the codes start at 1.
		/// </summary>
		public const int Auto = 1;
		public const int Alphabetic = 2;
		public const int Traditional = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Auto, "auto", Alphabetic, "alphabetic",
				Traditional, "traditional");

		internal LetterSchemeAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', with no InheritByDefault.
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LinefeedTreatmentAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Ignore = 1;
		public const int Preserve = 2;
		public const int TreatAsSpace = 3;
		public const int TreatAsZeroWidthSpace = 4;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				Ignore, "ignore",
				Preserve, "preserve",
				TreatAsSpace, "treat-as-space",
				TreatAsZeroWidthSpace, "treat-as-zero-width-space" });

		internal LinefeedTreatmentAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'treat-as-space', with InheritByDefault on.
			DefaultValue2 = attributeOptions["treat-as-space"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// OnAttach runs only after a keyword matched; an unknown value is reported and the
			// early return leaves bit 4 clear.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
			{
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
				return;
			}

			OnAttach(correspondingElement);
		}

		public override void OnAttach(IXmlNode correspondingElement)
		{
			// OR-ing leaves the other Depth bits as they were, so calling this more than once
			// changes nothing.
			correspondingElement.Depth |= 4;
		}
	}

	#endregion
}
