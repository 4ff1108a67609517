using System;
using System.Xml;
using Dalronia.Collections;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Collections;
namespace Dalronia.Attributes
{
	/// <summary>
	/// Each keyword parser below follows the same pattern. Its constants are the values stored for
	/// the attribute, and its table maps each keyword string to one constant. Constants in a class
	/// must stay distinct, or two keywords would parse to the same value. A keyword missing from
	/// the table is reported through ReportUnknownValue rather than thrown, and parsing goes on.
	/// </summary>
	class ReferenceFrame : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int Margin = 3;
		public const int Page = 1;
		public const int Text = 2;

		/// <summary>
		/// The table alternates constant and keyword pairs. An odd-length array or a swapped pair
		/// would misalign every entry after it.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Margin, "margin", Page, "page", Text, "text" }
		);

		public ReferenceFrame() {}
	
		internal ReferenceFrame(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		/// <summary>
		/// The parsed value is stored only on success. An unknown keyword is reported, and the
		/// attribute is left as parsing found it.
		/// </summary>
		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class VariantType2 : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		/// <summary>
		/// Summary description for bool type.
		/// </summary>
		public const int Bool = 0;

		/// <summary>
		/// Summary description for bstr type.
		/// </summary>
    public const int BStr = 1;

		/// <summary>
		/// The table uses constants declared further down. This is valid because they are
		/// compile-time constants and their declaration order does not matter.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Bool, "bool", BStr, "bstr", ClipFormat, "cf", ClassId, "clsid", Currency, "cy", Date, "date", Error, "error", FileTime, "filetime", Int1, "i1", Int2, "i2", Int4, "i4", Int8, "i8", LpStr, "lpstr", LpWStr, "lpwstr", Real4, "r4", Real8, "r8", UInt1, "ui1", UInt2, "ui2", UInt4, "ui4", UInt8, "ui8", Variant, "variant" }
		);

		/// <summary>
		/// Summary description for cf type.
		/// </summary>
    public const int ClipFormat = 2;

		/// <summary>
		/// Summary description for clsid type.
		/// </summary>
    public const int ClassId = 3;

		/// <summary>
		/// Summary description for currency value type.
		/// </summary>
    public const int Currency = 4;

    /// <summary>
    /// Summary description for date value type.
    /// </summary>
    public const int Date = 5;

    /// <summary>
    /// Summary description for error value type.
    /// </summary>
    public const int Error = 6;

    /// <summary>
    /// Summary description for filetime value type.
    /// </summary>
    public const int FileTime = 7;

    /// <summary>
    /// Summary description for i1 value type.
    /// </summary>
    public const int Int1 = 8;

    /// <summary>
    /// Summary description for i2 value type.
    /// </summary>
    public const int Int2 = 9;

    /// <summary>
    /// Summary description for i4 value type.
    /// </summary>
    public const int Int4 = 10;

    /// <summary>
    /// Summary description for i8 value type.
    /// </summary>
    public const int Int8 = 11;

    /// <summary>
    /// Summary description for lpstr value type.
    /// </summary>
    public const int LpStr = 12;

    /// <summary>
    /// Summary description for lpwstr value type.
    /// </summary>
    public const int LpWStr = 13;

    /// <summary>
    /// Summary description for r4 value type.
    /// </summary>
    public const int Real4 = 14;

    /// <summary>
    /// Summary description for r8 value type.
    /// </summary>
    public const int Real8 = 15;

    /// <summary>
    /// Summary description for ui1 value type.
    /// </summary>
    public const int UInt1 = 16;

    /// <summary>
    /// Summary description for ui2 value type.
    /// </summary>
    public const int UInt2 = 17;

    /// <summary>
    /// Summary description for ui4 value type.
    /// </summary>
    public const int UInt4 = 18;

    /// <summary>
    /// Summary description for ui8 value type.
    /// </summary>
    public const int UInt8 = 19;

    /// <summary>
    /// Summary description for variant value type.
    /// </summary>
    public const int Variant = 20;

		public VariantType2() {}
	
		internal VariantType2(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

  /// <summary>
  /// The values start at 1 and Bottom takes 5, so 0 is not produced by any keyword of this
  /// attribute.
  /// </summary>
  class TextVerticalAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for bottom type.
    /// </summary>
    public const int Bottom = 5;

    /// <summary>
    /// Summary description for center type.
    /// </summary>
    public const int Center = 1;

    /// <summary>
    /// Summary description for distributed type.
    /// </summary>
    public const int Distributed = 2;

    /// <summary>
    /// Summary description for justify type.
    /// </summary>
    public const int Justify = 3;

    /// <summary>
    /// Summary description for top type.
    /// </summary>
    public const int Top = 4;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Bottom, "bottom", Center, "center", Distributed, "distributed", Justify, "justify", Top, "top" }
		);

		public TextVerticalAlignment() {}
	
		internal TextVerticalAlignment(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class VerticalAlign : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for baseline type.
    /// </summary>
    public const int Baseline = 1;

    /// <summary>
    /// Summary description for subscript type.
    /// </summary>
    public const int Subscript = 2;

    /// <summary>
    /// Summary description for superscript type.
    /// </summary>
    public const int Superscript = 3;

		/// <summary>
		/// This class builds its table with CreateValueTable and separate arguments, while the
		/// others use CreateLooseValueTable with an object array. Keep the same factory if entries
		/// are added, so that matching behaviour is unchanged.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateValueTable(
			Baseline, "baseline", Subscript, "subscript", Superscript, "superscript"
		);

		public VerticalAlign() {}
	
		internal VerticalAlign(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

  class DrawingRelation : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for line type.
    /// </summary>
    public const int Line = 0;

    /// <summary>
    /// Summary description for margin type.
    /// </summary>
    public const int Margin = 1;

    /// <summary>
    /// Summary description for page type.
    /// </summary>
    public const int Page = 2;

    /// <summary>
    /// Summary description for text type.
    /// </summary>
    public const int Text = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Line, "line", Margin, "margin", Page, "page", Text, "text" }
		);

		public DrawingRelation() {}
	
		internal DrawingRelation(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

    /// <summary>
    /// Both takes 4 and the rest count from 1. No keyword yields 0.
    /// </summary>
    class FrameVerticalAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
    /// <summary>
    /// Summary description for both type.
    /// </summary>
    public const int Both = 4;

    /// <summary>
    /// Summary description for bottom type.
    /// </summary>
    public const int Bottom = 1;

    /// <summary>
    /// Summary description for center type.
    /// </summary>
    public const int Center = 2;

    /// <summary>
    /// Summary description for top type.
    /// </summary>
    public const int Top = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Both, "both", Bottom, "bottom", Center, "center", Top, "top" }
		);

		public FrameVerticalAlignment() {}
	
		internal FrameVerticalAlignment(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class ViewType2 : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for masterPages type.
    /// </summary>
    public const int MasterPages = 0;

    /// <summary>
    /// Summary description for none type.
    /// </summary>
    public const int None = 1;

    /// <summary>
    /// Summary description for normal type.
    /// </summary>
    public const int Normal = 2;

    /// <summary>
    /// Summary description for outline type.
    /// </summary>
    public const int Outline = 3;

    /// <summary>
    /// Summary description for print type.
    /// </summary>
    public const int Print = 4;

    /// <summary>
    /// Summary description for web type.
    /// </summary>
    public const int Web = 5;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { MasterPages, "masterPages", None, "none", Normal, "normal", Outline, "outline", Print, "print", Web, "web" }
		);

		public ViewType2() {}
	
		internal ViewType2(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class PresentationViewType : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for handoutView type.
    /// </summary>
    public const int HandoutView = 0;

    /// <summary>
    /// Summary description for notesMasterView type.
    /// </summary>
    public const int NotesMasterView = 1;

    /// <summary>
    /// Summary description for notesView type.
    /// </summary>
    public const int NotesView = 2;

    /// <summary>
    /// Summary description for outlineView type.
    /// </summary>
    public const int OutlineView = 3;

    /// <summary>
    /// Summary description for sldMasterView type.
    /// </summary>
    public const int SldMasterView = 4;

    /// <summary>
    /// Summary description for sldSorterView type.
    /// </summary>
    public const int SldSorterView = 5;

    /// <summary>
    /// Summary description for sldThumbnailView type.
    /// </summary>
    public const int SldThumbnailView = 6;

    /// <summary>
    /// Summary description for sldView type.
    /// </summary>
    public const int SldView = 7;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { HandoutView, "handoutView", NotesMasterView, "notesMasterView", NotesView, "notesView", OutlineView, "outlineView", SldMasterView, "sldMasterView", SldSorterView, "sldSorterView", SldThumbnailView, "sldThumbnailView", SldView, "sldView" }
		);

		public PresentationViewType() {}
	
		internal PresentationViewType(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class SheetVisibility : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for hidden type.
    /// </summary>
    public const int Hidden = 0;

    /// <summary>
    /// Summary description for veryHidden type.
    /// </summary>
    public const int VeryHidden = 1;

    /// <summary>
    /// Summary description for visible type.
    /// </summary>
    public const int Visible = 2;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Hidden, "hidden", VeryHidden, "veryHidden", Visible, "visible" }
		);

		public SheetVisibility() {}

	internal SheetVisibility(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class DataFeature : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for olapFunctions type.
    /// </summary>
    public const int OlapFunctions = 0;

    /// <summary>
    /// Summary description for realTimeData type.
    /// </summary>
    public const int RealTimeData = 1;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { OlapFunctions, "olapFunctions", RealTimeData, "realTimeData" }
		);

		public DataFeature() {}
	
		internal DataFeature(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

    /// <summary>
    /// The keywords are the single letters "b", "e", "n" and "s". Matching is on the exact letter.
    /// </summary>
    class EdgeDirection : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
    /// <summary>
    /// Summary description for b type.
    /// </summary>
    public const int Bottom = 0;

    /// <summary>
    /// Summary description for e type.
    /// </summary>
    public const int East = 1;

    /// <summary>
    /// Summary description for n type.
    /// </summary>
    public const int North = 2;

    /// <summary>
    /// Summary description for s type.
    /// </summary>
    public const int South = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Bottom, "b", East, "e", North, "n", South, "s" }
		);

		public EdgeDirection() {}

	internal EdgeDirection(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class ColorMode2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
    /// <summary>
    /// Summary description for blackTextOnWhite type.
    /// </summary>
    public const int BlackTextOnWhite = 0;

    /// <summary>
    /// Summary description for browser type.
    /// </summary>
    public const int Browser = 1;

    /// <summary>
    /// Summary description for none type.
    /// </summary>
    public const int None = 2;

    /// <summary>
    /// Summary description for presentationAccent type.
    /// </summary>
    public const int PresentationAccent = 3;

    /// <summary>
    /// Summary description for presentationText type.
    /// </summary>
    public const int PresentationText = 4;

    /// <summary>
    /// Summary description for whiteTextOnBlack type.
    /// </summary>
    public const int WhiteTextOnBlack = 5;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { BlackTextOnWhite, "blackTextOnWhite", Browser, "browser", None, "none", PresentationAccent, "presentationAccent", PresentationText, "presentationText", WhiteTextOnBlack, "whiteTextOnBlack" }
		);

		public ColorMode2() {}

	internal ColorMode2(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing

	}

	/// <summary>
	/// The constants follow the alphabetical order of the keyword strings, not the screen size. For
	/// example, "544x376" is 7 while "1024x768" is 0, so the values cannot be compared to rank
	/// resolutions.
	/// </summary>
	class ScreenResolution : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for 1024x768 type.
    /// </summary>
    public const int Res1024x768 = 0;

    /// <summary>
    /// Summary description for 1152x882 type.
    /// </summary>
    public const int Res1152x882 = 1;

    /// <summary>
    /// Summary description for 1152x900 type.
    /// </summary>
    public const int Res1152x900 = 2;

    /// <summary>
    /// Summary description for 1280x1024 type.
    /// </summary>
    public const int Res1280x1024 = 3;

    /// <summary>
    /// Summary description for 1600x1200 type.
    /// </summary>
    public const int Res1600x1200 = 4;

    /// <summary>
    /// Summary description for 1800x1400 type.
    /// </summary>
    public const int Res1800x1400 = 5;

    /// <summary>
    /// Summary description for 1920x1200 type.
    /// </summary>
    public const int Res1920x1200 = 6;

    /// <summary>
    /// Summary description for 544x376 type.
    /// </summary>
    public const int Res544x376 = 7;

    /// <summary>
    /// Summary description for 640x480 type.
    /// </summary>
    public const int Res640x480 = 8;

    /// <summary>
    /// Summary description for 720x512 type.
    /// </summary>
    public const int Res720x512 = 9;

    /// <summary>
    /// Summary description for 800x600 type.
    /// </summary>
    public const int Res800x600 = 10;

		/// <summary>
		/// The keywords contain digits and the letter x only. Any other separator or spacing in the
		/// input is reported as unknown.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Res1024x768, "1024x768", Res1152x882, "1152x882", Res1152x900, "1152x900", Res1280x1024, "1280x1024", Res1600x1200, "1600x1200", Res1800x1400, "1800x1400", Res1920x1200, "1920x1200", Res544x376, "544x376", Res640x480, "640x480", Res720x512, "720x512", Res800x600, "800x600" }
		);

		public ScreenResolution() {}

	internal ScreenResolution(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class DefinedNameKind : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
		public const int AutoFilter = 0;
		public const int Chart = 1;
		public const int Label = 2;
		public const int PivotTable = 3;
		public const int PrintArea = 4;
    /// <summary>
    /// Summary description for query type.
    /// </summary>
    public const int Query = 5;

    /// <summary>
    /// Summary description for range type.
    /// </summary>
    public const int Range = 6;

    /// <summary>
    /// Summary description for sheet type.
    /// </summary>
    public const int Sheet = 7;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { AutoFilter, "autoFilter", Chart, "chart", Label, "label", PivotTable, "pivotTable", PrintArea, "printArea", Query, "query", Range, "range", Sheet, "sheet" }
		);

		public DefinedNameKind() {}

	internal DefinedNameKind(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class TextWrapping : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for around type.
    /// </summary>
    public const int Around = 0;

    /// <summary>
    /// Summary description for auto type.
    /// </summary>
    public const int Auto = 1;

    /// <summary>
    /// Summary description for none type.
    /// </summary>
    public const int None = 2;

    /// <summary>
    /// Summary description for notBeside type.
    /// </summary>
    public const int NotBeside = 3;

    /// <summary>
    /// Summary description for through type.
    /// </summary>
    public const int Through = 4;

    /// <summary>
    /// Summary description for tight type.
    /// </summary>
    public const int Tight = 5;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Around, "around", Auto, "auto", None, "none", NotBeside, "notBeside", Through, "through", Tight, "tight" }
		);

		public TextWrapping() {}

	internal TextWrapping(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class FloatSide : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for both type.
    /// </summary>
    public const int Both = 0;

    /// <summary>
    /// Summary description for largest type.
    /// </summary>
    public const int Largest = 1;

    /// <summary>
    /// Summary description for left type.
    /// </summary>
    public const int Left = 2;

    /// <summary>
    /// Summary description for right type.
    /// </summary>
    public const int Right = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Both, "both", Largest, "largest", Left, "left", Right, "right" }
		);

		public FloatSide() {}

	internal FloatSide(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class FloatSideWithBothSides : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for bothSides type.
    /// </summary>
    public const int BothSides = 4;

    /// <summary>
    /// Summary description for largest type.
    /// </summary>
    public const int Largest = 1;

    /// <summary>
    /// Summary description for left type.
    /// </summary>
    public const int Left = 2;

    /// <summary>
    /// Summary description for right type.
    /// </summary>
    public const int Right = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { BothSides, "bothSides", Largest, "largest", Left, "left", Right, "right" }
		);

		public FloatSideWithBothSides() {}

	internal FloatSideWithBothSides(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	/// <summary>
	/// None is 5 rather than 0, and the other wrap types count from 1.
	/// </summary>
	class WrapType : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for none type.
    /// </summary>
    public const int None = 5;

    /// <summary>
    /// Summary description for square type.
    /// </summary>
    public const int Square = 1;

    /// <summary>
    /// Summary description for through type.
    /// </summary>
    public const int Through = 2;

    /// <summary>
    /// Summary description for tight type.
    /// </summary>
    public const int Tight = 3;

    /// <summary>
    /// Summary description for topAndBottom type.
    /// </summary>
    public const int TopAndBottom = 4;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { None, "none", Square, "square", Through, "through", Tight, "tight", TopAndBottom, "topAndBottom" }
		);

		public WrapType() {}

	internal WrapType(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	/// <summary>
	/// Center takes 5 and the rest count from 1, so no keyword yields 0.
	/// </summary>
	class PageAlignment : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for center type.
    /// </summary>
    public const int Center = 5;

    /// <summary>
    /// Summary description for inside type.
    /// </summary>
    public const int Inside = 1;

    /// <summary>
    /// Summary description for left type.
    /// </summary>
    public const int Left = 2;

    /// <summary>
    /// Summary description for outside type.
    /// </summary>
    public const int Outside = 3;

    /// <summary>
    /// Summary description for right type.
    /// </summary>
    public const int Right = 4;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Center, "center", Inside, "inside", Left, "left", Outside, "outside", Right, "right" }
		);

		public PageAlignment() {}

	internal PageAlignment(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

    /// <summary>
    /// The keywords are the XML Schema built-in type names with their exact capitalisation, for
    /// example "ENTITIES", "IDREF" and "NCName". Constants follow the alphabetical order of those
    /// names.
    /// </summary>
    class XsdDataType : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
    /// <summary>
    /// Summary description for anyType type.
    /// </summary>
    public const int AnyType = 0;

    /// <summary>
    /// Summary description for anyURI type.
    /// </summary>
    public const int AnyUri = 1;

    /// <summary>
    /// Summary description for base64Binary type.
    /// </summary>
    public const int Base64Binary = 2;

    /// <summary>
    /// Summary description for boolean type.
    /// </summary>
    public const int Boolean = 3;

    /// <summary>
    /// Summary description for byte type.
    /// </summary>
    public const int Byte = 4;

    /// <summary>
    /// Summary description for date type.
    /// </summary>
    public const int Date = 5;

    /// <summary>
    /// Summary description for dateTime type.
    /// </summary>
    public const int DateTime = 6;

    /// <summary>
    /// Summary description for decimal type.
    /// </summary>
    public const int Decimal = 7;

    /// <summary>
    /// Summary description for double type.
    /// </summary>
    public const int Double = 8;

    /// <summary>
    /// Summary description for duration type.
    /// </summary>
    public const int Duration = 9;

    /// <summary>
    /// Summary description for ENTITIES type.
    /// </summary>
    public const int Entities = 10;

    /// <summary>
    /// Summary description for ENTITY type.
    /// </summary>
    public const int Entity = 11;

    /// <summary>
    /// Summary description for float type.
    /// </summary>
    public const int Float = 12;

    /// <summary>
    /// Summary description for gDay type.
    /// </summary>
    public const int GDay = 13;

    /// <summary>
    /// Summary description for gMonth type.
    /// </summary>
    public const int GMonth = 14;

    /// <summary>
    /// Summary description for gMonthDay type.
    /// </summary>
    public const int GMonthDay = 15;

    /// <summary>
    /// Summary description for gYear type.
    /// </summary>
    public const int GYear = 16;

    /// <summary>
    /// Summary description for gYearMonth type.
    /// </summary>
    public const int GYearMonth = 17;

    /// <summary>
    /// Summary description for hexBinary type.
    /// </summary>
    public const int HexBinary = 18;

    /// <summary>
    /// Summary description for ID type.
    /// </summary>
    public const int ID = 19;

    /// <summary>
    /// Summary description for IDREF type.
    /// </summary>
    public const int IdRef = 20;

    /// <summary>
    /// Summary description for IDREFS type.
    /// </summary>
    public const int IdRefs = 21;

    /// <summary>
    /// Summary description for int type.
    /// </summary>
    public const int Int = 22;

    /// <summary>
    /// Summary description for integer type.
    /// </summary>
    public const int Integer = 23;

    /// <summary>
    /// Summary description for language type.
    /// </summary>
    public const int Language = 24;

    /// <summary>
    /// Summary description for long type.
    /// </summary>
    public const int Long = 25;

    /// <summary>
    /// Summary description for Name type.
    /// </summary>
    public const int Name = 26;

    /// <summary>
    /// Summary description for NCName type.
    /// </summary>
    public const int NcName = 27;

    /// <summary>
    /// Summary description for negativeInteger type.
    /// </summary>
    public const int NegativeInteger = 28;

    /// <summary>
    /// Summary description for NMTOKEN type.
    /// </summary>
    public const int NmToken = 29;

    /// <summary>
    /// Summary description for NMTOKENS type.
    /// </summary>
    public const int NmTokens = 30;

    /// <summary>
    /// Summary description for nonNegativeInteger type.
    /// </summary>
    public const int NonNegativeInteger = 31;

    /// <summary>
    /// Summary description for nonPositiveInteger type.
    /// </summary>
    public const int NonPositiveInteger = 32;

    /// <summary>
    /// Summary description for normalizedString type.
    /// </summary>
    public const int NormalizedString = 33;

    /// <summary>
    /// Summary description for NOTATION type.
    /// </summary>
    public const int Notation = 34;

    /// <summary>
    /// Summary description for positiveInteger type.
    /// </summary>
    public const int PositiveInteger = 35;

    /// <summary>
    /// Summary description for QName type.
    /// </summary>
    public const int QName = 36;

    /// <summary>
    /// Summary description for short type.
    /// </summary>
    public const int Short = 37;

    /// <summary>
    /// Summary description for string type.
    /// </summary>
    public const int String = 38;

    /// <summary>
    /// Summary description for time type.
    /// </summary>
    public const int Time = 39;

    /// <summary>
    /// Summary description for token type.
    /// </summary>
    public const int Token = 40;

    /// <summary>
    /// Summary description for unsignedByte type.
    /// </summary>
    public const int UnsignedByte = 41;

    /// <summary>
    /// Summary description for unsignedInt type.
    /// </summary>
    public const int UnsignedInt = 42;

    /// <summary>
    /// Summary description for unsignedLong type.
    /// </summary>
    public const int UnsignedLong = 43;

    /// <summary>
    /// Summary description for unsignedShort type.
    /// </summary>
    public const int UnsignedShort = 44;

		/// <summary>
		/// The table has 45 pairs for the constants 0 to 44. Each new type needs both a constant
		/// and a pair here.
		/// </summary>
		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { AnyType, "anyType", AnyUri, "anyURI", Base64Binary, "base64Binary", Boolean, "boolean", Byte, "byte", Date, "date", DateTime, "dateTime", Decimal, "decimal", Double, "double", Duration, "duration", Entities, "ENTITIES", Entity, "ENTITY", Float, "float", GDay, "gDay", GMonth, "gMonth", GMonthDay, "gMonthDay", GYear, "gYear", GYearMonth, "gYearMonth", HexBinary, "hexBinary", ID, "ID", IdRef, "IDREF", IdRefs, "IDREFS", Int, "int", Integer, "integer", Language, "language", Long, "long", Name, "Name", NcName, "NCName", NegativeInteger, "negativeInteger", NmToken, "NMTOKEN", NmTokens, "NMTOKENS", NonNegativeInteger, "nonNegativeInteger", NonPositiveInteger, "nonPositiveInteger", NormalizedString, "normalizedString", Notation, "NOTATION", PositiveInteger, "positiveInteger", QName, "QName", Short, "short", String, "string", Time, "time", Token, "token", UnsignedByte, "unsignedByte", UnsignedInt, "unsignedInt", UnsignedLong, "unsignedLong", UnsignedShort, "unsignedShort" }
		);

		public XsdDataType() {}

	internal XsdDataType(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	/// <summary>
	/// Bottom is 6 and the others run from 1 to 5, so no keyword yields 0.
	/// </summary>
	class ElementPosition : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for bottom type.
    /// </summary>
    public const int Bottom = 6;

    /// <summary>
    /// Summary description for center type.
    /// </summary>
    public const int Center = 1;

    /// <summary>
    /// Summary description for inline type.
    /// </summary>
    public const int Inline = 2;

    /// <summary>
    /// Summary description for inside type.
    /// </summary>
    public const int Inside = 3;

    /// <summary>
    /// Summary description for outside type.
    /// </summary>
    public const int Outside = 4;

    /// <summary>
    /// Summary description for top type.
    /// </summary>
    public const int Top = 5;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { Bottom, "bottom", Center, "center", Inline, "inline", Inside, "inside", Outside, "outside", Top, "top" }
		);

		public ElementPosition() {}

	internal ElementPosition(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

	class AutoFitMode : Dalronia.Xml.Css.Attributes2.CssValueParser
	{
    /// <summary>
    /// Summary description for bestFit type.
    /// </summary>
    public const int BestFit = 0;

    /// <summary>
    /// Summary description for fullPage type.
    /// </summary>
    public const int FullPage = 1;

    /// <summary>
    /// Summary description for none type.
    /// </summary>
    public const int None = 2;

    /// <summary>
    /// Summary description for textFit type.
    /// </summary>
    public const int TextFit = 3;

		private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
			new object[] { BestFit, "bestFit", FullPage, "fullPage", None, "none", TextFit, "textFit" }
		);

		public AutoFitMode() {}

	internal AutoFitMode(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}
	
		#endregion // Parsing
	}

    class WhitespaceHandling2 : Dalronia.Xml.Css.Attributes2.CssValueParser
    {
    /// <summary>
    /// Summary description for default type.
    /// </summary>
    public const int Default = 1;

    /// <summary>
    /// Summary description for preserve type.
    /// </summary>
    public const int Preserve = 2;

	/// <summary>
	/// Maps the keywords "default" and "preserve" to 1 and 2. No keyword maps to 0, and 0 is the
	/// Type that ResolveAttribute treats as unset.
	/// </summary>
	private readonly Dalronia.Collections.StringSegmentTable<IAttributeValue> values = AttributeDefinition.CreateLooseValueTable(
		new object[] {
		Default, "default",
		Preserve, "preserve" }
		);

		public WhitespaceHandling2() {}

		internal WhitespaceHandling2(Tag namespacePrefix, Tag localName) : base(namespacePrefix, localName) {}

		#region Parsing
	
		/// <summary>
		/// Marks whitespace handling as inherited from enclosing elements. ResolveAttribute relies
		/// on this to keep climbing when a node sets nothing.
		/// </summary>
		public override bool Inherited
		{
			get
			{
				return true;
			}
		}

		public override void Parse(NumberReader context, IXmlNode node, IXmlLineInfo lineInfo, Dalronia.Xml.ParseContext xmlContext) {
			if (!TryParseKeyword(context, node, values)) {
				ReportUnknownValue(context, node, lineInfo, xmlContext);
			}
		}

		/// <summary>
		/// Resolves the value that applies to a node by walking up the owner chain. It stops at the
		/// first node whose own value has a nonzero Type. A value with Type 0 counts as unset, so
		/// the search climbs past it even when inheritance is off. When no ancestor gives a usable
		/// value, or a node without attributes ends the chain, DefaultValue is returned instead of
		/// null.
		/// </summary>
		public override IAttributeValue GetAttribute(IXmlNode node)
		{
			AttributeCollection2 attributes;
			// Read once before the loop. Inherited always returns true in this class, so goUp
			// always starts true and the walk ends only at an explicit value or past the root.
			bool inherited = Inherited;

			do
			{
				attributes = node.Attributes;
				// A node with no attribute collection is treated like a node without the
				// attribute. The walk continues upward instead of failing.
				IAttributeValue a = attributes == null ? null : attributes.Get(this);
				bool goUp = inherited;
				if (a != null)
				{
					// Type 0 means present but not explicit, so it must not stop the walk.
					// Returning it here would hide a real value set on an ancestor.
					if (a.Type == 0)
					{
						goUp = true;
					}
					else
					{
						return a;
					}
				}
				// Only reachable as false when Inherited is false and nothing was found. In that
				// case the node's own level is the only one consulted.
				if (!goUp)
				{
					break;
				}
				// Owner is null at the root, which ends the do-while. The loop body runs at least
				// once, so the starting node itself must not be null.
				node = node.Owner;
			}
			while (node != null);

			return DefaultValue;
		}
	
		#endregion // Parsing
	}
}
