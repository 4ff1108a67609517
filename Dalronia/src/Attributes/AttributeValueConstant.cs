/*
 * Parses keyword-valued attributes, turning a fixed set of spelled keywords into small integer
 * codes that are also public constants. Every class follows one pattern. Its Parse passes the
 * reader, the node and that instance's keyword table to the inherited TryParseKeyword, and calls
 * ReportUnknownValue with the line info and parse context only when that returns false.
 * AttributeDefinition.CreateLooseValueTable builds each table from a flat array of
 * code-then-keyword pairs, so each constant must equal the code paired with its keyword.
 * ColorNameAttribute can also build sRGB ColorValue objects for two of its codes.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Dalronia.Xml;
using Dalronia.Collections;

namespace Dalronia.Attributes
{
	#region ShapeTypeAttribute

	/// <summary>
	/// Parses a shape keyword into one of three codes, 0 to 2. Each code is paired with its keyword
	/// in the keywords table at the end of this class.
	/// </summary>
	internal class ShapeTypeAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		/// <summary>
		/// The parameterless constructor makes no base call of its own, but the keyword table below
		/// is still built, because field initializers run on every construction.
		/// </summary>
		public ShapeTypeAttribute() {}

		/// <summary>
		/// Passes both tags unchanged to the base parser. This class keeps no tag of its own, so
		/// anything that reads them goes through the base.
		/// </summary>
		internal ShapeTypeAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// A successful parse yields these codes, so each must stay equal to the integer paired
		/// with its keyword in the table. Renumbering a constant without its table entry makes the
		/// constant and the parsed value disagree.
		/// </summary>
		public const int Circle = 0;
		public const int Rect = 1;
		public const int Shape = 2;

		/// <summary>
		/// Tries the keyword lookup first and reports only on a miss. A recognised value produces
		/// no report, and an unrecognised one produces exactly one ReportUnknownValue call.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Pairs are listed as code then keyword. For example, 2 is paired with "shape" and matches
		/// the Shape constant.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "circle",
			1, "rect",
			2, "shape"
		});
	}

	#endregion

	#region PatternFillAttribute

	/// <summary>
	/// Parses a pattern fill keyword into one of nineteen codes, 1 through 19. No entry in its
	/// table uses code 0.
	/// </summary>
	internal class PatternFillAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public PatternFillAttribute() {}

		internal PatternFillAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// DarkDown is 19 even though "darkDown" is the first pair in the table. The code comes
		/// from the number written in each pair, not from the pair's position, and this constant
		/// has to track that number.
		/// </summary>
		public const int DarkDown = 19;

		/// <summary>
		/// The remaining eighteen keywords take codes 1 to 18 in listed order. For example,
		/// "darkGray" is 1, "gray0625" is 7 and "solid" is 18.
		/// </summary>
		public const int DarkGray = 1;
		public const int DarkGrid = 2;
		public const int DarkHorizontal = 3;
		public const int DarkTrellis = 4;
		public const int DarkUp = 5;
		public const int DarkVertical = 6;
		public const int Gray0625 = 7;
		public const int Gray125 = 8;
		public const int LightDown = 9;
		public const int LightGray = 10;
		public const int LightGrid = 11;
		public const int LightHorizontal = 12;
		public const int LightTrellis = 13;
		public const int LightUp = 14;
		public const int LightVertical = 15;
		public const int MediumGray = 16;
		public const int None = 17;
		public const int Solid = 18;

		/// <summary>
		/// Same lookup-then-report flow as the other parsers here, using this class's
		/// nineteen-entry table.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Any new pattern keyword needs both a pair here and a matching constant above. Otherwise
		/// code that compares against the constants cannot recognise the parsed value.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			19, "darkDown",
			1, "darkGray",
			2, "darkGrid",
			3, "darkHorizontal",
			4, "darkTrellis",
			5, "darkUp",
			6, "darkVertical",
			7, "gray0625",
			8, "gray125",
			9, "lightDown",
			10, "lightGray",
			11, "lightGrid",
			12, "lightHorizontal",
			13, "lightTrellis",
			14, "lightUp",
			15, "lightVertical",
			16, "mediumGray",
			17, "none",
			18, "solid"
		});
	}

	#endregion

	#region AnchorModeAttribute

	/// <summary>
	/// Parses an anchor mode keyword into code 0 or 1.
	/// </summary>
	internal class AnchorModeAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public AnchorModeAttribute() {}

		internal AnchorModeAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Center is paired with the short keyword "ctr", so the constant name and the accepted
		/// text differ. The text "center" is not listed in this table.
		/// </summary>
		public const int Center = 0;
		public const int In = 1;

		/// <summary>
		/// Lookup against the two-entry table; anything other than the listed spellings goes to
		/// ReportUnknownValue.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Code 0 is "ctr" and code 1 is "in", matching Center and In above.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "ctr",
			1, "in"
		});
	}

	#endregion

	#region JustificationAttribute

	/// <summary>
	/// Parses a justification keyword into one of four codes, 0 to 3.
	/// </summary>
	internal class JustificationAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public JustificationAttribute() {}

		internal JustificationAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// The codes follow the table's listed order. For example, "distributed" is 1 and the
		/// camel-cased "noControl" is 3 (NoControl).
		/// </summary>
		public const int Center = 0;
		public const int Distributed = 1;
		public const int Left = 2;
		public const int NoControl = 3;

		/// <summary>
		/// Lookup-then-report, as in the other parsers; a miss on all four keywords gives one
		/// report.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Keeping these pairs and the constants above in step is the only link between the parsed
		/// code and its name.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "center",
			1, "distributed",
			2, "left",
			3, "noControl"
		});
	}

	#endregion

	#region KanaConversionAttribute

	/// <summary>
	/// Parses a kana conversion keyword into one of four codes, 0 to 3.
	/// </summary>
	internal class KanaConversionAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public KanaConversionAttribute() {}

		internal KanaConversionAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Codes are paired with keywords in table order: "fullwidthKatakana" is 0 and
		/// "noConversion" is 3.
		/// </summary>
		public const int FullwidthKatakana = 0;
		public const int HalfwidthKatakana = 1;
		public const int Hiragana = 2;
		public const int NoConversion = 3;

		/// <summary>
		/// Delegates to TryParseKeyword with this class's table and reports only when no keyword
		/// matched.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "fullwidthKatakana",
			1, "halfwidthKatakana",
			2, "Hiragana",
			3, "noConversion"
		});
	}

	#endregion

	#region FrameStyleAttribute

	/// <summary>
	/// Parses a frame style keyword into one of seven codes, 0 to 6.
	/// </summary>
	internal class FrameStyleAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public FrameStyleAttribute() {}

		internal FrameStyleAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Each code is the digit in its keyword minus one. For example, "frameStyle1" gives 0 and
		/// "frameStyle7" gives 6. Adding a style means extending both this run and the table.
		/// </summary>
		public const int FrameStyle1 = 0;
		public const int FrameStyle2 = 1;
		public const int FrameStyle3 = 2;
		public const int FrameStyle4 = 3;
		public const int FrameStyle5 = 4;
		public const int FrameStyle6 = 5;
		public const int FrameStyle7 = 6;

		/// <summary>
		/// Same lookup-then-report flow; a keyword such as "frameStyle8" is not in the table and is
		/// reported.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "frameStyle1",
			1, "frameStyle2",
			2, "frameStyle3",
			3, "frameStyle4",
			4, "frameStyle5",
			5, "frameStyle6",
			6, "frameStyle7"
		});
	}

	#endregion

	#region PictureLayoutAttribute

	/// <summary>
	/// Parses a picture layout keyword into one of seven codes, 0 to 6.
	/// </summary>
	internal class PictureLayoutAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public PictureLayoutAttribute() {}

		internal PictureLayoutAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Several keywords start with a digit, which a C# identifier cannot. The constants
		/// therefore spell the number out: "1pic" is OnePic (0), "4picTitle" is FourPicTitle (5)
		/// and "fitToSlide" is FitToSlide (6).
		/// </summary>
		public const int OnePic = 0;
		public const int OnePicTitle = 1;
		public const int TwoPic = 2;
		public const int TwoPicTitle = 3;
		public const int FourPic = 4;
		public const int FourPicTitle = 5;
		public const int FitToSlide = 6;

		/// <summary>
		/// Looks the text up in the layout table and reports it when none of the seven keywords
		/// match.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Codes run in pairs of plain and titled layouts, so each titled variant is one more than
		/// its plain form, as with "2pic" at 2 and "2picTitle" at 3.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "1pic",
			1, "1picTitle",
			2, "2pic",
			3, "2picTitle",
			4, "4pic",
			5, "4picTitle",
			6, "fitToSlide"
		});
	}

	#endregion

	#region StretchModeAttribute

	/// <summary>
	/// Parses a stretch mode keyword into one of three codes, 0 to 2.
	/// </summary>
	internal class StretchModeAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public StretchModeAttribute() {}

		internal StretchModeAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// "stack" is 0, "stackScale" is 1 and "stretch" is 2, in the same order as the table.
		/// </summary>
		public const int Stack = 0;
		public const int StackScale = 1;
		public const int Stretch = 2;

		/// <summary>
		/// Lookup-then-report against the three-entry table.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "stack",
			1, "stackScale",
			2, "stretch"
		});
	}

	#endregion

	#region TableLayoutAttribute

	/// <summary>
	/// Parses a table layout keyword into one of three codes, 0 to 2.
	/// </summary>
	internal class TableLayoutAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public TableLayoutAttribute() {}

		internal TableLayoutAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Default is code 0 and is paired with the keyword "default". It is a parsed value like
		/// the others, not a fallback chosen by this class.
		/// </summary>
		public const int Default = 0;
		public const int Fixed = 1;
		public const int Variable = 2;

		/// <summary>
		/// No keyword match means ReportUnknownValue is called; this method substitutes no value
		/// itself.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "default",
			1, "fixed",
			2, "variable"
		});
	}

	#endregion

	#region ObjectDisplayAttribute

	/// <summary>
	/// Parses an object display keyword into one of seven codes, 0 to 6.
	/// </summary>
	internal class ObjectDisplayAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public ObjectDisplayAttribute() {}

		internal ObjectDisplayAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		public const int All = 0;
		public const int Button = 1;
		public const int Data = 2;
		/// <summary>
		/// None here is 3, while PatternFillAttribute.None is 17. Each class has its own code
		/// space, so codes must not be compared across classes.
		/// </summary>
		public const int None = 3;
		public const int Normal = 4;
		public const int Origin = 5;
		public const int TopRight = 6;

		/// <summary>
		/// Same lookup-then-report flow, using the seven object display keywords.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// "topRight" at 6 is the only camel-cased keyword in this table. It is matched to
		/// TopRight.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "all",
			1, "button",
			2, "data",
			3, "none",
			4, "normal",
			5, "origin",
			6, "topRight"
		});
	}

	#endregion

	#region FilterTypeAttribute

	/// <summary>
	/// Parses a filter type keyword into one of sixty-six codes, 0 to 65. The codes follow the
	/// keywords in the table's listed order.
	/// </summary>
	internal class FilterTypeAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public FilterTypeAttribute() {}

		internal FilterTypeAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		public const int CaptionBeginsWith = 0;
		public const int CaptionBetween = 1;
		public const int CaptionContains = 2;
		public const int CaptionEndsWith = 3;
		public const int CaptionEqual = 4;
		public const int CaptionGreaterThan = 5;
		public const int CaptionGreaterThanOrEqual = 6;
		public const int CaptionLessThan = 7;
		public const int CaptionLessThanOrEqual = 8;
		public const int CaptionNotBeginsWith = 9;
		public const int CaptionNotBetween = 10;
		public const int CaptionNotContains = 11;
		public const int CaptionNotEndsWith = 12;
		public const int CaptionNotEqual = 13;
		/// <summary>
		/// Count is the filter code 14 paired with "count". It is not a count of the entries in
		/// this class.
		/// </summary>
		public const int Count = 14;
		public const int DateBetween = 15;
		public const int DateEqual = 16;
		public const int DateNewerThan = 17;
		public const int DateNewerThanOrEqual = 18;
		public const int DateNotBetween = 19;
		public const int DateNotEqual = 20;
		public const int DateOlderThan = 21;
		public const int DateOlderThanOrEqual = 22;
		public const int LastMonth = 23;
		public const int LastQuarter = 24;
		public const int LastWeek = 25;
		public const int LastYear = 26;
		/// <summary>
		/// The month codes follow the listed order of the keywords "M1", "M10", "M11", "M12", "M2"
		/// and so on. Month10 (28) is therefore smaller than Month2 (31), and month codes cannot be
		/// used as month numbers by subtracting 27.
		/// </summary>
		public const int Month1 = 27;
		public const int Month10 = 28;
		public const int Month11 = 29;
		public const int Month12 = 30;
		public const int Month2 = 31;
		public const int Month3 = 32;
		public const int Month4 = 33;
		public const int Month5 = 34;
		public const int Month6 = 35;
		public const int Month7 = 36;
		public const int Month8 = 37;
		public const int Month9 = 38;
		public const int NextMonth = 39;
		public const int NextQuarter = 40;
		public const int NextWeek = 41;
		public const int NextYear = 42;
		public const int Percent = 43;
		/// <summary>
		/// Quarter1 to Quarter4 are the keywords "Q1" to "Q4". They happen to be consecutive, 44 to
		/// 47.
		/// </summary>
		public const int Quarter1 = 44;
		public const int Quarter2 = 45;
		public const int Quarter3 = 46;
		public const int Quarter4 = 47;
		public const int Sum = 48;
		public const int ThisMonth = 49;
		public const int ThisQuarter = 50;
		public const int ThisWeek = 51;
		public const int ThisYear = 52;
		public const int Today = 53;
		public const int Tomorrow = 54;
		public const int Unknown = 55;
		public const int ValueBetween = 56;
		public const int ValueEqual = 57;
		public const int ValueGreaterThan = 58;
		public const int ValueGreaterThanOrEqual = 59;
		public const int ValueLessThan = 60;
		public const int ValueLessThanOrEqual = 61;
		public const int ValueNotBetween = 62;
		public const int ValueNotEqual = 63;
		public const int YearToDate = 64;
		public const int Yesterday = 65;

		/// <summary>
		/// Looks the text up among all sixty-six filter keywords and reports once when none match.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// Inserting a keyword in the middle would mean renumbering every later pair together with
		/// its constant, because the codes run contiguously here.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "captionBeginsWith",
			1, "captionBetween",
			2, "captionContains",
			3, "captionEndsWith",
			4, "captionEqual",
			5, "captionGreaterThan",
			6, "captionGreaterThanOrEqual",
			7, "captionLessThan",
			8, "captionLessThanOrEqual",
			9, "captionNotBeginsWith",
			10, "captionNotBetween",
			11, "captionNotContains",
			12, "captionNotEndsWith",
			13, "captionNotEqual",
			14, "count",
			15, "dateBetween",
			16, "dateEqual",
			17, "dateNewerThan",
			18, "dateNewerThanOrEqual",
			19, "dateNotBetween",
			20, "dateNotEqual",
			21, "dateOlderThan",
			22, "dateOlderThanOrEqual",
			23, "lastMonth",
			24, "lastQuarter",
			25, "lastWeek",
			26, "lastYear",
			27, "M1",
			28, "M10",
			29, "M11",
			30, "M12",
			31, "M2",
			32, "M3",
			33, "M4",
			34, "M5",
			35, "M6",
			36, "M7",
			37, "M8",
			38, "M9",
			39, "nextMonth",
			40, "nextQuarter",
			41, "nextWeek",
			42, "nextYear",
			43, "percent",
			44, "Q1",
			45, "Q2",
			46, "Q3",
			47, "Q4",
			48, "sum",
			49, "thisMonth",
			50, "thisQuarter",
			51, "thisWeek",
			52, "thisYear",
			53, "today",
			54, "tomorrow",
			55, "unknown",
			56, "valueBetween",
			57, "valueEqual",
			58, "valueGreaterThan",
			59, "valueGreaterThanOrEqual",
			60, "valueLessThan",
			61, "valueLessThanOrEqual",
			62, "valueNotBetween",
			63, "valueNotEqual",
			64, "yearToDate",
			65, "yesterday"
		});
	}

	#endregion

	#region FractionAttribute

	/// <summary>
	/// Parses a fraction keyword into one of three codes: "full" 0, "half" 1 and "quarter" 2.
	/// </summary>
	internal class FractionAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public FractionAttribute() {}

		internal FractionAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		public const int Full = 0;
		public const int Half = 1;
		public const int Quarter = 2;

		/// <summary>
		/// Lookup-then-report against the three fraction keywords.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "full",
			1, "half",
			2, "quarter"
		});
	}

	#endregion

	#region PlaceholderTypeAttribute

	/// <summary>
	/// Parses a placeholder type keyword into one of sixteen codes, 1 to 16. No entry uses code 0.
	/// </summary>
	internal class PlaceholderTypeAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public PlaceholderTypeAttribute() {}

		internal PlaceholderTypeAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Body is 16 even though "body" is the first pair in the table. As in
		/// PatternFillAttribute, the code comes from the number in the pair, not from the pair's
		/// position.
		/// </summary>
		public const int Body = 16;

		/// <summary>
		/// Many accepted keywords are short forms of the constant names. Code 3 CenterTitle is
		/// "ctrTitle", 4 Diagram is "dgm", 11 SlideImage is "sldImg" and 14 Table is "tbl". A
		/// maintainer searching for the keyword text should use the table spelling.
		/// </summary>
		public const int Chart = 1;
		public const int ClipArt = 2;
		public const int CenterTitle = 3;
		public const int Diagram = 4;
		public const int DateAndTime = 5;
		public const int Footer = 6;
		public const int Header = 7;
		public const int Media = 8;
		public const int Object = 9;
		public const int Picture = 10;
		public const int SlideImage = 11;
		public const int SlideNumber = 12;
		public const int SubTitle = 13;
		public const int Table = 14;
		public const int Title = 15;

		/// <summary>
		/// Delegates to the keyword lookup and reports the value when none of the sixteen keywords
		/// matched.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			16, "body",
			1, "chart",
			2, "clipArt",
			3, "ctrTitle",
			4, "dgm",
			5, "dt",
			6, "ftr",
			7, "hdr",
			8, "media",
			9, "obj",
			10, "pic",
			11, "sldImg",
			12, "sldNum",
			13, "subTitle",
			14, "tbl",
			15, "title"
		});
	}

	#endregion

	#region CameraPresetAttribute

	/// <summary>
	/// Parses a camera preset keyword into one of sixty-two codes, 0 to 61. The codes follow the
	/// listed order of the keywords.
	/// </summary>
	internal class CameraPresetAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public CameraPresetAttribute() {}

		internal CameraPresetAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Each constant is its keyword with the first letter capitalised. For example,
		/// "isometricOffAxis3Bottom" is IsometricOffAxis3Bottom (10) and "perspectiveRight" is
		/// PerspectiveRight (61).
		/// </summary>
		public const int IsometricBottomDown = 0;
		public const int IsometricBottomUp = 1;
		public const int IsometricLeftDown = 2;
		public const int IsometricLeftUp = 3;
		public const int IsometricOffAxis1Left = 4;
		public const int IsometricOffAxis1Right = 5;
		public const int IsometricOffAxis1Top = 6;
		public const int IsometricOffAxis2Left = 7;
		public const int IsometricOffAxis2Right = 8;
		public const int IsometricOffAxis2Top = 9;
		public const int IsometricOffAxis3Bottom = 10;
		public const int IsometricOffAxis3Left = 11;
		public const int IsometricOffAxis3Right = 12;
		public const int IsometricOffAxis4Bottom = 13;
		public const int IsometricOffAxis4Left = 14;
		public const int IsometricOffAxis4Right = 15;
		public const int IsometricRightDown = 16;
		public const int IsometricRightUp = 17;
		public const int IsometricTopDown = 18;
		public const int IsometricTopUp = 19;
		public const int LegacyObliqueBottom = 20;
		public const int LegacyObliqueBottomLeft = 21;
		public const int LegacyObliqueBottomRight = 22;
		public const int LegacyObliqueFront = 23;
		public const int LegacyObliqueLeft = 24;
		public const int LegacyObliqueRight = 25;
		public const int LegacyObliqueTop = 26;
		public const int LegacyObliqueTopLeft = 27;
		public const int LegacyObliqueTopRight = 28;
		public const int LegacyPerspectiveBottom = 29;
		public const int LegacyPerspectiveBottomLeft = 30;
		public const int LegacyPerspectiveBottomRight = 31;
		public const int LegacyPerspectiveFront = 32;
		public const int LegacyPerspectiveLeft = 33;
		public const int LegacyPerspectiveRight = 34;
		public const int LegacyPerspectiveTop = 35;
		public const int LegacyPerspectiveTopLeft = 36;
		public const int LegacyPerspectiveTopRight = 37;
		public const int ObliqueBottom = 38;
		public const int ObliqueBottomLeft = 39;
		public const int ObliqueBottomRight = 40;
		public const int ObliqueLeft = 41;
		public const int ObliqueRight = 42;
		public const int ObliqueTop = 43;
		public const int ObliqueTopLeft = 44;
		public const int ObliqueTopRight = 45;
		public const int OrthographicFront = 46;
		public const int PerspectiveAbove = 47;
		public const int PerspectiveAboveLeftFacing = 48;
		public const int PerspectiveAboveRightFacing = 49;
		public const int PerspectiveBelow = 50;
		public const int PerspectiveContrastingLeftFacing = 51;
		public const int PerspectiveContrastingRightFacing = 52;
		public const int PerspectiveFront = 53;
		public const int PerspectiveHeroicExtremeLeftFacing = 54;
		public const int PerspectiveHeroicExtremeRightFacing = 55;
		public const int PerspectiveHeroicLeftFacing = 56;
		public const int PerspectiveHeroicRightFacing = 57;
		public const int PerspectiveLeft = 58;
		public const int PerspectiveRelaxed = 59;
		public const int PerspectiveRelaxedModerately = 60;
		public const int PerspectiveRight = 61;

		/// <summary>
		/// Same lookup-then-report flow over the sixty-two preset keywords.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "isometricBottomDown",
			1, "isometricBottomUp",
			2, "isometricLeftDown",
			3, "isometricLeftUp",
			4, "isometricOffAxis1Left",
			5, "isometricOffAxis1Right",
			6, "isometricOffAxis1Top",
			7, "isometricOffAxis2Left",
			8, "isometricOffAxis2Right",
			9, "isometricOffAxis2Top",
			10, "isometricOffAxis3Bottom",
			11, "isometricOffAxis3Left",
			12, "isometricOffAxis3Right",
			13, "isometricOffAxis4Bottom",
			14, "isometricOffAxis4Left",
			15, "isometricOffAxis4Right",
			16, "isometricRightDown",
			17, "isometricRightUp",
			18, "isometricTopDown",
			19, "isometricTopUp",
			20, "legacyObliqueBottom",
			21, "legacyObliqueBottomLeft",
			22, "legacyObliqueBottomRight",
			23, "legacyObliqueFront",
			24, "legacyObliqueLeft",
			25, "legacyObliqueRight",
			26, "legacyObliqueTop",
			27, "legacyObliqueTopLeft",
			28, "legacyObliqueTopRight",
			29, "legacyPerspectiveBottom",
			30, "legacyPerspectiveBottomLeft",
			31, "legacyPerspectiveBottomRight",
			32, "legacyPerspectiveFront",
			33, "legacyPerspectiveLeft",
			34, "legacyPerspectiveRight",
			35, "legacyPerspectiveTop",
			36, "legacyPerspectiveTopLeft",
			37, "legacyPerspectiveTopRight",
			38, "obliqueBottom",
			39, "obliqueBottomLeft",
			40, "obliqueBottomRight",
			41, "obliqueLeft",
			42, "obliqueRight",
			43, "obliqueTop",
			44, "obliqueTopLeft",
			45, "obliqueTopRight",
			46, "orthographicFront",
			47, "perspectiveAbove",
			48, "perspectiveAboveLeftFacing",
			49, "perspectiveAboveRightFacing",
			50, "perspectiveBelow",
			51, "perspectiveContrastingLeftFacing",
			52, "perspectiveContrastingRightFacing",
			53, "perspectiveFront",
			54, "perspectiveHeroicExtremeLeftFacing",
			55, "perspectiveHeroicExtremeRightFacing",
			56, "perspectiveHeroicLeftFacing",
			57, "perspectiveHeroicRightFacing",
			58, "perspectiveLeft",
			59, "perspectiveRelaxed",
			60, "perspectiveRelaxedModerately",
			61, "perspectiveRight"
		});
	}

	#endregion

	#region ColorNameAttribute

	/// <summary>
	/// Parses a color name keyword into one of one hundred forty codes, 0 to 139. For two of these
	/// codes it can also build a concrete sRGB color through CreateColor.
	/// </summary>
	internal class ColorNameAttribute: Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public ColorNameAttribute() {}

		internal ColorNameAttribute(Tag primaryTag, Tag secondaryTag) : base(primaryTag, secondaryTag) {}

		/// <summary>
		/// Codes follow the listed order of the keywords, from "aliceBlue" at 0 to "yellowGreen" at
		/// 139. CreateColor relies on these constants as its case labels.
		/// </summary>
		public const int AliceBlue = 0;
		public const int AntiqueWhite = 1;
		public const int Aqua = 2;
		public const int Aquamarine = 3;
		public const int Azure = 4;
		public const int Beige = 5;
		public const int Bisque = 6;
		public const int Black = 7;
		public const int BlanchedAlmond = 8;
		public const int Blue = 9;
		public const int BlueViolet = 10;
		public const int Brown = 11;
		public const int BurlyWood = 12;
		public const int CadetBlue = 13;
		public const int Chartreuse = 14;
		public const int Chocolate = 15;
		public const int Coral = 16;
		public const int CornflowerBlue = 17;
		public const int Cornsilk = 18;
		public const int Crimson = 19;
		public const int Cyan = 20;
		public const int DeepPink = 21;
		public const int DeepSkyBlue = 22;
		public const int DimGray = 23;
		/// <summary>
		/// The Dk constants (24 to 40) pair with keywords that use the "dk" prefix, for example
		/// "dkBlue" and "dkSlateGray". The accepted text is the short prefix, not a full word.
		/// </summary>
		public const int DkBlue = 24;
		public const int DkCyan = 25;
		public const int DkGoldenrod = 26;
		public const int DkGray = 27;
		public const int DkGreen = 28;
		public const int DkKhaki = 29;
		public const int DkMagenta = 30;
		public const int DkOliveGreen = 31;
		public const int DkOrange = 32;
		public const int DkOrchid = 33;
		public const int DkRed = 34;
		public const int DkSalmon = 35;
		public const int DkSeaGreen = 36;
		public const int DkSlateBlue = 37;
		public const int DkSlateGray = 38;
		public const int DkTurquoise = 39;
		public const int DkViolet = 40;
		public const int DodgerBlue = 41;
		public const int Firebrick = 42;
		public const int FloralWhite = 43;
		public const int ForestGreen = 44;
		public const int Fuchsia = 45;
		public const int Gainsboro = 46;
		public const int GhostWhite = 47;
		public const int Gold = 48;
		public const int Goldenrod = 49;
		public const int Gray = 50;
		public const int Green = 51;
		public const int GreenYellow = 52;
		public const int Honeydew = 53;
		public const int HotPink = 54;
		public const int IndianRed = 55;
		public const int Indigo = 56;
		public const int Ivory = 57;
		public const int Khaki = 58;
		public const int Lavender = 59;
		public const int LavenderBlush = 60;
		public const int LawnGreen = 61;
		public const int LemonChiffon = 62;
		public const int Lime = 63;
		public const int LimeGreen = 64;
		public const int Linen = 65;
		/// <summary>
		/// The Lt constants (66 to 78) pair with "lt"-prefixed keywords such as "ltBlue". The Med
		/// constants starting at 81 pair with "med"-prefixed keywords such as "medBlue".
		/// </summary>
		public const int LtBlue = 66;
		public const int LtCoral = 67;
		public const int LtCyan = 68;
		public const int LtGoldenrodYellow = 69;
		public const int LtGray = 70;
		public const int LtGreen = 71;
		public const int LtPink = 72;
		public const int LtSalmon = 73;
		public const int LtSeaGreen = 74;
		public const int LtSkyBlue = 75;
		public const int LtSlateGray = 76;
		public const int LtSteelBlue = 77;
		public const int LtYellow = 78;
		public const int Magenta = 79;
		public const int Maroon = 80;
		public const int MedAquamarine = 81;
		public const int MedBlue = 82;
		public const int MedOrchid = 83;
		public const int MedPurple = 84;
		public const int MedSeaGreen = 85;
		public const int MedSlateBlue = 86;
		public const int MedSpringGreen = 87;
		public const int MedTurquoise = 88;
		public const int MedVioletRed = 89;
		public const int MidnightBlue = 90;
		public const int MintCream = 91;
		public const int MistyRose = 92;
		public const int Moccasin = 93;
		public const int NavajoWhite = 94;
		public const int Navy = 95;
		public const int OldLace = 96;
		public const int Olive = 97;
		public const int OliveDrab = 98;
		public const int Orange = 99;
		public const int OrangeRed = 100;
		public const int Orchid = 101;
		public const int PaleGoldenrod = 102;
		public const int PaleGreen = 103;
		public const int PaleTurquoise = 104;
		public const int PaleVioletRed = 105;
		public const int PapayaWhip = 106;
		public const int PeachPuff = 107;
		public const int Peru = 108;
		public const int Pink = 109;
		public const int Plum = 110;
		public const int PowderBlue = 111;
		public const int Purple = 112;
		public const int Red = 113;
		public const int RosyBrown = 114;
		public const int RoyalBlue = 115;
		public const int SaddleBrown = 116;
		public const int Salmon = 117;
		public const int SandyBrown = 118;
		public const int SeaGreen = 119;
		public const int SeaShell = 120;
		public const int Sienna = 121;
		public const int Silver = 122;
		public const int SkyBlue = 123;
		public const int SlateBlue = 124;
		public const int SlateGray = 125;
		public const int Snow = 126;
		public const int SpringGreen = 127;
		public const int SteelBlue = 128;
		public const int Tan = 129;
		public const int Teal = 130;
		public const int Thistle = 131;
		public const int Tomato = 132;
		public const int Turquoise = 133;
		public const int Violet = 134;
		public const int Wheat = 135;
		public const int White = 136;
		public const int WhiteSmoke = 137;
		public const int Yellow = 138;
		public const int YellowGreen = 139;

		/// <summary>
		/// Parses the color name with the same lookup-then-report flow. It only yields the code;
		/// building a color is a separate call to CreateColor.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, keywords))
			{
				ReportUnknownValue(context, node, lineInfo, parseContext);
			}
		}

		/// <summary>
		/// With one hundred forty contiguous pairs, the integer in each pair must equal the
		/// matching constant above, or CreateColor's case labels would select the wrong color.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords = AttributeDefinition.CreateLooseValueTable(new object[] {
			0, "aliceBlue",
			1, "antiqueWhite",
			2, "aqua",
			3, "aquamarine",
			4, "azure",
			5, "beige",
			6, "bisque",
			7, "black",
			8, "blanchedAlmond",
			9, "blue",
			10, "blueViolet",
			11, "brown",
			12, "burlyWood",
			13, "cadetBlue",
			14, "chartreuse",
			15, "chocolate",
			16, "coral",
			17, "cornflowerBlue",
			18, "cornsilk",
			19, "crimson",
			20, "cyan",
			21, "deepPink",
			22, "deepSkyBlue",
			23, "dimGray",
			24, "dkBlue",
			25, "dkCyan",
			26, "dkGoldenrod",
			27, "dkGray",
			28, "dkGreen",
			29, "dkKhaki",
			30, "dkMagenta",
			31, "dkOliveGreen",
			32, "dkOrange",
			33, "dkOrchid",
			34, "dkRed",
			35, "dkSalmon",
			36, "dkSeaGreen",
			37, "dkSlateBlue",
			38, "dkSlateGray",
			39, "dkTurquoise",
			40, "dkViolet",
			41, "dodgerBlue",
			42, "firebrick",
			43, "floralWhite",
			44, "forestGreen",
			45, "fuchsia",
			46, "gainsboro",
			47, "ghostWhite",
			48, "gold",
			49, "goldenrod",
			50, "gray",
			51, "green",
			52, "greenYellow",
			53, "honeydew",
			54, "hotPink",
			55, "indianRed",
			56, "indigo",
			57, "ivory",
			58, "khaki",
			59, "lavender",
			60, "lavenderBlush",
			61, "lawnGreen",
			62, "lemonChiffon",
			63, "lime",
			64, "limeGreen",
			65, "linen",
			66, "ltBlue",
			67, "ltCoral",
			68, "ltCyan",
			69, "ltGoldenrodYellow",
			70, "ltGray",
			71, "ltGreen",
			72, "ltPink",
			73, "ltSalmon",
			74, "ltSeaGreen",
			75, "ltSkyBlue",
			76, "ltSlateGray",
			77, "ltSteelBlue",
			78, "ltYellow",
			79, "magenta",
			80, "maroon",
			81, "medAquamarine",
			82, "medBlue",
			83, "medOrchid",
			84, "medPurple",
			85, "medSeaGreen",
			86, "medSlateBlue",
			87, "medSpringGreen",
			88, "medTurquoise",
			89, "medVioletRed",
			90, "midnightBlue",
			91, "mintCream",
			92, "mistyRose",
			93, "moccasin",
			94, "navajoWhite",
			95, "navy",
			96, "oldLace",
			97, "olive",
			98, "oliveDrab",
			99, "orange",
			100, "orangeRed",
			101, "orchid",
			102, "paleGoldenrod",
			103, "paleGreen",
			104, "paleTurquoise",
			105, "paleVioletRed",
			106, "papayaWhip",
			107, "peachPuff",
			108, "peru",
			109, "pink",
			110, "plum",
			111, "powderBlue",
			112, "purple",
			113, "red",
			114, "rosyBrown",
			115, "royalBlue",
			116, "saddleBrown",
			117, "salmon",
			118, "sandyBrown",
			119, "seaGreen",
			120, "seaShell",
			121, "sienna",
			122, "silver",
			123, "skyBlue",
			124, "slateBlue",
			125, "slateGray",
			126, "snow",
			127, "springGreen",
			128, "steelBlue",
			129, "tan",
			130, "teal",
			131, "thistle",
			132, "tomato",
			133, "turquoise",
			134, "violet",
			135, "wheat",
			136, "white",
			137, "whiteSmoke",
			138, "yellow",
			139, "yellowGreen"
		});

		/// <summary>
		/// Static, so it uses neither the keyword table nor any instance state. It takes a code
		/// produced by Parse, such as Black (7) or White (136), and builds an sRGB ColorValue for
		/// it.
		/// </summary>
		public static Dalronia.Drawing.Colors.ColorValue CreateColor(int type)
		{
			switch(type)
			{
				// A C# double array is zero-filled on creation, so new double[3] gives the three
				// components 0, 0, 0 in the shared SRgbColorSpace instance.
				case Black:
					return new Dalronia.Drawing.Colors.ColorValue(
						Dalronia.Drawing.Colors.SRgbColorSpace.Instance, new double[3]
);
				// White uses 1 for each of the three components, so in these colors 0 is no
				// intensity and 1 is full intensity on each channel.
				case White:
					return new Dalronia.Drawing.Colors.ColorValue(
						Dalronia.Drawing.Colors.SRgbColorSpace.Instance, new double[3] 
						{ 1d, 1d, 1d }
);
			}
			throw new System.NotImplementedException();
		}
	}

	#endregion
}
