/*
 * Keyword parsers for attribute values, each turning an attribute's text into an integer code
 * through its own table of code and keyword pairs. Parse passes the text and table to the
 * inherited TryParseKeyword and reports the value through ReportUnknownValue when nothing matches.
 * Codes are local to each parser; the same word can carry different numbers in different classes,
 * as with Off (1 in ToggleValueParser, 3 in BooleanValueParser) or landscape (0 or 1).
 * BooleanValueParser maps several spellings onto one code. ImageEffectParser also carries a
 * per-instance default value that it exposes to its base.
 */
using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	/// <summary>
	/// Maps 60 numbering-format keywords to codes. The keywords run in alphabetical order, and from
	/// aiueoFullWidth onward the codes follow that order, 1 through 59. Code 0 is not produced.
	/// </summary>
	internal class NumberingFormatParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		/// <summary>
		/// aiueo takes code 60 rather than 0, even though it sorts first. Its table entry repeats
		/// 60, so the two must change together.
		/// </summary>
		public const int Aiueo = 60;
		public const int AiueoFullWidth = 1;
		public const int ArabicAbjad = 2;
		public const int ArabicAlpha = 3;
		public const int Bullet = 4;
		public const int CardinalText = 5;
		public const int Chicago = 6;
		public const int ChineseCounting = 7;
		public const int ChineseCountingThousand = 8;
		public const int ChineseLegalSimplified = 9;
		public const int Chosung = 10;
		public const int Decimal = 11;
		public const int DecimalEnclosedCircle = 12;
		public const int DecimalEnclosedCircleChinese = 13;
		public const int DecimalEnclosedFullstop = 14;
		public const int DecimalEnclosedParen = 15;
		public const int DecimalFullWidth = 16;
		public const int DecimalFullWidth2 = 17;
		public const int DecimalHalfWidth = 18;
		public const int DecimalZero = 19;
		public const int Ganada = 20;
		public const int Hebrew1 = 21;
		public const int Hebrew2 = 22;
		public const int Hex = 23;
		public const int HindiConsonants = 24;
		public const int HindiCounting = 25;
		public const int HindiNumbers = 26;
		public const int HindiVowels = 27;
		public const int IdeographDigital = 28;
		public const int IdeographEnclosedCircle = 29;
		public const int IdeographLegalTraditional = 30;
		public const int IdeographTraditional = 31;
		public const int IdeographZodiac = 32;
		public const int IdeographZodiacTraditional = 33;
		public const int Iroha = 34;
		public const int IrohaFullWidth = 35;
		public const int JapaneseCounting = 36;
		public const int JapaneseDigitalTenThousand = 37;
		public const int JapaneseLegal = 38;
		public const int KoreanCounting = 39;
		public const int KoreanDigital = 40;
		public const int KoreanDigital2 = 41;
		public const int KoreanLegal = 42;
		public const int LowerLetter = 43;
		public const int LowerRoman = 44;
		public const int None = 45;
		public const int NumberInDash = 46;
		public const int Ordinal = 47;
		public const int OrdinalText = 48;
		public const int RussianLower = 49;
		public const int RussianUpper = 50;
		public const int TaiwaneseCounting = 51;
		public const int TaiwaneseCountingThousand = 52;
		public const int TaiwaneseDigital = 53;
		public const int ThaiCounting = 54;
		public const int ThaiLetters = 55;
		public const int ThaiNumbers = 56;
		public const int UpperLetter = 57;
		public const int UpperRoman = 58;
		public const int VietnameseCounting = 59;

		/// <summary>
		/// Adding a format needs a new constant and a new pair here with the same number. The
		/// numbers 1 to 60 are taken, so 61 is the next free code.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			60, "aiueo",
			1, "aiueoFullWidth",
			2, "arabicAbjad",
			3, "arabicAlpha",
			4, "bullet",
			5, "cardinalText",
			6, "chicago",
			7, "chineseCounting",
			8, "chineseCountingThousand",
			9, "chineseLegalSimplified",
			10, "chosung",
			11, "decimal",
			12, "decimalEnclosedCircle",
			13, "decimalEnclosedCircleChinese",
			14, "decimalEnclosedFullstop",
			15, "decimalEnclosedParen",
			16, "decimalFullWidth",
			17, "decimalFullWidth2",
			18, "decimalHalfWidth",
			19, "decimalZero",
			20, "ganada",
			21, "hebrew1",
			22, "hebrew2",
			23, "hex",
			24, "hindiConsonants",
			25, "hindiCounting",
			26, "hindiNumbers",
			27, "hindiVowels",
			28, "ideographDigital",
			29, "ideographEnclosedCircle",
			30, "ideographLegalTraditional",
			31, "ideographTraditional",
			32, "ideographZodiac",
			33, "ideographZodiacTraditional",
			34, "iroha",
			35, "irohaFullWidth",
			36, "japaneseCounting",
			37, "japaneseDigitalTenThousand",
			38, "japaneseLegal",
			39, "koreanCounting",
			40, "koreanDigital",
			41, "koreanDigital2",
			42, "koreanLegal",
			43, "lowerLetter",
			44, "lowerRoman",
			45, "none",
			46, "numberInDash",
			47, "ordinal",
			48, "ordinalText",
			49, "russianLower",
			50, "russianUpper",
			51, "taiwaneseCounting",
			52, "taiwaneseCountingThousand",
			53, "taiwaneseDigital",
			54, "thaiCounting",
			55, "thaiLetters",
			56, "thaiNumbers",
			57, "upperLetter",
			58, "upperRoman",
			59, "vietnameseCounting");

		public NumberingFormatParser()
		{
		}

		/// <summary>
		/// Forwards the tag and parent tag to the base parser; the public constructor relies on the
		/// base's parameterless constructor.
		/// </summary>
		internal NumberingFormatParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		/// <summary>
		/// Text that matches none of the 60 keywords goes to ReportUnknownValue with its line info.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps all, none and placeholders to codes 0, 1 and 2.
	/// </summary>
	internal class ShowObjectsParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int All = 0;

		public const int None = 1;
		public const int Placeholders = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "all",
			1, "none",
			2, "placeholders"
		);

		public ShowObjectsParser()
		{
		}
		internal ShowObjectsParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps 19 keywords to codes 0 through 18 in table order. Unlike most tables in this file,
	/// these keywords start with a capital letter, for example Button or GBox.
	/// </summary>
	internal class ShapeTypeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Button = 0;
		public const int Checkbox = 1;
		public const int Dialog = 2;
		public const int Drop = 3;
		public const int Edit = 4;
		public const int GBox = 5;
		public const int Group = 6;
		public const int Label = 7;
		public const int LineA = 8;
		public const int List = 9;
		public const int Movie = 10;
		public const int Note = 11;
		public const int Pict = 12;
		public const int Radio = 13;
		public const int Rect = 14;
		public const int RectA = 15;
		public const int Scroll = 16;
		public const int Shape = 17;
		public const int Spin = 18;

		/// <summary>
		/// Entries such as LineA and RectA are separate keywords with their own codes (8 and 15),
		/// apart from Rect (14).
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "Button",
			1, "Checkbox",
			2, "Dialog",
			3, "Drop",
			4, "Edit",
			5, "GBox",
			6, "Group",
			7, "Label",
			8, "LineA",
			9, "List",
			10, "Movie",
			11, "Note",
			12, "Pict",
			13, "Radio",
			14, "Rect",
			15, "RectA",
			16, "Scroll",
			17, "Shape",
			18, "Spin"
		);

		public ShapeTypeParser()
		{
		}

		internal ShapeTypeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		/// <summary>
		/// Unmatched text is reported. No numeric fallback is attempted, so a value such as 3 is
		/// not read as code 3.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps bar to 0 and pie to 1.
	/// </summary>
	internal class ChartTypeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Bar = 0; // bar
		public const int Pie = 1; // pie

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "bar",
			1, "pie");

		public ChartTypeParser()
		{
		}
		internal ChartTypeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps Content to 0 and Icon to 1, spelled with capitals as in the table.
	/// </summary>
	internal class ObjectDisplayParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Content = 0;
		public const int Icon = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "Content",
			1, "Icon");

		public ObjectDisplayParser()
		{
		}

		internal ObjectDisplayParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps full, none and textAndBackground to codes 0, 1 and 2.
	/// </summary>
	internal class ShadingDisplayParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Full = 0;
		public const int None = 1;
		public const int TextAndBackground = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "full",
			1, "none",
			2, "textAndBackground");

		public ShadingDisplayParser()
		{
		}

		internal ShadingDisplayParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps Embed to 0 and Link to 1.
	/// </summary>
	internal class ObjectLinkParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Embed = 0;
		public const int Link = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "Embed",
			1, "Link");

		public ObjectLinkParser()
		{
		}

		internal ObjectLinkParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps OLEUPDATE_ALWAYS to 0 and OLEUPDATE_ONCALL to 1. These are the same codes
	/// UpdateModeParser gives its Always and OnCall spellings.
	/// </summary>
	internal class OleUpdateParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int OleUpdateAlways = 0;
		public const int OleUpdateOnCall = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "OLEUPDATE_ALWAYS",
			1, "OLEUPDATE_ONCALL");

		public OleUpdateParser()
		{
		}

		internal OleUpdateParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps Always to 0 and OnCall to 1. It accepts only these short spellings; the OLEUPDATE_
	/// forms belong to OleUpdateParser.
	/// </summary>
	internal class UpdateModeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Always = 0;
		public const int OnCall = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "Always",
			1, "OnCall");

		public UpdateModeParser()
		{
		}

		internal UpdateModeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Folds six spellings into two codes, off as 3 and on as 4; codes 0 to 2 are never produced.
	/// For example, true and 1 both parse to 4, and 0 and false both parse to 3.
	/// </summary>
	internal class BooleanValueParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Off = 3; // off
		public const int On = 4; // on

		/// <summary>
		/// Several keywords share one code here: each row adds a distinct keyword, and the code may
		/// repeat. Adding another spelling only needs a new pair that reuses 3 or 4.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			3, "0",
			4, "1",
			3, "false",
			3, "off",
			4, "on",
			4, "true"
		);

		public BooleanValueParser()
		{
		}

		internal BooleanValueParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps def, off and on to 0, 1 and 2. Off is 1 here but 3 in BooleanValueParser, so codes from
	/// the two parsers cannot be compared directly.
	/// </summary>
	internal class ToggleValueParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Def = 0;

		public const int Off = 1; // off
		public const int On = 2; // on

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "def",
			1, "off",
			2, "on"
		);

		public ToggleValueParser()
		{
		}

		internal ToggleValueParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps default, landscape and portrait to 0, 1 and 2, the same table as
	/// SectionOrientationParser.
	/// </summary>
	internal class PageOrientationParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Default = 0;
		public const int Landscape = 1; // landscape
		public const int Portrait = 2; // portrait

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "default",
			1, "landscape",
			2, "portrait"
		);

		public PageOrientationParser()
		{
		}

		internal PageOrientationParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps allPages, firstPage and notFirstPage to codes 0, 1 and 2.
	/// </summary>
	internal class HeaderPagesParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int AllPages = 0;
		public const int FirstPage = 1;
		public const int NotFirstPage = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "allPages",
			1, "firstPage",
			2, "notFirstPage"
		);

		public HeaderPagesParser()
		{
		}

		internal HeaderPagesParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps page to 2 and text to 1; no keyword yields 0. The declaration order (page first) does
	/// not follow the code order.
	/// </summary>
	internal class ContentKindParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Page = 2;
		public const int Text = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			2, "page",
			1, "text"
		);

		public ContentKindParser()
		{
		}

		internal ContentKindParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps back to 0 and front to 1.
	/// </summary>
	internal class ZOrderParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Back = 0;
		public const int Front = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "back",
			1, "front"
		);

		public ZOrderParser()
		{
		}
		internal ZOrderParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps downThenOver to 0 and overThenDown to 1.
	/// </summary>
	internal class ClickOrderParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int DownThenOver = 0;
		public const int OverThenDown = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "downThenOver",
			1, "overThenDown"
		);

		public ClickOrderParser()
		{
		}

		internal ClickOrderParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Has no default keyword, so landscape is 0 and portrait is 1 here. These are one lower than
	/// in PageOrientationParser and SectionOrientationParser, and the codes are not
	/// interchangeable.
	/// </summary>
	internal class OrientationParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Landscape = 0;
		public const int Portrait = 1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "landscape",
			1, "portrait"
		);

		public OrientationParser()
		{
		}
		internal OrientationParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Same keyword set and codes as PageOrientationParser: default 0, landscape 1, portrait 2.
	/// </summary>
	internal class SectionOrientationParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Default = 0;
		public const int Landscape = 1;
		public const int Portrait = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "default",
			1, "landscape",
			2, "portrait"
		);

		public SectionOrientationParser()
		{
		}

		internal SectionOrientationParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps the four corner keywords, in alphabetical order, to codes 0 through 3: bottomLeft 0,
	/// bottomRight 1, topLeft 2, topRight 3.
	/// </summary>
	internal class CornerParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int BottomLeft = 0;
		public const int BottomRight = 1;
		public const int TopLeft = 2;
		public const int TopRight = 3;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "bottomLeft",
			1, "bottomRight",
			2, "topLeft",
			3, "topRight"
		);

		public CornerParser()
		{
		}

		internal CornerParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps frozen, frozenSplit and split to codes 0, 1 and 2; frozenSplit is its own entry, not a
	/// mix of the other two.
	/// </summary>
	internal class PaneStateParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Frozen = 0;
		public const int FrozenSplit = 1;
		public const int Split = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "frozen",
			1, "frozenSplit",
			2, "split"
		);

		public PaneStateParser()
		{
		}

		internal PaneStateParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps 55 keywords to codes 0 through 54 in table order. The trailing comments give the exact
	/// spelling each constant parses, which sometimes differs in case from the constant name. For
	/// example, ParTxLtrAlign parses parTxLTRAlign.
	/// </summary>
	internal class DiagramAttributeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int AlignTx = 0; // alignTx
		public const int Ar = 1; // ar
		public const int AutoTxRot = 2; // autoTxRot
		public const int BegPts = 3; // begPts
		public const int BegSty = 4; // begSty
		public const int BendPt = 5; // bendPt
		public const int Bkpt = 6; // bkpt
		public const int BkPtFixedVal = 7; // bkPtFixedVal
		public const int ChAlign = 8; // chAlign
		public const int ChDir = 9; // chDir
		public const int ConnRout = 10; // connRout
		public const int ContDir = 11; // contDir
		public const int CtrShpMap = 12; // ctrShpMap
		public const int Dim = 13; // dim
		public const int DstNode = 14; // dstNode
		public const int EndPts = 15; // endPts
		public const int EndSty = 16; // endSty
		public const int Fallback = 17; // fallback
		public const int FlowDir = 18; // flowDir
		public const int GrDir = 19; // grDir
		public const int HierAlign = 20; // hierAlign
		public const int HorzAlign = 21; // horzAlign
		public const int LinDir = 22; // linDir
		public const int LnSpAfChP = 23; // lnSpAfChP
		public const int LnSpAfParP = 24; // lnSpAfParP
		public const int LnSpCh = 25; // lnSpCh
		public const int LnSpPar = 26; // lnSpPar
		public const int NodeHorzAlign = 27; // nodeHorzAlign
		public const int NodeVertAlign = 28; // nodeVertAlign
		public const int Off = 29; // off
		public const int ParTxLtrAlign = 30; // parTxLTRAlign
		public const int ParTxRtlAlign = 31; // parTxRTLAlign
		public const int PyraAcctBkgdNode = 32; // pyraAcctBkgdNode
		public const int PyraAcctPos = 33; // pyraAcctPos
		public const int PyraAcctTxMar = 34; // pyraAcctTxMar
		public const int PyraAcctTxNode = 35; // pyraAcctTxNode
		public const int PyraLvlNode = 36;  // pyraLvlNode
		public const int RotPath = 37; // rotPath
		public const int RtShortDist = 38; // rtShortDist
		public const int SecChAlign = 39; // secChAlign
		public const int SecLinDir = 40; // secLinDir
		public const int ShpTxLtrAlignCh = 41; // shpTxLTRAlignCh
		public const int ShpTxRtlAlignCh = 42; // shpTxRTLAlignCh
		public const int SpanAng = 43; // spanAng
		public const int SrcNode = 44; // srcNode
		public const int StAng = 45; // stAng
		public const int StBulletLvl = 46; // stBulletLvl
		public const int StElem = 47; // stElem
		public const int TxAnchorHorz = 48; // txAnchorHorz
		public const int TxAnchorHorzCh = 49; // txAnchorHorzCh
		public const int TxAnchorVert = 50; // txAnchorVert
		public const int TxAnchorVertCh = 51; // txAnchorVertCh
		public const int TxBlDir = 52; // txBlDir
		public const int TxDir = 53; // txDir
		public const int VertAlign = 54; // vertAlign

		/// <summary>
		/// Keywords are stored exactly as written here, including mixed case such as
		/// shpTxRTLAlignCh. A constant's name is no guide to the spelling it accepts; only the
		/// matching entry here is.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "alignTx",
			1, "ar",
			2, "autoTxRot",
			3, "begPts",
			4, "begSty",
			5, "bendPt",
			6, "bkpt",
			7, "bkPtFixedVal",
			8, "chAlign",
			9, "chDir",
			10, "connRout",
			11, "contDir",
			12, "ctrShpMap",
			13, "dim",
			14, "dstNode",
			15, "endPts",
			16, "endSty",
			17, "fallback",
			18, "flowDir",
			19, "grDir",
			20, "hierAlign",
			21, "horzAlign",
			22, "linDir",
			23, "lnSpAfChP",
			24, "lnSpAfParP",
			25, "lnSpCh",
			26, "lnSpPar",
			27, "nodeHorzAlign",
			28, "nodeVertAlign",
			29, "off",
			30, "parTxLTRAlign",
			31, "parTxRTLAlign",
			32, "pyraAcctBkgdNode",
			33, "pyraAcctPos",
			34, "pyraAcctTxMar",
			35, "pyraAcctTxNode",
			36, "pyraLvlNode",
			37, "rotPath",
			38, "rtShortDist",
			39, "secChAlign",
			40, "secLinDir",
			41, "shpTxLTRAlignCh",
			42, "shpTxRTLAlignCh",
			43, "spanAng",
			44, "srcNode",
			45, "stAng",
			46, "stBulletLvl",
			47, "stElem",
			48, "txAnchorHorz",
			49, "txAnchorHorzCh",
			50, "txAnchorVert",
			51, "txAnchorVertCh",
			52, "txBlDir",
			53, "txDir",
			54, "vertAlign"
		);

		public DiagramAttributeParser()
		{
		}

		internal DiagramAttributeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		/// <summary>
		/// Unmatched text is passed to ReportUnknownValue with the line info and parse context.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}


	/// <summary>
	/// Maps cell, prompt and value to codes 0, 1 and 2.
	/// </summary>
	internal class DataValidationParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Cell = 0;
		public const int Prompt = 1;
		public const int Value = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "cell",
			1, "prompt",
			2, "value"
		);

		public DataValidationParser()
		{
		}

		internal DataValidationParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps six image-effect keywords to codes 0 through 5. Unlike the other parsers in this file,
	/// it also keeps a per-instance default value that it exposes to its base.
	/// </summary>
	internal class ImageEffectParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Darken = 0;
		public const int DarkenLess = 1;
		public const int Lighten = 2;
		public const int LightenLess = 3;
		public const int None = 4;
		public const int Norm = 5;

		/// <summary>
		/// Set only by the two internal constructors. The public parameterless constructor leaves
		/// it null, so DefaultValue returns null for such instances.
		/// </summary>
		private Dalronia.Xml.Attributes.IAttributeValue defaultValue;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "darken",
			1, "darkenLess",
			2, "lighten",
			3, "lightenLess",
			4, "none",
			5, "norm"
		);

		public ImageEffectParser()
		{
		}

		internal ImageEffectParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
			// The values field initializer runs before any constructor body, so the table is
			// already filled when this lookup runs. The default becomes the table's norm entry,
			// which carries code 5.
			defaultValue = values["norm"];
		}

		/// <summary>
		/// Lets the caller supply any default value; it is stored as given and need not come from
		/// this parser's table.
		/// </summary>
		internal ImageEffectParser(Tag tag, Tag parentTag, Dalronia.Xml.Attributes.IAttributeValue defaultValue) : base(tag, parentTag)
		{
			this.defaultValue = defaultValue;
		}

		/// <summary>
		/// Returns the per-instance default chosen by the constructor. This can be the norm entry,
		/// a value passed in by the caller, or null.
		/// </summary>
		protected override Dalronia.Xml.Attributes.IAttributeValue DefaultValue
		{
			get { return defaultValue; }
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			// Parse does not read defaultValue; an unmatched keyword is reported the same way as
			// in the other parsers.
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}
}
