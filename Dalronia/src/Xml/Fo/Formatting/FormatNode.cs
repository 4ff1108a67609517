/*
 * Lays out and renders areas for formatting elements. FormatNode extends FormattingNode and turns
 * attributes of the source element into layout data: leader and rule settings, inline line boxes,
 * keep and break specs, float anchors, table and list-block grids, image scaling and relative
 * offsets. It reads those attributes through the name table of the FoLayoutBuilder that its
 * overrides take from Context. Measure builds CurrentLayout for a node and its inline children,
 * and Finish then fits that box into the parent line box, doing nothing when Measure made none.
 * Render records id positions and links on the first pass and page lookups by id on the second,
 * and it wraps the output in an optional-content group chosen by z-index. State kept per node is
 * an ICC profile cache plus cached Glyph and sizer values, while EmptyBorder is one static border
 * shared by list-block cells.
 */
using System;
using System.Collections.Generic;
using System.Net;
using Dalronia.Collections;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Layout.Nodes;
using Dalronia.IO;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Xml.Css.Attributes;
using Dalronia.Xml.Css.Attributes2;
using Dalronia.Xml.Formatting.Elements;
using Dalronia.Xml.FoInput;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using BorderStyle = Dalronia.Formatting.BorderStyle;
using LengthAttribute = Dalronia.Xml.Attributes.LengthAttribute;
using ListAttribute = Dalronia.Xml.Attributes.ListAttribute;
using NumberAttribute = Dalronia.Xml.Attributes.NumberAttribute;
using ColorAttribute = Dalronia.Xml.Attributes.ColorAttribute;

namespace Dalronia.Xml.Fo.Formatting
{
	/// <summary>
	/// Layout area whose overrides cast Context to FoLayoutBuilder and Content.source to
	/// FormattingElement. Contexts and sources of other types make those casts throw.
	/// </summary>
	internal class FormatNode : FormattingNode
	{
		/// <summary>
		/// Profiles loaded by ResolveColor, keyed by the profile name found in the builder's
		/// referenceNames. The dictionary is created on the first successful load. The copy
		/// constructor does not assign it, so a clone starts with no cached profiles.
		/// </summary>
		private Dictionary<string, ICCBased> iccProfiles;
		private const double DefaultOffset = 0d;
		
		
		/// <summary>
		/// Copy constructor used by Clone. Everything is handed to the base copy, and no field of
		/// this class is set here.
		/// </summary>
		protected internal FormatNode(FormatNode src) : 
				base((Area)src)
		{
		}
		
		/// <summary>
		/// The context is passed on as a FlowContentBuilder, but the rest of the class casts
		/// Context back to FoLayoutBuilder, so callers must pass that type.
		/// </summary>
		protected internal FormatNode(FoLayoutBuilder context, ContentBase definition, FormatNode parent, ContentElement content, IXmlNode source, WritingOrientation edges, CellState state) : 
				base((FlowContentBuilder)context, definition, (Area)parent, content, source, edges, state)
		{
		}
		
		/// <summary>
		/// Returns a FormatNode so the clone keeps this class's overrides.
		/// </summary>
		protected override Area Clone()
		{
			return new FormatNode(this);
		}
		
		/// <summary>
		/// Returns true only for Body areas whose under edge equals the parent's begin or over
		/// edge, and only when the AlignRlContainers input setting is on. Every other case returns
		/// false.
		/// </summary>
		protected override bool ComputeSkipFlag()
		{
			if ((Definition.type == ElementKind.Body)) {
				if (((Edges.Under == Parent.Edges.Begin) 
							|| (Edges.Under == Parent.Edges.Over))) {
					// The under edge lines up with the parent's begin or over edge only for a
					// container whose block direction runs r-l; the align-rl-containers setting
					// decides then.
					return ((FoLayoutBuilder)(Context)).inputSettings.AlignRlContainers;
				}
			}
			return false;
		}
		
		/// <summary>
		/// The nearest content element, taken from this node or its ancestors.
		/// </summary>
		public ContentElement ContentOwner
		{
			// Walks up through Parent until a node has Content, starting with this node. A node
			// with its own Content returns it at once. Each ancestor on the way is cast to
			// FormatNode. The walk has no stop other than finding content, so some ancestor must
			// carry Content.
			get
			{
				ContentElement result = Content;
				FormatNode node = this;
				while ((result == null)) {
					node = ((FormatNode)(node.Parent));
					result = node.Content;
				}
				return result;
			}
		}
		
		/// <summary>
		/// Before the base edge resolution runs, each child element of the content's source is
		/// registered with the builder's marker resolver. The resolver gets the name table, the
		/// parent node, and whether the over and under edges are free. Nodes without content,
		/// source or child elements skip straight to the base call.
		/// </summary>
		public override void ResolveEdges(double extent, double minimum, double maximum, Side side, double offset)
		{
			if (((Content != null) 
						&& ((Content.source != null) 
						&& (((FormattingElement)(Content.source)).ChildElements != null)))) {
				FoLayoutBuilder grammar = ((FoLayoutBuilder)(Context));
				foreach (FormattingElement list in ((FormattingElement)(Content.source)).ChildElements) {
					grammar.markerResolver.RegisterReference(list, grammar, Names, ((FormatNode)(Parent)), IsFreeEdge(Edges.Over), IsFreeEdge(Edges.Under));
				}
				// After registration, the nearest Row ancestor, if any, is flagged through
				// EnableFlag.
				Area page = GetParent(ElementKind.Row);
				if ((page != null)) {
					EnableFlag(page);
				}
			}
			base.ResolveEdges(extent, minimum, maximum, side, offset);
		}
		
