/*
 * Builds an HTML 4 style schema inside the TagTable it is given. Each element and attribute name
 * is registered with a fixed number, and each element gets an ElementFactory while each attribute
 * gets a CssValueParser or a subclass chosen for that attribute. The constructor then attaches
 * attribute lists and allowed-children lists to every element. The order is fixed: namespace and
 * element tags first, then attribute parsers, then reusable attribute and content groups, then
 * per-element wiring. Optional MathML and SVG root definitions join the inline special group.
 * Callers read the result through the readonly fields, RootElement and TopLevelElements.
 */
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Xml.Alignment.Attributes2;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Layout;
using Dalronia.Xml.Svg;

namespace Dalronia.Xml.Html {
	/// <summary>
	/// Every field is readonly, so the whole schema is fixed once the constructor returns. The
	/// TagTable passed in receives all registrations, but no field keeps a reference to it after
	/// construction.
	/// </summary>
	internal class HtmlDtdSchema {
		/// <summary>
		/// Registered under its own name, but the constructor gives it no attributes and no
		/// children. It is also not placed in any content group, so no element's children list
		/// names it.
		/// </summary>
		internal readonly ElementFactory GeneratedElement;
		internal readonly ElementFactory AnchorElement;
		internal readonly ElementFactory AbbrElement;
		internal readonly ElementFactory AcronymElement;
		internal readonly ElementFactory AddressElement;
		internal readonly ElementFactory AppletElement;
		internal readonly ElementFactory AreaElement;
		internal readonly ElementFactory BoldElement;
		internal readonly ElementFactory BaseElement;
		internal readonly ElementFactory BaseFontElement;
		internal readonly ElementFactory BdoElement;
		internal readonly ElementFactory BigElement;
		internal readonly ElementFactory BlockquoteElement;
		internal readonly ElementFactory BodyElement;
		internal readonly ElementFactory BreakElement;
		internal readonly ElementFactory ButtonElement;
		internal readonly ElementFactory CaptionElement;
		internal readonly ElementFactory CenterElement;
		internal readonly ElementFactory CiteElement;
		internal readonly ElementFactory CodeElement;
		internal readonly ElementFactory ColElement;
		internal readonly ElementFactory ColgroupElement;
		internal readonly ElementFactory DdElement;
		internal readonly ElementFactory DelElement;
		internal readonly ElementFactory DfnElement;
		internal readonly ElementFactory DirElement;
		internal readonly ElementFactory DivElement;
		internal readonly ElementFactory DlElement;
		internal readonly ElementFactory DtElement;
		internal readonly ElementFactory EmphasisElement;
		internal readonly ElementFactory EmbedElement;
		internal readonly ElementFactory FieldsetElement;
		internal readonly ElementFactory FontElement;
		internal readonly ElementFactory FormElement;
		internal readonly ElementFactory FrameElement;
		internal readonly ElementFactory FramesetElement;
		internal readonly ElementFactory Heading1Element;
		internal readonly ElementFactory Heading2Element;
		internal readonly ElementFactory Heading3Element;
		internal readonly ElementFactory Heading4Element;
		internal readonly ElementFactory Heading5Element;
		internal readonly ElementFactory Heading6Element;
		internal readonly ElementFactory HeadElement;
		internal readonly ElementFactory HrElement;
		internal readonly ElementFactory HtmlElement;
		internal readonly ElementFactory ItalicElement;
		internal readonly ElementFactory IframeElement;
		internal readonly ElementFactory ImgElement;
		internal readonly ElementFactory InputElement;
		internal readonly ElementFactory InsElement;
		internal readonly ElementFactory IsindexElement;
		internal readonly ElementFactory KbdElement;
		internal readonly ElementFactory LabelElement;
		internal readonly ElementFactory LegendElement;
		internal readonly ElementFactory LiElement;
		internal readonly ElementFactory LinkElement;
		internal readonly ElementFactory MapElement;
		/// <summary>
		/// Holds the first node of the MathML input, or stays null when that input is null or has
		/// no nodes. When set, it is appended to the special group, so it may appear wherever that
		/// group is allowed.
		/// </summary>
		internal readonly ElementDefinition PrimaryDefinition;
		internal readonly ElementFactory MenuElement;
		internal readonly ElementFactory MetaElement;
		internal readonly ElementFactory NoframesElement;
		internal readonly ElementFactory NoscriptElement;
		internal readonly ElementFactory ObjectElement;
		internal readonly ElementFactory OlElement;
		internal readonly ElementFactory OptgroupElement;
		internal readonly ElementFactory OptionElement;
		internal readonly ElementFactory ParagraphElement;
		internal readonly ElementFactory ParamElement;
		/// <summary>
		/// Stands for character data in the children lists. An element whose list contains it
		/// accepts text. One whose list lacks it (ul, table, tr, select, map and others) accepts
		/// only the named elements. It is registered first among the elements, under the name
		/// "zzz-pcdata".
		/// </summary>
		internal readonly ElementFactory PcDataElement;
		internal readonly ElementFactory PreElement;
		internal readonly ElementFactory QuoteElement;
		internal readonly ElementFactory StrikeThroughElement;
		internal readonly ElementFactory SampElement;
		internal readonly ElementFactory ScriptElement;
		internal readonly ElementFactory SelectElement;
		internal readonly ElementFactory SmallElement;
		internal readonly ElementFactory SpanElement;
		internal readonly ElementFactory StrikeElement;
		internal readonly ElementFactory StrongElement;
		internal readonly ElementFactory StyleElement;
		internal readonly ElementFactory SubElement;
		internal readonly ElementFactory SupElement;
		/// <summary>
		/// Holds the first node of the SVG input, or null under the same conditions as
		/// PrimaryDefinition. It is appended to the special group before PrimaryDefinition, so when
		/// both exist it comes first.
		/// </summary>
		internal readonly ElementDefinition SecondaryDefinition;
		internal readonly ElementFactory TableElement;
		internal readonly ElementFactory TbodyElement;
		internal readonly ElementFactory TdElement;
		internal readonly ElementFactory TextareaElement;
		internal readonly ElementFactory TfootElement;
		internal readonly ElementFactory ThElement;
		internal readonly ElementFactory TheadElement;
		internal readonly ElementFactory TitleElement;
		internal readonly ElementFactory TrElement;
		internal readonly ElementFactory TtElement;
		internal readonly ElementFactory UnderlineElement;
		internal readonly ElementFactory UlElement;
		internal readonly ElementFactory VarElement;
		/// <summary>
		/// These two are built from tags read through the table's indexer rather than from
		/// RegisterTag, so they use whatever entries the table already holds under those names.
		/// </summary>
		internal readonly CssValueParser ListItemLabelAttribute;
		internal readonly CssValueParser ListStylePositionAttribute;
		internal readonly CssValueParser AbbrAttribute;
		internal readonly CssValueParser AcceptAttribute;
		internal readonly CssValueParser AcceptCharsetAttribute;
		internal readonly CssValueParser AccessKeyAttribute;
		internal readonly CssValueParser ActionAttribute;
		/// <summary>
		/// The five align fields all wrap one shared "align" tag, and each element picks the
		/// variant that fits it. AlignAttribute is used on div, p and h1 to h6, and through the
		/// cell-alignment group on col, colgroup, td, th, tr, tbody, thead and tfoot.
		/// HorizontalAlignAttribute is used on hr and table. VerticalAlignAttribute is used on
		/// caption and legend. ImageAlignAttribute is used on applet, embed, iframe, img, input and
		/// object.
		/// </summary>
		internal readonly CssValueParser AlignAttribute;
		internal readonly CssValueParser HorizontalAlignAttribute;
		internal readonly CssValueParser VerticalAlignAttribute;
		/// <summary>
		/// Assigned twice in the constructor. The later assignment, a TextAlignAttribute on the
		/// shared align tag, is the value the field keeps.
		/// </summary>
		internal readonly CssValueParser TableAlignAttribute;
		internal readonly CssValueParser ImageAlignAttribute;
		internal readonly CssValueParser ActiveLinkAttribute;
		internal readonly CssValueParser AltAttribute;
		internal readonly CssValueParser ArchiveAttribute;
		internal readonly CssValueParser AxisAttribute;
		internal readonly CssValueParser BackgroundAttribute;
		internal readonly CssValueParser BackgroundColorAttribute;
		/// <summary>
		/// An AutoLengthAttribute with RenderOptions.None, used by img, object and table.
		/// </summary>
		internal readonly CssValueParser BorderAttribute;
		internal readonly CssValueParser CellPaddingAttribute;
		internal readonly CssValueParser CellSpacingAttribute;
		internal readonly CssValueParser CharAttribute;
		internal readonly CssValueParser CharOffsetAttribute;
		internal readonly CssValueParser CharsetAttribute;
		internal readonly CssValueParser CheckedAttribute;
		internal readonly CssValueParser CiteAttribute;
		internal readonly CssValueParser ClassAttribute;
		internal readonly CssValueParser ClassIdAttribute;
		internal readonly CssValueParser ClearAttribute;
		internal readonly CssValueParser CodeAttribute;
		internal readonly CssValueParser CodeBaseAttribute;
		internal readonly CssValueParser CodeTypeAttribute;
		/// <summary>
		/// Parsed by NoneAttribute and shared by basefont and font, the only two lists that name
		/// it.
		/// </summary>
		internal readonly CssValueParser color;
		internal readonly CssValueParser ColsAttribute;
		internal readonly CssValueParser ColSpanAttribute;
		internal readonly CssValueParser CompactAttribute;
		internal readonly CssValueParser ContentAttribute;
		internal readonly CssValueParser CoordsAttribute;
		internal readonly CssValueParser DataAttribute;
		internal readonly CssValueParser DataPageSizeAttribute;
		internal readonly CssValueParser DateTimeAttribute;
		internal readonly CssValueParser DeclareAttribute;
		internal readonly CssValueParser DeferAttribute;
		internal readonly CssValueParser DirAttribute;
		internal readonly CssValueParser DisabledAttribute;
		internal readonly CssValueParser EncTypeAttribute;
		internal readonly CssValueParser EventAttribute;
		internal readonly CssValueParser FaceAttribute;
		internal readonly CssValueParser ForAttribute;
		internal readonly CssValueParser FrameAttribute;
		internal readonly CssValueParser FrameBorderAttribute;
		internal readonly CssValueParser HeadersAttribute;
		/// <summary>
		/// A PercentageLengthAttribute with RenderOptions.Proportional. It is used by applet,
		/// embed, iframe, img, object, td and th.
		/// </summary>
		internal readonly CssValueParser HeightAttribute;
		internal readonly CssValueParser HrefAttribute;
		internal readonly CssValueParser HrefLangAttribute;
		internal readonly CssValueParser HSpaceAttribute;
		internal readonly CssValueParser HttpEquivAttribute;
		internal readonly CssValueParser IdAttribute;
		internal readonly CssValueParser IsMapAttribute;
		internal readonly CssValueParser LabelAttribute;
		internal readonly CssValueParser LangAttribute;
		internal readonly CssValueParser LanguageAttribute;
		internal readonly CssValueParser LinkAttribute;
		internal readonly CssValueParser LongDescAttribute;
		internal readonly CssValueParser MarginHeightAttribute;
		internal readonly CssValueParser MarginWidthAttribute;
		internal readonly CssValueParser MaxLengthAttribute;
		internal readonly CssValueParser MediaAttribute;
		internal readonly CssValueParser MethodAttribute;
		internal readonly CssValueParser MultipleAttribute;
		/// <summary>
		/// Listed by a, applet, button, form, frame, iframe, img, input, map, meta, object, param,
		/// select and textarea.
		/// </summary>
		internal readonly CssValueParser name;
		internal readonly CssValueParser NoHrefAttribute;
		internal readonly CssValueParser NoResizeAttribute;
		internal readonly CssValueParser NoShadeAttribute;
		internal readonly CssValueParser NoWrapAttribute;
		internal readonly CssValueParser ObjectAttribute;
		internal readonly CssValueParser OnBlurAttribute;
		internal readonly CssValueParser OnChangeAttribute;
		internal readonly CssValueParser OnClickAttribute;
		internal readonly CssValueParser OnDblClickAttribute;
		internal readonly CssValueParser OnFocusAttribute;
		internal readonly CssValueParser OnKeyDownAttribute;
		internal readonly CssValueParser OnKeyPressAttribute;
		internal readonly CssValueParser OnKeyUpAttribute;
		internal readonly CssValueParser OnLoadAttribute;
		internal readonly CssValueParser OnMouseDownAttribute;
		internal readonly CssValueParser OnMouseMoveAttribute;
		internal readonly CssValueParser OnMouseOutAttribute;
		internal readonly CssValueParser OnMouseOverAttribute;
		internal readonly CssValueParser OnMouseUpAttribute;
		internal readonly CssValueParser OnResetAttribute;
		internal readonly CssValueParser OnSelectAttribute;
		internal readonly CssValueParser OnSubmitAttribute;
		internal readonly CssValueParser OnUnloadAttribute;
		internal readonly CssValueParser ProfileAttribute;
		internal readonly CssValueParser PromptAttribute;
		internal readonly CssValueParser ReadOnlyAttribute;
		internal readonly CssValueParser RelAttribute;
		internal readonly CssValueParser RevAttribute;
		internal readonly CssValueParser RowsAttribute;
		internal readonly CssValueParser RowSpanAttribute;
		internal readonly CssValueParser RulesAttribute;
		internal readonly CssValueParser SchemeAttribute;
		internal readonly CssValueParser ScopeAttribute;
		internal readonly CssValueParser ScrollingAttribute;
		internal readonly CssValueParser SelectedAttribute;
		internal readonly CssValueParser ShapeAttribute;
		/// <summary>
		/// SizeAttribute and SizeLengthAttribute wrap the same "size" tag. The
		/// SignedLengthAttribute in SizeAttribute serves basefont, font, input and select. The
		/// proportional AutoLengthAttribute in SizeLengthAttribute is used only by hr.
		/// </summary>
		internal readonly CssValueParser SizeAttribute;
		internal readonly CssValueParser SizeLengthAttribute;
		internal readonly CssValueParser SpanAttribute;
		/// <summary>
		/// A PrimitiveParser rather than a plain CssValueParser. It is listed by embed, frame,
		/// iframe, img, input and script.
		/// </summary>
		internal readonly CssValueParser src;
		internal readonly CssValueParser StandbyAttribute;
		internal readonly CssValueParser StartAttribute;
		internal readonly CssValueParser StyleAttribute;
		internal readonly CssValueParser SummaryAttribute;
		internal readonly CssValueParser TabIndexAttribute;
		internal readonly CssValueParser TargetAttribute;
		internal readonly CssValueParser TextAttribute;
		internal readonly CssValueParser TitleAttribute;
		/// <summary>
		/// type and InputTypeAttribute wrap the same "type" name and number. Only input uses
		/// InputTypeAttribute. The other elements that take a type attribute use this plain parser:
		/// a, button, embed, li, link, object, ol, param, script, style and ul.
		/// </summary>
		internal readonly CssValueParser type;
		internal readonly CssValueParser InputTypeAttribute;
		internal readonly CssValueParser UseMapAttribute;
		/// <summary>
		/// Holds an instance of the VerticalAlignAttribute class on the "valign" tag, while the
		/// field named VerticalAlignAttribute holds a SideAttribute on "align". Keep the two apart
		/// when editing attribute lists.
		/// </summary>
		internal readonly CssValueParser ValignAttribute;
		internal readonly CssValueParser value;
		internal readonly CssValueParser ValueTypeAttribute;
		internal readonly CssValueParser VersionAttribute;
		internal readonly CssValueParser VLinkAttribute;
		internal readonly CssValueParser VSpaceAttribute;
		/// <summary>
		/// Both width parsers share one tag. col alone uses the LengthFlagAttribute in
		/// TableWidthAttribute. All other elements with a width use the PercentageLengthAttribute
		/// in WidthAttribute, including colgroup.
		/// </summary>
		internal readonly CssValueParser WidthAttribute;
		internal readonly CssValueParser TableWidthAttribute;
		/// <summary>
		/// Contains html, head and body in that order. TopLevelElements hands this array out
		/// directly.
		/// </summary>
		private readonly ElementDefinition[] topLevelElements;
		/// <summary>
		/// tags must not be null, because ContainsKey is called on it before anything else.
		/// mathMlInput and svgInput may each be null. All registrations and wiring happen here, and
		/// the later steps read fields assigned by earlier ones.
		/// </summary>
		public HtmlDtdSchema(TagTable tags, MathMlInput mathMlInput, SvgInput svgInput) {
			// Only Nodes[0] of each input is taken. For example, with a MathML input whose Nodes
			// has length 0, the guard fails, PrimaryDefinition stays null, and the special group
			// later stays at 16 entries.
			if (mathMlInput != null && mathMlInput.Nodes.Length > 0) {
				PrimaryDefinition = mathMlInput.Nodes[0];
			}
			if (svgInput != null && svgInput.Nodes.Length > 0) {
				SecondaryDefinition = svgInput.Nodes[0];
			}
			// The xmlns and XML namespace URIs are registered only when the table lacks them.
			// Every element and attribute name below is registered without such a check.
			if (!tags.ContainsKey("http://www.w3.org/2000/xmlns/")) {
				tags.RegisterTag("http://www.w3.org/2000/xmlns/", 33554432);
			}
			if (!tags.ContainsKey("http://www.w3.org/XML/1998/namespace")) {
				tags.RegisterTag("http://www.w3.org/XML/1998/namespace", 16777216);
			}
			// Each element line registers its name and feeds the returned Tag straight into a new
			// ElementFactory with null first and third arguments, so every factory is paired with
			// exactly one tag. The numbers are passed exactly as written.
			PcDataElement = new ElementFactory(null, tags.RegisterTag("zzz-pcdata", 1), null);
			GeneratedElement = new ElementFactory(null, tags.RegisterTag("generated-element", 2328), null);
			// Several of these names and numbers reappear later as attributes with identical
			// arguments: abbr 3, cite 854, code 916, dir 1534, frame 2280, label 2897, link 3079,
			// object 3708, style 5203, span 5018 and title 5592.
			AnchorElement = new ElementFactory(null, tags.RegisterTag("a", 2), null);
			AbbrElement = new ElementFactory(null, tags.RegisterTag("abbr", 3), null);
			AcronymElement = new ElementFactory(null, tags.RegisterTag("acronym", 37), null);
			AddressElement = new ElementFactory(null, tags.RegisterTag("address", 59), null);
			AppletElement = new ElementFactory(null, tags.RegisterTag("applet", 207), null);
			AreaElement = new ElementFactory(null, tags.RegisterTag("area", 257), null);
			BoldElement = new ElementFactory(null, tags.RegisterTag("b", 361), null);
			BaseElement = new ElementFactory(null, tags.RegisterTag("base", 401), null);
			BaseFontElement = new ElementFactory(null, tags.RegisterTag("basefont", 407), null);
			BdoElement = new ElementFactory(null, tags.RegisterTag("bdo", 421), null);
			BigElement = new ElementFactory(null, tags.RegisterTag("big", 464), null);
			BlockquoteElement = new ElementFactory(null, tags.RegisterTag("blockquote", 504), null);
			BodyElement = new ElementFactory(null, tags.RegisterTag("body", 512), null);
			BreakElement = new ElementFactory(null, tags.RegisterTag("br", 627), null);
			ButtonElement = new ElementFactory(null, tags.RegisterTag("button", 664), null);
			CaptionElement = new ElementFactory(null, tags.RegisterTag("caption", 715), null);
			CenterElement = new ElementFactory(null, tags.RegisterTag("center", 776), null);
			CiteElement = new ElementFactory(null, tags.RegisterTag("cite", 854), null);
			CodeElement = new ElementFactory(null, tags.RegisterTag("code", 916), null);
			ColElement = new ElementFactory(null, tags.RegisterTag("col", 924), null);
			ColgroupElement = new ElementFactory(null, tags.RegisterTag("colgroup", 929), null);
			DdElement = new ElementFactory(null, tags.RegisterTag("dd", 1389), null);
			DelElement = new ElementFactory(null, tags.RegisterTag("del", 1461), null);
			DfnElement = new ElementFactory(null, tags.RegisterTag("dfn", 1503), null);
			DirElement = new ElementFactory(null, tags.RegisterTag("dir", 1534), null);
			DivElement = new ElementFactory(null, tags.RegisterTag("div", 1593), null);
			DlElement = new ElementFactory(null, tags.RegisterTag("dl", 1603), null);
			DtElement = new ElementFactory(null, tags.RegisterTag("dt", 1719), null);
			EmphasisElement = new ElementFactory(null, tags.RegisterTag("em", 1775), null);
			EmbedElement = new ElementFactory(null, tags.RegisterTag("embed", 1776), null);
			FieldsetElement = new ElementFactory(null, tags.RegisterTag("fieldset", 2015), null);
			FontElement = new ElementFactory(null, tags.RegisterTag("font", 2164), null);
			FormElement = new ElementFactory(null, tags.RegisterTag("form", 2252), null);
			FrameElement = new ElementFactory(null, tags.RegisterTag("frame", 2280), null);
			FramesetElement = new ElementFactory(null, tags.RegisterTag("frameset", 2290), null);
			Heading1Element = new ElementFactory(null, tags.RegisterTag("h1", 2424), null);
			Heading2Element = new ElementFactory(null, tags.RegisterTag("h2", 2425), null);
			Heading3Element = new ElementFactory(null, tags.RegisterTag("h3", 2426), null);
			Heading4Element = new ElementFactory(null, tags.RegisterTag("h4", 2427), null);
			Heading5Element = new ElementFactory(null, tags.RegisterTag("h5", 2428), null);
			Heading6Element = new ElementFactory(null, tags.RegisterTag("h6", 2429), null);
			HeadElement = new ElementFactory(null, tags.RegisterTag("head", 2467), null);
			HrElement = new ElementFactory(null, tags.RegisterTag("hr", 2560), null);
			HtmlElement = new ElementFactory(null, tags.RegisterTag("html", 2579), null);
			ItalicElement = new ElementFactory(null, tags.RegisterTag("i", 2603), null);
			IframeElement = new ElementFactory(null, tags.RegisterTag("iframe", 2629), null);
			ImgElement = new ElementFactory(null, tags.RegisterTag("img", 2666), null);
			InputElement = new ElementFactory(null, tags.RegisterTag("input", 2732), null);
			InsElement = new ElementFactory(null, tags.RegisterTag("ins", 2734), null);
			IsindexElement = new ElementFactory(null, tags.RegisterTag("isindex", 2801), null);
			KbdElement = new ElementFactory(null, tags.RegisterTag("kbd", 2851), null);
			LabelElement = new ElementFactory(null, tags.RegisterTag("label", 2897), null);
			LegendElement = new ElementFactory(null, tags.RegisterTag("legend", 3000), null);
			LiElement = new ElementFactory(null, tags.RegisterTag("li", 3022), null);
			LinkElement = new ElementFactory(null, tags.RegisterTag("link", 3079), null);
			MapElement = new ElementFactory(null, tags.RegisterTag("map", 3233), null);
			MenuElement = new ElementFactory(null, tags.RegisterTag("menu", 3365), null);
			MetaElement = new ElementFactory(null, tags.RegisterTag("meta", 3376), null);
			NoframesElement = new ElementFactory(null, tags.RegisterTag("noframes", 3589), null);
			NoscriptElement = new ElementFactory(null, tags.RegisterTag("noscript", 3615), null);
			ObjectElement = new ElementFactory(null, tags.RegisterTag("object", 3708), null);
			OlElement = new ElementFactory(null, tags.RegisterTag("ol", 3742), null);
			OptgroupElement = new ElementFactory(null, tags.RegisterTag("optgroup", 3822), null);
			OptionElement = new ElementFactory(null, tags.RegisterTag("option", 3825), null);
			ParagraphElement = new ElementFactory(null, tags.RegisterTag("p", 3874), null);
			ParamElement = new ElementFactory(null, tags.RegisterTag("param", 3947), null);
			PreElement = new ElementFactory(null, tags.RegisterTag("pre", 4098), null);
			QuoteElement = new ElementFactory(null, tags.RegisterTag("q", 4230), null);
			StrikeThroughElement = new ElementFactory(null, tags.RegisterTag("s", 4556), null);
			SampElement = new ElementFactory(null, tags.RegisterTag("samp", 4559), null);
			ScriptElement = new ElementFactory(null, tags.RegisterTag("script", 4616), null);
			SelectElement = new ElementFactory(null, tags.RegisterTag("select", 4659), null);
			SmallElement = new ElementFactory(null, tags.RegisterTag("small", 4923), null);
			SpanElement = new ElementFactory(null, tags.RegisterTag("span", 5018), null);
			StrikeElement = new ElementFactory(null, tags.RegisterTag("strike", 5160), null);
			StrongElement = new ElementFactory(null, tags.RegisterTag("strong", 5197), null);
			StyleElement = new ElementFactory(null, tags.RegisterTag("style", 5203), null);
			SubElement = new ElementFactory(null, tags.RegisterTag("sub", 5221), null);
			SupElement = new ElementFactory(null, tags.RegisterTag("sup", 5253), null);
			TableElement = new ElementFactory(null, tags.RegisterTag("table", 5310), null);
			TbodyElement = new ElementFactory(null, tags.RegisterTag("tbody", 5435), null);
			TdElement = new ElementFactory(null, tags.RegisterTag("td", 5446), null);
			TextareaElement = new ElementFactory(null, tags.RegisterTag("textarea", 5461), null);
			TfootElement = new ElementFactory(null, tags.RegisterTag("tfoot", 5541), null);
			ThElement = new ElementFactory(null, tags.RegisterTag("th", 5544), null);
			TheadElement = new ElementFactory(null, tags.RegisterTag("thead", 5545), null);
			TitleElement = new ElementFactory(null, tags.RegisterTag("title", 5592), null);
			TrElement = new ElementFactory(null, tags.RegisterTag("tr", 5633), null);
			TtElement = new ElementFactory(null, tags.RegisterTag("tt", 5673), null);
			UnderlineElement = new ElementFactory(null, tags.RegisterTag("u", 5701), null);
			UlElement = new ElementFactory(null, tags.RegisterTag("ul", 5719), null);
			VarElement = new ElementFactory(null, tags.RegisterTag("var", 5878), null);
			// Built only after html, head and body are assigned. Before their assignments those
			// readonly fields are still null, and null would be stored in the array.
			topLevelElements = new ElementDefinition[] {
				HtmlElement,
				HeadElement,
				BodyElement
			};
			// size, align and width are registered once into locals because several parsers wrap
			// each of them. Two parsers wrap size, two wrap width, and six constructions wrap
			// align across five fields.
			Tag sizeTag = tags.RegisterTag("size", 4897);
			Tag alignTag = tags.RegisterTag("align", 90);
			Tag widthTag = tags.RegisterTag("width", 5996);
			// This first TableAlignAttribute value is replaced later in the constructor, so
			// nothing reads it.
			TableAlignAttribute = new Dalronia.Xml.Alignment.Attributes2.HorizontalAlignAttribute(null, alignTag);
			// char and charoff together with AlignAttribute make up the cell-alignment group used
			// by table parts.
			CharAttribute = new CssValueParser((Tag)null, tags.RegisterTag("char", 809));
			CharOffsetAttribute = new CssValueParser((Tag)null, tags.RegisterTag("charoff", 817));
			// valign is always listed right after the cell-alignment group, on col, colgroup,
			// tbody, thead, tfoot, td, th and tr.
			ValignAttribute = new Dalronia.Xml.Alignment.Attributes2.VerticalAlignAttribute(null, tags.RegisterTag("valign", 5863));
			// id, class, style and title form the core group, and lang and dir form the i18n
			// group. The ten onclick through onkeyup parsers form the event group. All sixteen
			// must exist before those group arrays are built further down.
			IdAttribute = new CssValueParser((Tag)null, tags.RegisterTag("id", 2615));
			ClassAttribute = new CssValueParser((Tag)null, tags.RegisterTag("class", 856));
			// The style attribute uses InlineStyleAttribute and repeats the name and number used
			// for StyleElement. It is also the only attribute given to html.
			StyleAttribute = new InlineStyleAttribute((Tag)null, tags.RegisterTag("style", 5203));
			TitleAttribute = new CssValueParser((Tag)null, tags.RegisterTag("title", 5592));
			LangAttribute = new CssValueParser((Tag)null, tags.RegisterTag("lang", 2909));
			DirAttribute = new CssValueParser((Tag)null, tags.RegisterTag("dir", 1534));
			OnClickAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onclick", 3783));
			OnDblClickAttribute = new CssValueParser((Tag)null, tags.RegisterTag("ondblclick", 3784));
			OnMouseDownAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onmousedown", 3799));
			OnMouseUpAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onmouseup", 3803));
			OnMouseOverAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onmouseover", 3802));
			OnMouseMoveAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onmousemove", 3800));
			OnMouseOutAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onmouseout", 3801));
			OnKeyPressAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onkeypress", 3794));
			OnKeyDownAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onkeydown", 3793));
			OnKeyUpAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onkeyup", 3795));
			// The two list-related parsers use the indexer where every other parser uses
			// RegisterTag.
			ListItemLabelAttribute = new CssValueParser((Tag)null, tags["list-item-label"]);
			ListStylePositionAttribute = new CssValueParser((Tag)null, tags["list-style-position"]);
			// Four differently typed parsers are built over the one align tag, so an element's
			// choice of field decides how its align value is read.
			HorizontalAlignAttribute = new HorizontalAlignAttribute2(null, alignTag);
			VerticalAlignAttribute = new Dalronia.Xml.Alignment.Attributes2.SideAttribute(null, alignTag);
			ImageAlignAttribute = new Dalronia.Xml.Alignment.Attributes2.PositionAttribute(null, alignTag);
			// This replaces the earlier TableAlignAttribute assignment, leaving a
			// TextAlignAttribute in the field.
			TableAlignAttribute = new Dalronia.Xml.Alignment.Attributes2.TextAlignAttribute(null, alignTag);
			AlignAttribute = new Dalronia.Xml.Alignment.Attributes2.HorizontalAlignAttribute(null, alignTag);
			AbbrAttribute = new CssValueParser((Tag)null, tags.RegisterTag("abbr", 3));
			AcceptAttribute = new CssValueParser((Tag)null, tags.RegisterTag("accept", 30));
			AcceptCharsetAttribute = new CssValueParser((Tag)null, tags.RegisterTag("accept-charset", 32));
			AccessKeyAttribute = new CssValueParser((Tag)null, tags.RegisterTag("accesskey", 33));
			ActionAttribute = new CssValueParser((Tag)null, tags.RegisterTag("action", 38));
			ActiveLinkAttribute = new CssValueParser((Tag)null, tags.RegisterTag("alink", 99));
			AltAttribute = new CssValueParser((Tag)null, tags.RegisterTag("alt", 142));
			ArchiveAttribute = new CssValueParser((Tag)null, tags.RegisterTag("archive", 247));
			AxisAttribute = new CssValueParser((Tag)null, tags.RegisterTag("axis", 356));
			BackgroundAttribute = new CssValueParser((Tag)null, tags.RegisterTag("background", 365));
			// bgcolor uses KeywordOrValueAttribute and is listed on body, table, td, th and tr.
			BackgroundColorAttribute = new KeywordOrValueAttribute(null, tags.RegisterTag("bgcolor", 445));
			// border, hspace, vspace, cellpadding and cellspacing all pass RenderOptions.None.
			// height, width, the table width and the size length pass RenderOptions.Proportional.
			BorderAttribute = new AutoLengthAttribute(null, tags.RegisterTag("border", 540), Dalronia.Xml.Css.RenderOptions.None);
			CellPaddingAttribute = new PercentageLengthAttribute(null, tags.RegisterTag("cellpadding", 761), Dalronia.Xml.Css.RenderOptions.None);
			CellSpacingAttribute = new PercentageLengthAttribute(null, tags.RegisterTag("cellspacing", 769), Dalronia.Xml.Css.RenderOptions.None);
			CharsetAttribute = new CssValueParser((Tag)null, tags.RegisterTag("charset", 819));
			CheckedAttribute = new CssValueParser((Tag)null, tags.RegisterTag("checked", 833));
			CiteAttribute = new CssValueParser((Tag)null, tags.RegisterTag("cite", 854));
			// classid, data and src use PrimitiveParser. The first two appear only on object.
			ClassIdAttribute = new Dalronia.Xml.Attributes.Primitives.PrimitiveParser(null, tags.RegisterTag("classid", 857));
			ClearAttribute = new CssValueParser((Tag)null, tags.RegisterTag("clear", 860));
			CodeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("code", 916));
			CodeBaseAttribute = new CssValueParser((Tag)null, tags.RegisterTag("codebase", 917));
			CodeTypeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("codetype", 920));
			// color is a NoneAttribute, built through the (Tag)null constructor like the plain
			// parsers.
			color = new NoneAttribute((Tag)null, tags.RegisterTag("color", 940));
			ColsAttribute = new CssValueParser((Tag)null, tags.RegisterTag("cols", 962));
			// colspan, rowspan and span are NamedValueAttributes. Each receives its own new
			// IntegerAttribute(1) instance; no instance is shared between them.
			ColSpanAttribute = new NamedValueAttribute(null, tags.RegisterTag("colspan", 963), new Dalronia.Xml.Attributes.IntegerAttribute(1));
			CompactAttribute = new CssValueParser((Tag)null, tags.RegisterTag("compact", 1011));
			ContentAttribute = new CssValueParser((Tag)null, tags.RegisterTag("content", 1082));
			CoordsAttribute = new CssValueParser((Tag)null, tags.RegisterTag("coords", 1114));
			DataAttribute = new Dalronia.Xml.Attributes.Primitives.PrimitiveParser(null, tags.RegisterTag("data", 1287));
			DataPageSizeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("datapagesize", 1325));
			DateTimeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("datetime", 1376));
			DeclareAttribute = new CssValueParser((Tag)null, tags.RegisterTag("declare", 1413));
			DeferAttribute = new CssValueParser((Tag)null, tags.RegisterTag("defer", 1442));
			DisabledAttribute = new CssValueParser((Tag)null, tags.RegisterTag("disabled", 1538));
			EncTypeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("enctype", 1804));
			EventAttribute = new CssValueParser((Tag)null, tags.RegisterTag("event", 1898));
			// face uses FontFamilyProperty and is listed on basefont and font.
			FaceAttribute = new FontFamilyProperty((Tag)null, tags.RegisterTag("face", 1961));
			ForAttribute = new CssValueParser((Tag)null, tags.RegisterTag("for", 2240));
			// frame as an attribute is a TableFrameAttribute used only on table. It shares its
			// name and number with FrameElement's registration.
			FrameAttribute = new TableFrameAttribute(null, tags.RegisterTag("frame", 2280));
			FrameBorderAttribute = new CssValueParser((Tag)null, tags.RegisterTag("frameborder", 2281));
			HeadersAttribute = new CssValueParser((Tag)null, tags.RegisterTag("headers", 2479));
			HeightAttribute = new PercentageLengthAttribute(null, tags.RegisterTag("height", 2486), Dalronia.Xml.Css.RenderOptions.Proportional);
			HrefAttribute = new CssValueParser((Tag)null, tags.RegisterTag("href", 2563));
			HrefLangAttribute = new CssValueParser((Tag)null, tags.RegisterTag("hreflang", 2565));
			HSpaceAttribute = new AutoLengthAttribute(null, tags.RegisterTag("hspace", 2576), Dalronia.Xml.Css.RenderOptions.None);
			HttpEquivAttribute = new CssValueParser((Tag)null, tags.RegisterTag("http-equiv", 2583));
			IsMapAttribute = new CssValueParser((Tag)null, tags.RegisterTag("ismap", 2804));
			LabelAttribute = new CssValueParser((Tag)null, tags.RegisterTag("label", 2897));
			LanguageAttribute = new CssValueParser((Tag)null, tags.RegisterTag("language", 2910));
			LinkAttribute = new CssValueParser((Tag)null, tags.RegisterTag("link", 3079));
			LongDescAttribute = new CssValueParser((Tag)null, tags.RegisterTag("longdesc", 3171));
			MarginHeightAttribute = new CssValueParser((Tag)null, tags.RegisterTag("marginheight", 3245));
			MarginWidthAttribute = new CssValueParser((Tag)null, tags.RegisterTag("marginwidth", 3249));
			MaxLengthAttribute = new CssValueParser((Tag)null, tags.RegisterTag("maxlength", 3314));
			MediaAttribute = new CssValueParser((Tag)null, tags.RegisterTag("media", 3348));
			MethodAttribute = new CssValueParser((Tag)null, tags.RegisterTag("method", 3384));
			MultipleAttribute = new CssValueParser((Tag)null, tags.RegisterTag("multiple", 3524));
			name = new CssValueParser((Tag)null, tags.RegisterTag("name", 3537));
			NoHrefAttribute = new CssValueParser((Tag)null, tags.RegisterTag("nohref", 3592));
			NoResizeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("noresize", 3605));
			NoShadeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("noshade", 3617));
			NoWrapAttribute = new CssValueParser((Tag)null, tags.RegisterTag("nowrap", 3648));
			ObjectAttribute = new CssValueParser((Tag)null, tags.RegisterTag("object", 3708));
			OnBlurAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onblur", 3781));
			OnChangeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onchange", 3782));
			OnFocusAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onfocus", 3790));
			OnLoadAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onload", 3796));
			OnResetAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onreset", 3805));
			OnSelectAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onselect", 3808));
			OnSubmitAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onsubmit", 3809));
			OnUnloadAttribute = new CssValueParser((Tag)null, tags.RegisterTag("onunload", 3810));
			ProfileAttribute = new CssValueParser((Tag)null, tags.RegisterTag("profile", 4176));
			PromptAttribute = new CssValueParser((Tag)null, tags.RegisterTag("prompt", 4181));
			ReadOnlyAttribute = new CssValueParser((Tag)null, tags.RegisterTag("readonly", 4291));
			RelAttribute = new CssValueParser((Tag)null, tags.RegisterTag("rel", 4361));
			RevAttribute = new CssValueParser((Tag)null, tags.RegisterTag("rev", 4431));
			// rows is a PercentageAttribute while cols stays a plain CssValueParser. frameset and
			// textarea both list rows and cols.
			RowsAttribute = new PercentageAttribute(null, tags.RegisterTag("rows", 4505));
			RowSpanAttribute = new NamedValueAttribute(null, tags.RegisterTag("rowspan", 4507), new Dalronia.Xml.Attributes.IntegerAttribute(1));
			// rules uses TableRulesAttribute and, like frame and summary, appears only on table.
			RulesAttribute = new TableRulesAttribute(null, tags.RegisterTag("rules", 4549));
			SchemeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("scheme", 4607));
			ScopeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("scope", 4611));
			ScrollingAttribute = new CssValueParser((Tag)null, tags.RegisterTag("scrolling", 4632));
			SelectedAttribute = new CssValueParser((Tag)null, tags.RegisterTag("selected", 4660));
			ShapeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("shape", 4737));
			// Both size parsers take the same sizeTag local, registered once earlier.
			SizeAttribute = new SignedLengthAttribute(null, sizeTag);
			SizeLengthAttribute = new AutoLengthAttribute(null, sizeTag, Dalronia.Xml.Css.RenderOptions.Proportional);
			SpanAttribute = new NamedValueAttribute(null, tags.RegisterTag("span", 5018), new Dalronia.Xml.Attributes.IntegerAttribute(1));
			src = new Dalronia.Xml.Attributes.Primitives.PrimitiveParser(null, tags.RegisterTag("src", 5071));
			StandbyAttribute = new CssValueParser((Tag)null, tags.RegisterTag("standby", 5087));
			StartAttribute = new CssValueParser((Tag)null, tags.RegisterTag("start", 5089));
			SummaryAttribute = new CssValueParser((Tag)null, tags.RegisterTag("summary", 5248));
			TabIndexAttribute = new CssValueParser((Tag)null, tags.RegisterTag("tabindex", 5308));
			TargetAttribute = new CssValueParser((Tag)null, tags.RegisterTag("target", 5389));
			TextAttribute = new CssValueParser((Tag)null, tags.RegisterTag("text", 5454));
			type = new CssValueParser((Tag)null, tags.RegisterTag("type", 5695));
			// RegisterTag is called again with the same "type" and number as the line above, so
			// both type parsers receive a tag for the same name.
			InputTypeAttribute = new Dalronia.Xml.Alignment.Attributes2.InputTypeAttribute(null, tags.RegisterTag("type", 5695));
			UseMapAttribute = new CssValueParser((Tag)null, tags.RegisterTag("usemap", 5807));
			value = new CssValueParser((Tag)null, tags.RegisterTag("value", 5866));
			ValueTypeAttribute = new CssValueParser((Tag)null, tags.RegisterTag("valuetype", 5872));
			VersionAttribute = new CssValueParser((Tag)null, tags.RegisterTag("version", 5896));
			VLinkAttribute = new CssValueParser((Tag)null, tags.RegisterTag("vlink", 5946));
			VSpaceAttribute = new AutoLengthAttribute(null, tags.RegisterTag("vspace", 5964), Dalronia.Xml.Css.RenderOptions.None);
			// Both width parsers take the shared widthTag and pass RenderOptions.Proportional.
			WidthAttribute = new PercentageLengthAttribute(null, widthTag, Dalronia.Xml.Css.RenderOptions.Proportional);
			TableWidthAttribute = new LengthFlagAttribute(null, widthTag, Dalronia.Xml.Css.RenderOptions.Proportional);
			// The group arrays are passed as single entries inside the object[] lists below,
			// alongside individual parsers. Lists containing no group use a typed
			// AttributeDefinition[] instead.
			CssValueParser[] coreAttributes = new CssValueParser[] {
				IdAttribute,
				ClassAttribute,
				StyleAttribute,
				TitleAttribute
			};
			// Left out of the attribute lists of applet, base, basefont, br, frame, frameset,
			// iframe, param, script, tbody, thead and tfoot.
			CssValueParser[] i18nAttributes = new CssValueParser[] {
				LangAttribute,
				DirAttribute
			};
			// The ten events are left out of lists such as applet, bdo, font, frame, head, meta,
			// style and table sections.
			CssValueParser[] eventAttributes = new CssValueParser[] {
				OnClickAttribute,
				OnDblClickAttribute,
				OnMouseDownAttribute,
				OnMouseUpAttribute,
				OnMouseOverAttribute,
				OnMouseMoveAttribute,
				OnMouseOutAttribute,
				OnKeyPressAttribute,
				OnKeyDownAttribute,
				OnKeyUpAttribute
			};
			// The align entry here is AlignAttribute, the Attributes2.HorizontalAlignAttribute
			// instance. Table parts therefore read align differently from table and hr, which use
			// HorizontalAlignAttribute2.
			CssValueParser[] cellAlignAttributes = new CssValueParser[] {
				AlignAttribute,
				CharAttribute,
				CharOffsetAttribute
			};
			// As an example, the anchor list holds three group arrays followed by fourteen
			// individual parsers: charset through onblur.
			AnchorElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CharsetAttribute,
				type,
				name,
				HrefAttribute,
				HrefLangAttribute,
				TargetAttribute,
				RelAttribute,
				RevAttribute,
				AccessKeyAttribute,
				ShapeAttribute,
				CoordsAttribute,
				TabIndexAttribute,
				OnFocusAttribute,
				OnBlurAttribute
			});
			AbbrElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			AcronymElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			AddressElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// applet takes the core group but neither i18n nor events. Its align is the image
			// variant, shared with img and object.
			AppletElement.AddAttributes(new object[] {
				coreAttributes,
				CodeBaseAttribute,
				ArchiveAttribute,
				CodeAttribute,
				ObjectAttribute,
				AltAttribute,
				name,
				WidthAttribute,
				HeightAttribute,
				ImageAlignAttribute,
				HSpaceAttribute,
				VSpaceAttribute
			});
			AreaElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				ShapeAttribute,
				CoordsAttribute,
				HrefAttribute,
				TargetAttribute,
				NoHrefAttribute,
				AltAttribute,
				TabIndexAttribute,
				AccessKeyAttribute,
				OnFocusAttribute,
				OnBlurAttribute
			});
			BoldElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// base, basefont, param and script use AttributeDefinition[] because they take only
			// individual parsers and no group arrays.
			BaseElement.AddAttributes(new AttributeDefinition[] {
				HrefAttribute,
				TargetAttribute
			});
			// basefont takes id on its own rather than the whole core group, so class, style and
			// title are not in its list.
			BaseFontElement.AddAttributes(new AttributeDefinition[] {
				IdAttribute,
				SizeAttribute,
				color,
				FaceAttribute
			});
			BdoElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes
			});
			BigElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			BlockquoteElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CiteAttribute
			});
			BodyElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				OnLoadAttribute,
				OnUnloadAttribute,
				BackgroundAttribute,
				BackgroundColorAttribute,
				TextAttribute,
				LinkAttribute,
				VLinkAttribute,
				ActiveLinkAttribute
			});
			// br lists only the core group and clear.
			BreakElement.AddAttributes(new object[] {
				coreAttributes,
				ClearAttribute
			});
			ButtonElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				name,
				value,
				type,
				DisabledAttribute,
				TabIndexAttribute,
				AccessKeyAttribute,
				OnFocusAttribute,
				OnBlurAttribute
			});
			CaptionElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				VerticalAlignAttribute
			});
			CenterElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			CiteElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			CodeElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// col and colgroup differ only in their width parser: col takes TableWidthAttribute
			// and colgroup takes WidthAttribute.
			ColElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				SpanAttribute,
				TableWidthAttribute,
				cellAlignAttributes,
				ValignAttribute
			});
			ColgroupElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				SpanAttribute,
				WidthAttribute,
				cellAlignAttributes,
				ValignAttribute
			});
			DdElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			DelElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CiteAttribute,
				DateTimeAttribute
			});
			DfnElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			DirElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CompactAttribute
			});
			DivElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			DlElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CompactAttribute
			});
			DtElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			EmphasisElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			EmbedElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				type,
				HeightAttribute,
				WidthAttribute,
				src,
				ImageAlignAttribute
			});
			FieldsetElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// font lists core and i18n plus size, color and face, but not the event group.
			FontElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				SizeAttribute,
				color,
				FaceAttribute
			});
			FormElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				ActionAttribute,
				MethodAttribute,
				EncTypeAttribute,
				AcceptAttribute,
				name,
				OnSubmitAttribute,
				OnResetAttribute,
				TargetAttribute,
				AcceptCharsetAttribute
			});
			// frame and iframe take only the core group and frame-specific parsers. iframe also
			// adds the image align variant, height and width.
			FrameElement.AddAttributes(new object[] {
				coreAttributes,
				LongDescAttribute,
				name,
				src,
				FrameBorderAttribute,
				MarginWidthAttribute,
				MarginHeightAttribute,
				NoResizeAttribute,
				ScrollingAttribute
			});
			// frameset lists core, rows, cols, onload and onunload. onload and onunload otherwise
			// appear only on body.
			FramesetElement.AddAttributes(new object[] {
				coreAttributes,
				RowsAttribute,
				ColsAttribute,
				OnLoadAttribute,
				OnUnloadAttribute
			});
			Heading1Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			Heading2Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			Heading3Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			Heading4Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			Heading5Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			Heading6Element.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			// head omits the core group, so id, class, style and title are absent from its list;
			// only lang, dir and profile are there.
			HeadElement.AddAttributes(new object[] {
				i18nAttributes,
				ProfileAttribute
			});
			HrElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				HorizontalAlignAttribute,
				NoShadeAttribute,
				SizeLengthAttribute,
				WidthAttribute
			});
			// html gets a single parser through AddAttribute, so style is the only attribute in
			// its list.
			HtmlElement.AddAttribute(StyleAttribute);
			ItalicElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			IframeElement.AddAttributes(new object[] {
				coreAttributes,
				LongDescAttribute,
				name,
				src,
				FrameBorderAttribute,
				MarginWidthAttribute,
				MarginHeightAttribute,
				ScrollingAttribute,
				ImageAlignAttribute,
				HeightAttribute,
				WidthAttribute
			});
			ImgElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				src,
				AltAttribute,
				LongDescAttribute,
				name,
				HeightAttribute,
				WidthAttribute,
				UseMapAttribute,
				IsMapAttribute,
				ImageAlignAttribute,
				BorderAttribute,
				HSpaceAttribute,
				VSpaceAttribute
			});
			// input is the one element using InputTypeAttribute. It also carries the widest set of
			// form parsers, from name through accept.
			InputElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				InputTypeAttribute,
				name,
				value,
				CheckedAttribute,
				DisabledAttribute,
				ReadOnlyAttribute,
				SizeAttribute,
				MaxLengthAttribute,
				src,
				AltAttribute,
				UseMapAttribute,
				IsMapAttribute,
				TabIndexAttribute,
				AccessKeyAttribute,
				OnFocusAttribute,
				OnBlurAttribute,
				OnSelectAttribute,
				OnChangeAttribute,
				AcceptAttribute,
				ImageAlignAttribute
			});
			InsElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CiteAttribute,
				DateTimeAttribute
			});
			IsindexElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				PromptAttribute
			});
			KbdElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			LabelElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				ForAttribute,
				AccessKeyAttribute,
				OnFocusAttribute,
				OnBlurAttribute
			});
			LegendElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AccessKeyAttribute,
				VerticalAlignAttribute
			});
			LiElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				type,
				value
			});
			LinkElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CharsetAttribute,
				HrefAttribute,
				HrefLangAttribute,
				type,
				RelAttribute,
				RevAttribute,
				MediaAttribute,
				TargetAttribute
			});
			MapElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				name
			});
			MenuElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CompactAttribute
			});
			// meta lists i18n and its own four parsers, with no core group.
			MetaElement.AddAttributes(new object[] {
				i18nAttributes,
				HttpEquivAttribute,
				name,
				ContentAttribute,
				SchemeAttribute
			});
			NoframesElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			NoscriptElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			ObjectElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				DeclareAttribute,
				ClassIdAttribute,
				CodeBaseAttribute,
				DataAttribute,
				type,
				CodeTypeAttribute,
				ArchiveAttribute,
				StandbyAttribute,
				HeightAttribute,
				WidthAttribute,
				UseMapAttribute,
				name,
				TabIndexAttribute,
				ImageAlignAttribute,
				BorderAttribute,
				HSpaceAttribute,
				VSpaceAttribute
			});
			OlElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				type,
				CompactAttribute,
				StartAttribute
			});
			OptgroupElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				DisabledAttribute,
				LabelAttribute
			});
			OptionElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				SelectedAttribute,
				DisabledAttribute,
				LabelAttribute,
				value
			});
			ParagraphElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AlignAttribute
			});
			ParamElement.AddAttributes(new AttributeDefinition[] {
				IdAttribute,
				name,
				value,
				ValueTypeAttribute,
				type
			});
			PreElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				WidthAttribute
			});
			QuoteElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				CiteAttribute
			});
			StrikeThroughElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			SampElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// script lists none of the groups: only charset, type, language, src, defer, event and
			// for.
			ScriptElement.AddAttributes(new AttributeDefinition[] {
				CharsetAttribute,
				type,
				LanguageAttribute,
				src,
				DeferAttribute,
				EventAttribute,
				ForAttribute
			});
			SelectElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				name,
				SizeAttribute,
				MultipleAttribute,
				DisabledAttribute,
				TabIndexAttribute,
				OnFocusAttribute,
				OnBlurAttribute,
				OnChangeAttribute
			});
			SmallElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			SpanElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			StrikeElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			StrongElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// style lists title individually because it takes no core group. This is the same
			// TitleAttribute instance that the core group holds.
			StyleElement.AddAttributes(new object[] {
				i18nAttributes,
				type,
				MediaAttribute,
				TitleAttribute
			});
			SubElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			SupElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// table uses HorizontalAlignAttribute, not the cell-alignment group. It also carries
			// frame, rules, cellspacing, cellpadding and datapagesize, which no other list names.
			TableElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				SummaryAttribute,
				WidthAttribute,
				BorderAttribute,
				FrameAttribute,
				RulesAttribute,
				CellSpacingAttribute,
				CellPaddingAttribute,
				HorizontalAlignAttribute,
				BackgroundColorAttribute,
				DataPageSizeAttribute
			});
			// td and th receive identical attribute lists, including rowspan, colspan, nowrap,
			// bgcolor, width and height.
			TdElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AbbrAttribute,
				AxisAttribute,
				HeadersAttribute,
				ScopeAttribute,
				RowSpanAttribute,
				ColSpanAttribute,
				cellAlignAttributes,
				ValignAttribute,
				NoWrapAttribute,
				BackgroundColorAttribute,
				WidthAttribute,
				HeightAttribute
			});
			TextareaElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				name,
				RowsAttribute,
				ColsAttribute,
				DisabledAttribute,
				ReadOnlyAttribute,
				TabIndexAttribute,
				AccessKeyAttribute,
				OnFocusAttribute,
				OnBlurAttribute,
				OnSelectAttribute,
				OnChangeAttribute
			});
			ThElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				AbbrAttribute,
				AxisAttribute,
				HeadersAttribute,
				ScopeAttribute,
				RowSpanAttribute,
				ColSpanAttribute,
				cellAlignAttributes,
				ValignAttribute,
				NoWrapAttribute,
				BackgroundColorAttribute,
				WidthAttribute,
				HeightAttribute
			});
			// tbody, thead and tfoot each list only the core group, cell alignment and valign.
			TbodyElement.AddAttributes(new object[] {
				coreAttributes,
				cellAlignAttributes,
				ValignAttribute
			});
			TheadElement.AddAttributes(new object[] {
				coreAttributes,
				cellAlignAttributes,
				ValignAttribute
			});
			TfootElement.AddAttributes(new object[] {
				coreAttributes,
				cellAlignAttributes,
				ValignAttribute
			});
			// title passes the i18n array itself instead of wrapping it in an outer object[].
			TitleElement.AddAttributes(i18nAttributes);
			TrElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				cellAlignAttributes,
				ValignAttribute,
				BackgroundColorAttribute
			});
			TtElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			UnderlineElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			UlElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes,
				type,
				CompactAttribute
			});
			VarElement.AddAttributes(new object[] {
				coreAttributes,
				i18nAttributes,
				eventAttributes
			});
			// Eight font-style elements. With phrase, special and form-control, this group builds
			// the inline content model used by most text-level elements.
			ElementDefinition[] fontStyleElements = new ElementDefinition[] {
				TtElement,
				ItalicElement,
				BoldElement,
				BigElement,
				SmallElement,
				StrikeElement,
				StrikeThroughElement,
				UnderlineElement
			};
			// Ten phrase elements, em through acronym.
			ElementDefinition[] phraseElements = new ElementDefinition[] {
				EmphasisElement,
				StrongElement,
				DfnElement,
				CodeElement,
				SampElement,
				KbdElement,
				VarElement,
				CiteElement,
				AbbrElement,
				AcronymElement
			};
			// A List rather than an array so the optional SVG and MathML roots can be appended. It
			// starts with 16 entries, including a itself, so an anchor's content list allows
			// another anchor.
			IList<ElementDefinition> specialElements = new List<ElementDefinition>() {
				AnchorElement,
				AppletElement,
				FontElement,
				BaseFontElement,
				BreakElement,
				ScriptElement,
				MapElement,
				QuoteElement,
				SubElement,
				SupElement,
				SpanElement,
				BdoElement,
				IframeElement,
				ImgElement,
				EmbedElement,
				ObjectElement
			};
			// This runs before the first AddChildren call, so every content list that includes the
			// group sees the optional roots, whether AddChildren keeps the list or copies it. With
			// both inputs present, SVG sits at index 16 and MathML at index 17.
			if (SecondaryDefinition != null) {
				specialElements.Add(SecondaryDefinition);
			}
			if (PrimaryDefinition != null) {
				specialElements.Add(PrimaryDefinition);
			}
			// The five form controls: input, select, textarea, label and button.
			ElementDefinition[] formControlElements = new ElementDefinition[] {
				InputElement,
				SelectElement,
				TextareaElement,
				LabelElement,
				ButtonElement
			};
			// Twenty-four block elements. The flow content lists combine this group with the
			// inline groups and PCDATA.
			ElementDefinition[] blockElements = new ElementDefinition[] {
				ParagraphElement,
				Heading1Element,
				Heading2Element,
				Heading3Element,
				Heading4Element,
				Heading5Element,
				Heading6Element,
				UlElement,
				OlElement,
				DirElement,
				MenuElement,
				PreElement,
				DlElement,
				DivElement,
				CenterElement,
				NoscriptElement,
				NoframesElement,
				BlockquoteElement,
				FormElement,
				IsindexElement,
				HrElement,
				TableElement,
				FieldsetElement,
				AddressElement
			};
			// This is the inline model: PCDATA, font-style, phrase, special, form-control and
			// noscript. It is shared by a, abbr, acronym, address, b, bdo, big, caption, cite,
			// code, dfn, dt, em, font, i, kbd, label, legend, pre, s, samp, small, strike, strong,
			// sub, sup, tt, u and var.
			AnchorElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			AbbrElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			AcronymElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			AddressElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// applet allows param before the flow content. object has the same shape with param
			// placed after PCDATA.
			AppletElement.AddChildren(new object[] {
				ParamElement,
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			BoldElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			BdoElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			BigElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// blockquote and form accept only script and block elements. Because PCDATA is not
			// listed, text placed directly inside them is not in their content list.
			BlockquoteElement.AddChildren(new object[] {
				ScriptElement,
				blockElements
			});
			// Unlike div, body's list names ins and del directly and omits the font-style and
			// form-control groups.
			BodyElement.AddChildren(new object[] {
				InsElement,
				DelElement,
				blockElements,
				phraseElements,
				specialElements,
				PcDataElement
			});
			// This is the flow model: PCDATA plus block, font-style, phrase, special and
			// form-control. It is shared by button, center, dd, del, iframe, ins, li, noframes, td
			// and th.
			ButtonElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			CaptionElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			CenterElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			CiteElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			CodeElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// colgroup accepts col only. These elements are never given children by this
			// constructor: area, base, basefont, br, col, embed, frame, hr, img, input, isindex,
			// link, meta, param, GeneratedElement and PcDataElement.
			ColgroupElement.AddChildren(new ElementDefinition[] {
				ColElement
			});
			DdElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			DelElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			DfnElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// dir, menu, ol and ul each accept li only.
			DirElement.AddChildren(new ElementDefinition[] {
				LiElement
			});
			// div and span take the flow model plus StyleElement. So do h1 to h6, which add
			// StyleElement to the inline model.
			DivElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				StyleElement
			});
			// dl accepts dd and dt, with no text.
			DlElement.AddChildren(new ElementDefinition[] {
				DdElement,
				DtElement
			});
			DtElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			EmphasisElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// fieldset puts legend into the flow model.
			FieldsetElement.AddChildren(new object[] {
				PcDataElement,
				LegendElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			FontElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			FormElement.AddChildren(new object[] {
				ScriptElement,
				blockElements
			});
			// frameset lists itself, so framesets may nest to any depth, together with frame and
			// noframes.
			FramesetElement.AddChildren(new ElementDefinition[] {
				FramesetElement,
				FrameElement,
				NoframesElement
			});
			Heading1Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			Heading2Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			Heading3Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			Heading4Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			Heading5Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			Heading6Element.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				StyleElement
			});
			// head accepts only these eight elements and no text.
			HeadElement.AddChildren(new ElementDefinition[] {
				TitleElement,
				BaseElement,
				ScriptElement,
				StyleElement,
				MetaElement,
				LinkElement,
				ObjectElement,
				NoscriptElement
			});
			// html accepts head and body only, matching the last two entries of topLevelElements.
			HtmlElement.AddChildren(new ElementDefinition[] {
				HeadElement,
				BodyElement
			});
			ItalicElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			IframeElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			InsElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			KbdElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			LabelElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			LegendElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			LiElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			// map accepts area and block elements but no text.
			MapElement.AddChildren(new object[] {
				AreaElement,
				blockElements
			});
			MenuElement.AddChildren(new ElementDefinition[] {
				LiElement
			});
			NoframesElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			// noscript accepts block elements plus img, object and embed, and no PCDATA.
			NoscriptElement.AddChildren(new object[] {
				blockElements,
				ImgElement,
				ObjectElement,
				EmbedElement
			});
			ObjectElement.AddChildren(new object[] {
				PcDataElement,
				ParamElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			OlElement.AddChildren(new ElementDefinition[] {
				LiElement
			});
			// optgroup accepts option only. select accepts optgroup and option. option accepts
			// only text.
			OptgroupElement.AddChildren(new ElementDefinition[] {
				OptionElement
			});
			OptionElement.AddChildren(new ElementDefinition[] {
				PcDataElement
			});
			// p uses the inline model plus table.
			ParagraphElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement,
				TableElement
			});
			PreElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// q uses the inline model without noscript, the only inline list here that omits it.
			QuoteElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			StrikeThroughElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			SampElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// script, style, textarea, title and option each accept PCDATA alone.
			ScriptElement.AddChildren(new ElementDefinition[] {
				PcDataElement
			});
			SelectElement.AddChildren(new ElementDefinition[] {
				OptgroupElement,
				OptionElement
			});
			SmallElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			SpanElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				StyleElement
			});
			StrikeElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			StrongElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			StyleElement.AddChildren(new ElementDefinition[] {
				PcDataElement
			});
			SubElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			SupElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			// table accepts caption, col, colgroup, thead, tfoot and tbody, and also tr directly
			// without a section wrapper.
			TableElement.AddChildren(new ElementDefinition[] {
				CaptionElement,
				ColElement,
				ColgroupElement,
				TheadElement,
				TfootElement,
				TbodyElement,
				TrElement
			});
			// tbody, thead and tfoot each accept tr only.
			TbodyElement.AddChildren(new ElementDefinition[] {
				TrElement
			});
			TdElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			TextareaElement.AddChildren(new ElementDefinition[] {
				PcDataElement
			});
			TfootElement.AddChildren(new ElementDefinition[] {
				TrElement
			});
			ThElement.AddChildren(new object[] {
				PcDataElement,
				blockElements,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements
			});
			TheadElement.AddChildren(new ElementDefinition[] {
				TrElement
			});
			TitleElement.AddChildren(new ElementDefinition[] {
				PcDataElement
			});
			// tr accepts th and td only.
			TrElement.AddChildren(new ElementDefinition[] {
				ThElement,
				TdElement
			});
			TtElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			UnderlineElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
			UlElement.AddChildren(new ElementDefinition[] {
				LiElement
			});
			VarElement.AddChildren(new object[] {
				PcDataElement,
				fontStyleElements,
				phraseElements,
				specialElements,
				formControlElements,
				NoscriptElement
			});
		}
		/// <summary>
		/// Always returns HtmlElement, the same object that heads topLevelElements.
		/// </summary>
		public ElementDefinition RootElement {
			get {
				return HtmlElement;
			}
		}
		/// <summary>
		/// Returns the array held in the field, not a copy, so each call yields the same instance.
		/// </summary>
		public ElementDefinition[] TopLevelElements {
			get {
				return topLevelElements;
			}
		}
	}
}
