/*
 * Each parser reads one XML attribute's text and turns it into a small integer code, using a fixed
 * table of keywords. Every keyword parser follows the same path. Parse hands the text and the
 * class's table to the inherited TryParseKeyword. If that returns false, the value goes to
 * ReportUnknownValue along with the line info and parse context. In each class the public
 * constants equal the codes in its table, so callers can compare a parsed code against a named
 * constant. AlternateContentParser has no table; it tries a unitless number and then a hex value.
 */
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;

namespace Dalronia.Attributes
{
	/// <summary>
	/// Maps the single letters c, k, m, p, r, s and v to codes 0 through 6, in that order.
	/// </summary>
	internal class LetterCodeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		/// <summary>
		/// The new modifier hides members named LetterC and LetterK inherited from CssValueParser.
		/// Code that names LetterCodeParser sees 0 and 1 here, while code that names the base type
		/// still sees the base members.
		/// </summary>
		public new const int LetterC = 0;
		public new const int LetterK = 1;

		public const int M = 2;
		public const int P = 3;
		public const int R = 4;
		public const int S = 5;

		public const int V = 6;

		/// <summary>
		/// The table is built from code and keyword pairs written as literal numbers, not from the
		/// constants above. Renumbering a constant without changing its pair here would make parsed
		/// codes stop matching the names.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "c",
			1, "k",
			2, "m",
			3, "p",
			4, "r",
			5, "s",
			6, "v");

		public LetterCodeParser()
		{
		}
		/// <summary>
		/// Forwards the tag and parent tag to the base parser; the public constructor above relies
		/// on the base's parameterless constructor instead.
		/// </summary>
		internal LetterCodeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		/// <summary>
		/// TryParseKeyword returns false when the text matches no entry in the table; only then is
		/// the value reported, with the line info so the report can point at its location.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps the letters g, m, s, t, v and w to codes 0 through 5.
	/// </summary>
	internal class ShortCodeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int G = 0;
		public const int M = 1;
		public const int S = 2;
		public const int T = 3;
		public const int V = 4;
		public const int W = 5;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "g",
			1, "m",
			2, "s",
			3, "t",
			4, "v",
			5, "w");

		public ShortCodeParser()
		{
		}
		internal ShortCodeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// The table holds the two-letter keywords aa, ad, na and nd as entries separate from a and d,
	/// each with its own code; for example ad gives 2, not 0 or 3.
	/// </summary>
	internal class ArrangeModeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int A = 0;
		public const int AA = 1;
		public const int AD = 2;
		public const int D = 3;
		public const int NA = 4;
		public const int ND = 5;
		public const int U = 6;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "a",
			1, "aa",
			2, "ad",
			3, "d",
			4, "na",
			5, "nd",
			6, "u");

		public ArrangeModeParser()
		{
		}

		internal ArrangeModeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps continue to 0 and restart to 1.
	/// </summary>
	internal class LoopControlParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Continue = 0; // continue
		public const int Restart = 1; // restart

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "continue",
			1, "restart"
		);

		public LoopControlParser()
		{
		}
		internal LoopControlParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Maps hybridMultilevel, multilevel and singleLevel to codes 0, 1 and 2.
	/// </summary>
	internal class MultilevelTypeParser : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int HybridMultilevel = 0;
		public const int Multilevel = 1;
		public const int SingleLevel = 2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			0, "hybridMultilevel",
			1, "multilevel",
			2, "singleLevel"
		);

		public MultilevelTypeParser()
		{
		}
		internal MultilevelTypeParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			if (!TryParseKeyword(context, node, values))
				ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}

	/// <summary>
	/// Derives from a different base than the keyword parsers in this file and has no keyword
	/// table, so the values it accepts depend wholly on the two inherited Try methods.
	/// </summary>
	internal class AlternateContentParser : Dalronia.Publishing.AttributeValueParser
	{
		public AlternateContentParser()
		{
		}
		internal AlternateContentParser(Tag tag, Tag parentTag) : base(tag, parentTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext parseContext)
		{
			// The order matters: hex is tried only after the unitless attempt fails, so text that
			// both could read is taken as unitless. The value is reported only when both attempts
			// fail.
			if (!TryParseUnitless(context, node))
				if (!TryParseHex(context, node))
					ReportUnknownValue(context, node, lineInfo, parseContext);
		}
	}
}
