/*
 * Declares keyword-valued attribute definitions. Each class owns a table from keyword text to its
 * public int codes and, in most classes, takes its default from one entry of that table in the
 * constructor. Parse looks the value up in the table, sometimes with a fallback to an integer,
 * number or token, and passes anything else to ReportUnknownValue. Some classes also set
 * InheritByDefault. RegionNameAttribute sets no fixed default and overrides GetDefault to pick one
 * from the element's name code.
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

	class ConsiderShiftsAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int ConsiderShifts = 1;
		public const int DisregardShifts = 2;

		/// <summary>
		/// Field initializers run before the constructor body, so the constructor can read its
		/// default from this table.
		/// </summary>
		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(
				Inherit, "inherit",
				ConsiderShifts, "consider-shifts",
				DisregardShifts, "disregard-shifts");

		internal ConsiderShiftsAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is the 'consider-shifts' entry, with InheritByDefault on.
			DefaultValue2 = attributeOptions["consider-shifts"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// Only the table's three keywords are accepted; there is no numeric fallback.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LineStackingStrategyAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int LineHeight = 1;
		public const int FontHeight = 2;
		public const int MaxHeight = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit",
				LineHeight, "line-height",
				FontHeight, "font-height",
				MaxHeight, "max-height");

		internal LineStackingStrategyAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is the 'max-height' entry rather than the first code after inherit.
			DefaultValue2 = attributeOptions["max-height"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LimitLengthAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int NoLimit = 1;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", NoLimit, "no-limit");

		internal LimitLengthAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			DefaultValue2 = attributeOptions["no-limit"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// The keyword lookup runs first; an integer is tried only if it fails, and the value
			// is reported only if both fail.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions)
				&& !TryParseInteger(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ScaleModeAttribute : CssValueAttribute
	{
		/// <summary>
		/// There is no inherit code here; the codes start at 1.
		/// </summary>
		public const int Auto = 1;
		public const int Paginate = 2;
		public const int BoundedInOneDimension = 3;
		public const int Unbounded = 4;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Auto, "auto", Paginate, "paginate",
				BoundedInOneDimension, "bounded-in-one-dimension", Unbounded, "unbounded");

		internal ScaleModeAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto'; InheritByDefault is not set.
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class BorderMergeAttribute : CssValueAttribute
	{
		public const int Merge = 1;
		public const int LeaveSeparate = 2;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Merge, "merge", LeaveSeparate, "leave-separate");

		internal BorderMergeAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'merge', with InheritByDefault on.
			DefaultValue2 = attributeOptions["merge"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class PageParityAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Odd = 1;
		public const int Even = 2;
		public const int Any = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", Odd, "odd",
				Even, "even", Any, "any");

		internal PageParityAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'any'; as with the other pure keyword classes, Parse accepts nothing
			// outside the table.
			DefaultValue2 = attributeOptions["any"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class OverflowAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Visible = 1;
		public const int Hidden = 2;
		public const int Scroll = 3;
		public const int ErrorIfOverflow = 4;
		public const int Repeat = 5;
		public const int Auto = 6;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				Visible, "visible",
				Hidden, "hidden",
				Scroll, "scroll",
				ErrorIfOverflow, "error-if-overflow",
				Repeat, "repeat",
				Auto, "auto" });

		internal OverflowAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'auto', the last entry in the table.
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class BlankFilterAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int All = 1;
		public const int Normal = 2;
		public const int NonBlank = 3;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", All, "all",
				Normal, "normal", NonBlank, "non-blank");

		internal BlankFilterAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'all', not 'normal'.
			DefaultValue2 = attributeOptions["all"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class LinkAttribute : CssValueAttribute
	{
		public const int Link = 1;
		public const int NoLink = 2;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Link, "link", NoLink, "no-link");

		internal LinkAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'no-link', with InheritByDefault on.
			DefaultValue2 = attributeOptions["no-link"];
			InheritByDefault = true;
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class PageSelectAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Only = 1;
		public const int First = 2;
		public const int Last = 3;
		public const int Rest = 4;
		public const int Any = 5;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				Only, "only",
				First, "first",
				Last, "last",
				Rest, "rest",
				Any, "any" });

		internal PageSelectAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			// The default is 'any'; six keywords, including inherit, are accepted.
			DefaultValue2 = attributeOptions["any"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			if (!TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class ContentLengthAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int Auto = 1;
		public const int Indefinite = 2;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(Inherit, "inherit", Auto, "auto", Indefinite, "indefinite");

		internal ContentLengthAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
			DefaultValue2 = attributeOptions["auto"];
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// A number is tried before the keywords, the opposite of the order in
			// LimitLengthAttribute.
			if (!TryParseNumber(value, correspondingElement)
				&& !TryParseKeyword(value, correspondingElement, attributeOptions))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}
	}

	class RegionNameAttribute : CssValueAttribute
	{
		public const int Inherit = 0;
		public const int XslRegionBody = 1;
		public const int XslRegionStart = 2;
		public const int XslRegionEnd = 3;
		public const int XslRegionBefore = 4;
		public const int XslRegionAfter = 5;

		private readonly StringSegmentTable<IAttributeValue> attributeOptions
			= CreateValueTable(new object[] {
				Inherit, "inherit",
				XslRegionBody, "xsl-region-body",
				XslRegionStart, "xsl-region-start",
				XslRegionEnd, "xsl-region-end",
				XslRegionBefore, "xsl-region-before",
				XslRegionAfter, "xsl-region-after" });

		/// <summary>
		/// No DefaultValue2 is set; the default comes from GetDefault instead.
		/// </summary>
		internal RegionNameAttribute(Tag tagBeforeName, Tag tagAfterName)
			: base(tagBeforeName, tagAfterName)
		{
		}

		public override void Parse(
			NumberReader value, IXmlNode correspondingElement, IXmlLineInfo lineInfo, ParseContext treeBuilder)
		{
			// The keyword lookup runs before the token parse, so the six region keywords take the
			// table's value, and any other token is kept as a token.
			if (!TryParseKeyword(value, correspondingElement, attributeOptions)
				&& !TryParseToken(value, correspondingElement))
				ReportUnknownValue(value, correspondingElement, lineInfo, treeBuilder);
		}

		/// <summary>
		/// Picks a default by the element's name code: each of five codes maps to one region
		/// keyword, and any other element gets null, meaning no default.
		/// </summary>
		protected override IAttributeValue GetDefault(IXmlNode correspondingElement)
		{
			switch (correspondingElement.Name.LocalName.Code)
			{
				case 4343:
					return attributeOptions["xsl-region-body"];
				case 4342:
					return attributeOptions["xsl-region-before"];
				case 4341:
					return attributeOptions["xsl-region-after"];
				case 4351:
					return attributeOptions["xsl-region-start"];
				case 4345:
					return attributeOptions["xsl-region-end"];
				default:
					return null;
			}
		}
	}

	#endregion
}