		/// <summary>
		/// Builds alignment data only for a source element whose LocalNameLength is 2974, and
		/// returns null for all others. The leader pattern picks Mode. Pattern type 2 also fills
		/// the rule style, thickness and colour. Pattern width then sets Baseline, and the four
		/// spacing attributes set Spacing.
		/// </summary>
		protected override StageState CreateAlignmentInfo(CellState state)
		{
			FormattingElement move = SourceElement;
			if (((move != null) 
						&& (move.LocalNameLength == 2974))) {
				IAttributeValue attribute;
				FoLayoutBuilder grammar = ((FoLayoutBuilder)(Context));
				StageState result = new StageState();
				// Alignment is Trailing for every element handled here, whatever the pattern.
				result.Alignment = Edge.Trailing;
				double thickness;
				ColorValue color;
				double length;
				// Pattern types 3 and 4 both give Middle and type 2 gives Finish. Any other type
				// leaves Mode at the StageState default and sets no rule fields.
				switch (grammar.nameTable.LeaderPattern.GetAttribute((IXmlNode)Content).Type) {
					case 3:
						result.Mode = AxisAlignment.Middle;
						break;
					case 2:
						result.Mode = AxisAlignment.Finish;
						// Rule-style types are mapped one to one, and any type not listed,
						// including unknown ones, becomes Solid.
						switch (grammar.nameTable.RuleStyle.GetAttribute((IXmlNode)Content).Type) {
							case 3:
								result.Fill = BorderStyle.Dashed;
								break;
							case 2:
								result.Fill = BorderStyle.Dotted;
								break;
							case 5:
								result.Fill = BorderStyle.Double;
								break;
							case 6:
								result.Fill = BorderStyle.Groove;
								break;
							case 1:
								result.Fill = BorderStyle.None;
								break;
							case 7:
								result.Fill = BorderStyle.Ridge;
								break;
							default:
								result.Fill = BorderStyle.Solid;
								break;
						}
						attribute = grammar.nameTable.RuleThickness.GetAttribute((IXmlNode)Content);
						thickness = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, null, null);
						// A negative resolved thickness falls back to 1.
						result.Height4 = ((thickness >= 0d) 
									? thickness
									: 1d);
						color = ResolveColor(grammar.nameTable.color.GetAttribute((IXmlNode)Content));
						// With no resolvable colour, the rule is drawn in an sRGB colour with
						// three zero components.
						result.Color = ((color != null) 
									? color
									: new ColorValue((ColorModel)SRgbColorSpace.Instance, new double[3]));
						break;
					case 4:
						result.Mode = AxisAlignment.Middle;
						break;
				}
				// A missing width attribute or type 1 leaves Baseline as NaN. Type -1 is read as a
				// length with 2816 as its third argument, and any other type throws
				// InvalidOperationException.
				attribute = grammar.nameTable.LeaderPatternWidth.GetAttribute((IXmlNode)Content);
				if ((attribute != null)) {
					switch (attribute.Type) {
						case 1:
							result.Baseline = double.NaN;
							break;
						case -1:
							result.Baseline = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, 2816);
							break;
						default:
							throw new InvalidOperationException();
					}
				}
				else {
					result.Baseline = double.NaN;
				}
				// Spacing defaults to min 0, middle 12 and max equal to the End-side span of the
				// Root2 ancestor's edges. The loop below overrides these from attributes, and
				// lengths that resolve to NaN are ignored.
				FuzzyNumber.Builder spacing = new FuzzyNumber.Builder(0d);
				spacing.min = 0d;
				spacing.Middle = 12d;
				spacing.max = GetParent(ElementKind.Root2).Metrics.edges.GetSpan(Edges.End);
				// Overrides apply in the order the attributes are enumerated. Hash 2978 sets all
				// three values and the other hashes set one value each. So 2978 = 20 followed by
				// 2980 = 5 gives min 5, middle 20 and max 20, while the reverse order gives 20 for
				// all three.
				foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in move.Attributes) {
					switch (item.Key.LocalNameHash) {
						case 2978:
							attribute = item.Key.GetAttribute((IXmlNode)Content, item.Value);
							if ((attribute != null)) {
								length = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, 2816);
								if (!double.IsNaN(length)) {
									spacing.min = (spacing.Middle = (spacing.max = length));
								}
							}
							break;
						case 2980:
							attribute = item.Key.GetAttribute((IXmlNode)Content, item.Value);
							if ((attribute != null)) {
								length = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, 2816);
								if (!double.IsNaN(length)) {
									spacing.min = length;
								}
							}
							break;
						case 2981:
							attribute = item.Key.GetAttribute((IXmlNode)Content, item.Value);
							if ((attribute != null)) {
								length = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, 2816);
								if (!double.IsNaN(length)) {
									spacing.Middle = length;
								}
							}
							break;
						case 2979:
							attribute = item.Key.GetAttribute((IXmlNode)Content, item.Value);
							if ((attribute != null)) {
								length = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, 2816);
								if (!double.IsNaN(length)) {
									spacing.max = length;
								}
							}
							break;
					}
				}
				result.Spacing = spacing.Create();
				return result;
			}
			return null;
		}
		
		/// <summary>
		/// Visible only when the owning content's Visibility attribute has type 1. The value comes
		/// from ContentOwner, so a node without content uses its nearest ancestor's setting.
		/// </summary>
		protected override bool IsVisible
		{
			get
			{
				return (ContentOwner[Names.Visibility].Type == 1);
			}
		}
		
		/// <summary>
		/// Builds the clip outline from the source element. Overflow types 2 and 3 add the area's
		/// edge rectangle around origin, and a list-typed clip attribute adds a second rectangle
		/// grown by the listed lengths. Returns null when neither applies.
		/// </summary>
		protected override Dalronia.Drawing.Graphics.PathCollection CreateGraphic(Vector2D origin)
		{
			Dalronia.Drawing.Graphics.PathCollection result = null;
			FormattingElement elem = Source as FormattingElement;
			if (((elem == null) 
						&& (Source != null))) {
				// A Source that is not a FormattingElement is taken to be a ContentElement and its
				// source is used, so Source must be one of those two types.
				elem = ((FormattingElement)(((ContentElement)(Source)).source));
			}
			if ((elem == null)) {
				return null;
			}
			Dalronia.Drawing.Graphics.PathBuilder<double> page;
			BoundingRect a;
			IAttributeValue clip;
			Thickness bounds;
			Side side;
			double length;
			Dalronia.Drawing.Graphics.PathBuilder<double> clipPath;
			BoundingRect clipRect;
			int type = Names.Overflow.GetAttribute((IXmlNode)elem).Type;
			switch (type) {
				case 2:
				case 3:
					page = new Dalronia.Drawing.Graphics.PathBuilder<double>();
					// The rectangle is built in the node's writing mode with a zero first argument
					// to WritingOrientation.Create, and the same form is used for the clip
					// rectangle below.
					a = Metrics.Edges.InflateRect(origin, WritingOrientation.Create(0, Edges.Mode));
					page.Rect(a.Left, a.Bottom, a.Right, a.Top);
					result = new Dalronia.Drawing.Graphics.PathCollection();
					result.Paths.Add(page);
					break;
			}
			if (((clip = Names.Clip.GetAttribute((IXmlNode)elem)).Type == -5)) {
				bounds = Metrics.Edges;
				side = Side.Top;
				// List items go to sides starting at Top and turning clockwise after each item. A
				// type-1 item adds nothing but still moves to the next side. So items 5, type-1
				// and 10 add 5 to Top and 10 to the side two steps clockwise from Top. Negative
				// lengths are also skipped.
				foreach (IAttributeValue n in ((ListAttribute)(clip)).Children) {
					if ((n.Type != 1)) {
						length = ((LengthAttribute)(n)).GetLength(AttributeKind.Percent, null, null);
						if ((length >= 0d)) {
							bounds[side] += length;
						}
					}
					side = DockingHelper.RotateClockwise(side);
				}
				clipPath = new Dalronia.Drawing.Graphics.PathBuilder<double>();
				clipRect = bounds.InflateRect(origin, WritingOrientation.Create(0, Edges.Mode));
				clipPath.Rect(clipRect.Left, clipRect.Bottom, clipRect.Right, clipRect.Top);
				if ((result == null)) {
					result = new Dalronia.Drawing.Graphics.PathCollection();
				}
				result.Paths.Add(clipPath);
			}
			return result;
		}
		
		/// <summary>
		/// Starts at ContentOwner and climbs ParentElement2 until an element has a source, then
		/// casts that source to FormattingElement. The climb needs some ancestor with a source to
		/// stop.
		/// </summary>
		public FormattingElement SourceElement
		{
			get
			{
				ContentElement rec = ContentOwner;
				while ((rec.source == null)) {
					rec = rec.ParentElement2;
				}
				return ((FormattingElement)(rec.source));
			}
		}
		
		/// <summary>
		/// Name table held by the builder, through which every attribute lookup in this class goes.
		/// </summary>
		internal XslFoSchema Names
		{
			get
			{
				return ((FoLayoutBuilder)(Context)).nameTable;
			}
		}
		
		/// <summary>
		/// Maps alignment attributes to a code from 0 to 3. Text-align-last is read only on a last
		/// line with explicitLast set. Otherwise, or when it does not return, text-align decides.
		/// Opaque writing modes swap the results of the two start and end style types, and two
		/// further types depend on the owner page being odd.
		/// </summary>
		internal override int GetLayoutPass(bool lastLine, bool explicitLast, bool forced)
		{
			bool lastIsStart = false;
			if (lastLine) {
				if (explicitLast) {
					int type = Names.TextAlignLast.GetAttribute((IXmlNode)SourceElement).Type;
					switch (type) {
						// These cases mirror the text-align cases below, but text-align-last uses
						// type numbers one higher. For example, last-line type 8 and text-align
						// type 7 both give 2 in an opaque mode.
						case 8:
							return (KindChecks.IsOpaqueKind(Edges.Mode)
										? 2
										: 0);
						case 3:
							return 1;
						case 9:
							return (KindChecks.IsOpaqueKind(Edges.Mode)
										? 0
										: 2);
						case 2:
							return 0;
						case 4:
							return 2;
						case 5:
							return 3;
						case 6:
							// Returns 2 whenever IsOddPage is not true, and type 7 does the
							// reverse.
							return ((Owner.IsOddPage == false)
										? 2
										: 0);
						case 7:
							return ((Owner.IsOddPage == false)
										? 0
										: 2);
						// Type 1 returns nothing here. It falls through to text-align and only
						// changes what text-align type 4 gives. Any other unmatched last-line type
						// also falls through, with lastIsStart still false.
						case 1:
							lastIsStart = true;
							break;
					}
				}
			}
			int alignType = Names.TextAlign.GetAttribute((IXmlNode)SourceElement).Type;
			switch (alignType) {
				case 7:
					return (KindChecks.IsOpaqueKind(Edges.Mode)
								? 2
								: 0);
				case 2:
					return 1;
				case 8:
					return (KindChecks.IsOpaqueKind(Edges.Mode)
								? 0
								: 2);
				case 1:
					return 0;
				case 3:
					return 2;
				case 4:
					// Text-align type 4 gives 3, except on a last line whose text-align-last type
					// is 1, where it gives 0.
					return ((lastIsStart == false)
								? 3
								: 0);
				case 5:
					return ((Owner.IsOddPage == false)
								? 2
								: 0);
				case 6:
					return ((Owner.IsOddPage == false)
								? 0
								: 2);
				default:
					return 0;
			}
		}
		
		/// <summary>
		/// Extends a newly created inline box when the builder has a positive altitude or depth
		/// scale and the box has a font. The extra amount is the font's x-height ratio times the
		/// parent content's font size, times each scale. For example, ratio 0.5, size 10 and depth
		/// scale 0.2 add 1 to Descent, Bottom and MaxDescent.
		/// </summary>
		protected override void OnLayoutCreated(InlineBox box)
		{
			FoLayoutBuilder grammar = ((FoLayoutBuilder)(Context));
			if ((((grammar.altitudeScale + grammar.depthScale) > 0d)
						&& (box.Style.Font != null))) {
				double fontsize = (grammar.GetXHeightRatio(box.Style.Font) * Parent.Content.FontSize);
				if ((grammar.depthScale > 0d)) {
					box.Descent += ((grammar.depthScale * fontsize));
					box.Bottom += ((grammar.depthScale * fontsize));
					box.MaxDescent += ((grammar.depthScale * fontsize));
				}
				if ((grammar.altitudeScale > 0d)) {
					box.Ascent += ((grammar.altitudeScale * fontsize));
					box.Top += ((grammar.altitudeScale * fontsize));
					box.MaxAscent += ((grammar.altitudeScale * fontsize));
				}
			}
		}
		
		/// <summary>
		/// Gives half of what is left of min, middle and max after subtracting extent, never below
		/// 0, and copies the priority and the inverted flag. For example, middle 14 with extent 10
		/// gives 2, and extent 20 gives 0. The builder comes from Context.Layout, and every field
		/// is set again before Create.
		/// </summary>
		protected override FuzzyValue.Scalar CreateCenteredShape(FuzzyValue.Scalar source, double extent)
		{
			FuzzyValue.Scalar.ScalarBuilder builder = Context.Layout;
			builder.Data.SetMin(Math.Max(((source.Data.Min - extent) 
									/ 2d), 0d), 1);
			builder.Data.SetMid(Math.Max(((source.Data.Mid - extent) 
									/ 2d), 0d), 1);
			builder.Data.SetMax(Math.Max(((source.Data.Max - extent) 
									/ 2d), 0d), 1);
			builder.Data.SetPriority(source.Data.Priority, 1);
			builder.SetInverted(source.Inverted, 1);
			return builder.Create();
		}
		
		/// <summary>
		/// Same as CreateCenteredShape, but the leftover is not halved. Middle 14 with extent 10
		/// gives 4, and anything at or above 14 gives 0.
		/// </summary>
		protected override FuzzyValue.Scalar CreateOffsetShape(FuzzyValue.Scalar source, double extent)
		{
			FuzzyValue.Scalar.ScalarBuilder builder = Context.Layout;
			builder.Data.SetMin(Math.Max((source.Data.Min - extent), 0d), 1);
			builder.Data.SetMid(Math.Max((source.Data.Mid - extent), 0d), 1);
			builder.Data.SetMax(Math.Max((source.Data.Max - extent), 0d), 1);
			builder.Data.SetPriority(source.Data.Priority, 1);
			builder.SetInverted(source.Inverted, 1);
			return builder.Create();
		}
		
		/// <summary>
		/// Builds the inline box for text from the nearest content's font and font size. The font's
		/// char map, the script and whether the writing mode is vertical give the glyph alignment.
		/// The builder resolves ascent and descent, and the content style is stored as Source.
		/// Line-stacking strategy and line-height shift adjustment then set Frame, Container and
		/// Mode.
		/// </summary>
		protected internal override InlineBox CreateLayout(TextData text)
		{
			InlineBox result = new InlineBox();
			ContentElement rec = ContentOwner;
			FoLayoutBuilder grammar = ((FoLayoutBuilder)(rec.Context));
			Dalronia.Fonts.Font fnt = rec.GetFont(text);
			WritingOrientation orientation = WritingOrientation.Create(0, Edges.Mode);
			result.Alignment = fnt.CharMap.GetAlignment(rec.FontInfo.Script, orientation.IsVertical);
			result.Style = new ScaledFontMetrics(result.Alignment, rec.FontSize, orientation, fnt);
			// One resolved descent is written to Descent, MaxDescent and Bottom, and the next line
			// does the same for ascent with the top fields.
			result.Bottom = (result.MaxDescent = (result.Descent = grammar.ResolveDescent(rec, fnt, rec.FontSize)));
			result.Top = (result.MaxAscent = (result.Ascent = grammar.ResolveAscent(rec, fnt, rec.FontSize)));
			result.Source = rec.Style.Data;
			// Strategy type 1 gives LineHeight with no container alignment. Type 3 gives
			// FontHeight and any other type gives MaxHeight. For those two, the LineSpace input
			// setting picks Start for "before", End for "after" and Center for anything else,
			// including null.
			switch (rec[grammar.nameTable.LineStackingStrategy].Type) {
				case 1:
					result.Frame = BreakKind.LineHeight;
					result.Container = AlignKind.None;
					break;
				case 3:
					result.Frame = BreakKind.FontHeight;
					switch (((FoLayoutBuilder)(Context)).inputSettings.LineSpace) {
						case "before":
							result.Container = AlignKind.Start;
							break;
						case "after":
							result.Container = AlignKind.End;
							break;
						default:
							result.Container = AlignKind.Center;
							break;
					}
					break;
				default:
					result.Frame = BreakKind.MaxHeight;
					switch (((FoLayoutBuilder)(Context)).inputSettings.LineSpace) {
						case "before":
							result.Container = AlignKind.Start;
							break;
						case "after":
							result.Container = AlignKind.End;
							break;
						default:
							result.Container = AlignKind.Center;
							break;
					}
					break;
			}
			// Only type 2 makes the box disregard the shift. Every other type, including a missing
			// value, gives Consider.
			switch (rec[grammar.nameTable.LineHeightShiftAdjustment].Type) {
				case 2:
					result.Mode = OverflowKind.Disregard;
					break;
				default:
					result.Mode = OverflowKind.Consider;
					break;
			}
			// Offset and BaseOffset both start at the negated baseline value of the scaled
			// metrics.
			result.BaseOffset = (result.Offset = (-result.Style[Dalronia.Fonts.GlyphKind.BaseLine]));
			return result;
		}
		
		/// <summary>
		/// Widows become LeadingLines and orphans become TrailingLines, both read from the nearest
		/// content. Both casts need the values to be IntegerAttribute.
		/// </summary>
		protected override SplitOptions CreateSplitInfo()
		{
			SplitOptions result = new SplitOptions();
			result.LeadingLines = ((IntegerAttribute)(ContentOwner[Names.Widows])).Value;
			result.TrailingLines = ((IntegerAttribute)(ContentOwner[Names.Orphans])).Value;
			return result;
		}
		
		/// <summary>
		/// Measures once per node: an existing CurrentLayout makes the call return with no change.
		/// Body and Image areas get a box sized from their border edges along the parent's over and
		/// under edges. Group and Break areas build a box from their children. Text adds its font
		/// extents straight to parentBox and creates no box of its own.
		/// </summary>
		public override void Measure(InlineBox parentBox, TextData text)
		{
			InlineBox box = CurrentLayout;
			if ((box != null)) {
				return;
			}
			FoLayoutBuilder grammar = ((FoLayoutBuilder)(Context));
			double shift;
			double xHeight;
			double lineHeight;
			double descent;
			double ascent;
			TextCursor cursor;
			TextNavigator navigator;
			double descentRatio;
			double ascentRatio;
			Dalronia.Fonts.Font font;
			double size;
			TextData.CharEntry entry;
			switch (Definition.Type) {
				case ElementKind.Body:
					CurrentLayout = (box = InlineBox.CreateLoose(this, parentBox, grammar.PublisherSettings.XmlIndex, text));
					// The shift passed to ApplyOffsetAttribute is the gap between the border edge
					// and the computed edge on the parent's over side. Image areas pass NaN
					// instead.
					shift = (Metrics.BorderEdges[Parent.Edges.Over] - ComputeEdge(Parent.Edges.Over));
					box.MaxAscent = (box.Top = Metrics.BorderEdges[Parent.Edges.Over]);
					box.MaxDescent = (box.Bottom = Metrics.BorderEdges[Parent.Edges.Under]);
					InlineBox.ApplyOffsetAttribute(this, Content, box, parentBox, box.MaxAscent, box.MaxDescent, shift, true, grammar.PublisherSettings.XmlIndex);
					parentBox.IncludeChild(box, box.MaxAscent, box.MaxDescent);
					break;
				case ElementKind.Image:
					CurrentLayout = (box = InlineBox.CreateTight(this, parentBox, grammar.PublisherSettings.XmlIndex, text));
					xHeight = (grammar.GetXHeightRatio(Content.GetFont(text)) * Content.FontSize);
					// Image boxes also grow by the content's x-height times each builder scale,
					// the same amounts OnLayoutCreated adds.
					box.MaxAscent = (box.Top = (Metrics.BorderEdges[Parent.Edges.Over] + (xHeight * grammar.altitudeScale)));
					box.MaxDescent = (box.Bottom = (Metrics.BorderEdges[Parent.Edges.Under] + (xHeight * grammar.depthScale)));
					InlineBox.ApplyOffsetAttribute(this, Content, box, parentBox, box.MaxAscent, box.MaxDescent, double.NaN, true, grammar.PublisherSettings.XmlIndex);
					parentBox.IncludeChild(box, box.MaxAscent, box.MaxDescent);
					break;
				case ElementKind.Group:
				case ElementKind.Break:
					CurrentLayout = (box = InlineBox.CreateBase(this, parentBox, grammar.PublisherSettings.XmlIndex, text));
					// A line height is attached only when the content has a source and either its
					// style differs from the parent box's source or bit 4096 of the source's Depth
					// is set.
					if ((Content.source != null)) {
						if ((!Content.Style.Data.Equals(parentBox.Source) 
									|| ((Content.source.Depth & 4096) != 0))) {
							// The style's line height is replaced by the over-edge border-line
							// middle when that middle is a number, and is then clamped to the
							// border-line min and max. For example, 14 with a NaN middle, min 16
							// and max 20 becomes 16.
							lineHeight = Content.Style.Data.Data.GetLength(0d);
							if (!double.IsNaN(BorderLines[Edges.Over].Middle)) {
								lineHeight = BorderLines[Edges.Over].Middle;
							}
							if ((lineHeight < BorderLines[Edges.Over].min)) {
								lineHeight = BorderLines[Edges.Over].min;
							}
							if ((lineHeight > BorderLines[Edges.Over].max)) {
								lineHeight = BorderLines[Edges.Over].max;
							}
							// Stored with priority int.MaxValue, and the last argument passed to
							// FuzzyValue.Create is false.
							box.Source = ((FuzzyValue.Scalar)(FuzzyValue.Create(lineHeight, int.MaxValue, false)));
						}
					}
					// All children are measured into this box before UpdateMaxExtents, and only
					// then finished. So each child's Finish sees the box's final maximum extents.
					foreach (Area child in ChildFrames) {
						child.Measure(box, text);
					}
					box.UpdateMaxExtents();
					foreach (Area child in ChildFrames) {
						child.Finish(box, text);
					}
					InlineBox.ApplyOffsetAttribute(this, Content, box, parentBox, box.MaxAscent, box.MaxDescent, double.NaN, false, grammar.PublisherSettings.XmlIndex);
					parentBox.IncludeChild(box, box.MaxAscent, box.MaxDescent);
					break;
				// Scans the leader's text range and takes the largest ascent and descent as ratio
				// times size over its plain entries. Font ratios are looked up again only when the
				// font object changes, and a size change alone reuses them. For example, a 10-unit
				// run with ascent ratio 0.8 gives 8, and a later 12-unit run in the same font
				// raises it to 9.6.
				case ElementKind.Text:
					descent = double.NegativeInfinity;
					ascent = double.NegativeInfinity;
					cursor = Leader.End3;
					navigator = new TextNavigator(Leader.Start);
					descentRatio = 0d;
					ascentRatio = 0d;
					font = null;
					size = 0d;
					while (navigator.MoveNext(cursor, 66)) {
						entry = navigator.Entry;
						if (entry.IsPlain) {
							if ((((object)(font) != (object)(entry.Font.Font))
										|| (size != navigator.Size))) {
								size = navigator.Size;
								if (((object)(font) != (object)(entry.Font.Font))) {
									font = entry.Font.Font;
									descentRatio = grammar.GetDescentRatio(font);
									ascentRatio = grammar.GetAscentRatio(font);
								}
								descent = Math.Max(descent, (descentRatio * size));
								ascent = Math.Max(ascent, (ascentRatio * size));
							}
						}
					}
					// With no plain entries both extents stay at negative infinity and are reset
					// to 0 here, so the parent box is not changed.
					if (double.IsNegativeInfinity(descent)) {
						descent = 0d;
					}
					if (double.IsNegativeInfinity(ascent)) {
						ascent = 0d;
					}
					parentBox.Descent = Math.Max(descent, parentBox.Descent);
					parentBox.Ascent = Math.Max(ascent, parentBox.Ascent);
					parentBox.Top = Math.Max(ascent, parentBox.Top);
					parentBox.Bottom = Math.Max(descent, parentBox.Bottom);
					// The node's own over and under metrics keep the text extents.
					Metrics[Edges.Over] = ascent;
					Metrics[Edges.Under] = descent;
					parentBox.IncludeExtent(ascent, descent);
					break;
			}
			// Text areas made no box, so this applies only to the other kinds. Their base offset
			// is the parent's base offset plus their own offset.
			if ((box != null)) {
				box.BaseOffset = (parentBox.BaseOffset + box.Offset);
			}
		}
		
		/// <summary>
		/// When the base class gives a style and the owner's ScoreSpaces attribute has type 1,
		/// continuous underline, overline and line-through are turned off. Any other type leaves
		/// the base style unchanged.
		/// </summary>
		public override DecorationStyle CreateListStyle()
		{
			DecorationStyle result = base.CreateListStyle();
			if ((result != null)) {
				switch (Names.ScoreSpaces.GetAttribute((IXmlNode)ContentOwner).Type) {
					case 1:
						result.underlineContinuous = false;
						result.overlineContinuous = false;
						result.lineThroughContinuous = false;
						break;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Fits a measured box into parentBox. Nodes with no CurrentLayout, including Text areas,
		/// return at once. How the box is merged depends on the parent box's Frame: MaxHeight adds
		/// nothing here, FontHeight uses the box's own extents, and LineHeight uses extents shifted
		/// or grown to the box's line height.
		/// </summary>
		public override void Finish(InlineBox parentBox, TextData text)
		{
			InlineBox box = CurrentLayout;
			if ((box == null)) {
				return;
			}
			double shift;
			double contentHeight;
			double spare;
			double share;
			double excess;
			switch (Definition.Type) {
				case ElementKind.Image:
				case ElementKind.Body:
					box.AdjustOffset(parentBox);
					switch (parentBox.Frame) {
						case BreakKind.MaxHeight:
							break;
						case BreakKind.FontHeight:
							parentBox.ExpandBounds(box, box.Top, box.Bottom);
							break;
						case BreakKind.LineHeight:
							// The box is shifted by half of what its line height exceeds its
							// top-plus-bottom height, never below 0. For example, line height 14
							// over a height of 10 shifts both edges by 2.
							shift = CreateCenteredShape(box.Source, (box.Top + box.Bottom)).Data.Mid;
							parentBox.ExpandBounds(box, (box.Top + shift), (box.Bottom + shift));
							break;
					}
					break;
				case ElementKind.Group:
				case ElementKind.Break:
					// Children are finished again against this box before it is fitted, and Finish
					// on the children is also called from Measure.
					foreach (FormatNode child in ChildFrames) {
						child.Finish(box, text);
					}
					box.AdjustOffset(parentBox);
					// A box whose children added nothing keeps negative infinite extents, so all
					// four extents are set to 0.
					if (double.IsNegativeInfinity(box.MaxAscent + box.MaxDescent)) {
						box.MaxAscent = (box.MaxDescent = (box.Bottom = (box.Top = 0d)));
					}
					// A box with its own line height, one that is not the same object as the
					// parent's, grows its over and under metrics toward that height. A box sharing
					// the parent's line height just copies its maximum extents.
					if (!object.ReferenceEquals(box.Source, parentBox.Source)) {
						contentHeight = box.Source.Data.GetLength(0d);
						Metrics[Edges.Over] = box.MaxAscent;
						Metrics[Edges.Under] = box.MaxDescent;
						// When the line height exceeds the current over-axis span, the room left
						// before the parent's maximum ascent and descent is shared out first, in
						// proportion to each side. For example, a need of 2 with 2 free above and
						// 2 below adds 1 to each side. If that room is not enough, both metrics
						// jump to the parent's maxima.
						if ((contentHeight > Metrics.edges.GetSpan(Edges.Over))) {
							spare = (Math.Max(
										(parentBox.MaxAscent - box.MaxAscent), 0d) + Math.Max(
										(parentBox.MaxDescent - box.MaxDescent), 0d));
							if ((spare > 0d)) {
								if ((contentHeight <= (Metrics.edges.GetSpan(Edges.Over) + spare))) {
									share = (contentHeight - Metrics.edges.GetSpan(Edges.Over));
									Metrics[Edges.Over] += ((share * Math.Max(
												(parentBox.MaxAscent - box.MaxAscent), 0d))
													/ spare);
									Metrics[Edges.Under] += ((share * Math.Max(
												(parentBox.MaxDescent - box.MaxDescent), 0d))
													/ spare);
								}
								else {
									Metrics[Edges.Over] = Math.Max(box.MaxAscent, parentBox.MaxAscent);
									Metrics[Edges.Under] = Math.Max(box.MaxDescent, parentBox.MaxDescent);
								}
							}
						}
						// Whatever the span still lacks after that is split equally above and
						// below.
						excess = ((contentHeight - Metrics.edges.GetSpan(Edges.Over)) / 2d);
						if ((excess > 0d)) {
							Metrics[Edges.Over] += excess;
							Metrics[Edges.Under] += excess;
						}
					}
					else {
						Metrics[Edges.Over] = box.MaxAscent;
						Metrics[Edges.Under] = box.MaxDescent;
					}
					switch (parentBox.Frame) {
						case BreakKind.MaxHeight:
							break;
						case BreakKind.FontHeight:
							parentBox.ExpandBounds(box, Metrics[Edges.Over], Metrics[Edges.Under]);
							break;
						case BreakKind.LineHeight:
							parentBox.ExpandBounds(box, Metrics.BorderEdges[Edges.Over], Metrics.BorderEdges[Edges.Under]);
							break;
					}
					break;
				// Shapes2 boxes are only aligned to the parent and do not change its bounds.
				case ElementKind.Shapes2:
					box.AdjustOffset(parentBox);
					break;
			}
		}
		
		/// <summary>
		/// Splitting is allowed unless the context's HasPendingBreak is true.
		/// </summary>
		protected override bool AllowSplit()
		{
			return (Context.HasPendingBreak != true);
		}
		
		/// <summary>
		/// Returns the space to skip so this block clears earlier side-anchored siblings. It is 0
		/// with no content, no current context, or for Root2 areas. Otherwise it is the largest
		/// under-edge anchor length among affected siblings minus the current measured length,
		/// never below 0.
		/// </summary>
		protected override double GetLeadingSpace(CellState state)
		{
			if ((((Content == null) 
						|| (state.Context.current == null))
						|| (Definition.type == ElementKind.Root2))) {
				return 0d;
			}
			double result = 0d;
			Area owner = state.Context.current.owner as Area;
			if (((owner != null) 
						&& (owner.Children2 != null))) {
				int clear = Names.Clear.GetAttribute((IXmlNode)Content).Type;
				bool affected;
				Area page;
				foreach (Area kid in owner.Children2) {
					// Only children whose definitions are Transparent are tested. The Clear type
					// picks which anchor-stream bits count. Type 7 counts every such child and
					// unknown types count none.
					if (kid.Definition.Transparent) {
						switch (clear) {
							case 7:
								affected = true;
								break;
							case 3:
								affected = ((((int)kid.Anchor.Stream) & ((int)Edges.Right)) != 0);
								break;
							case 1:
								affected = ((((int)kid.Anchor.Stream) & ((int)Edges.End)) != 0);
								break;
							case 2:
								affected = ((((int)kid.Anchor.Stream) & ((int)Edges.Begin)) != 0);
								break;
							case 4:
								affected = ((((int)kid.Anchor.Stream) & ((int)Edges.Left)) != 0);
								break;
							case 5:
								page = GetParent(ElementKind.Page);
								// For types 5 and 6 the side depends on whether the page is odd,
								// but only when the owner's end edge lies on the same axis as the
								// page's. On the other axis every such child counts.
								if (DockingHelper.IsSameAxis(owner.Edges.End, page.Edges.End)) {
									affected = ((((int)kid.Anchor.Stream) & ((int)(page.IsOddPage ? page.Edges.Begin : page.Edges.End))) != 0);
								}
								else {
									affected = true;
								}
								break;
							case 6:
								page = GetParent(ElementKind.Page);
								if (DockingHelper.IsSameAxis(owner.Edges.End, page.Edges.End)) {
									affected = ((((int)kid.Anchor.Stream) & ((int)(page.IsOddPage ? page.Edges.End : page.Edges.Begin))) != 0);
								}
								else {
									affected = true;
								}
								break;
							default:
								affected = false;
								break;
						}
						if (affected) {
							result = Math.Max(result, (kid.Anchor.Lengths[owner.Edges.Under] - state.Context.MeasureLength(0d)));
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Finds the nearest Body or Field2 ancestor as the anchor box and throws if there is none.
		/// It then sets the stream mask from the Float attribute, or All when the context needs a
		/// wrapper.
		/// </summary>
		protected override AnchorInfo CreateOptions(CellState state)
		{
			AnchorInfo result = new AnchorInfo();
			Area box = Parent;
			for (; ((box != null) 
						&& ((box.Definition.type != ElementKind.Body) 
						&& (box.Definition.type != ElementKind.Field2))); box = box.Parent) {
			}
			if ((box == null)) {
				throw new InvalidOperationException();
			}
			result.Box = box;
			if (Context.NeedsWrapper(Content)) {
				result.Stream = LengthUnit.All;
			}
			else {
				Area page;
				switch (Names.Float.GetAttribute((IXmlNode)Content).Type) {
					case 2:
					case 4:
						// XOR with 15 flips the low four bits of the edge value. A side value of
						// 1, for example, gives 14.
						result.Stream = (LengthUnit)(15 ^ (int)box.Edges.Begin);
						break;
					case 3:
					case 5:
						result.Stream = (LengthUnit)(15 ^ (int)box.Edges.End);
						break;
					// Types 6 and 7 pick the page's begin or end edge by whether the page is odd,
					// but only when the page and box share that axis. Otherwise they fall back to
					// the box's begin or end edge. Float types not listed throw.
					case 6:
						page = GetParent(ElementKind.Page);
						if (DockingHelper.IsSameAxis(page.Edges.Begin, box.Edges.Begin)) {
							result.Stream = (LengthUnit)(15 ^ (int)(page.IsOddPage ? page.Edges.Begin : page.Edges.End));
						}
						else {
							result.Stream = (LengthUnit)(15 ^ (int)box.Edges.Begin);
						}
						break;
					case 7:
						page = GetParent(ElementKind.Page);
						if (DockingHelper.IsSameAxis(page.Edges.Begin, box.Edges.Begin)) {
							result.Stream = (LengthUnit)(15 ^ (int)(page.IsOddPage ? page.Edges.End : page.Edges.Begin));
						}
						else {
							result.Stream = (LengthUnit)(15 ^ (int)box.Edges.End);
						}
						break;
					default:
						throw new InvalidOperationException();
				}
			}
			return result;
		}
		
		/// <summary>
		/// Weight and priority become infinite for sources whose name hash is 3912, 3913, 3914 or
		/// 4589. The keep-together properties are then resolved into spec. A PageBreakInside value
		/// of type 2, read from the publisher settings rather than Names, is applied last.
		/// </summary>
		public override void ResolveMode(ref SizeSpec spec)
		{
			if (((Content != null) 
						&& (Content.source != null))) {
				switch (Content.source.Name.LocalNameHash) {
					case 3912:
					case 3913:
					case 3914:
					case 4589:
						spec.Weight = (spec.Priority = float.PositiveInfinity);
						break;
				}
			}
			if ((Content != null)) {
				XslFoSchema names = Names;
				KeepTogetherAttribute.ResolveKeep(Content, null, null, names.KeepTogether, names.KeepTogetherWithinLine, names.KeepTogetherWithinPage, names.KeepTogetherWithinColumn, ref spec);
				IAttributeValue pageBreak = Context.PublisherSettings.XmlIndex.PageBreakInside.GetAttribute((IXmlNode)Content);
				if ((pageBreak != null)) {
					switch (pageBreak.Type) {
						case 2:
							spec.Weight = (spec.Priority = float.PositiveInfinity);
							break;
					}
				}
				// A collapsible definition is suppressed unless the content style's IsPositioned
				// is true.
				if (Definition.Collapsible) {
					spec.IsSuppressed = (Content.Style.IsPositioned != true);
				}
			}
		}
		
		/// <summary>
		/// Renders this area with the extra bookkeeping around base.Render. The id is recorded
		/// before rendering, a named position and a link are added after it, and the
		/// optional-content group opened before rendering is closed only after all of these.
		/// </summary>
		public override void Render(Vector2D origin, WritingOrientation current)
		{
			string text = null;
			if ((Content != null)) {
				IAttributeValue idAttribute = Names.Id.GetAttribute((IXmlNode)Content);
				if ((idAttribute != null)) {
					text = idAttribute.ToString();
				}
			}
			// On the second pass FlowsByName keeps the first page seen for an id, while FlowsByTag
			// is overwritten and ends with the last page.
			if (((string.IsNullOrEmpty(text) == false)
						&& (Context.IsSecondPass == true))) {
				if ((Context.FlowsByName.ContainsKey(text) == false)) {
					Context.FlowsByName.Add(text, Context.CurrentPage);
				}
				Context.FlowsByTag[text] = Context.CurrentPage;
			}
			LayerPath zIndex = GetTemplate();
			int depth = -1;
			int layer;
			// When the z-index matches a key in counterNames, an optional-content group named
			// after that entry is added. Its default visibility comes from counterFlags, it is
			// added to the order list, and it is opened. The depth returned by
			// BeginOptionalContent is restored at the end.
			if (TryGetLayerIndex(zIndex, out layer)) {
				string layerName = ((FoLayoutBuilder)(Context)).counterNames[layer];
				bool layerVisible = ((FoLayoutBuilder)(Context)).counterFlags[layer];
				ContentGroup group = Context.Output.Resources.OptionalContent.Add(layerName, layerName);
				Context.Output.Resources.OptionalContent.Default.groupOverrides[group] = layerVisible;
				Context.Output.Resources.OptionalContent.Default.Order.Add(group, layerName);
				depth = Context.Output.Dest.BeginOptionalContent(group);
			}
			base.Render(origin, current);
			if (((string.IsNullOrEmpty(text) == false) 
						&& (Context.IsSecondPass == false))) {
				PageView dest = (Context.Output.Dest as PageView);
				if ((dest != null)) {
					// On the first pass the border rectangle, run through the fill transform, is
					// stored under the id in the named registry. This happens only when the
					// destination is a PageView.
					Context.Output.Resources.NamedRegistry[text, Context].AddPosition(dest, dest.GraphicsState.FillTransform.Transform(Metrics.BorderEdges.InflateRect(Origin, current)).BBox);
				}
			}
			// For sources with name hash 416, a link over the transformed border rectangle is
			// added on the first pass. An external destination wins over an internal one, and with
			// neither the link is added with a null target.
			if (((Context.IsSecondPass == false) 
						&& ((Content != null) 
						&& ((Content.source != null) 
						&& (Content.source.Name.LocalNameHash == 416))))) {
				PageView dest = (Context.Output.Dest as PageView);
				if ((dest != null)) {
					IElementHolder target = null;
					IAttributeValue destination = Names.ExternalDestination.GetAttribute((IXmlNode)Content);
					if ((destination != null)) {
						target = Context.Output.Resources.Registry.AddTextStyle(destination.ToString(), null, true, Context);
					}
					else if ((null != (destination = Names.InternalDestination.GetAttribute((IXmlNode)Content)))) {
						target = Context.Output.Resources.Registry.AddFont(destination.ToString(), (InputDocument)Context);
					}
					Link link = new Link(dest.GraphicsState.FillTransform.Transform(Metrics.BorderEdges.InflateRect(Origin, current)), null, target, null);
					Context.Output.Dest.Paths.Add((IPlacedContent)link);
				}
			}
			if ((depth != -1)) {
				Context.Output.Dest.RestoreToDepth(depth);
			}
		}
		
		/// <summary>
		/// Scans counterNames in enumeration order and returns the first key whose LayerPath
		/// compares equal to zIndex. A null zIndex or no match returns false with index -1.
		/// </summary>
		private bool TryGetLayerIndex(LayerPath zIndex, out int index)
		{
			index = -1;
			if ((zIndex == null)) {
				return false;
			}
			foreach (KeyValuePair<int, string> item in ((FoLayoutBuilder)(Context)).counterNames) {
				if ((zIndex.CompareTo(new LayerPath(item.Key)) == 0)) {
					index = item.Key;
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Resolves the keep-with-next properties together with break-after and page-break-after.
		/// Areas without content leave spec unchanged.
		/// </summary>
		public override void Normalize(ref SizeSpec spec)
		{
			if ((Content != null)) {
				XslFoSchema names = Names;
				KeepTogetherAttribute.ResolveKeep(Content, names.BreakAfter, names.PageBreakAfter, names.KeepWithNext, names.KeepWithNextWithinLine, names.KeepWithNextWithinPage, names.KeepWithNextWithinColumn, ref spec);
			}
		}
		
		/// <summary>
		/// The keep-with-previous counterpart, with break-before and page-break-before.
		/// </summary>
		public override void Refine(ref SizeSpec spec)
		{
			if ((Content != null)) {
				XslFoSchema names = Names;
				KeepTogetherAttribute.ResolveKeep(Content, names.BreakBefore, names.PageBreakBefore, names.KeepWithPrevious, names.KeepWithPreviousWithinLine, names.KeepWithPreviousWithinPage, names.KeepWithPreviousWithinColumn, ref spec);
			}
		}
		
		protected internal override FuzzyValue EmptyBounds()
		{
			return ((FoLayoutBuilder)(Context)).BuildFlowData(Content, this);
		}
		
		protected internal override FuzzyValue.Data BuildData(double extent)
		{
			return ((FoLayoutBuilder)(Context)).BuildRegionData(Content, this, extent);
		}
		
		/// <summary>
		/// Sources whose local name code is 3091 are laid out as a two-column list block, and every
		/// other source as a table. Content and its source must both be non-null.
		/// </summary>
		protected override void RenderSpecific(Thickness bounds)
		{
			if ((Content.source.Name.LocalName.Code == 3091)) {
				BuildListBlock();
			}
			else {
				BuildTable();
			}
		}
		
		/// <summary>
		/// Fills the TableCollection stored in Content.Children4 from the source element. It sets
		/// spacing, borders and layout mode, then column definitions and row-group spans from the
		/// children in document order. The footer group is added last, followed by per-row keep
		/// specs and the alignment and borders of each cell.
		/// </summary>
		private void BuildTable()
		{
			TableCollection table = ((TableCollection)(Content.Children4));
			IXmlNode tb = Content.source;
			XslFoSchema names = ((FoLayoutBuilder)(Context)).nameTable;
			Dalronia.Formatting.Border.BorderReader borders = ((FoLayoutBuilder)(Context)).borders;
			double inlineSpacing = double.NaN;
			double blockSpacing = double.NaN;
			IAttributeValue collapse = tb.Attributes[names.BorderCollapse];
			// Border spacing is read only when the collapse type is 3, and there a negative or
			// missing spacing becomes 0. For any other collapse type both spacings stay NaN and
			// are passed to every RowSize that way.
			if ((collapse.Type == 3)) {
				// A single separation length sets both directions. Only without it are the
				// separate block and inline values read.
				LengthAttribute separation = tb.Attributes[names.BorderSeparation] as LengthAttribute;
				if ((separation != null)) {
					blockSpacing = separation.GetLength(AttributeKind.Percent, null, null);
					if ((blockSpacing < 0)) {
						blockSpacing = double.NaN;
					}
					inlineSpacing = blockSpacing;
				}
				else {
					LengthAttribute blockSeparation = tb.Attributes[names.BorderSeparationBlockProgressionDirection] as LengthAttribute;
					if ((blockSeparation != null)) {
						blockSpacing = blockSeparation.GetLength(AttributeKind.Percent, null, null);
						if ((blockSpacing < 0)) {
							blockSpacing = double.NaN;
						}
					}
					LengthAttribute inlineSeparation = tb.Attributes[names.BorderSeparationInlineProgressionDirection] as LengthAttribute;
					if ((inlineSeparation != null)) {
						inlineSpacing = inlineSeparation.GetLength(AttributeKind.Percent, null, null);
						if ((inlineSpacing < 0)) {
							inlineSpacing = double.NaN;
						}
					}
				}
				if (double.IsNaN(inlineSpacing)) {
					inlineSpacing = 0;
				}
				if (double.IsNaN(blockSpacing)) {
					blockSpacing = 0;
				}
			}
			table.Borders = borders.Read(tb, this, false);
			// Table layout type 2 gives Fixed, and every other type gives Auto.
			table.Alignment = ((names.TableLayout.GetAttribute(tb).Type == 2)
						? LengthMode.Fixed
						: LengthMode.Auto);
			table.Width2 = tb.Attributes[names.Width] as LengthAttribute;
			if ((table.Width2 != null)) {
				table.Width2 = table.Width2.ResolveWidth(this, null, false);
			}
			table.HeadMode = TableCollection.CellMode.Default;
			table.FootMode = TableCollection.CellMode.Default;
			// column is the zero-based cursor for the next column definition. rowGroup and
			// rowStart track the row groups already placed, so each group starts where the
			// previous one ended.
			int column = 0;
			int rowGroup = 0;
			int rowStart = 0;
			IXmlNode footer = null;
			foreach (IXmlNode col in tb.Children3) {
				switch (col.Name.LocalName.Code) {
					// A column definition covers spanned slots and is repeated the given number of
					// times. Both counts are rounded and raised to at least 1. Math.Round rounds
					// halves to even, so 2.5 gives 2.
					case 5319: {
						SideMap<Dalronia.Formatting.Border> columnBorders = borders.Read(col, this, false);
						IAttributeValue value = col.Attributes[names.NumberColumnsSpanned];
						int spanned;
						if ((value.Type == (-1))) {
							spanned = ((int)(Math.Round(((LengthAttribute)(value)).GetLength(AttributeKind.None, null, null))));
							if ((spanned < 1)) {
								spanned = 1;
							}
						}
						else {
							spanned = 1;
						}
						value = col.Attributes[names.NumberColumnsRepeated];
						int repeated;
						if ((value.Type == (-1))) {
							repeated = ((int)(Math.Round(((LengthAttribute)(value)).GetLength(AttributeKind.None, null, null))));
							if ((repeated < 1)) {
								repeated = 1;
							}
						}
						else {
							repeated = 1;
						}
						int previous = column;
						// The column number is one-based and moves the cursor to that column minus
						// 1. A value below 1 keeps the current cursor.
						value = col.Attributes[names.ColumnNumber];
						if ((value != null)) {
							if ((value.Type == (-1))) {
								column = ((int)(Math.Round(((LengthAttribute)(value)).GetLength(AttributeKind.None, null, null))) - 1);
								if ((column < 0)) {
									column = previous;
								}
							}
						}
						LengthAttribute width = col.Attributes[names.ColumnWidth] as LengthAttribute;
						if ((width != null)) {
							width = width.ResolveWidth(this, null, true);
						}
						// Each repetition fills its slots with the same ColumnInfo and advances
						// the cursor. A span reaching past ColumnCount is clipped, and the clipped
						// span is kept for later repetitions. For example, with 4 columns, start
						// 2, span 2 and 2 repetitions, the first covers 2 and 3 and the second
						// covers nothing.
						for (int i = 0; (i < repeated); i++) {
							if (((column + spanned) 
										> table.ColumnCount)) {
								spanned = (table.ColumnCount - column);
							}
							TableCollection.ColumnInfo def = new TableCollection.ColumnInfo(column, spanned, width, columnBorders, col);
							int index = column;
							column += spanned;
							for (; (index < column); index++) {
								table.Columns[index] = def;
							}
						}
						break;
					}
					// Both row-group kinds are handled the same way, and the cursor moves on by
					// the group's entry in RowStarts even if ApplyRowGroup sets nothing.
					case 5334:
						ApplyRowGroup(borders, col, table, rowGroup, rowStart);
						rowStart += table.RowStarts[rowGroup];
						rowGroup++;
						break;
					case 5313:
						ApplyRowGroup(borders, col, table, rowGroup, rowStart);
						rowStart += table.RowStarts[rowGroup];
						rowGroup++;
						break;
					// Only the last footer group seen is kept, and it is placed after all other
					// groups. Elements with code 5333 are skipped.
					case 5332:
						footer = col;
						break;
					case 5333:
						break;
				}
			}
			// In a two-column table where just one of the first or second slots is examined and
			// has a percent width below 100, the other gets the rest. For example, a first column
			// of 30% makes the second 70%, keeping its border and element if it exists. The second
			// slot is examined only when the first slot is empty.
			if ((table.Columns.Length == 2)) {
				if ((table.Columns[0] != null)) {
					NumberAttribute firstWidth = table.Columns[0].Width as NumberAttribute;
					if (((firstWidth != null) 
								&& ((firstWidth.Unit == AttributeKind.Percent2) 
								&& (firstWidth.Number < 100d))))
					{
						if ((table.Columns[1] == null)) {
							table.Columns[1] = new TableCollection.ColumnInfo(1, 1, new NumberAttribute((100d - firstWidth.Number), AttributeKind.Percent2), borders.Read(null, this, false), null);
						}
						else {
							table.Columns[1] = new TableCollection.ColumnInfo(1, 1, new NumberAttribute((100d - firstWidth.Number), AttributeKind.Percent2), table.Columns[1].Border, table.Columns[1].Element);
						}
					}
				}
				else {
					if ((table.Columns[1] != null)) {
						NumberAttribute secondWidth = table.Columns[1].Width as NumberAttribute;
						if (((secondWidth != null) 
									&& ((secondWidth.Unit == AttributeKind.Percent2) 
									&& (secondWidth.Number < 100d))))
						{
							if ((table.Columns[0] == null)) {
								table.Columns[0] = new TableCollection.ColumnInfo(0, 1, new NumberAttribute((100d - secondWidth.Number), AttributeKind.Percent2), borders.Read(null, this, false), null);
							}
							else {
								table.Columns[0] = new TableCollection.ColumnInfo(0, 1, new NumberAttribute((100d - secondWidth.Number), AttributeKind.Percent2), table.Columns[1].Border, table.Columns[1].Element);
							}
						}
					}
				}
			}
			if ((footer != null)) {
				ApplyRowGroup(borders, footer, table, rowGroup, rowStart);
			}
			// Each row gets its borders, the table spacings and three keep specs resolved from its
			// element. Keep-with-next goes to MinHeightMode, keep-with-previous to HeightMode, and
			// keep-together to MaxHeightMode.
			for (int i = 0; (i < table.Elements.Count); i++) {
				table.RowSizes[i] = new TableCollection.RowSize(borders.Read(table.Elements[i], this, false), inlineSpacing, blockSpacing, table.Elements[i]);
				SizeSpec spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepWithNext, names.KeepWithNextWithinLine, names.KeepWithNextWithinPage, names.KeepWithNextWithinColumn, ref spec);
				table.RowSizes[i].MinHeightMode = spec;
				spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepWithPrevious, names.KeepWithPreviousWithinLine, names.KeepWithPreviousWithinPage, names.KeepWithPreviousWithinColumn, ref spec);
				table.RowSizes[i].HeightMode = spec;
				spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepTogether, names.KeepTogetherWithinLine, names.KeepTogetherWithinPage, names.KeepTogetherWithinColumn, ref spec);
				table.RowSizes[i].MaxHeightMode = spec;
			}
			for (int i = 0; (i < (table.HeadRows 
						+ (table.BodyRows + table.FootRows))); i++) {
				for (int j = 0; (j < table.ColumnCount); j++) {
					int offset;
					// A cell is set up only at the slot where it starts, its row plus the group
					// offset and its first column. So a spanning cell returned for several slots
					// is handled once.
					TableCollection.TableCell cell = table.GetCellWithOffset(i, j, out offset);
					if (((cell != null) 
								&& (((cell.Row + offset) 
								== i) 
								&& (cell.Column == j)))) {
						cell.OffsetY = double.NaN;
						cell.OffsetX = double.NaN;
						cell.Width = null;
						ContentElement cellElement = cell.Element2;
						// Display-align types 4, 2 and 3 give Bottom, Top and Middle. Type 1
						// defers to relative-align, where only type 2 gives Baseline. Every other
						// case is Top.
						IAttributeValue align = names.DisplayAlign.GetAttribute(cellElement.source);
						if ((align.Type != 1)) {
							switch (align.Type) {
								case 4:
									cell.Format = VerticalAlign.Bottom;
									break;
								case 2:
									cell.Format = VerticalAlign.Top;
									break;
								case 3:
									cell.Format = VerticalAlign.Middle;
									break;
								default:
									cell.Format = VerticalAlign.Top;
									break;
							}
						}
						else {
							align = names.RelativeAlign.GetAttribute(cellElement.source);
							switch (align.Type) {
								case 2:
									cell.Format = VerticalAlign.Baseline;
									break;
								default:
									cell.Format = VerticalAlign.Top;
									break;
							}
						}
						// One CellBorder object is stored in every slot the cell spans.
						TableCollection.CellBorder cellBorder = new TableCollection.CellBorder(borders.Read(cellElement.source, this, false));
						for (int rowIndex = (cell.Row + offset); (rowIndex 
									< ((cell.Row + offset) 
									+ cell.RowSpan)); rowIndex++) {
							for (int columnIndex = cell.Column; (columnIndex 
										< (cell.Column + cell.ColumnSpan)); columnIndex++) {
								table.CellBorders[rowIndex, columnIndex] = cellBorder;
							}
						}
					}
				}
			}
		}
		
		/// <summary>
		/// Points every row of one group at a shared span record holding the group's borders and
		/// element. Groups with no child nodes are skipped. For example, firstRow 3 with 2 rows in
		/// RowStarts fills Spans[3] and Spans[4].
		/// </summary>
		private void ApplyRowGroup(Dalronia.Formatting.Border.BorderReader borders, IXmlNode group, TableCollection table, int groupIndex, int firstRow)
		{
			if (((group.Children3 != null) 
						&& ((group.Children3.Count > 0)))) {
				SideMap<Dalronia.Formatting.Border> groupBorders = borders.Read(group, this, false);
				int rows = table.RowStarts[groupIndex];
				TableCollection.ColumnSpan def = new TableCollection.ColumnSpan(firstRow, rows, groupBorders, group);
				for (int i = 0; (i < rows); i++) {
					table.Spans[(firstRow + i)] = def;
				}
			}
		}
		
		/// <summary>
		/// Lays a list block out as a table 100% wide. The first column is the provisional distance
		/// between starts plus the begin spacing, and every other column gets 100% minus that. All
		/// cells get the shared empty border. For example, a distance of 24 and a spacing of 6 give
		/// a first column of 30.
		/// </summary>
		private void BuildListBlock()
		{
			TableCollection table = ((TableCollection)(Content.Children4));
			Dalronia.Formatting.Border.BorderReader borders = ((FoLayoutBuilder)(Context)).borders;
			table.Alignment = LengthMode.Auto;
			table.HeadMode = TableCollection.CellMode.Default;
			table.FootMode = TableCollection.CellMode.Default;
			table.Width2 = new NumberAttribute(100d, AttributeKind.Percent2);
			FoLayoutBuilder builder = ((FoLayoutBuilder)(Context));
			// EnsureBuilder runs before the table's own borders are read from the builder.
			builder.EnsureBuilder();
			table.Borders = builder.borders.Read(Content, this, false);
			SideMap<Border2> spacing = ((FoLayoutBuilder)(Context)).spacings.Parse(Content, this, false);
			double startWidth = (((LengthAttribute)(builder.nameTable.ProvisionalDistanceBetweenStarts.GetAttribute((IXmlNode)Content))).GetLength(AttributeKind.Percent, this, (2560 | (int)Edges.End)) + spacing[Edges.Begin].Length);
			XslFoSchema names = ((FoLayoutBuilder)(Context)).nameTable;
			for (int i = 0; i < table.Elements.Count; i++) {
				// Rows get no border spacing, and NaN is passed for both directions.
				table.RowSizes[i] = new TableCollection.RowSize(borders.Read(table.Elements[i], this, false), double.NaN, double.NaN, table.Elements[i]);
				SizeSpec spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepWithNext, names.KeepWithNextWithinLine, names.KeepWithNextWithinPage, names.KeepWithNextWithinColumn, ref spec);
				table.RowSizes[i].MinHeightMode = spec;
				spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepWithPrevious, names.KeepWithPreviousWithinLine, names.KeepWithPreviousWithinPage, names.KeepWithPreviousWithinColumn, ref spec);
				table.RowSizes[i].HeightMode = spec;
				spec = SizeSpec.Auto;
				KeepTogetherAttribute.ResolveKeep(table.Elements[i], null, null, names.KeepTogether, names.KeepTogetherWithinLine, names.KeepTogetherWithinPage, names.KeepTogetherWithinColumn, ref spec);
				table.RowSizes[i].MaxHeightMode = spec;
			}
			for (int i = 0; i < table.BodyRows; i++) {
				for (int j = 0; j < table.ColumnCount; j++) {
					TableCollection.TableCell cell = table[i, j];
					if ((cell != null)) {
						cell.OffsetY = double.NaN;
						cell.OffsetX = double.NaN;
						if ((j == 0)) {
							cell.Width = new NumberAttribute(startWidth, AttributeKind.Percent);
						}
						else {
							cell.Width = (LengthAttribute)new NumberAttribute(100d, AttributeKind.Percent2) - (LengthAttribute)new NumberAttribute(startWidth, AttributeKind.Percent);
						}
						table.CellBorders[i, j] = EmptyBorder;
					}
				}
			}
		}
		
		/// <summary>
		/// Reads a computed style for this area, returning null when there is no content or source
		/// or when ApplyAttributes reports failure. For sources with name hash 3102 or 3103, the
		/// attributes of the parent of Source are applied instead of those of Source itself.
		/// </summary>
		protected override ComputedStyle CreateElement()
		{
			if ((Content == null)) {
				return null;
			}
			if ((Content.source == null)) {
				return null;
			}
			IXmlNode node = Source;
			switch (Content.source.Name.LocalNameHash) {
				case 3102:
				case 3103:
					node = Source.Parent;
					break;
			}
			FoLayoutBuilder grammar = ((FoLayoutBuilder)(Context));
			if (grammar.treeBuilder.ApplyAttributes(node)) {
				return grammar.treeBuilder.Create();
			}
			return null;
		}
		
		/// <summary>
		/// Starts from the base origin. Nested definitions placed by image usage 4 or 3 instead
		/// take the origin of the owner or of the nearest placeholder ancestor. That ancestor walk
		/// has no null stop, so a placeholder must exist. Relatively positioned content is then
		/// moved by its offset attributes.
		/// </summary>
		public override Vector2D ResolveOrigin(Vector2D origin, WritingOrientation current, WritingOrientation span)
		{
			Vector2D result = base.ResolveOrigin(origin, current, span);
			if (Definition.Nested) {
				switch (((FoLayoutBuilder)(Context)).GetImageUsage(SourceElement)) {
					case 4:
						Area owner = Owner;
						result = owner.Origin;
						break;
					case 3:
						Area holder = Parent;
						for (; !((ElementFormatter)(holder.Definition)).PlaceholderFlag; holder = holder.Parent) {
						}
						result = holder.Origin;
						break;
				}
			}
			if ((Content != null)) {
				FormattingElement element = ((FormattingElement)(Content.source));
				if ((element != null)) {
					bool relative = false;
					// A relative-position attribute decides on its own, with type 2 meaning
					// relative. Only when it is missing does a position of type 2 count.
					IAttributeValue relativePosition = element.Attributes[Names.RelativePosition];
					if ((relativePosition == null)) {
						IAttributeValue position = element.Attributes[Names.Position];
						if (((position != null) 
									&& (position.Type == 2)))
						{
							relative = true;
						}
					}
					else {
						relative = (relativePosition.Type == 2);
					}
					if (relative) {
						Thickness offsets = new Thickness(double.NaN, double.NaN, double.NaN, double.NaN);
						IAttributeValue left = Names.Left.GetAttribute((IXmlNode)Content);
						if ((left.Type == (-1))) {
							offsets[current.Left] = ((LengthAttribute)(left)).GetLength(AttributeKind.Percent, this, 1793);
						}
						IAttributeValue bottom = Names.Bottom.GetAttribute((IXmlNode)Content);
						if ((bottom.Type == (-1))) {
							offsets[current.Bottom] = ((LengthAttribute)(bottom)).GetLength(AttributeKind.Percent, this, 1794);
						}
						IAttributeValue right = Names.Right.GetAttribute((IXmlNode)Content);
						if ((right.Type == (-1))) {
							offsets[current.Right] = ((LengthAttribute)(right)).GetLength(AttributeKind.Percent, this, 1796);
						}
						IAttributeValue top = Names.Top.GetAttribute((IXmlNode)Content);
						if ((top.Type == (-1))) {
							offsets[current.Top] = ((LengthAttribute)(top)).GetLength(AttributeKind.Percent, this, 1800);
						}
						// Left wins over right and top wins over bottom, so left 5 with right 8
						// moves only by the left offset. Offsets that are not lengths stay NaN and
						// are ignored.
						if ((double.IsNaN(offsets[current.Left]) == false)) {
							result -= DockingHelper.GetOffset(current.Left, offsets[current.Left]);
						}
						else if ((double.IsNaN(offsets[current.Right]) == false)) {
							result -= DockingHelper.GetOffset(current.Right, offsets[current.Right]);
						}
						if ((double.IsNaN(offsets[current.Top]) == false)) {
							result -= DockingHelper.GetOffset(current.Top, offsets[current.Top]);
						}
						else if ((double.IsNaN(offsets[current.Bottom]) == false)) {
							result -= DockingHelper.GetOffset(current.Bottom, offsets[current.Bottom]);
						}
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Sets the fill to the source element's colour when ResolveColor can produce one. Without
		/// content, source or a usable colour, it uses the base fill instead.
		/// </summary>
		protected internal override void FillBlack()
		{
			ContentElement element = Content;
			if (((element != null) 
						&& (element.source != null))) {
				ColorValue color = ResolveColor(element.source.Attributes[Names.color]);
				if ((color != null)) {
					Output.Dest.SetFillColor(color);
				}
				else {
					base.FillBlack();
				}
			}
			else {
				base.FillBlack();
			}
		}
		
		/// <summary>
		/// Turns a colour attribute into a ColorValue. A plain colour (type -4) is returned
		/// directly, and any other non-list type gives null. For a list, the second child names a
		/// profile through the builder's referenceNames, and its numbers are the colour components.
		/// When no profile can be used, the first child's colour is returned.
		/// </summary>
		private ColorValue ResolveColor(IAttributeValue attribute)
		{
			if ((attribute == null)) {
				return null;
			}
			if ((attribute.Type == (-4))) {
				return (attribute as ColorAttribute).Color;
			}
			if ((attribute.Type != (-5))) {
				return null;
			}
			NumericListValue components = ((ListAttribute)(attribute)).Children[1] as NumericListValue;
			string profileName;
			if (((components != null) 
						&& (((FoLayoutBuilder)(Context)).referenceNames != null) 
						&& ((FoLayoutBuilder)(Context)).referenceNames.TryGetValue(components.Name.ToString(), out profileName)))
			{
				ICCBased profile = null;
				// A profile is loaded only when it is not cached. It is created with as many
				// components as the list holds.
				if (((iccProfiles == null) 
							|| (iccProfiles.TryGetValue(profileName, out profile) == false))) {
					try {
						profile = new ICCBased(InputSource.Create(profileName, null, Context.Source, profileName, Names.Publisher.Streams), components.Numbers.Count);
						if ((iccProfiles == null)) {
							iccProfiles = new Dictionary<string, ICCBased>();
						}
						iccProfiles[profileName] = profile;
					} catch (WebException) {
					}
				}
				if ((profile != null)) {
					return new ColorValue((ColorModel)profile, components.Numbers.ToArray());
				}
			}
			return (((ListAttribute)(attribute)).Children[0] as ColorAttribute).Color;
		}
		
		/// <summary>
		/// Returns the nearest ancestor whose ElementFormatter definition is a placeholder, or null
		/// when none is found. Every ancestor on the way must be a FormatNode.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		internal FormatNode FindPreviousRowNode()
		{
			FormatNode node = ((FormatNode)(Parent));
			while (((node != null) 
						&& (((ElementFormatter)(node.Definition)).IsPlaceholder == false))) {
				node = ((FormatNode)(node.Parent));
			}
			return node;
		}
		
		/// <summary>
		/// Function calls in attribute values are evaluated by UnitMath with this node as the
		/// reference.
		/// </summary>
		public override IAttributeValue ResolveFunction(IAttributeValue[] arguments, Tag name, object context)
		{
			return UnitMath.EvaluateFunction(arguments, name, this, context);
		}
		
		/// <summary>
		/// Supplies base lengths for relative units. The flags pick the source: a placeholder
		/// ancestor's span on the side given by unit, the nearest ancestor with a known End span, a
		/// page ancestor's span, or the owner's font size. Missing sources give NaN, except the
		/// ancestor walk, which throws. Other flags go to the base class.
		/// </summary>
		protected override double ResolveUnitLength(BorderFlags flags, LengthUnit unit)
		{
			switch (flags) {
				case BorderFlags.Indent:
					FormatNode row = FindPreviousRowNode();
					if ((row != null)) {
						// The unit value is reused as a Side here and in the Position case.
						return row.Metrics.edges.GetSpan((Side)(unit));
					}
					return double.NaN;
				case BorderFlags.Color:
					Area area = Parent;
					for (; ((area != null) 
								&& double.IsNaN(area.Metrics.edges.GetSpan(Edges.End))); area = area.Parent) {
					}
					if ((area == null)) {
						throw new InvalidOperationException();
					}
					return area.Metrics.edges.GetSpan(Edges.End);
				case BorderFlags.List:
				case BorderFlags.Table:
					FormattingNode page = FindPageAncestor();
					if ((page != null)) {
						return page.Metrics.Edges.GetSpan(Edges.Left);
					}
					return double.NaN;
				case BorderFlags.Font:
					return ContentOwner.FontSize;
				case BorderFlags.Position:
					FormattingNode ancestor = FindPageAncestor();
					// The page span is used only when the side lies on the same axis as the page's
					// begin edge, and other sides give NaN.
					if (((ancestor != null) 
								&& DockingHelper.IsSameAxis((Side)(unit), ancestor.Edges.Begin))) {
						return ancestor.Metrics.Edges.GetSpan((Side)(unit));
					}
					return double.NaN;
				default:
					return base.ResolveUnitLength(flags, unit);
			}
		}
		
		/// <summary>
		/// Builds the scaling data for an image-like element once and caches it under
		/// PropertyKey.Decoration. It is stored before being filled, so a nested call during
		/// filling gets the same unfinished object. The source picture is loaded first, and then
		/// each axis gets its intrinsic size, scale, allowed scales and alignment.
		/// </summary>
		protected override ColumnSet CreateSizer(SideMap<FuzzyNumber> sizes)
		{
			ColumnSet result = GetProperty<ColumnSet>(PropertyKey.Decoration, null);
			if ((result != null)) {
				return result;
			}
			SetProperty<ColumnSet>(PropertyKey.Decoration, (result = new ColumnSet()));
			FormattingElement element = SourceElement;
			result.IsLocked = (element.Attributes[Names.ScalingMethod].Type == 2);
			result.IsFixed = (element.Attributes[Names.Scaling].Type == 1);
			if ((element.Name == Names.ExternalGraphic)) {
				IAttributeValue src = element.Attributes[Names.src];
				if ((src != null)) {
					IAttributeValue contentType = element.Attributes[Names.ContentType];
					// A content type of type 1 is passed as null. The line and position of the
					// element, as "line,position", are passed along with the log for reporting.
					InputSource input = InputSource.CreateOrLog(src.ToString(), ((contentType.Type == 1)
											? null
											: contentType.ToString()), Context.Source, string.Format("{0},{1}", element.LineNumber, element.LinePosition), Context.PublisherSettings.Streams, Output.Log);
					if ((input != null)) {
						InputDocument document = Output.Resources.Resources.LoadDocument(input, Output.Log, ((BoundingRect)null));
						result.Input = document.Pages[0];
					}
				}
			}
			else if ((element.Children3.Count == 1)) {
				InputDocument document = Output.Resources.Resources.LoadXmlElement(element.Children3[0], element.Info.TextState, Output.Log, ((BoundingRect)null), (InputDocument)Context);
				if ((document != null)) {
					if ((document.Pages.Count > 0)) {
						result.Input = document.Pages[0];
					}
				}
			}
			if ((result.Input == null)) {
				result.Input = Output.Resources.Resources.LoadDocument(((InputSource)(null)), Output.Log, ((BoundingRect)null)).Pages[0];
			}
			result.Columns = new SideSet<ColumnSet.ColumnDefinition>(new ColumnSet.ColumnDefinition(), new ColumnSet.ColumnDefinition());
			result.Columns[Edges.Left].Size = result.Input.BBox.Width;
			ResolveScale(result, element, sizes, Names.ContentWidth, Edges.Left);
			ResolveAllowedScales(result, element, Names.AllowedWidthScale, Edges.Left);
			result.Columns[Edges.Top].Size = result.Input.BBox.Height;
			ResolveScale(result, element, sizes, Names.ContentHeight, Edges.Top);
			ResolveAllowedScales(result, element, Names.AllowedHeightScale, Edges.Top);
			// An axis whose scale was left NaN takes the other axis's middle scale, or 1 if that
			// is also unknown.
			if (result.Columns[Edges.Top].Length.IsNaN) {
				result.Columns[Edges.Top].Length.Middle = (!double.IsNaN(result.Columns[Edges.Right].Length.Middle)
							? result.Columns[Edges.Right].Length.Middle
							: 1d);
			}
			if (result.Columns[Edges.Right].Length.IsNaN) {
				result.Columns[Edges.Right].Length.Middle = (!double.IsNaN(result.Columns[Edges.Top].Length.Middle)
							? result.Columns[Edges.Top].Length.Middle
							: 1d);
			}
			ApplyTextAlign(result, element);
			ApplyDisplayAlign(result, element);
			return result;
		}
		
		/// <summary>
		/// Display-align types 2, 4 and 1 or 3 bind the over axis at 0%, 100% and 50%. Other types
		/// leave Binding as it was.
		/// </summary>
		private void ApplyDisplayAlign(ColumnSet sizer, FormattingElement element)
		{
			switch (element.Attributes[Names.DisplayAlign].Type) {
				case 2:
					sizer.Columns[Edges.Over].Binding = new NumberAttribute(0d, AttributeKind.Percent2);
					break;
				case 4:
					sizer.Columns[Edges.Over].Binding = new NumberAttribute(100d, AttributeKind.Percent2);
					break;
				case 1:
				case 3:
					sizer.Columns[Edges.Over].Binding = new NumberAttribute(50d, AttributeKind.Percent2);
					break;
			}
		}
		
		/// <summary>
		/// Resolved alignment 1, 3 and 2 bind the begin axis at 0%, 100% and 50%. Other results
		/// leave it unchanged.
		/// </summary>
		private void ApplyTextAlign(ColumnSet sizer, FormattingElement element)
		{
			switch (Dalronia.Xml.Css.Attributes.TextAlignAttribute.ResolveAlignment(element.Attributes[Names.TextAlign], this)) {
				case 1:
					sizer.Columns[Edges.Begin].Binding = new NumberAttribute(0d, AttributeKind.Percent2);
					break;
				case 3:
					sizer.Columns[Edges.Begin].Binding = new NumberAttribute(100d, AttributeKind.Percent2);
					break;
				case 2:
					sizer.Columns[Edges.Begin].Binding = new NumberAttribute(50d, AttributeKind.Percent2);
					break;
			}
		}
		
		/// <summary>
		/// Sets the scale on one axis as a fuzzy number, left as NaN for types it does not handle.
		/// Types 2 to 4 scale to the requested size, or to the available space, with type 3 capping
		/// the maximum at 1 and type 4 raising the minimum to 1. A length (type -1) scales to that
		/// length. For example, intrinsic width 200 and content width 100 give 0.5.
		/// </summary>
		private void ResolveScale(ColumnSet sizer, FormattingElement element, SideMap<FuzzyNumber> sizes, CssValueParser attributeName, Side side)
		{
			IAttributeValue attribute = element.Attributes[attributeName];
			FuzzyNumber scale = new FuzzyNumber(double.NaN);
			int type = attribute.Type;
			if (((type == 2) 
						|| ((type == 3) 
						|| (type == 4)))) {
				if ((type == 3)) {
					scale.max = 1d;
				}
				else if ((type == 4)) {
					scale.min = 1d;
				}
				if (!double.IsNaN(sizes[side].Middle)) {
					scale.Middle = (sizes[side].Middle / sizer.Columns[side].Size);
				}
				else {
					// With no requested size, the scale is the Field2 ancestor's span minus the
					// margins up to it, divided by the intrinsic size. For example, 300 minus 20
					// over 200 gives 1.4, and a percent height of 50% on the vertical axis makes
					// it 0.7.
					Area field = GetParent(ElementKind.Field2);
					double available = (field.Metrics.edges.GetSpan(side) - GetMarginSum(side));
					scale.Middle = (available / sizer.Columns[side].Size);
					if (((side == Edges.Top) 
								|| (side == Edges.Bottom))) {
						if (((Content != null) 
									&& Content.Attributes.Contains(Names.Height))) {
							NumberAttribute height = Content.Attributes[Names.Height] as NumberAttribute;
							if (((height != null) 
										&& (height.Unit == AttributeKind.Percent2))) {
								scale.Middle *= (height.Number / 100d);
							}
						}
					}
					if (double.IsNaN(scale.Middle)) {
						scale.Middle = 1d;
					}
				}
			}
			else if ((type == (-1))) {
				double length = ((LengthAttribute)(attribute)).GetLength(AttributeKind.Percent, this, sizer.Columns[side].Size);
				if (!double.IsNaN(length)) {
					scale.Middle = (length / sizer.Columns[side].Size);
				}
				else {
					scale.Middle = 1d;
				}
			}
			sizer.Columns[side].Length = scale;
		}
		
		/// <summary>
		/// Adds up the decorations on both sides of an axis for this area and each ancestor,
		/// stopping before the first FieldEnd ancestor or after the root. For example, areas with 5
		/// plus 5 and 10 plus 0 give 20. Decorations that are neither stackable nor fixed lengths
		/// make the cast throw.
		/// </summary>
		private double GetMarginSum(Side side)
		{
			Side opposite = DockingHelper.Opposite(side);
			Area area = this;
			double result = 0.0;
			for (; ((area != null) 
						&& ((area.Definition.type != ElementKind.FieldEnd))); area = area.Parent) {
				if ((area.Metrics.Decorations[side] is StackableLength)) {
					result += area.Metrics.Decorations[side].Content.GetLength(false, false, 1d);
				}
				else {
					result += ((FixedLength)(area.Metrics.Decorations[side])).Length;
				}
				if ((area.Metrics.Decorations[opposite] is StackableLength)) {
					result += area.Metrics.Decorations[opposite].Content.GetLength(false, false, 1d);
				}
				else {
					result += ((FixedLength)(area.Metrics.Decorations[opposite])).Length;
				}
			}
			return result;
		}
		
		/// <summary>
		/// A type-1 value marks the axis as star, and any other non-list type changes nothing. In a
		/// list, type-1 items also mark star, and percent numbers become fractions stored in
		/// ascending order. For example, 150%, 50% and a type-1 item give candidates 0.5 and 1.5
		/// with star set.
		/// </summary>
		private void ResolveAllowedScales(ColumnSet sizer, FormattingElement element, CssValueParser attributeName, Side side)
		{
			IAttributeValue attribute = element.Attributes[attributeName];
			int type = attribute.Type;
			if ((type != (-5))) {
				if ((type != 1)) {
					return;
				}
				sizer.Columns[side].IsStar = true;
				return;
			}
			List<double> scales = new List<double>();
			foreach (IAttributeValue item in ((ListAttribute)(attribute)).Children) {
				switch (item.Type) {
					case 1:
						sizer.Columns[side].IsStar = true;
						break;
					case (-1):
						NumberAttribute number = ((NumberAttribute)(item));
						if ((number.Unit == AttributeKind.Percent2)) {
							scales.Add((number.Number / 100d));
						}
						break;
				}
			}
			scales.Sort();
			sizer.Columns[side].Candidates = scales.ToArray();
		}
		
		/// <summary>
		/// Returns 0, 1 or 2 from display-align, or -1 when it does not apply. Marker areas read
		/// their Source, and other areas only a content source whose LocalNameLength is 497, 498,
		/// 2726 or 5316. Display-align types 1 and 2 both give 0, and unknown types give -1.
		/// </summary>
		protected internal override int GetDisplayAlign()
		{
			FormattingElement element = null;
			switch (Definition.type) {
				case ElementKind.Marker:
					element = ((FormattingElement)(Source));
					break;
				default:
					element = ((Content == null)
								? null
								: ((FormattingElement)(Content.source)));
					if ((element != null)) {
						switch (element.LocalNameLength) {
							case 497:
							case 498:
							case 2726:
							case 5316:
								break;
							default:
								element = null;
								break;
						}
					}
					break;
			}
			if ((element == null)) {
				return -1;
			}
			switch (Names.DisplayAlign.GetAttribute((IXmlNode)element).Type) {
				case 1:
				case 2:
					return 0;
				case 3:
					return 1;
				case 4:
					return 2;
				default:
					return -1;
			}
		}
		
		/// <summary>
		/// Builds the hyphenation settings once and caches them in Glyph, so later calls return the
		/// same object. The defaults are 2 and 2 characters, '-' and no pattern. Only Hyphenate
		/// type 2 reads the pattern and counts, and the character replaces '-' only when its type
		/// is -2, using its first character.
		/// </summary>
		protected internal override CharSpan GetGlyph()
		{
			CharSpan result = Glyph;
			if ((result == null)) {
				HyphenationPattern pattern = null;
				int remain = 2;
				int push = 2;
				char separator = '-';
				if ((Names.Hyphenate.GetAttribute((IXmlNode)Content).Type == 2)) {
					pattern = Content.Style.Shadow;
					remain = (((IntegerAttribute)(Names.HyphenationRemainCharacterCount.GetAttribute((IXmlNode)Content))).Value);
					push = (((IntegerAttribute)(Names.HyphenationPushCharacterCount.GetAttribute((IXmlNode)Content))).Value);
					IAttributeValue character = Names.HyphenationCharacter.GetAttribute((IXmlNode)Content);
					if (((character != null) 
								&& (character.Type == (-2)))) {
						separator = character.ToString()[0];
					}
				}
				Glyph = (result = new CharSpan(remain, push, pattern));
				result.Separator = separator;
			}
			return result;
		}
		
		/// <summary>
		/// Returns 0 for sources whose LocalNameLength is one of the five listed, and -1 otherwise,
		/// including when there is no content or source.
		/// </summary>
		protected override int GetRoleFlag()
		{
			if ((Content == null)) {
				return -1;
			}
			FormattingElement element = ((FormattingElement)(Content.source));
			if ((element == null)) {
				return -1;
			}
			switch (element.LocalNameLength) {
				case 416:
				case 462:
				case 810:
				case 2725:
				case 6038:
					return 0;
				default:
					return -1;
			}
		}
		
		/// <summary>
		/// Collects size constraints for the two axes as fuzzy numbers, starting from NaN. The
		/// writing directions come from the parent, or from this area at the root. Attributes come
		/// from three places, the parent or the element itself depending on its kind. Returns an
		/// all-NaN pair when none of the places applied.
		/// </summary>
		public override SideMap<FuzzyNumber> CreateEdgeStates()
		{
			FormattingElement element = ((Content == null) ? null : ((FormattingElement)(Content.source)));
			SideMap<FuzzyNumber.Builder> result = new SideSet<FuzzyNumber.Builder>(
				new FuzzyNumber.Builder(double.NaN), new FuzzyNumber.Builder(double.NaN));
			WritingOrientation flow = (Parent ?? this).Edges;
			bool sizeWasSet = false;
			// For code 5316 elements, attributes are read from the parent, but only when the
			// parent has code 5356 and bit 4096 of its Depth is set. sizeWasSet is set only when a
			// listed hash matches.
			if (((element != null) && (element.LocalNameLength == 5316))) {
				FormattingElement parent = ((FormattingElement)(element.Parent));
				if (((parent.LocalNameLength == 5356) && ((parent.Depth & 4096) != 0))) {
					foreach (KeyValuePair<AttributeDefinition, IAttributeValue> pair in parent.Attributes) {
						switch (pair.Key.Hash) {
							case 2486:
								ApplyConstraint(pair, element, result[flow.Top], true, true, true, 3, flow.Top);
								sizeWasSet = true;
								break;
							case 3399:
								ApplyConstraint(pair, element, result[flow.Top], true, false, false, 4, flow.Top);
								sizeWasSet = true;
								break;
							case 3309:
								ApplyConstraint(pair, element, result[flow.Top], false, false, true, 4, flow.Top);
								sizeWasSet = true;
								break;
							case 500:
								ApplyConstraint(pair, element, result[Edges.Over], true, true, true, 1, Edges.Over);
								sizeWasSet = true;
								break;
							case 502:
								ApplyConstraint(pair, element, result[Edges.Over], true, false, false, 2, Edges.Over);
								sizeWasSet = true;
								break;
							case 503:
								ApplyConstraint(pair, element, result[Edges.Over], false, true, false, 2, Edges.Over);
								sizeWasSet = true;
								break;
							case 501:
								ApplyConstraint(pair, element, result[Edges.Over], false, false, true, 2, Edges.Over);
								sizeWasSet = true;
								break;
						}
					}
				}
			}
			if (((element != null) && (element.LocalNameLength == 3103))) {
				foreach (KeyValuePair<AttributeDefinition, IAttributeValue> pair in element.Attributes) {
					if ((pair.Key.Hash == 1822)) {
						ApplyConstraint(pair, element, result[flow.Left], true, true, true, 3, flow.Left);
						sizeWasSet = true;
					}
				}
			}
			// For elements with Depth bit 4096 set, the listed kinds count as sized. Kind 497
			// counts only when the builder's extendedDimensions flag is on. A sized element sets
			// sizeWasSet even when none of its attributes match.
			if (((element != null) && ((element.Depth & 4096) != 0))) {
				bool sized;
				switch (element.LocalNameLength) {
					case 497:
						sized = ((FoLayoutBuilder)(Context)).extendedDimensions;
						break;
					case 498:
					case 1924:
					case 2725:
					case 2726:
					case 2755:
					case 5310:
					case 5315:
					case 5316:
						sized = true;
						break;
					default:
						sized = false;
						break;
				}
				if (sized) {
					sizeWasSet = true;
					foreach (KeyValuePair<AttributeDefinition, IAttributeValue> pair in element.Attributes) {
						// Each hash writes into the minimum, middle or maximum, or all three, of
						// one axis, with its own priority. Later attributes overwrite what earlier
						// ones set in the same bound.
						switch (pair.Key.Hash) {
							case 5996:
								ApplyConstraint(pair, element, result[flow.Left], true, true, true, 3, flow.Left);
								break;
							case 3429:
								ApplyConstraint(pair, element, result[flow.Left], true, false, false, 4, flow.Left);
								break;
							case 3327:
								ApplyConstraint(pair, element, result[flow.Left], false, false, true, 4, flow.Left);
								break;
							case 2486:
								ApplyConstraint(pair, element, result[flow.Top], true, true, true, 3, flow.Top);
								break;
							case 3399:
								ApplyConstraint(pair, element, result[flow.Top], true, false, false, 4, flow.Top);
								break;
							case 3309:
								ApplyConstraint(pair, element, result[flow.Top], false, false, true, 4, flow.Top);
								break;
							case 2727:
								ApplyConstraint(pair, element, result[Edges.Begin], true, true, true, 1, Edges.Begin);
								break;
							case 2729:
								ApplyConstraint(pair, element, result[Edges.Begin], true, false, false, 2, Edges.Begin);
								break;
							case 2730:
								ApplyConstraint(pair, element, result[Edges.Begin], false, true, false, 2, Edges.Begin);
								break;
							case 2728:
								ApplyConstraint(pair, element, result[Edges.Begin], false, false, true, 2, Edges.Begin);
								break;
							case 500:
								ApplyConstraint(pair, element, result[Edges.Over], true, true, true, 1, Edges.Over);
								break;
							case 502:
								ApplyConstraint(pair, element, result[Edges.Over], true, false, false, 2, Edges.Over);
								break;
							case 503:
								ApplyConstraint(pair, element, result[Edges.Over], false, true, false, 2, Edges.Over);
								break;
							case 501:
								ApplyConstraint(pair, element, result[Edges.Over], false, false, true, 2, Edges.Over);
								break;
						}
					}
				}
			}
			if (!sizeWasSet) {
				return new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
			} else {
				return new SideSet<FuzzyNumber>(result[Side.Left].Create(), result[Side.Top].Create());
			}
		}
		
		/// <summary>
		/// Writes one attribute into the chosen bounds of builder with the given priority. Type 2
		/// writes NaN and a length (type -1) writes its resolved value, using 3072 combined with
		/// side as the reference. Any other type or a missing value leaves builder unchanged.
		/// </summary>
		public void ApplyConstraint(KeyValuePair<AttributeDefinition, IAttributeValue> pair, FormattingElement element, FuzzyNumber.Builder builder, bool min, bool middle, bool max, int priority, Side side)
		{
			IAttributeValue value = pair.Key.GetAttribute((IXmlNode)element, pair.Value);
			if ((value != null)) {
				switch (value.Type) {
					case 2:
						builder.Set(double.NaN, priority, min, middle, max);
						break;
					case (-1):
						builder.Set(((LengthAttribute)(value)).GetLength(AttributeKind.Percent, this, (3072 | (int)side)), priority, min, middle, max);
						break;
				}
			}
		}
		
		/// <summary>
		/// An integer z-index (type -3) gives a layer path for Render and TryGetLayerIndex. Type 1,
		/// other types and missing elements give null.
		/// </summary>
		protected override LayerPath GetTemplate()
		{
			FormattingElement element = Content == null ? null : Content.source as FormattingElement;
			if ((element != null)) {
				IAttributeValue zIndex = Names.ZIndex.GetAttribute((IXmlNode)element);
				switch (zIndex.Type) {
					case (-3):
						return LayerPath.Create(((IntegerAttribute)(zIndex)).Value);
					case 1:
						return null;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns the box an absolutely placed area is laid out in, with its offsets and origin.
		/// Areas needing a wrapper use the Marker ancestor's edges with a zero origin. Other areas
		/// use the placeholder ancestor or the owner chosen by image usage, and throw if none is
		/// found.
		/// </summary>
		internal override Thickness ResolveBounds(out Thickness offsets, out Vector2D origin, CellState state)
		{
			if (Context.NeedsWrapper(Content)) {
				Thickness bounds = new Thickness(double.NaN);
				offsets = new Thickness(double.NaN);
				origin = default(Vector2D);
				Area vertical = GetParent(ElementKind.Marker);
				Area horizontal = GetParent(ElementKind.Marker);
				bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
				bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
				bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
				bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
				origin.X = 0d;
				origin.Y = 0d;
				// The top offset is the ancestor's top span minus this area's padded top span,
				// reduced by the top span of each outline whose key is above Content.Id. For
				// example, 50 with later outlines of 10 and 5 gives 35.
				offsets[Side.Top] = (vertical.Metrics.edges.GetSpan(Side.Top) - Metrics.PaddedEdges.GetSpan(Edges.Top));
				offsets[Side.Left] = 0d;
				IntDictionary<Thickness> outlines = GetParent(ElementKind.Field2).GetProperty<IntDictionary<Thickness>>(PropertyKey.Outlines, null);
				if ((outlines != null)) {
					foreach (KeyValuePair<int, Thickness> item in outlines) {
						if ((item.Key > Content.Id)) {
							offsets[Side.Top] = (offsets[Side.Top] 
									- item.Value.GetSpan(Side.Top));
						}
					}
				}
				return bounds;
			}
			IXmlNode element = SourceElement;
			Area holder = null;
			switch (((FoLayoutBuilder)(Context)).GetImageUsage(element)) {
				case 3:
					holder = Parent;
					for (; ((holder != null) 
								&& !((ElementFormatter)(holder.Definition)).PlaceholderFlag); holder = holder.Parent) {
					}
					break;
				case 4:
					holder = Owner;
					break;
			}
			if ((holder == null)) {
				throw new InvalidOperationException("Invalid position state");
			}
			WritingOrientation flow = holder.Edges;
			Thickness edges = holder.Metrics.edges;
			origin = holder.Origin;
			offsets = new Thickness(double.NaN);
			if ((edges != null)) {
				// Offset attributes are matched by hash to the holder's left, right, top and
				// bottom, and sides without one stay NaN.
				foreach (KeyValuePair<AttributeDefinition, IAttributeValue> item in element.Attributes) {
					switch (item.Key.Hash) {
						case 2990:
							ApplyOffset(element, edges, item, offsets, flow.Left);
							break;
						case 4455:
							ApplyOffset(element, edges, item, offsets, flow.Right);
							break;
						case 5613:
							ApplyOffset(element, edges, item, offsets, flow.Top);
							break;
						case 618:
							ApplyOffset(element, edges, item, offsets, flow.Bottom);
							break;
					}
				}
			}
			return edges;
		}
		
		/// <summary>
		/// Only length values (type -1) set an offset, using the holder's span on that side as the
		/// percentage base. Other types leave the side unchanged.
		/// </summary>
		private static void ApplyOffset(IXmlNode element, Thickness edges, KeyValuePair<AttributeDefinition, IAttributeValue> pair, Thickness offsets, Side side)
		{
			IAttributeValue value = pair.Key.GetAttribute(element, pair.Value);
			if ((value.Type == (-1))) {
				offsets[side] = ((LengthAttribute)(value)).GetLength(AttributeKind.Percent, null, edges.GetSpan(side));
			}
		}
		
		/// <summary>
		/// Text-indent is read as a length with 2048 as the reference. A missing value or a NaN
		/// length gives 0, and the cast needs the value to be a LengthAttribute.
		/// </summary>
		protected override double GetIndent()
		{
			IAttributeValue indent = Names.TextIndent.GetAttribute((IXmlNode)SourceElement);
			if ((indent != null)) {
				double length = ((LengthAttribute)(indent)).GetLength(AttributeKind.Percent, this, 2048);
				if ((double.IsNaN(length) == false)) {
					return length;
				}
			}
			return 0d;
		}
		
		/// <summary>
		/// Callers must pass next as null, or this throws. When another element follows position,
		/// the base class gets a copy pointing at that element with no child position. If the
		/// result has no CanBreak flag, NoBreak with Deferred is returned instead. For the last
		/// element the base class gets null.
		/// </summary>
		protected override FormatResult CreateMeasureInfo(TablePartPosition position, TablePartPosition next)
		{
			if ((next != null)) {
				throw new InvalidOperationException();
			}
			if ((position.Index < (position.Elements.Count - 1))) {
				next = ((TablePartPosition)(position.Clone()));
				next.Index = (position.Index + 1);
				next.ChildPosition = null;
				FormatResult flags = base.CreateMeasureInfo(position, next);
				if (((flags & FormatResult.CanBreak) == 0)) {
					return FormatResult.NoBreak | FormatResult.Deferred;
				}
				else {
					return flags;
				}
			}
			return base.CreateMeasureInfo(position, next);
		}
		
		/// <summary>
		/// One border instance shared by every list-block cell, built once by the static
		/// constructor from Border.Empty on all sides.
		/// </summary>
		private static readonly TableCollection.CellBorder EmptyBorder;
		
		static FormatNode()
		{
			EmptyBorder = new TableCollection.CellBorder(new UniformValue<Dalronia.Formatting.Border>(Dalronia.Formatting.Border.Empty));
		}
	}
}
