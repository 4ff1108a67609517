/*
 * Defines parsers that turn keyword text in XML attributes into small numbers, one class per set
 * of accepted keywords. Every class derives from CssValueParser, keeps a keyword table that pairs
 * each accepted string with an int, and repeats those ints as public constants. Parse gives the
 * node and that table to the inherited TryParseKeyword. Only when that returns false does it call
 * ReportUnknownValue, with the line info and parse context, so unknown text goes to a base-class
 * method rather than being thrown here. The classes share no state, and their numbers are local to
 * each class: None is 3 in ViewHintKind but 2 in ProtectionKind.
 */
namespace Dalronia.Attributes
{
	using Dalronia;
	using Dalronia.Collections;
	using Dalronia.Publishing;
	using Dalronia.Attributes;
	using Dalronia.Xml;

	/// <summary>
	/// Accepts seven keywords numbered 0 to 6 in the order listed, from autoExp as AutoExpand to
	/// toolbar as Toolbar. The public constants let other code name a value instead of writing its
	/// bare number.
	/// </summary>
	internal class ViewHintKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		/// <summary>
		/// Each constant equals the number paired with its keyword in the table below. For example,
		/// Speller is 5 and sits beside speller. The two are written separately, so a change to one
		/// side has to be made to the other by hand.
		/// </summary>
		public const int AutoExpand=0;
		public const int BbPlaceholder=1;
		public const int FormField=2;
		public const int None=3;
		public const int Normal=4;
		public const int Speller=5;
		public const int Toolbar=6;

		/// <summary>
		/// Built from one flat object array that is read in pairs: a boxed int, then its keyword.
		/// Every pair in this file keeps that order. Because this is an instance field initializer,
		/// each new parser builds its own table, and C# runs the initializer before either
		/// constructor calls its base constructor.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "autoExp", ((int)1), "bbPlcHdr", ((int)2), "formFld", ((int)3), "none", ((int)4), "normal", ((int)5), "speller", ((int)6), "toolbar"});

		/// <summary>
		/// Uses the base class's parameterless constructor. The keyword table is still filled,
		/// because that happens in the field initializer.
		/// </summary>
		public ViewHintKind()
		{
		}

		/// <summary>
		/// Passes both tags unchanged to the base constructor and adds nothing of its own, so any
		/// use of the tags happens inside CssValueParser.
		/// </summary>
		internal ViewHintKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		/// <summary>
		/// Gets its whole result from two inherited helpers and returns nothing. TryParseKeyword
		/// receives this instance's table and the node. If it fails, the same node is passed,
		/// together with lineInfo and xmlContext, to ReportUnknownValue, so the report has the
		/// source position available.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			// Because the condition is negated, the report runs only on a miss. A matched keyword
			// ends the method with no further step here.
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Maps five keywords, comments through trackedChanges, to 0 to 4. Its None is 2, while
	/// ViewHintKind's None is 3, so a stored number only has meaning together with the class it
	/// came from.
	/// </summary>
	internal class ProtectionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Comments=0;
		public const int Forms=1;
		public const int None=2;
		public const int ReadOnly=3;
		public const int TrackedChanges=4;

		/// <summary>
		/// Keywords are stored in the mixed case shown, such as readOnly and trackedChanges. The
		/// matching constants ReadOnly and TrackedChanges are 3 and 4.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "comments", ((int)1), "forms", ((int)2), "none", ((int)3), "readOnly", ((int)4), "trackedChanges"});

		public ProtectionKind()
		{
		}

