/*
 * Lays out and draws one formatted element, whether a table, an inline or image box, a float or
 * plain text, by reading attribute values from its source XML node through the formatter's
 * attribute table (Keys) and schema. RenderSpecific builds the table model. It settles row heights
 * and a border mode, then calls CreateTableBorders, which fills the cellBorders, rowBorders and
 * columnBorders fields that GetBorders hands out to rows, row groups, columns, column groups and
 * cells. Measure and Finish form a two-step inline layout: Measure builds CurrentLayout and adds
 * it to the parent, and Finish adjusts offsets and widens the parent's bounds. Other overrides
 * turn attribute types into page-break flags, link and named-destination records, image scale
 * factors and alignment codes.
 */
using System;
using System.Collections.Generic;
using Dalronia.Annotations;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.Links;
using Dalronia.Fonts;
using Dalronia.Formatting;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Layout.Nodes;
using Dalronia.IO;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Text;
using Dalronia.Xml.Alignment.Attributes2;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Xml.Forms.Elements;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using BorderStyle = Dalronia.Formatting.BorderStyle;

namespace Dalronia.Xml.Html.Formatting {

	/// <summary>
	/// Extends FormattingNode. Every attribute lookup goes through the Keys table or a numeric hash
	/// on the source node, and the attribute's Type code picks the branch in each switch.
	/// </summary>
	internal class TableBox : FormattingNode {

        /// <summary>
        /// Used for both the default and the minimum row height in RenderSpecific. It applies only
        /// when the border-collapse type is 2 and neither the border-spacing list nor attribute 769
        /// gave a usable length.
        /// </summary>
        private const double DefaultRowHeight = 1.4886;

        /// <summary>
        /// Values of doubleBorderMode. RenderSpecific resets the mode to Default and then picks
        /// another value from the type of attribute 4549. The mode decides which of the three
        /// border-map fields CreateTableBorders fills, and which BorderSlot values GetBorders
        /// answers with those maps.
        /// </summary>
        private const int doubleBorder_Default = -2;
        private const int doubleBorder_None = -1;
        private const int doubleBorder_Before = 0;
        private const int doubleBorder_After = 1;
        private const int doubleBorder_Between = 2;
        private const int doubleBorder_BeforeAndAfter = 3;

        /// <summary>
        /// Marks a row or column that is neither first nor last. GetBorders returns the shared
        /// border map unchanged for it rather than a clone with an outer side cleared.
        /// </summary>
        private const Side NoSide = (Side)(-1);

        /// <summary>
        /// Fallback borders for cells that have no borders of their own. CreateTableBorders assigns
        /// it only in the None and Default modes, and GetBorders reads it for BorderSlot.Cell.
        /// </summary>
        private SideMap<Border> cellBorders;
        /// <summary>
        /// Fallback borders for rows and row groups. It carries the inner border on two of its four
        /// sides and Border.Empty on the other two, and is assigned in the Before, BeforeAndAfter
        /// and Between modes.
        /// </summary>
        private SideMap<Border> rowBorders;
        /// <summary>
        /// Fallback borders for columns and column groups. It carries the inner border on the two
        /// sides that rowBorders leaves empty, and is assigned in the Before, BeforeAndAfter and
        /// After modes.
        /// </summary>
        private SideMap<Border> columnBorders;
        /// <summary>
        /// Set at the start of RenderSpecific. It must hold its value before CreateTableBorders
        /// runs, because that method and every later GetBorders call branch on it.
        /// </summary>
        private int doubleBorderMode;

        /// <summary>
        /// Creates a new <see cref="TableBox"/> object as a clone of the specified
        /// other <see cref="Area"/> object.
        /// </summary>
        /// <param name="src">the other contents element to use as source for the
		/// clone object</param>
        /// <seealso cref="Clone" />
        protected internal TableBox([Inject] Area src)
            : base(src) {
        }

        /// <summary>
        /// Creates a new <see cref="TableBox"/> object for the specified content element,
        /// which also serves as the source XML element.
        /// </summary>
        /// <param name="context">The reference to the formatting context to use</param>
        /// <param name="current">the content definition of this element</param>
		/// <param name="parent">the parent contents element to use</param>
		/// <param name="src">the contents element to format</param>
		/// <param name="wrapper">the writing orientation to use</param>
        /// <param name="styleApplier">the cell state to apply</param>
		protected internal TableBox([Inject] ContentFormatter context, [Inject] ContentBase current,
			[Children] Area parent, [Inject] ContentElement src,
            [Inject] WritingOrientation wrapper, [Inject] CellState styleApplier)
            : base(context, current, parent, src, src, wrapper, styleApplier) {
        }

        /// <summary>
        /// Creates a new <see cref="TableBox"/> object for the specified content element
        /// and source XML element.
        /// </summary>
        /// <param name="context">The reference to the formatting context to use</param>
        /// <param name="current">the content definition of this element</param>
        /// <param name="parent">the parent contents element to use</param>
        /// <param name="src">the contents element to format</param>
        /// <param name="source">the source XML element to set</param>
        /// <param name="wrapper">the writing orientation to use</param>
        /// <param name="styleApplier">the cell state to apply</param>
	    protected internal TableBox([Inject] ContentFormatter context, [Inject] ContentBase current,
	        [Children] Area parent, [Inject] ContentElement src, IXmlNode source,
	        [Inject] WritingOrientation wrapper, [Inject] CellState styleApplier)
	        : base(context, current, parent, src, source, wrapper, styleApplier) {
	    }

        /// <summary>
        /// Factory method. Create a new element.
        /// </summary>
        /// <returns>the new element</returns>
        protected override Area Clone() {
            return new TableBox(this);
        }

        /// <summary>
        /// Casts Context to ContentFormatter on every access, so a context of any other type makes
        /// this getter throw InvalidCastException.
        /// </summary>
        internal HtmlDtdSchema Schema {
            get {
                return ((ContentFormatter)Context).Context2;
            }
        }

        /// <summary>
        /// Attribute definitions such as Float, Position and TextAlign. Most methods below read
        /// attribute values through this table rather than by raw hash.
        /// </summary>
        internal PropertyTable Keys { get {
            return ((ContentFormatter)Context).AttributeNames;
        } }

        /// <summary>
        /// Produces the computed style in two tries and returns null when neither applies. First
        /// the stylesheet applies the source's attributes. If that yields nothing, a ColorAttribute
        /// under key 445 is set as color slot 0 and a style is created from it.
        /// </summary>
        protected override ComputedStyle CreateElement() {
            ContentFormatter ctxt = (ContentFormatter)Context;
            if (ctxt.stylesheet.ApplyAttributes(this.Source)) {
                return ctxt.stylesheet.Create();
            }

            // Checks Source and its attribute set for null first, so a node without attributes
            // falls through to the null result.
            IAttributeValue fcList = null;
            if (this.Source != null && this.Source.Attributes != null) {
                fcList = this.Source.Attributes.Get(445);
            }
            if ((fcList != null) && (fcList is ColorAttribute)) {
                ctxt.stylesheet.SetColor(((ColorAttribute)fcList).Color, 0);
                return ctxt.stylesheet.Create();
            }

            return null;
        }

        /// <summary>
        /// Uses the color attribute of SourceDocument as the fill color when it is a
        /// ColorAttribute. Any other value, or none, leaves the base fill.
        /// </summary>
        protected internal override void FillBlack() {
            IXmlNode src1 = SourceDocument;
            IAttributeValue fc = src1.Attributes[Keys.color];
            ColorAttribute fc1 =
                fc as ColorAttribute;
            if (fc1 != null)
                Output.Dest.SetFillColor(fc1.Color);
            else
                base.FillBlack();
        }

        /// <summary>
        /// Returns a layer only when Content exists and the z-index attribute has type -3. In that
        /// case its integer value is the layer passed to LayerPath.Create. Every other type gives
        /// null, meaning no layer of its own.
        /// </summary>
        protected override LayerPath GetTemplate() {
            if (this.Content != null) {
                IAttributeValue v = Keys.ZIndex.GetAttribute(SourceDocument);

                switch (v.Type) {
                case -3:
                    return LayerPath.Create(((IntegerAttribute)v).Value);
                }
            }
            return null;
        }

        /// <summary>
        /// Draws through the base class first, then records two kinds of interactive data on
        /// first-pass page output: a named position and a link area. Both use the border box moved
        /// into page space by the current fill transform.
        /// </summary>
        public override void Render(Vector2D origin, WritingOrientation current) {
            // Reads the name (attribute 2615) before base.Render so that the value comes from the
            // content's attributes as they stood before drawing.
            string n = null;
            if (Content != null && Content.Attributes != null) {
                IAttributeValue a = Content.Attributes.Get(2615);
                if (a != null) {
                    n = a.ToString();
                }
            }
            base.Render(origin, current);

            // Skipped on the second pass so each name is registered once, and skipped when the
            // output destination is not a PageView.
            if (!String.IsNullOrEmpty(n) && !Context.IsSecondPass) {
                PageView dest = Context.Output.Dest as PageView;
                if (dest != null) {
                    Context.Output.Resources.NamedRegistry[n, Context].AddPosition(dest,
                        dest.GraphicsState.FillTransform.Transform(Metrics.BorderEdges.InflateRect(Origin, current)).BBox);
                }
            }

            // Only an element whose local-name hash is 2 can produce a link; its target comes from
            // attribute 2563.
            string href = null;
            bool localDestination = false;
            if (Content != null && Content.source != null &&
                Content.source.Name.LocalNameHash == 2) {
                IAttributeValue href_ = Content.source.Attributes.Get(2563);
                if (href_ != null) {
                    href = href_.ToString();

                    // Sorts the target into one of three forms. A leading "#" marks a local
                    // destination and is removed, so "#top" becomes "top". A "mailto:" target is
                    // kept as written. Anything else is resolved against the location of the
                    // context's source and stored as the resolved URI's original string.
                    if (href.StartsWith("#")) {
                        localDestination = true;
                        href = href.Substring(1);
                    } else if (!href.StartsWith("mailto:")) {
                        href = InputSource.ResolveUri(href, Context.Source.Location).
                            OriginalString;
                    }
                }
            }
            if (!String.IsNullOrEmpty(href) && !Context.IsSecondPass) {
                PageView dest = Context.Output.Dest as PageView;
                if (dest != null) {
					IElementHolder action = null;
                    // Local destinations and external targets go to different registry calls. In
                    // both cases the returned holder becomes the link's action.
                    if (localDestination) {
                        action = Context.Output.Resources.Registry.AddFont(href, (InputDocument)Context);

                    } else {
                        action = Context.Output.Resources.Registry.AddTextStyle(href, null, true, Context);
                    }

					// The link rectangle is the same transformed border box used for named
					// positions, so the clickable area matches the element's border edges.
					Link link = new Link(dest.GraphicsState.FillTransform.Transform(Metrics.BorderEdges.InflateRect(Origin, current)), null, 
						action, null);

					Context.Output.Dest.Paths.Add(link); // register link
                }
            }
        }

        /// <summary>
        /// Hides the element only when the visibility attribute has type 2. A missing Content or
        /// source, or any other type, keeps it visible.
        /// </summary>
        protected override bool IsVisible {
            get {
                if (this.Content != null && this.Content.source != null) {
                    IAttributeValue nd = Keys.Visibility.GetAttribute(this.Content.source);

                    if (nd != null &&
                        nd.Type == 2) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// Keeps the base result and then, when page-break-inside has type 2, sets Weight and
        /// Priority to positive infinity. Without Content, or with any other type, the base values
        /// stand.
        /// </summary>
        public override void ResolveMode(ref SizeSpec spec) {
            base.ResolveMode(ref spec);

            if (Content == null) return;

            IAttributeValue wrap = Keys.PageBreakInside.GetAttribute(Content);
            if ((wrap == null) || (wrap.Type != 2))
                return;

            spec.Weight = Single.PositiveInfinity;
            spec.Priority = Single.PositiveInfinity;
        }

        /// <summary>
        /// Handles only the after-break attribute and does not call the base method. Refine below
        /// does the same for the before-break attribute.
        /// </summary>
        public override void Normalize(ref SizeSpec spec) {
            if (Content == null) return;

            ApplyPageBreak(Content, Keys.PageBreakAfter, ref spec);
        }

        public override void Refine(ref SizeSpec spec) {
            if (Content == null) return;

            ApplyPageBreak(Content, Keys.PageBreakBefore, ref spec);
        }

		/// <summary>
		/// Sets exactly one flag per call: type 2 sets IsParagraph, 3 sets infinite Priority, 4
		/// sets IsFooter and 5 sets IsHeader. Any other type leaves spec untouched. Both Normalize
		/// and Refine route through here.
		/// </summary>
		private void ApplyPageBreak(IXmlNode node, AttributeDefinition key,
			ref SizeSpec spec) {
			IAttributeValue overflow = key.GetAttribute(node);
            switch (overflow.Type) {
            default:
                return;

            case 2:
                spec.IsParagraph = true;
                return;
            case 3:
                spec.Priority = Single.PositiveInfinity;
                return;
            case 4:
                spec.IsFooter = true;
                return;
            case 5:
                spec.IsHeader = true;
                return;
            }
        }

        /// <summary>
        /// Returns half the room left after subtracting extent, clamped at zero, for each of Min,
        /// Mid and Max. With Mid 20 and extent 8 the result is (20-8)/2 = 6, and with extent 30 it
        /// is 0. Priority and the inverted flag are copied unchanged. Finish uses the Mid value as
        /// the centering shift.
        /// </summary>
        protected override FuzzyValue.Scalar CreateCenteredShape(FuzzyValue.Scalar shape, double extent) {
            FuzzyValue.Scalar.ScalarBuilder builder =
                this.Context.Layout;

            // The builder comes from the shared Context.Layout. Each Set call overwrites its
            // previous content, so the result is valid only through the Create call at the end.
            builder.Data.SetMin(Math.Max((shape.Data.Min - extent) / 2, 0), 1);
            builder.Data.SetMid(Math.Max((shape.Data.Mid - extent) / 2, 0), 1);
            builder.Data.SetMax(Math.Max((shape.Data.Max - extent) / 2, 0), 1);
            builder.Data.SetPriority(shape.Data.Priority, 1);

            builder.SetInverted(shape.Inverted, 1);

            return builder.Create();
        }

        /// <summary>
        /// Same as CreateCenteredShape but keeps the whole leftover rather than half, so Mid 20 and
        /// extent 8 give 12.
        /// </summary>
        protected override FuzzyValue.Scalar CreateOffsetShape(FuzzyValue.Scalar shape, double extent) {
            FuzzyValue.Scalar.ScalarBuilder builder = this.Context.Layout;

            builder.Data.SetMin(Math.Max(shape.Data.Min - extent, 0), 1);
            builder.Data.SetMid(Math.Max(shape.Data.Mid - extent, 0), 1);
            builder.Data.SetMax(Math.Max(shape.Data.Max - extent, 0), 1);
            builder.Data.SetPriority(shape.Data.Priority, 1);

            builder.SetInverted(shape.Inverted, 1);

            return builder.Create();
        }

        /// <summary>
        /// Builds an inline box for a run of text from the owner element's font and size, using
        /// horizontal orientation (angle 0) in the current edge mode.
        /// </summary>
        protected internal override InlineBox CreateLayout(TextData text) {
            InlineBox rat = new InlineBox();

            ContentElement cont1 = ContentOwner;
            Font font = cont1.GetFont(text);

            WritingOrientation curr = WritingOrientation.Create(0, Edges.Mode);
            rat.Alignment = font.CharMap.GetAlignment(cont1.FontInfo.Script, curr.IsVertical);
            rat.Style = new ScaledFontMetrics(rat.Alignment, cont1.FontSize, curr, font);
        
            // Scales font units to the font size: ascent 800, UnitsPerEm 1000 and FontSize 12 give
            // 9.6. The descent is negated, so a font descent stored as -200 becomes a positive
            // 2.4. Top and MaxAscent, and Bottom and MaxDescent, start equal to these values.
            rat.Bottom = rat.MaxDescent = (rat.Descent = -font.Descent * cont1.FontSize / font.UnitsPerEm);
            rat.Top = rat.MaxAscent = (rat.Ascent = font.Ascent * cont1.FontSize / font.UnitsPerEm);

            rat.Source = cont1.Style.Data;

            rat.Frame = BreakKind.Normal;
            rat.Container = AlignKind.Center;
            rat.Mode = OverflowKind.Visible;

            // Offset and BaseOffset both start at the negated superscript-line metric of the
            // scaled font.
            rat.BaseOffset = rat.Offset = -rat.Style[GlyphKind.SuperscriptLine];

            return rat;
        }

        /// <summary>
        /// Runs only once per layout: a non-null CurrentLayout makes repeat calls return at once.
        /// The branch depends on the element kind, with one override. A Body element whose source
        /// hash is 2666 is measured as an Image.
        /// </summary>
        public override void Measure(InlineBox parent, TextData text) {
            if (CurrentLayout != null)
                return;

            InlineBox ov = null;
            ElementKind kind = Definition.Type;
            if (kind == ElementKind.Body && Content != null &&
                Content.source.Name.LocalNameHash == 2666) {
                kind = ElementKind.Image;
            }

            // Body and Image build a box from the padded over and under edges. Group measures its
            // children into its own box. Text only records glyph extents and sets no
            // CurrentLayout, so a later Finish call returns without doing anything.
            switch(kind) {
            case ElementKind.Body:
                CurrentLayout = ov = InlineBox.CreateLoose(this, parent, Keys, text);

                Thickness eva = Metrics.PaddedEdges;
                ov.MaxAscent = ov.Top = eva[Edges.Over];
                ov.MaxDescent = ov.Bottom = eva[Edges.Under];

                InlineBox.ApplyOffsetAttribute(this, Content, ov, parent, ov.MaxAscent, ov.MaxDescent, Double.NaN, true, Keys);

                parent.IncludeChild(ov, ov.MaxAscent, ov.MaxDescent);
                break;

            // Differs from Body only in using a tight box and passing imageWidth, which is never
            // changed here and so stays NaN.
            case ElementKind.Image:
                CurrentLayout = ov = InlineBox.CreateTight(this, parent, Keys, text);

                double imageWidth = Double.NaN;
                
                Thickness eva5 = Metrics.PaddedEdges;
                ov.MaxAscent = ov.Top = eva5[Edges.Over];
                ov.MaxDescent = ov.Bottom = eva5[Edges.Under];

                InlineBox.ApplyOffsetAttribute(this, Content, ov, parent, ov.MaxAscent, ov.MaxDescent, imageWidth, true, Keys);

                parent.IncludeChild(ov, ov.MaxAscent, ov.MaxDescent);
                break;

            // Children are measured first, then the box's extents are updated, then the children
            // are finished against this box. Only after that are the box's offset attributes
            // applied and the box added to the parent.
            case ElementKind.Group:
                CurrentLayout = ov = InlineBox.CreateBase(this, parent, Keys, text);

                foreach(Area block in ChildFrames) {
                    block.Measure(ov, text);
                }

                ov.UpdateMaxExtents();

                foreach(Area block1 in ChildFrames) {
                    block1.Finish(ov, text);
                }

                InlineBox.ApplyOffsetAttribute(this, Content, ov, parent, ov.MaxAscent, ov.MaxDescent, Double.NaN, false, Keys);
                parent.IncludeChild(ov, ov.MaxAscent, ov.MaxDescent);
                break;

            // Both maxima start at negative infinity so that the first live glyph sets them. If
            // the run has no glyph that is kept, not skipped and has a font, both are reset to 0.
            case ElementKind.Text:
                double maxAscent = Double.NegativeInfinity;
                double maxDescent = Double.NegativeInfinity;

                // Walks the glyph entries from Leader.Start up to Leader.End3. Each entry's ascent
                // comes from EdgeY and its descent from EdgeX, both multiplied by the run size.
                TextCursor enumerator = Leader.End3;
                TextNavigator glyphRun = new TextNavigator(Leader.Start);
                TextData.CharEntry entry;
                while (glyphRun.MoveNext(enumerator, 65535)) {
                    entry = glyphRun.Owner.Entries[glyphRun.Index];

                    if (!entry.IsDeleted && !entry.IsSkipped && entry.Font != null) {
                        maxAscent = Math.Max(maxAscent,
                            entry.Font.EdgeY(glyphRun.Style) * glyphRun.Size);
                        maxDescent = Math.Max(maxDescent,
                            entry.Font.EdgeX(glyphRun.Style) * glyphRun.Size);
                    }
                }

                if (Double.IsNegativeInfinity(maxAscent)) {
                    maxAscent = 0;
                }
                if (Double.IsNegativeInfinity(maxDescent)) {
                    maxDescent = 0;
                }

                // Over receives the ascent and Under the descent, and IncludeExtent gets them in
                // the same order.
                Metrics[Edges.Over] = maxAscent;
                Metrics[Edges.Under] = maxDescent;
                parent.IncludeExtent(maxAscent, maxDescent);

                break;
            }

            // Stores the offset from the parent's baseline as the parent's base offset plus this
            // box's own offset. The Text case has no box and is skipped.
            if (ov != null) {
                ov.BaseOffset = parent.BaseOffset + ov.Offset;
            }
        }

        /// <summary>
        /// Second layout step. It does nothing unless Measure has set CurrentLayout. It switches on
        /// Definition.Type itself, so the image override from Measure does not apply, but Body and
        /// Image share a branch anyway.
        /// </summary>
        public override void Finish(InlineBox parent, TextData text) {
            InlineBox ov = CurrentLayout;
            if (ov == null) return;

            switch (Definition.Type) {
            case ElementKind.Body:
            case ElementKind.Image:
                ov.AdjustOffset(parent);

                // A Normal parent frame grows by the box's top and bottom. A Centered frame grows
                // by both plus the centered shift: with source Mid 20, Top 6 and Bottom 4 the
                // shift is (20-10)/2 = 5, giving 11 and 9. Other frames are not grown.
                switch (parent.Frame) {
                default:
                    break;
                case BreakKind.Normal:
                    parent.ExpandBounds(ov, ov.Top, ov.Bottom);
                    break;
                case BreakKind.Centered:
                    double ov5 = CreateCenteredShape(ov.Source, ov.Top + ov.Bottom).Data.Mid;
                    parent.ExpandBounds(ov, ov.Top + ov5, ov.Bottom + ov5);
                    break;
                }
                
                break;

            // Finishes the children again against this box, then adjusts the box's offset before
            // reading its extents.
            case ElementKind.Group:
                foreach(Area elem in ChildFrames) {
                    elem.Finish(ov, text);
                }

                ov.AdjustOffset(parent);

                // A sum of negative infinity means no child contributed an extent, so all four
                // extents are set to 0 before being copied into Metrics.
                if (Double.IsNegativeInfinity(ov.MaxAscent + ov.MaxDescent)) {
                    ov.MaxAscent = ov.MaxDescent = ov.Bottom = ov.Top = 0;
                }
                
                Metrics[Edges.Over] = ov.MaxAscent;
                Metrics[Edges.Under] = ov.MaxDescent;

                switch (parent.Frame) {
                default:
                    break;
                case BreakKind.Normal:
                    parent.ExpandBounds(ov, ov.Top, ov.Bottom);
                    break;
                case BreakKind.Centered:
                    double ov3 = CreateCenteredShape(ov.Source, ov.Top + ov.Bottom).Data.Mid;
                    parent.ExpandBounds(ov, ov.Top + ov3, ov.Bottom + ov3);
                    break;
                }
                break;

            // Shapes2 boxes only get their offset adjusted; the parent's bounds are left alone.
            case ElementKind.Shapes2:
                ov.AdjustOffset(parent);
                break;
            }
        }

        /// <summary>
        /// Returns the clearance needed to move below earlier floats. It is 0 when there is no
        /// content, no current context, or a Root2 element. The result never goes below 0 because r
        /// starts at 0 and only Math.Max updates it.
        /// </summary>
        protected override double GetLeadingSpace(CellState state) {
            if (this.Content == null || state.Context.current == null ||
                this.Definition.type == ElementKind.Root2) {
                return 0;
            }

            double r = 0;
            Area owner = state.Context.current.owner as Area;
            if (owner.Children2 != null) {
                QuadSpan spl = state.Context.BuildMeasure();
                spl.Prepend(GetCell(owner.Edges.Over, false), true);

                // Picks which floats to clear by the clear attribute's type. Type 3 matches all
                // floats. Type 1 matches floats whose anchor stream has the Edges.Right bit, and
                // type 2 those with the Edges.Left bit. Any other type clears nothing.
                int clear = Keys.Clear.GetAttribute(this.Content).Type;
                foreach (Area elem in owner.Children2) {
                    // Only children whose Definition.Transparent is true are treated as floats;
                    // all others are skipped.
                    if (elem.Definition.Transparent == false)
                        continue;

                    bool match1;
                    switch (clear) {
                    case 3:
                        match1 = true;
                        break;
                    case 1:
                        match1 = (((int)elem.Anchor.Stream & (int)Edges.Right) != 0);
                        break;
                    case 2:
                        match1 = (((int)elem.Anchor.Stream & (int)Edges.Left) != 0);
                        break;
                    default:
                        match1 = false;
                        break;
                    }

                    if (match1 == false)
                        continue;

                    // A float whose under-edge length is 50 against a measured length of 30 needs
                    // 20 of clearance; the largest such value wins.
                    r = Math.Max(r, elem.Anchor.Lengths[owner.Edges.Under] - spl.GetLength(-1));
                }
            }

            return r;
        }

        /// <summary>
        /// Anchors a floated element to its nearest ancestor that is a Body, a Field2, transparent
        /// or nested. Reaching the root without finding one throws.
        /// </summary>
        protected override Area.AnchorInfo CreateOptions(CellState state) {
            Area.AnchorInfo r = new Area.AnchorInfo();

            Area block = this.Parent;
            while (block != null && block.Definition.type != ElementKind.Body &&
                   block.Definition.type != ElementKind.Field2 &&
                   !block.Definition.Transparent &&
                   !block.Definition.Nested) {
                block = block.Parent;
            }

            if (block == null) {
                // must not happen, because there *must* be at least one block element in its hierarchy
                throw new InvalidOperationException();
            }
            r.Box = block;

            // Uses the Float attribute, or attribute 90 when Float gives null. Type 1 floats
            // toward the block's Begin edge and type 2 toward its End edge. Any other type, or no
            // attribute, throws.
            IAttributeValue va = Keys.Float.GetAttribute(this.Content) ??
                this.Content.Attributes.Get(90);

            if (va != null) {
                switch (va.Type) {
                case 1:
                    // XOR with 15 flips the four low bits of the edge value, so an edge whose
                    // numeric value is 1 gives stream 14.
                    r.Stream = (LengthUnit)(15 ^ (int)block.Edges.Begin);
                    break;

                case 2:
                    r.Stream = (LengthUnit)(15 ^ (int)block.Edges.End);
                    break;

                default:
                    throw new InvalidOperationException();
                }
            } else {
                throw new InvalidOperationException();
            }

            return r;
        }

        /// <summary>
        /// Finds the element whose edges serve as the reference box. Cell kind 3 searches ancestors
        /// for one positioned with type 2, 3 or 4, or a Marker or Body. Cell kind 4 uses Owner. The
        /// reference box's edges and origin are returned, and the four offsets start as NaN.
        /// </summary>
        internal override Thickness ResolveBounds(out Thickness offsets, out Vector2D origin, CellState state) {
            Thickness r = null;
            IXmlNode src1 = ContentOwner;

            Area imgElem = null;
            switch(((ContentFormatter)Context).GetCellKind(src1)) {
            case 3:
                for(imgElem = Parent; imgElem != null; imgElem = imgElem.Parent) {
                    bool isInline = false;

                    if(imgElem.Content != null && imgElem.Content.source != null) {
                        switch(Keys.Position.GetAttribute(imgElem.Content).Type) {
                        case 2:
                        case 3:
                        case 4:
                            isInline = true;
                            break;
                        default:
                            break;
                        }
                    }

                    if(isInline ||
                       imgElem.Definition.type == ElementKind.Marker ||
                       imgElem.Definition.type == ElementKind.Body) {
                        break;
                    }
                }
                break;

            case 4:
                imgElem = Owner;
                break;
            }

            WritingOrientation wrapper = imgElem.Edges;
            r = imgElem.Metrics.edges;
            origin = imgElem.Origin;
            offsets = new Thickness(Double.NaN);

            if(r != null) {
                // Attributes with hashes 2990, 4455, 5613 and 618 fill the offset on the reference
                // orientation's Left, Right, Top and Bottom sides. A side without such an
                // attribute keeps NaN.
                foreach(KeyValuePair<AttributeDefinition, IAttributeValue> attr in src1.Attributes) {
                    switch(attr.Key.Hash) {
                    case 2990:
                        ApplyOffset(src1, r, attr, offsets, wrapper.Left);
                        break;
                    case 4455:
                        ApplyOffset(src1, r, attr, offsets, wrapper.Right);
                        break;
                    case 5613:
                        ApplyOffset(src1, r, attr, offsets, wrapper.Top);
                        break;
                    case 618:
                        ApplyOffset(src1, r, attr, offsets, wrapper.Bottom);
                        break;
                    }
                }
            }

            return r;
        }

        /// <summary>
        /// Writes an offset only when the attribute resolves to type -1. That value is read as a
        /// length with the side's span of bounds as reference. Other types leave the side at NaN.
        /// </summary>
        void ApplyOffset(IXmlNode node, Thickness bounds,
            KeyValuePair<AttributeDefinition, IAttributeValue> attribute,
            Thickness offsets, Side side) {
            IAttributeValue value = attribute.Key.GetAttribute(node, attribute.Value);

            if (value.Type == -1) {
                offsets[side] = ((LengthAttribute)value).
                    GetLength(AttributeKind.Percent, null,
                    bounds.GetSpan(side));
            }
        }

        /// <summary>
        /// Fills the TableCollection model in a fixed order. First come row heights, border mode
        /// and table borders. Then rows, the child elements (column groups, columns, row groups),
        /// synthetic columns, and the deferred group. Then alignment is spread from columns and
        /// column groups, and last come the per-cell borders, widths and vertical alignment.
        /// </summary>
        protected override void RenderSpecific(Thickness bounds) {
            TableCollection cont = (TableCollection)Content.Children4;
            IXmlNode tableNode = Content.source;

            // Both heights stay NaN unless the border-collapse attribute has type 2. NaN default
            // height later means hasRowHeight is false.
            double defRowHeight = Double.NaN, minRowHeight = Double.NaN;
            IAttributeValue layout = Keys.BorderCollapse.GetAttribute(tableNode);
            if(layout.Type == 2) {
                // The first border-spacing item gives the minimum and the second the default. A
                // negative first item counts as absent. A list "4 -1" gives minimum 4 and default
                // 4, and a single "3" sets both to 3.
                MultipleAttribute height = tableNode.Attributes.Get(Keys.BorderSpacing) as MultipleAttribute;
                if(height != null) {
                    if(height.Children.Count > 0) {
                        LengthAttribute minHeightAttr = height.Children[0] as
                            LengthAttribute;
                        if(minHeightAttr != null) {
                            minRowHeight = minHeightAttr.GetLength(
                                AttributeKind.Percent, null, null);
                            if(minRowHeight < 0) {
                                minRowHeight = Double.NaN;
                            }
                        }
                    }
                    // The second item is read only when the minimum is valid. A missing, negative
                    // or NaN default falls back to the minimum.
                    if(height.Children.Count > 1 && !Double.IsNaN(minRowHeight)) {
                        LengthAttribute height1 =
                            height.Children[1] as
                            LengthAttribute;
                        if(height1 != null) {
                            defRowHeight = height1.GetLength(
                                AttributeKind.Percent, null, null);
                        }
                        if(defRowHeight < 0 || Double.IsNaN(defRowHeight)) {
                            defRowHeight = minRowHeight;
                        }
                    } else {
                        defRowHeight = minRowHeight;
                    }
                }

                // When spacing gave no minimum, a non-negative length in attribute 769 sets both
                // heights.
                if(Double.IsNaN(minRowHeight)) {
                    LengthAttribute height1 =
                        tableNode.Attributes.Get(769) as
                        LengthAttribute;
                    if(height1 != null) {
                        double len = height1.GetLength(
                            AttributeKind.Percent, null, null);
                        if(len >= 0) {
                            defRowHeight = len;
                            minRowHeight = len;
                        }
                    }
                }

                // Last fallback: both heights become DefaultRowHeight whenever the default is
                // still NaN at this point.
                if(Double.IsNaN(defRowHeight)) {
                    defRowHeight = minRowHeight = DefaultRowHeight;
                }
            }

            // Any value under key 4549 clears both row heights, so hasRowHeight becomes false. Its
            // type then picks the mode: 5 Before, 4 After, 3 Between, 2 BeforeAndAfter, 1 None.
            // Other types keep Default. This must come before CreateTableBorders, which reads the
            // mode.
            IAttributeValue heightconstraint = tableNode.Attributes.Get(4549);
            doubleBorderMode = doubleBorder_Default;
            if (heightconstraint != null) {
                defRowHeight = minRowHeight = double.NaN;
                switch (heightconstraint.Type) {
                    case 5:
                        doubleBorderMode = doubleBorder_Before;
                        break;
                    case 4:
                        doubleBorderMode = doubleBorder_After;
                        break;
                    case 3:
                        doubleBorderMode = doubleBorder_Between;
                        break;
                    case 2:
                        doubleBorderMode = doubleBorder_BeforeAndAfter;
                        break;
                    case 1:
                        doubleBorderMode = doubleBorder_None;
                        break;
                }
            }

            // hasRowHeight picks Outset over Ridge for the synthesized outer border, and Inset
            // over Solid for the inner one.
            cont.Borders = CreateTableBorders(tableNode, !Double.IsNaN(defRowHeight));

            // The table width is kept only as a resolved LengthAttribute; a value of another type
            // leaves Width2 null.
            cont.Width2 = tableNode.Attributes[Keys.Width]
                as LengthAttribute;
            if(cont.Width2 != null) {
                cont.Width2 = cont.Width2.ResolveWidth(this, null, false);
            }

            // Table-layout type 2 selects fixed column widths; every other type selects automatic.
            IAttributeValue widths = tableNode.Attributes[
                Keys.TableLayout];
            switch(widths.Type) {
            case 2:
                cont.Alignment = LengthMode.Fixed;
                break;
            default:
                cont.Alignment = LengthMode.Auto;
                break;
            }

            cont.HeadMode = TableCollection.CellMode.Default;
            cont.FootMode = TableCollection.CellMode.Default;

            // Gives each row a border map from the RowStart slot. The first row counts as Top and
            // the last as Bottom, and a single-row table gets Top because index 0 is tested first.
            // Each row's alignment attributes are then spread over all columns of that one row.
            for(int rnr = 0; rnr < cont.Elements.Count; ++rnr) {
                Side row1Side = NoSide;
                if(rnr == 0) {
                    row1Side = Side.Top;
                } else if(rnr == cont.Elements.Count - 1) {
                    row1Side = Side.Bottom;
                }
                SideMap<Border> border =
                    GetBorders(cont.Elements[rnr], BorderSlot.RowStart, row1Side);

                cont.RowSizes[rnr] = new TableCollection.RowSize(border, defRowHeight,
                    minRowHeight, cont.Elements[rnr]);

                KeyValuePair<AttributeDefinition, IAttributeValue>[] attributes =
                    CollectAlignment(cont.Elements[rnr]);

                if(attributes != null)
                    PropagateAttributes(cont, attributes, rnr, 1, 0, cont.ColumnCount);
            }

            // currCol counts column slots and currGroup counts slots covered by column groups,
            // both advanced by reference. currRowGroup and currRow track the row-group index and
            // the first row of the next group.
            int currCol = 0;
            int currGroup = 0;
            int currRowGroup = 0;
            int currRow = 0;

            IXmlNode elem1;
            IXmlNode column = null;

            // Children are dispatched by local-name code. 929 is read as a column group and 924 as
            // a single column. 5545 and 5435 are both read as row groups, and each advances
            // currRow by that group's RowStarts count even when the group is empty. A 5541 child
            // is only remembered here.
            foreach(IXmlNode elem in tableNode.Children3) {
                switch(elem.Name.LocalName.Code) {
                case 929:
                    ReadColumnGroup(elem, cont, ref currGroup, ref currCol, bounds);
                    break;
                case 924:
                    ReadColumn(elem, cont, ref currCol, null, bounds, BorderSlot.ColumnStart);
                    break;
                case 5545:
                    ReadRowGroup(elem, cont, currRowGroup, currRow, bounds);
                    currRow += cont.RowStarts[currRowGroup];
                    ++currRowGroup;
                    break;
                case 5435:
                    ReadRowGroup(elem, cont, currRowGroup, currRow, bounds);
                    currRow += cont.RowStarts[currRowGroup];
                    ++currRowGroup;
                    break;
                case 5541:
                    column = elem;
                    break;
                }
            }

            // In Before and After modes every column slot left empty gets a ColumnInfo around a
            // synthetic column element built from the schema, so that the column still receives
            // columnBorders. Column 0 counts as Left and the last as Right.
            if(doubleBorderMode == doubleBorder_Before || doubleBorderMode == doubleBorder_After) {
                elem1 = new ElementNode(Schema.ColElement,
                    tableNode,
                    tableNode.Info);
                for(int col = 0; col < cont.Columns.Length; ++col) {
                    if(cont.Columns[col] == null) {
                        Side col1Side = NoSide;
                        if(col == 0) {
                            col1Side = Side.Left;
                        } else if(col == cont.Columns.Length - 1) {
                            col1Side = Side.Right;
                        }
                        cont.Columns[col] =
                            new TableCollection.ColumnInfo(col, 1, null,
                            GetBorders(elem1, BorderSlot.ColumnStart, col1Side),
                            elem1);
                    }
                }
            }

            // The remembered 5541 child is read as a row group only after all other children, at
            // the row-group index and row reached by then.
            if(column != null) {
                ReadRowGroup(column, cont, currRowGroup, currRow, bounds);
            }

            // Spreads each column entry's alignment over every row of its columns. Adding
            // Position-1 on top of the loop's ++ skips the further slots that share the same
            // entry, so an entry covering three slots is handled once.
            for(int i = 0; i < cont.ColumnCount; ++i) {
                TableCollection.ColumnInfo colEntry = cont.Columns[i];
                if(colEntry == null) {
                    continue;
                }

                KeyValuePair<AttributeDefinition, IAttributeValue>[] attributes =
                    CollectAlignment(colEntry.Element);

                if(attributes != null) {
                    PropagateAttributes(cont, attributes, 0,
                        cont.HeadRows +
                        cont.BodyRows + cont.FootRows, colEntry.Index, colEntry.Position);
                }

                i += colEntry.Position - 1;
            }

            // Same spreading for the column-group entries stored in cont.Rows. Because
            // PropagateAttributes never overwrites, the order of these passes sets precedence: the
            // cell's own value, then row, row group, column and column group.
            for(int i = 0; i < cont.ColumnCount; ++i) {
                TableCollection.RowInfo colEntry =
                    cont.Rows[i];
                if(colEntry == null) {
                    continue;
                }

                KeyValuePair<AttributeDefinition, IAttributeValue>[] attributes =
                    CollectAlignment(colEntry.Element);

                if(attributes != null) {
                    PropagateAttributes(cont, attributes, 0,
                        cont.HeadRows +
                        cont.BodyRows + cont.FootRows, colEntry.Index, colEntry.Position);
                }

                i += colEntry.Position - 1;
            }

            // GetCellWithOffset returns the cell covering a grid slot. The cell is handled only at
            // its top-left origin, so one with rowspan 2 and colspan 3 is processed once. All six
            // of its slots then share one CellBorder object.
            for(int y = 0;
                y < cont.HeadRows + cont.BodyRows + cont.FootRows; ++y) {
                for(int x = 0; x < cont.ColumnCount; ++x) {
                    int offset;
                    TableCollection.TableCell entry =
                        cont.GetCellWithOffset(y, x, out offset);

                    if(entry != null && entry.Row + offset == y &&
                       entry.Column == x) {
                        ContentElement cell = entry.Element2;
                        TableCollection.CellBorder border =
                            new TableCollection.CellBorder(GetBorders(cell.source, BorderSlot.Cell,
                            NoSide));
                        for(int row = entry.Row + offset; row <
                                                           entry.Row + offset +
                                                           entry.RowSpan; ++row) {
                            for(int col = entry.Column; col <
                                                       entry.Column +
                                                       entry.ColumnSpan; ++col) {
                                cont.CellBorders[row, col] = border;
                            }
                        }

                        // Both cell offsets are reset to NaN on every pass.
                        entry.OffsetY = Double.NaN;
                        entry.OffsetX = Double.NaN;

                        LengthAttribute _width =
                            cell.source.Attributes.Get(5996) as
                            LengthAttribute;
                        if(_width != null) {
                            entry.Width = _width.ResolveWidth(this, 
                                null, false);
                        }

                        // Vertical alignment comes from attribute 5908, else from 5863 found on
                        // the cell or an ancestor. With neither, the cell is Middle. Type 2 gives
                        // Middle, 8 Bottom and 1 Baseline, while 7 and every other type give Top.
                        IAttributeValue _align = cell.source.Attributes.Get(5908) ??
                                                FindInherited(cell.source, 5863);
                        if(_align == null) {
                            entry.Format = VerticalAlign.Middle;
                        } else {
                            switch(_align.Type) {
                            default:
                            case 7:
                                entry.Format = VerticalAlign.Top;
                                break;
                            case 2:
                                entry.Format = VerticalAlign.Middle;
                                break;
                            case 8:
                                entry.Format = VerticalAlign.Bottom;
                                break;
                            case 1:
                                entry.Format = VerticalAlign.Baseline;
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Records a non-empty row group; a group without children adds nothing. The first group
        /// counts as Top and the last (by RowStarts.Count) as Bottom. Its borders come from the
        /// RowEnd slot.
        /// </summary>
        private void ReadRowGroup(IXmlNode group, TableCollection table, int groupIndex,
            int rowIndex, Thickness bounds) {
            if(group.Children3 != null && group.Children3.Count > 0) {
                Side col1Side = NoSide;
                if(groupIndex == 0) {
                    col1Side = Side.Top;
                } else if(groupIndex == table.RowStarts.Count - 1) {
                    col1Side = Side.Bottom;
                }
                SideMap<Border> b =
                    GetBorders(group, BorderSlot.RowEnd, col1Side);

                // The group spans RowStarts[groupIndex] rows starting at rowIndex. Every one of
                // those rows in Spans points to the same ColumnSpan entry.
                int count = table.RowStarts[groupIndex];

                TableCollection.ColumnSpan entry =
                    new TableCollection.ColumnSpan(rowIndex, count, b, group);

                for(int i = 0; i < count; ++i) {
                    table.Spans[rowIndex + i] = entry;
                }

                KeyValuePair<AttributeDefinition, IAttributeValue>[] attributes =
                    CollectAlignment(group);

                // The group's alignment is spread over its rows and every column.
                if(attributes != null) {
                    PropagateAttributes(table, attributes, entry.Index, entry.Position, 0,
                        table.ColumnCount);
                }
            }
        }

        /// <summary>
        /// Records one column element across as many slots as its span. A span below 1 counts as 1.
        /// The column's own width replaces the default handed down from a column group. The next
        /// slot index is returned through columnIndex.
        /// </summary>
        private void ReadColumn(IXmlNode node, TableCollection table, ref int columnIndex,
            LengthAttribute defaultWidth, Thickness bounds,
            BorderSlot slot) {
            int cols = ((IntegerAttribute)node.Attributes[Schema.SpanAttribute]).
                Value;
            if(cols < 1)
                cols = 1;

            LengthAttribute width =
                node.Attributes.Get(5996) as
                LengthAttribute;
            if(width != null) {
                defaultWidth = width.ResolveWidth(this, null, true);
            }

            // Clamps the span to the table: with ColumnCount 5, index 3 and span 4, only 2 slots
            // are used. If columnIndex already equals ColumnCount the span becomes 0 and nothing
            // is stored.
            if(columnIndex + cols > table.ColumnCount) {
                cols = table.ColumnCount - columnIndex;
            }

            // A column starting at slot 0 counts as Left, and one ending at the last slot counts
            // as Right. A column covering every slot gets Left, because slot 0 is tested first.
            Side c1Side = NoSide;
            if(columnIndex == 0) {
                c1Side = Side.Left;
            } else if(columnIndex + cols == table.ColumnCount) {
                c1Side = Side.Right;
            }
            SideMap<Border> b =
                GetBorders(node, slot, c1Side);

            TableCollection.ColumnInfo entry =
                new TableCollection.ColumnInfo(columnIndex, cols, defaultWidth, b, node);

            int start = columnIndex;
            columnIndex = columnIndex + cols;
            for(int i = start; i < columnIndex; ++i) {
                table.Columns[i] = entry;
            }
        }

        /// <summary>
        /// A column group without children is read as one column with ColumnEnd borders, and
        /// groupIndex moves by the slots it took. Otherwise each child column is read with the
        /// group's resolved width as default. One RowInfo entry with ColumnEnd borders is then
        /// stored over all the slots they took.
        /// </summary>
        private void ReadColumnGroup(IXmlNode node, TableCollection table, ref int groupIndex,
            ref int columnIndex, Thickness bounds) {
            if (node.Children3 == null || node.Children3.Count == 0) {
                int start0 = columnIndex;
                ReadColumn(node, table, ref columnIndex, null, bounds,
                    BorderSlot.ColumnEnd);
                groupIndex = groupIndex + (columnIndex - start0);
                return;
            }

            LengthAttribute width = node.Attributes.Get(5996) as
                LengthAttribute;
            if(width != null) {
                width = width.ResolveWidth(this, null, true);
            }

            int start = columnIndex;
            foreach(IXmlNode elem in node.Children3) {
                ReadColumn(elem, table, ref columnIndex, width, bounds,
                    BorderSlot.ColumnStart);
            }

            // Despite the name, rows counts the column slots consumed by the children. When it is
            // 0 the group stores nothing and groupIndex does not move.
            int rows = columnIndex - start;
            if (rows == 0) {
                return;
            }

            Side c1Side = NoSide;
            if(groupIndex == 0) {
                c1Side = Side.Left;
            } else if(groupIndex + rows == table.ColumnCount) {
                c1Side = Side.Right;
            }
            SideMap<Border> b =
                GetBorders(node, BorderSlot.ColumnEnd, c1Side);

            TableCollection.RowInfo entry =
                new TableCollection.RowInfo(groupIndex, rows, b, node);

            int start2 = groupIndex;
            groupIndex = groupIndex + rows;
            for(int i = start2; i < groupIndex; ++i) {
                table.Rows[i] = entry;
            }
        }

        /// <summary>
        /// Gathers up to four alignment-related attributes by local-name hash into fixed slots:
        /// 5863 to 0, 90 to 1, 809 to 2 and 817 to 3. Only slots 0 and 1 count as found, so a node
        /// with only 809 or 817 yields null. A later duplicate hash overwrites the earlier one.
        /// </summary>
        private static KeyValuePair<AttributeDefinition, IAttributeValue>[] CollectAlignment(IXmlNode node) {
            KeyValuePair<AttributeDefinition, IAttributeValue>[] r =
                new KeyValuePair<AttributeDefinition, IAttributeValue>[4];
            bool any = false;

            foreach(KeyValuePair<AttributeDefinition, IAttributeValue> attribute in node.Attributes) {
                switch(attribute.Key.LocalNameHash) {
                case 5863:
                    any = true;
                    r[0] = attribute;
                    break;
                case 90:
                    any = true;
                    r[1] = attribute;
                    break;
                case 809:
                    r[2] = attribute;
                    break;
                case 817:
                    r[3] = attribute;
                    break;
                }
            }
            if(any == false) {
                return null;
            }
            return r;
        }

        /// <summary>
        /// Copies the collected attributes into the source of each origin cell in the rectangle,
        /// writing only where the cell lacks its own value. Slot 0 is copied when the cell has no
        /// 5863. Slots 1 to 3 are copied together only when the cell has no 90 and slot 1 is
        /// present, so slots 2 and 3 never travel alone.
        /// </summary>
        private static void PropagateAttributes(TableCollection table,
			KeyValuePair<AttributeDefinition, IAttributeValue>[] attributes, int firstRow, int rowCount,
			int firstColumn, int columnCount) {
			for (int r = firstRow; r < firstRow + rowCount; r++) {
				for (int a = firstColumn; a < firstColumn + columnCount; a++) {
					int offset;
					TableCollection.TableCell entry = table.GetCellWithOffset(r, a, out offset);
					if (entry != null && (entry.Row + offset) == r &&
						entry.Column == a) {
						IXmlNode src1 = entry.Element2.source;
						if (src1.Attributes.Get(5863) == null &&
							attributes[0].Key != null) {
							src1.Attributes[attributes[0].Key] = attributes[0].Value;
						}

						if (src1.Attributes.Get(90) == null &&
							attributes[1].Key != null) {
							for (int i = 1; i < 4; i++) {
								if (attributes[i].Key != null) {
									src1.Attributes[attributes[i].Key] = attributes[i].Value;
								}
							}
						}
					}
				}
			}
		}

        /// <summary>
        /// A zero size is replaced by the element's font size, so 0 with a 12-point font becomes
        /// 12. Any non-zero size, or a null element, is left unchanged.
        /// </summary>
        protected override void AdjustWidth(ContentElement element, ref double size) {
            if (size == 0 && element != null) {
                size = element.FontSize;
            }
        }

        /// <summary>
        /// Reads the border value in its own unit and multiplies it by the pixel-to-percent
        /// conversion factor.
        /// </summary>
        private double GetBorderWidth(NumberAttribute border) {
            double length = border.GetLength(border.Unit, null, null);

            return length * this.Convert(AttributeKind.Pixel,
                AttributeKind.Percent, null);
        }

        /// <summary>
        /// Returns the table's outer borders and, as a side effect, sets the inner border fields
        /// for the current doubleBorderMode. The table's own style borders win. An outer border is
        /// built only when the table has none of its own and a positive border width comes from the
        /// border attribute, or from attribute 2280 as one pixel unit.
        /// </summary>
        private SideMap<Border> CreateTableBorders(IXmlNode table, bool hasRowHeight) {
            Border.BorderReader cache = ((ContentFormatter)Context).borderStyles;

            SideMap<Border> r = cache.Read(table, this, false);

            NumberAttribute wAttr = table.Attributes[
                Schema.BorderAttribute] as NumberAttribute;

            IAttributeValue b_pc = table.Attributes.Get(2280);

            double length = Double.NaN;
            double otherLength = this.Convert(AttributeKind.Pixel,
                AttributeKind.Percent, null);

            if(wAttr != null) {
                length = GetBorderWidth(wAttr);
            } else if(b_pc != null) {
                length = 1 * otherLength;
            }

            SRgbColorSpace c = SRgbColorSpace.Instance;
            ColorValue border1 =
                new ColorValue(c, new double[]{0, 0, 0});

            // The built outer border is black, Outset when rows have a height and Ridge otherwise.
            // A border attribute of 0 gives length 0, so no border is built.
            Border b1 = null;
            if(Object.ReferenceEquals(r, BoxProperties.EmptyBorders) &&
               !Double.IsNaN(length) && length > 0) {
                if(hasRowHeight) {
                    b1 = new Border(length, border1, BorderStyle.Outset, false);
                } else {
                    b1 = new Border(length, border1, BorderStyle.Ridge, false);
                }
            }

            // Without attribute 2280 the border goes on every side through the two-argument
            // SideSet, as for types 8 and 9. Type 1 gives uniform empty borders. Types 2 to 7 each
            // select a subset of sides. Any other type keeps the table's empty style borders.
            if(b1 != null) {
                if(object.ReferenceEquals(b_pc, null)) {
                    r = new SideSet<Border>(b1, b1);
                } else {
                    switch (b_pc.Type) {
                    case 2:
                        r = new SideSet<Border>(
                            Border.Empty, Border.Empty,
                            Border.Empty, b1);
                        break;

                    case 3:
                        r = new SideSet<Border>(Border.Empty,
                            b1, Border.Empty, Border.Empty);
                        break;

                    case 8:
                    case 9:
                        r = new SideSet<Border>(b1, b1); break;

                    case 4:
                        r = new SideSet<Border>(
                            Border.Empty, b1, Border.Empty, b1);
                        break;

                    case 6:
                        r = new SideSet<Border>(
                            b1, Border.Empty, Border.Empty, Border.Empty);
                        break;

                    case 7:
                        r = new SideSet<Border>(Border.Empty,
                            Border.Empty, b1, Border.Empty);
                        break;

                    case 1:
                        r = new UniformValue<Border>(Border.Empty);
                        break;

                    case 5:
                        r = new SideSet<Border>(b1, Border.Empty, b1, Border.Empty);
                        break;

                    default:
                        break;
                    }
                }
            }

            // The inner border is one pixel unit wide. It is a black Inset border when rows have a
            // height, and otherwise a Solid border in a lighter shade of black.
            Border innerBorder;
            if(hasRowHeight) {
                innerBorder = new Border(otherLength, border1, BorderStyle.Inset, false);
            } else {
                innerBorder = new Border(otherLength, border1.Lighter, BorderStyle.Solid, false);
            }

            switch (doubleBorderMode) {
            case doubleBorder_None:
                cellBorders = new UniformValue<Border>(Border.Empty);
                break;
            case doubleBorder_Before:
            case doubleBorder_BeforeAndAfter:
                rowBorders = new SideSet<Border>(Border.Empty, innerBorder, Border.Empty, innerBorder);
                columnBorders = new SideSet<Border>(innerBorder, Border.Empty, innerBorder, Border.Empty);
                break;
            case doubleBorder_After:
                columnBorders = new SideSet<Border>(innerBorder, Border.Empty, innerBorder, Border.Empty);
                break;
            case doubleBorder_Between:
                rowBorders = new SideSet<Border>(Border.Empty, innerBorder, Border.Empty, innerBorder);
                break;
            // In Default mode cells get the inner border on all sides only when the border
            // attribute is present and gave a positive width; otherwise they get uniform empty
            // borders.
            default: 
                if (wAttr != null && length > 0) {
                    cellBorders = new SideSet<Border>(innerBorder, innerBorder);
                } else  { 
                    cellBorders = new UniformValue<Border>(Border.Empty);
                }
                break;
            }


            return r;
        }

        /// <summary>
        /// Returns the node's own style borders whenever it has any. Only a node whose style
        /// borders are the shared empty set falls back to a mode-dependent shared map for its slot.
        /// When no map applies, the empty set is returned.
        /// </summary>
        private SideMap<Border> GetBorders(IXmlNode node, BorderSlot slot, Side side) {
            Border.BorderReader cache = ((ContentFormatter)Context).borderStyles;

            SideMap<Border> def =
                cache.Read(node, this, false);

            if (Object.ReferenceEquals(def, BoxProperties.EmptyBorders)) {
                switch (slot) {
                case BorderSlot.Cell:
                    if (cellBorders != null) {
                        return cellBorders;
                    }
                    break;

                // Column starts use columnBorders in Before, After and BeforeAndAfter modes. A
                // first or last column gets a clone with its outer side nulled, so the shared map
                // stays intact for the other columns. A Top or Bottom side here throws.
                case BorderSlot.ColumnStart:
                    if (columnBorders != null && (doubleBorderMode == doubleBorder_Before ||
                        doubleBorderMode == doubleBorder_After ||
                        doubleBorderMode == doubleBorder_BeforeAndAfter)) {
                        if (side == NoSide) {
                            return columnBorders;
                        }
                        // make sure left and right column don't render a border in
                        // the horizontal
                        switch (side) {
                        case Side.Left:
                            SideMap<Border> tmp = columnBorders.Clone(false);
                            tmp[Side.Left] = null;
                            return tmp;
                        case Side.Right:
                            tmp = columnBorders.Clone(false);
                            tmp[Side.Right] = null;
                            return tmp;
                        default:
                            throw new InvalidOperationException(
                                "Invalid side for column case");
                        }
                    }
                    break;

                // Column ends, used by column groups and childless groups, get columnBorders only
                // in BeforeAndAfter mode, with the same outer-side clearing as column starts.
                case BorderSlot.ColumnEnd:
                    if (columnBorders != null && (doubleBorderMode == doubleBorder_BeforeAndAfter)) {
                        if (side == NoSide) {
                            return columnBorders;
                        }
                        // make sure left and right column don't render a border in
                        // the horizontal
                        switch (side) {
                        case Side.Left:
                            SideMap<Border> tmp = columnBorders.Clone(false);
                            tmp[Side.Left] = null;
                            return tmp;
                        case Side.Right:
                            tmp = columnBorders.Clone(false);
                            tmp[Side.Right] = null;
                            return tmp;
                        default:
                            throw new InvalidOperationException(
                                "Invalid side for column case");
                        }
                    }
                    break;

                // Row starts use rowBorders in Before and Between modes. The first row drops its
                // Top side and the last row its Bottom side in a fresh clone, and a Left or Right
                // side throws.
                case BorderSlot.RowStart:
                    if (rowBorders != null && (doubleBorderMode == doubleBorder_Before ||
                        doubleBorderMode == doubleBorder_Between)) {
                        if (side == NoSide) {
                            return rowBorders;
                        }
                        switch (side) {
                        case Side.Bottom:
                            SideMap<Border> tmp = rowBorders.Clone(false);
                            tmp[Side.Bottom] = null;
                            return tmp;
                        case Side.Top:
                            tmp = rowBorders.Clone(false);
                            tmp[Side.Top] = null;
                            return tmp;
                        default:
                            throw new InvalidOperationException(
                                "Invalid side for column case");
                        }
                    }
                    break;

                // Row ends, used by row groups, get rowBorders in Between and BeforeAndAfter
                // modes, with the same outer-side clearing as row starts.
                case BorderSlot.RowEnd:
                    if (rowBorders != null && (doubleBorderMode == doubleBorder_Between ||
                        doubleBorderMode == doubleBorder_BeforeAndAfter)) {
                        if (side == NoSide) {
                            return rowBorders;
                        }
                        switch (side) {
                        case Side.Bottom:
                            SideMap<Border> tmp = rowBorders.Clone(false);
                            tmp[Side.Bottom] = null;
                            return tmp;
                        case Side.Top:
                            tmp = rowBorders.Clone(false);
                            tmp[Side.Top] = null;
                            return tmp;
                        default:
                            throw new InvalidOperationException(
                                "Invalid side for column case");
                        }
                    }
                    break;
                }
            }
            return def;
        }

        /// <summary>
        /// Builds the scaling for an image box from requested sizes and the image's bounding box.
        /// The result is cached under PropertyKey.Decoration, so later calls return the first
        /// result and ignore their sizes argument.
        /// </summary>
        protected override Area.ColumnSet CreateSizer(SideMap<FuzzyNumber> sizes) {
            Area.ColumnSet r =
                GetProperty<Area.ColumnSet>(
                   PropertyKey.Decoration, null);

            if (r != null) {
                return r;
            }

            r = new Area.ColumnSet();
            r.IsFixed = false;
            SetProperty(PropertyKey.Decoration, r);

            IXmlNode src1 = Content.source;

            // Only elements with one of these seven local-name hashes can supply an image, through
            // a StringSourceAttribute on the schema's source attribute. Without one, the call
            // throws "no image".
            if(src1.Name.LocalNameHash == 2666 ||
               src1.Name.LocalNameHash == 3708 ||
               src1.Name.LocalNameHash == 2732 ||
               src1.Name.LocalNameHash == 4659 ||
               src1.Name.LocalNameHash == 1776 ||
               src1.Name.LocalNameHash == 5274 ||
               src1.Name.LocalNameHash == 3292) {
                
                StringSourceAttribute source1 =
                    src1.Attributes[Schema.src] as StringSourceAttribute;
                if(source1 != null) {
                    r.Input = source1.Image;
                }
            }

            if(r.Input == null) {
                throw new InvalidOperationException("no image");
            }

            // special case: copy image BBox
            r.Columns =
                new SideSet<Area.ColumnSet.ColumnDefinition>(new Area.ColumnSet.ColumnDefinition(),
                    new Area.ColumnSet.ColumnDefinition());

            // The intrinsic width and height come from the image's bounding box; both bindings are
            // a zero Percent2 number.
            BoundingRect imageBB = r.Input.BBox;
            r.Columns[Edges.Left].Size = imageBB.Width;
            r.Columns[Edges.Left].Binding =
                new NumberAttribute(0,
                AttributeKind.Percent2);
            r.Columns[Edges.Top].Size = imageBB.Height;
            r.Columns[Edges.Top].Binding =
                new NumberAttribute(0,
                AttributeKind.Percent2);

            // Each scale is the requested size divided by the intrinsic size, separately for min,
            // middle and max. A 200-wide image asked for 100 gets a middle scale of 0.5. Bounds
            // that were NaN stay NaN, except the middle scale, which defaults to 1.
            FuzzyNumber widthScale = new FuzzyNumber(Double.NaN, 1, Double.NaN); 
            FuzzyNumber width =
                sizes[Edges.Left];
            if(!Double.IsNaN(width.min)) {
                widthScale.min = width.min /
                               r.Columns[Edges.Left].Size;
            }
            if(!Double.IsNaN(width.Middle)) {
                widthScale.Middle =
                    width.Middle /
                    r.Columns[Edges.Left].Size;
            }
            if(!Double.IsNaN(width.max)) {
                widthScale.max = width.max /
                               r.Columns[Edges.Left].Size;
            }

            FuzzyNumber heightScale = new FuzzyNumber(Double.NaN, 1, 
                Double.NaN);
            FuzzyNumber height = sizes[Edges.Top];
            if(!Double.IsNaN(height.min)) {
                heightScale.min = height.min /
                              r.Columns[Edges.Top].Size;
            }
            if(!Double.IsNaN(height.Middle)) {
                heightScale.Middle = height.Middle /
                                 r.Columns[Edges.Top].Size;
            }
            if(!Double.IsNaN(height.max)) {
                heightScale.max = height.max /
                              r.Columns[Edges.Top].Size;
            }

            // When only one dimension is requested, the other copies its scale factors, which
            // keeps the aspect ratio, and IsFixed is set. When both or neither are given, each
            // keeps its own scale.
            if(height.IsNaN && !width.IsNaN) {
                heightScale.Middle = widthScale.Middle;
                heightScale.min = widthScale.min;
                heightScale.max = widthScale.max;
                r.IsFixed = true;
            } else if(!height.IsNaN && width.IsNaN) {
                widthScale.Middle = heightScale.Middle;
                widthScale.min = heightScale.min;
                widthScale.max = heightScale.max;
                r.IsFixed = true;
            }

            widthScale.Clamp();
            heightScale.Clamp();

            r.Columns[Edges.Left].Length = widthScale;
            r.Columns[Edges.Top].Length = heightScale;

            return r;
        }

        /// <summary>
        /// Only a Body element whose source hash is 2666 gets a graphic: a single rectangle over
        /// its border box at origin, in horizontal orientation. Every other element returns null.
        /// </summary>
        protected override PathCollection CreateGraphic(Vector2D origin) {
            if(Definition.Type == ElementKind.Body &&
               Content !=
               null &&
               Content.source.Name.LocalNameHash == 2666) {
                PathCollection r = new PathCollection();

                PathBuilder<double> curve = new PathBuilder<double>();
				BoundingRect bb = Metrics.BorderEdges.InflateRect(origin,
                                               WritingOrientation.Create(0, Edges.Mode));
                curve.Rect(bb.Left, bb.Bottom, bb.Right, bb.Top);
                r.Paths.Add(curve);

                return r;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Produces width and height constraints only when the source's Depth has bit 4096 set;
        /// otherwise both are plain NaN. Under that bit, an element with hash 2328 gets a width
        /// fixed at 0 with unit 3 and an unconstrained height.
        /// </summary>
        public override SideMap<FuzzyNumber> CreateEdgeStates() {
            IXmlNode src1 =
                (Content == null ? null : Content.source);

            if (src1 != null && (src1.Depth & 4096) != 0) {
                SideMap<FuzzyNumber.Builder> builders =
                    new SideSet<FuzzyNumber.Builder>(
                        new FuzzyNumber.Builder(double.NaN),
                        new FuzzyNumber.Builder(double.NaN)
                    );

                if (src1.Name.LocalNameHash == 2328) {
                    builders[Edges.Left].Set(
                        0,
                        3,
                        true, true, true
                    );
                    return new SideSet<FuzzyNumber>(
                        builders[Side.Left].Create(),
                        builders[Side.Top].Create()
                    );
                } else {
                    // Other elements map attribute hashes onto the width builder (5996 all bounds,
                    // 3429 min only, 3327 max only) or the height builder (2486 all, 3399 min,
                    // 3309 max). 4897 sets the height only on an element with code 2560. Unlisted
                    // attributes are ignored.
                    foreach(KeyValuePair<AttributeDefinition, IAttributeValue
                        > attr in src1.Attributes) {
                        switch(attr.Key.Hash) {
                        case 5996:
                            SetDimensionConstraint(attr, src1, builders[Edges.Left],
                                true, true, true, 
                                3,
                                Edges.Left);
                            break;
                        case 3429:
                            SetDimensionConstraint(attr, src1, builders[Edges.Left],
                                true, false, false, 
                                4,
                                Edges.Left);
                            break;
                        case 3327:
                            SetDimensionConstraint(attr, src1, builders[Edges.Left],
                                false, false, true, 
                                4,
                                Edges.Left);
                            break;
                        case 4897:
                            if(src1.Name.LocalName.Code == 2560) {
                                SetDimensionConstraint(attr, src1, builders[Edges.Top],
                                    true, true, true, 
                                    0,
                                    Edges.Top);
                            }
                            break;
                        case 2486:
                            SetDimensionConstraint(attr, src1, builders[Edges.Top],
                                true, true, true, 
                                3,
                                Edges.Top);
                            break;
                        case 3399:
                            SetDimensionConstraint(attr, src1, builders[Edges.Top],
                                true, false, false, 
                                4,
                                Edges.Top);
                            break;
                        case 3309:
                            SetDimensionConstraint(attr, src1, builders[Edges.Top],
                                false, false, true, 
                                4,
                                Edges.Top);
                            break;
                        default:
                            break;
                        }
                    }

                    return new SideSet<FuzzyNumber>(builders[Side.Left].Create(),
                                                builders[Side.Top].Create());
                }
            }

            return new SideSet<FuzzyNumber>(new FuzzyNumber(Double.NaN),
                new FuzzyNumber(Double.NaN));
        }


        /// <summary>
        /// Type 2 writes NaN with the given unit to the chosen bounds. Type -1 writes the length
        /// resolved against this node, passing the side combined with 0x0C00. Any other type leaves
        /// the builder unchanged.
        /// </summary>
        public void SetDimensionConstraint(
			KeyValuePair<AttributeDefinition, IAttributeValue> entry, 
			IXmlNode node,
			FuzzyNumber.Builder builder, bool min, bool middle, bool max, int unit, Side side) {
            IAttributeValue attr =
                entry.Key.GetAttribute(node, entry.Value);
            if(attr != null) {
                switch(attr.Type) {
                case 2:
                    builder.Set(Double.NaN, unit, 
                        min, middle, max);
                    break;
                case -1:
                    builder.Set(
                        ((LengthAttribute)attr).GetLength
                            (AttributeKind.Percent, this,
                            (int) side | 0x0C00),
                        unit, min, middle, max);
                    break;
                }
            }
        }

        /// <summary>
        /// Returns 2 for the same element that CreateEdgeStates gives a fixed zero width (hash 2328
        /// with Depth bit 4096), and -1 for everything else.
        /// </summary>
        protected override int GetRoleFlag() {
            IXmlNode src1 =
                (Content == null ? null : Content.source);

            if (src1 != null && src1.Name.LocalNameHash == 2328 &&
                (src1.Depth & 4096) != 0) {
                return 2;
            } else {
                return -1;
            }
        }

        /// <summary>
        /// Only elements with hash 5446 or 5544 return a non-zero code. It comes from
        /// vertical-align, or from attribute 5863 when that is absent: type 8 gives 2, type 2 gives
        /// 1 and any other type gives 0. With neither attribute the code is 1.
        /// </summary>
        protected internal override int GetDisplayAlign() {
            if(Content == null) return 0;
            IXmlNode node = Content.source;
            if(node == null) return 0;

            IAttributeValue attr0;

            switch(node.Name.LocalNameHash) {
            case 5446:
            case 5544:
                attr0 = Keys.VerticalAlign.GetAttribute(Content.source) ??
                                 Content.source.Attributes.Get(5863);
                if(attr0 != null) {
                    switch(attr0.Type) {
                    case 8:
                        return 2;
                    case 2:
                        return 1;
                    default:
                        return 0;
                    }
                }
                return 1;

            default:
                return 0;
            }
        }

        /// <summary>
        /// Returns the text indent resolved against this node with flag 2048. A missing value or a
        /// NaN result gives 0.
        /// </summary>
        protected override double GetIndent() {
            IAttributeValue r = Keys.TextIndent.GetAttribute(SourceDocument);
            if (r != null) {
                double maxWidth = ((LengthAttribute)r).GetLength
                    (AttributeKind.Percent, this, 2048);

                if (!double.IsNaN(maxWidth)) {
                    return maxWidth;
                }
            }

            return 0;
        }

        /// <summary>
        /// Without text-align, the listed element hashes fall back to attribute 90 found on the
        /// element or an ancestor. Without it, 5446 returns 0 and 5544 returns 1, and those two
        /// also stop at type 15. Every other element returns 0.
        /// </summary>
        internal override int GetLayoutPass(bool isFirst, bool isMiddle, bool isLast) {
            IXmlNode contentSourceElem = SourceDocument;

            IAttributeValue alignProp = Keys.TextAlign.GetAttribute(contentSourceElem);

            if (alignProp == null) {
                switch (contentSourceElem.Name.LocalNameHash) {
                    case 1593:
                    case 2424:
                    case 2425:
                    case 2426:
                    case 2427:
                    case 2428:
                    case 2429:
                    case 3874:
                        if ((alignProp = FindInherited(contentSourceElem, 90)) == null) {
                            return 0;
                        }
                        break;
                    case 5446:
                        alignProp = FindInherited(contentSourceElem, 90);
                        if (alignProp == null || alignProp.Type == 15) {
                            return 0;
                        }
                        break;
                    case 5544:
                        alignProp = FindInherited(contentSourceElem, 90);
                        if (alignProp == null || alignProp.Type == 15) {
                            return 1;
                        }
                        break;
                    default:
                        return 0;
                }
            }

            // On the first or last line, types 4 and 5 give 0, 2 gives 1 and 6 gives 2. Other
            // types fall through to the general mapping below.
            if(isFirst || isLast) {
                switch(alignProp.Type) {
                case 4:
                case 5:
                    return 0;
                case 2:
                    return 1;
                case 6:
                    return 2;
                }
            }

            // Type 4 yields 3 only on lines that are neither first nor last; the first and last
            // lines return 0 for it above.
            switch (alignProp.Type) {
                case 5:
                    return 0;
                case 2:
                    return 1;
                case 6:
                    return 2;
                case 4:
                    return 3;
                default:
                    return 0;
            }
        }

        /// <summary>
        /// Looks up an attribute on the element or, if it is not set there, on its ancestors.
        /// </summary>
        /// <param name="src1">the element to start with</param>
        /// <param name="key">the attribute key</param>
        /// <returns>the attribute found or null</returns>
        private IAttributeValue FindInherited(IXmlNode src1, int key) {
            // Stops at a null node or at an element with hash 5310, returning null without reading
            // that element's attributes. The first non-null value found while walking up wins.
            while (true) {
                if (src1 == null || src1.Name.LocalNameHash == 5310) {
                    return null;
                }

                IAttributeValue div = src1.Attributes.Get(key);
                if (div != null) {
                    return div;
                }
                src1 = src1.Parent;
            }
        }

        /// <summary>
        /// Creates the span once, with both bounds at int.MaxValue and the content style's Shadow
        /// pattern, and caches it in Glyph for later calls.
        /// </summary>
        protected internal override CharSpan GetGlyph() {
            CharSpan span = this.Glyph;
            if(span == null) {
                HyphenationPattern font = this.Content.Style.Shadow;
                this.Glyph = span = new CharSpan(
                    int.MaxValue, int.MaxValue, font);
            }

            return span;
        }

        /// <summary>
        /// Moves the element within a taller slot by adding space to its Begin or End edge, in both
        /// Metrics and state.Current. It falls back to the base method when there is no content, no
        /// source, or no alignment code.
        /// </summary>
        protected override void ApplyAdjustment(CellState state, double height) {
            if(Content == null) {
                base.ApplyAdjustment(state, height);
                return;
            }

            IXmlNode src1 = Content.source;
            if(src1 == null) {
                base.ApplyAdjustment(state, height);
                return;
            }

            IAttributeValue align =
                Keys.TextAlign.GetAttribute(src1.Parent);
            IAttributeValue valign =
                src1.Attributes.Get(90);
            IAttributeValue valign1 =
                Keys.Float.GetAttribute(src1);

            // The code comes from Float first (1 or 2), then from attribute 90's raw type, then
            // from the parent's text-align (type 2 gives 3, 5 gives 1, 6 gives 2). It stays -1
            // when none applies.
            int vpos = -1;

            if(valign1 != null) {
                switch(valign1.Type) {
                case 1:
                    vpos = 1;
                    break;
                case 2:
                    vpos = 2;
                    break;
                }
            }
            if(vpos == -1 && valign != null) {
                vpos = valign.Type;
            }
            if(vpos == -1 && align != null) {
                switch(align.Type) {
                case 2:
                    vpos = 3;
                    break;
                case 5:
                    vpos = 1;
                    break;
                case 6:
                    vpos = 2;
                    break;
                }
            }

            if(vpos == -1) {
                base.ApplyAdjustment(state, height);
                return;
            }
            
            WritingOrientation parent_WRAP_HEIGHT = Parent.Edges;
            // Nothing changes, and the base method is not called, when height already equals the
            // span along the parent's Begin edge. Otherwise offset is half the difference: height
            // 100 against span 60 gives 20.
            if(height != Metrics.Edges.GetSpan(parent_WRAP_HEIGHT.Begin)) {
                double offset = (height -
                                Metrics.Edges.GetSpan(parent_WRAP_HEIGHT.Begin)) /
                               2;

                // For hashes 1593 and 2560, code 1 adds 40 to End, code 2 adds 40 to Begin, and
                // code 3 adds 20 to each. Any other code falls through to the closing End
                // adjustment.
                switch(src1.Name.LocalNameHash) {
                case 1593:
                case 2560:
                    switch(vpos) {
                    case 1:
                        Metrics[parent_WRAP_HEIGHT.End] += 2 * offset;
                        state.Current[parent_WRAP_HEIGHT.End] += 2 * offset;
                        return;
                    case 2:
                        Metrics[parent_WRAP_HEIGHT.Begin] += 2 * offset;
                        state.Current[parent_WRAP_HEIGHT.Begin] += 2 * offset;
                        return;
                    case 3:
                        Metrics[parent_WRAP_HEIGHT.End] += offset;
                        state.Current[parent_WRAP_HEIGHT.End] += offset;
                        Metrics[parent_WRAP_HEIGHT.Begin] += offset;
                        state.Current[parent_WRAP_HEIGHT.Begin] += offset;
                        return;
                    }
                    break;

                // For hash 5310, code 3 splits the space evenly and code 2 puts all of it on
                // Begin; other codes fall through.
                case 5310:
                    if(vpos == 3) {
                        Metrics[parent_WRAP_HEIGHT.End] += offset;
                        state.Current[parent_WRAP_HEIGHT.End] +=
                           offset;
                        Metrics[parent_WRAP_HEIGHT.Begin] += offset;
                        state.Current[parent_WRAP_HEIGHT.Begin] +=
                            offset;
                        return;
                    }
                    if(vpos == 2) {
                        Metrics[parent_WRAP_HEIGHT.Begin] += 2*offset;
                        state.Current[parent_WRAP_HEIGHT.Begin] +=
                            2*offset;
                        return;
                    }
                    break;
                }

                // Every case that does not return puts the whole difference on the End edge.
                Metrics[parent_WRAP_HEIGHT.End] +=
                    2*
                    offset;
                state.Current[parent_WRAP_HEIGHT.End] +=
                    2*
                    offset;
            }
        }

        /// <summary>
        /// Identifies the kind of table part asking GetBorders for a fallback. Rows, cells and
        /// columns use the Start slots, while row groups, column groups and childless column groups
        /// use the End slots.
        /// </summary>
        private enum BorderSlot {
            Cell,
            RowStart,
            RowEnd,
            ColumnStart,
            ColumnEnd
        }
    }
}