		internal ProtectionKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Three keywords, eMail, letter and notSpecified, numbered 0, 1 and 2. Parsing follows the
	/// same try-then-report steps as the classes above.
	/// </summary>
	internal class RecipientType : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int EMail=0;
		public const int Letter=1;
		public const int NotSpecified=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "eMail", ((int)1), "letter", ((int)2), "notSpecified"});

		public RecipientType()
		{
		}

		internal RecipientType(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Its numbers are neither in listed order nor zero-based: drop is 3, margin is 1 and none is
	/// 2, so no keyword here pairs with 0. Code that tests a value should use these constants
	/// rather than assume the first keyword is 0.
	/// </summary>
	internal class DropCapKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Drop=3;
		public const int Margin=1;
		public const int None=2;

		/// <summary>
		/// The table lists drop first but pairs it with 3. Each number is written out beside its
		/// keyword instead of being taken from the entry's position.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)3), "drop", ((int)1), "margin", ((int)2), "none"});

		public DropCapKind()
		{
		}

		internal DropCapKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Two upper-case keywords with underscores: DVASPECT_CONTENT as Content, 0, and DVASPECT_ICON
	/// as Icon, 1. The table holds them exactly as written, unlike the camel-case keywords
	/// elsewhere in this file.
	/// </summary>
	internal class OleDisplayAspect : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Content=0;
		public const int Icon=1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "DVASPECT_CONTENT", ((int)1), "DVASPECT_ICON"});

		public OleDisplayAspect()
		{
		}

		internal OleDisplayAspect(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// The largest parser in the file, with 35 keywords numbered 0 to 34. The numbers follow
	/// alphabetical order of the keyword strings, ignoring case. That is why the month and quarter
	/// constants do not follow calendar order.
	/// </summary>
	internal class DateFilterPeriod : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int AboveAverage=0;
		public const int BelowAverage=1;
		public const int LastMonth=2;
		public const int LastQuarter=3;
		public const int LastWeek=4;
		public const int LastYear=5;
		/// <summary>
		/// The month constants follow the string order M1, M10, M11, M12, M2 and so on. So Month1
		/// is 6, Month10 is 7, Month12 is 9 and Month2 is 10, ending with Month9 at 17. A month's
		/// constant cannot be computed from Month1: Month1 + 1 gives 7, which is Month10, not
		/// Month2.
		/// </summary>
		public const int Month1=6;
		public const int Month10=7;
		public const int Month11=8;
		public const int Month12=9;
		public const int Month2=10;
		public const int Month3=11;
		public const int Month4=12;
		public const int Month5=13;
		public const int Month6=14;
		public const int Month7=15;
		public const int Month8=16;
		public const int Month9=17;
		public const int NextMonth=18;
		public const int NextQuarter=19;
		public const int NextWeek=20;
		public const int NextYear=21;
		/// <summary>
		/// Null is the number paired with the keyword text null, which is 22. It is a table entry
		/// like any other and has nothing to do with a C# null reference.
		/// </summary>
		public const int Null=22;
		/// <summary>
		/// The quarters take 23 to 26, after null and before thisMonth, again in keyword order. So
		/// Quarter1 is 23 and Quarter4 is 26.
		/// </summary>
		public const int Quarter1=23;
		public const int Quarter2=24;
		public const int Quarter3=25;
		public const int Quarter4=26;
		public const int ThisMonth=27;
		public const int ThisQuarter=28;
		public const int ThisWeek=29;
		public const int ThisYear=30;
		public const int Today=31;
		public const int Tomorrow=32;
		public const int YearToDate=33;
		public const int Yesterday=34;

		/// <summary>
		/// Every keyword sits in one array with its number placed just before it. Adding an entry
		/// therefore means writing a new int and string pair here and a new constant above with the
		/// same int.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "aboveAverage", ((int)1), "belowAverage", ((int)2), "lastMonth", ((int)3), "lastQuarter", ((int)4), "lastWeek", ((int)5), "lastYear", ((int)6), "M1", ((int)7), "M10", ((int)8), "M11", ((int)9), "M12", ((int)10), "M2", ((int)11), "M3", ((int)12), "M4", ((int)13), "M5", ((int)14), "M6", ((int)15), "M7", ((int)16), "M8", ((int)17), "M9", ((int)18), "nextMonth", ((int)19), "nextQuarter", ((int)20), "nextWeek", ((int)21), "nextYear", ((int)22), "null", ((int)23), "Q1", ((int)24), "Q2", ((int)25), "Q3", ((int)26), "Q4", ((int)27), "thisMonth", ((int)28), "thisQuarter", ((int)29), "thisWeek", ((int)30), "thisYear", ((int)31), "today", ((int)32), "tomorrow", ((int)33), "yearToDate", ((int)34), "yesterday"});

		public DateFilterPeriod()
		{
		}

		internal DateFilterPeriod(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Numbers start at 1, and the first keyword listed, bullseye, takes 7, right after venn at 6.
	/// Then absolute, oneCell and twoCell continue at 8, 9 and 10. No keyword pairs with 0.
	/// </summary>
	internal class DiagramLayoutKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Bullseye=7;
		public const int Canvas=1;
		public const int Cycle=2;
		public const int OrgChart=3;
		public const int Radial=4;
		public const int Stacked=5;
		public const int Venn=6;
		public const int Absolute=8;
		public const int OneCell=9;
		public const int TwoCell=10;

		/// <summary>
		/// orgchart is all lower case here, while other compound keywords in this table, such as
		/// oneCell and twoCell, use camel case. The table keeps each spelling exactly as given.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)7), "bullseye", ((int)1), "canvas", ((int)2), "cycle", ((int)3), "orgchart", ((int)4), "radial", ((int)5), "stacked", ((int)6), "venn", ((int)8), "absolute", ((int)9), "oneCell", ((int)10), "twoCell"});

		public DiagramLayoutKind()
		{
		}

		internal DiagramLayoutKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Two keywords, docEnd as 2 and sectEnd as 1, listed with the higher number first.
	/// NotePositionKind at the end of the file also accepts docEnd and sectEnd but pairs them with
	/// 1 and 3, so values from the two classes cannot be swapped.
	/// </summary>
	internal class NoteEndKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int DocEnd=2;
		public const int SectionEnd=1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)2), "docEnd", ((int)1), "sectEnd"});

		public NoteEndKind()
		{
		}

		internal NoteEndKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// The keyword sib maps to the constant Sibling, 0, and tree maps to Tree, 1. The XML spelling
	/// and the constant name differ, so a text search for one will not find the other.
	/// </summary>
	internal class OrgChartKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Sibling=0;
		public const int Tree=1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "sib", ((int)1), "tree"});

		public OrgChartKind()
		{
		}

		internal OrgChartKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Numbered 0 to 4 in the listed, alphabetical order: circle 0, comma 1, dot 2, none 3 and
	/// underDot 4.
	/// </summary>
	internal class EmphasisMarkKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Circle=0;
		public const int Comma=1;
		public const int Dot=2;
		public const int None=3;
		public const int UnderDot=4;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "circle", ((int)1), "comma", ((int)2), "dot", ((int)3), "none", ((int)4), "underDot"});

		public EmphasisMarkKind()
		{
		}

		internal EmphasisMarkKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// both, minus and plus map to 0, 1 and 2. These are plain numbers, not bit flags: Minus | Plus
	/// gives 3, which no keyword in this class uses, while Both is 0.
	/// </summary>
	internal class ErrorBarDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Both=0;
		public const int Minus=1;
		public const int Plus=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "both", ((int)1), "minus", ((int)2), "plus"});

		public ErrorBarDirection()
		{
		}

		internal ErrorBarDirection(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Only two single-letter keywords: x as X, 0, and y as Y, 1.
	/// </summary>
	internal class AxisKind2 : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int X=0;
		public const int Y=1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "x", ((int)1), "y"});

		public AxisKind2()
		{
		}

		internal AxisKind2(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Keywords cust, fixedVal, percentage, stdDev and stdErr map to Custom, FixedValue,
	/// Percentage, StandardDeviation and StandardError, 0 to 4. Only percentage matches its
	/// constant's name apart from case.
	/// </summary>
	internal class ErrorBarType : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Custom=0;
		public const int FixedValue=1;
		public const int Percentage=2;
		public const int StandardDeviation=3;
		public const int StandardError=4;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "cust", ((int)1), "fixedVal", ((int)2), "percentage", ((int)3), "stdDev", ((int)4), "stdErr"});

		public ErrorBarType()
		{
		}

		internal ErrorBarType(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Ten keywords, most of them three upper-case letters, numbered in alphabetical order ignoring
	/// case: DMY 0, DYM 1, EMD 2, general 3, MDY 4, MYD 5, skip 6, text 7, YDM 8 and YMD 9.
	/// </summary>
	internal class DateOrderKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int DayMonthYear=0;
		public const int DayYearMonth=1;
		public const int EraMonthDay=2;
		public const int GeneralDate=3;
		public const int MonthDayYear=4;
		public const int MonthYearDay=5;
		public const int Skip=6;
		public const int Text=7;
		public const int YearDayMonth=8;
		public const int YearMonthDay=9;

		/// <summary>
		/// general, skip and text are lower-case words mixed in among the upper-case letter codes.
		/// Each keeps its place in the alphabetical numbering, for example skip at 6 between MYD
		/// and text.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "DMY", ((int)1), "DYM", ((int)2), "EMD", ((int)3), "general", ((int)4), "MDY", ((int)5), "MYD", ((int)6), "skip", ((int)7), "text", ((int)8), "YDM", ((int)9), "YMD"});

		public DateOrderKind()
		{
		}

		internal DateOrderKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// XY, YZ and ZX map to XYPlane, YZPlane and ZXPlane, 0 to 2. The third table entry is ZX; XZ
	/// is not among the keywords.
	/// </summary>
	internal class CoordinatePlaneKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int XYPlane=0;
		public const int YZPlane=1;
		public const int ZXPlane=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "XY", ((int)1), "YZ", ((int)2), "ZX"});

		public CoordinatePlaneKind()
		{
		}

		internal CoordinatePlaneKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// boundingCube 0, solid 1 and wireFrame 2. Solid is 1 here but 4 in FillKind, which also has a
	/// Solid constant, so the same name does not mean the same number across classes.
	/// </summary>
	internal class SurfaceRenderKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int BoundingCube=0;
		public const int Solid=1;
		public const int WireFrame=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "boundingCube", ((int)1), "solid", ((int)2), "wireFrame"});

		public SurfaceRenderKind()
		{
		}

		internal SurfaceRenderKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Two keywords: parallel as Parallel, 0, and perspective as Perspective, 1.
	/// </summary>
	internal class ProjectionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Parallel=0;
		public const int Perspective=1;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "parallel", ((int)1), "perspective"});

		public ProjectionKind()
		{
		}

		internal ProjectionKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Six keywords from calculated at 0 to regular at 5. currentDate and currentTime are 1 and 2,
	/// while plain date is a separate entry at 3, and number is 4.
	/// </summary>
	internal class CellValueKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Calculated=0;
		public const int CurrentDate=1;
		public const int CurrentTime=2;
		public const int Date=3;
		public const int Number=4;
		public const int Regular=5;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "calculated", ((int)1), "currentDate", ((int)2), "currentTime", ((int)3), "date", ((int)4), "number", ((int)5), "regular"});

		public CellValueKind()
		{
		}

		internal CellValueKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// ascending 0, descending 1 and manual 2, in the same alphabetical order as the other tables.
	/// </summary>
	internal class SortOrderKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Ascending=0;
		public const int Descending=1;
		public const int Manual=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "ascending", ((int)1), "descending", ((int)2), "manual"});

		public SortOrderKind()
		{
		}

		internal SortOrderKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// dos 0, mac 1 and win 2. The constant paired with win is named Windows, so the keyword and
	/// the constant name differ for that entry.
	/// </summary>
	internal class LineBreakPlatform : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Dos=0;
		public const int Mac=1;
		public const int Windows=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "dos", ((int)1), "mac", ((int)2), "win"});

		public LineBreakPlatform()
		{
		}

		internal LineBreakPlatform(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// any 0, linear 1, "linear sigma" 2, none 3 and sigma 4. Only "linear sigma" is a single table
	/// entry with its own number, distinct from linear and from sigma.
	/// </summary>
	internal class RegressionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Any=0;
		public const int Linear=1;
		public const int LinearSigma=2;
		public const int None=3;
		public const int Sigma=4;

		/// <summary>
		/// "linear sigma" is the only keyword in this file that contains a space. The space is part
		/// of the stored string.
		/// </summary>
		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "any", ((int)1), "linear", ((int)2), "linear sigma", ((int)3), "none", ((int)4), "sigma"});

		public RegressionKind()
		{
		}

		internal RegressionKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// frame 0, gradient 1, gradientRadial 2, pattern 3, solid 4 and tile 5. gradient and
	/// gradientRadial are separate keywords with adjacent numbers.
	/// </summary>
	internal class FillKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Frame=0;
		public const int Gradient=1;
		public const int GradientRadial=2;
		public const int Pattern=3;
		public const int Solid=4;
		public const int Tile=5;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "frame", ((int)1), "gradient", ((int)2), "gradientRadial", ((int)3), "pattern", ((int)4), "solid", ((int)5), "tile"});

		public FillKind()
		{
		}

		internal FillKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Six comparison operators spelled as words, equal 0 through notEqual 5. The numbers follow
	/// alphabetical order, not any relation between the operators: NotEqual is 5, after
	/// LessThanOrEqual at 4.
	/// </summary>
	internal class ComparisonOperator3 : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Equal=0;
		public const int GreaterThan=1;
		public const int GreaterThanOrEqual=2;
		public const int LessThan=3;
		public const int LessThanOrEqual=4;
		public const int NotEqual=5;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "equal", ((int)1), "greaterThan", ((int)2), "greaterThanOrEqual", ((int)3), "lessThan", ((int)4), "lessThanOrEqual", ((int)5), "notEqual"});

		public ComparisonOperator3()
		{
		}

		internal ComparisonOperator3(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// begin 1, end 2 and separate 3. Numbering starts at 1, so no keyword in this class pairs with
	/// 0.
	/// </summary>
	internal class FieldCharType : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Begin=1;
		public const int End=2;
		public const int Separate=3;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)1), "begin", ((int)2), "end", ((int)3), "separate"});

		public FieldCharType()
		{
		}

		internal FieldCharType(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// major, minor and none as 0, 1 and 2. GridlineKind has the same keywords and numbers, but
	/// each class has its own table and constants.
	/// </summary>
	internal class TickMarkKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Major=0;
		public const int Minor=1;
		public const int None=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "major", ((int)1), "minor", ((int)2), "none"});

		public TickMarkKind()
		{
		}

		internal TickMarkKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// auto 0, decorative 1, modern 2, roman 3, script 4 and swiss 5. auto is also 0 in
	/// ToggleState, but only by coincidence of order; the two tables are separate.
	/// </summary>
	internal class FontFamilyKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Auto=0;
		public const int Decorative=1;
		public const int Modern=2;
		public const int Roman=3;
		public const int Script=4;
		public const int Swiss=5;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "auto", ((int)1), "decorative", ((int)2), "modern", ((int)3), "roman", ((int)4), "script", ((int)5), "swiss"});

		public FontFamilyKind()
		{
		}

		internal FontFamilyKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// Same keywords and numbers as TickMarkKind, entry for entry. Editing one table does not
	/// change the other.
	/// </summary>
	internal class GridlineKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Major=0;
		public const int Minor=1;
		public const int None=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "major", ((int)1), "minor", ((int)2), "none"});

		public GridlineKind()
		{
		}

		internal GridlineKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// blank 0, drill 1, formatting 2 and formula 3. formatting and formula share a prefix but are
	/// separate entries.
	/// </summary>
	internal class PivotActionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Blank=0;
		public const int Drill=1;
		public const int Formatting=2;
		public const int Formula=3;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "blank", ((int)1), "drill", ((int)2), "formatting", ((int)3), "formula"});

		public PivotActionKind()
		{
		}

		internal PivotActionKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// area, areaError, computedArea, ref and refError as 0 to 4. The constants Reference and
	/// ReferenceError pair with the shorter keywords ref and refError.
	/// </summary>
	internal class ReferenceKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Area=0;
		public const int AreaError=1;
		public const int ComputedArea=2;
		public const int Reference=3;
		public const int ReferenceError=4;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "area", ((int)1), "areaError", ((int)2), "computedArea", ((int)3), "ref", ((int)4), "refError"});

		public ReferenceKind()
		{
		}

		internal ReferenceKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// cols 0, none 1 and rows 2. The keyword cols goes with the constant Columns, and None sits
	/// between the two directions because the entries are in alphabetical order.
	/// </summary>
	internal class GridOrientation : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Columns=0;
		public const int None=1;
		public const int Rows=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "cols", ((int)1), "none", ((int)2), "rows"});

		public GridOrientation()
		{
		}

		internal GridOrientation(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// auto 0, off 1 and on 2. This is a three-way setting, so On and Off together do not cover
	/// every parsed value, and Auto is the lowest number.
	/// </summary>
	internal class ToggleState : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Auto=0;
		public const int Off=1;
		public const int On=2;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "auto", ((int)1), "off", ((int)2), "on"});

		public ToggleState()
		{
		}

		internal ToggleState(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// continuationNotice 0, continuationSeparator 1, normal 2 and separator 3. separator and
	/// continuationSeparator are different entries with different numbers.
	/// </summary>
	internal class SeparatorKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int ContinuationNotice=0;
		public const int ContinuationSeparator=1;
		public const int Normal=2;
		public const int Separator=3;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "continuationNotice", ((int)1), "continuationSeparator", ((int)2), "normal", ((int)3), "separator"});

		public SeparatorKind()
		{
		}

		internal SeparatorKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}

	/// <summary>
	/// beneathText 0, docEnd 1, pageBottom 2 and sectEnd 3. Compare NoteEndKind, where docEnd is 2
	/// and sectEnd is 1.
	/// </summary>
	internal class NotePositionKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int BeneathText=0;
		public const int DocEnd=1;
		public const int PageBottom=2;
		public const int SectionEnd=3;

		private readonly StringSegmentTable<Dalronia.Xml.Attributes.IAttributeValue> keywords=Dalronia.Xml.AttributeDefinition.CreateLooseValueTable(new object[]{
			((int)0), "beneathText", ((int)1), "docEnd", ((int)2), "pageBottom", ((int)3), "sectEnd"});

		public NotePositionKind()
		{
		}

		internal NotePositionKind(Tag nameTag, Tag ownerTag)
			: base(nameTag, ownerTag)
		{
		}

		/// <summary>
		/// Like every Parse here, it passes this class's own table, so the same text, such as
		/// docEnd, is paired with a number from this class's table rather than NoteEndKind's.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, global::System.Xml.IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext)
		{
			if (!this.TryParseKeyword(context, node, this.keywords))
				this.ReportUnknownValue(context, node, lineInfo, xmlContext);
		}
	}
} 
