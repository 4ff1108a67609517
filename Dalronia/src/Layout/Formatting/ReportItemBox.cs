/*
 * Lays out and draws one area of a formatted document, choosing behaviour by the area's
 * ElementKind and by the name code and attributes of its source element. CreateLayout,
 * OnLayoutCreated, Measure and Finish size inline content in a private LayoutState and place it in
 * its container. ResolveBounds, SetupLayoutBounds and CreateOptions position floating items and
 * set how text wraps around them. ClipToBounds lists such items in a Marker's RuntimeState.Boxes,
 * which ProcessElement reads back to grow the box. Render records destinations, links and an
 * outline whose depth counter and level stacks live on the formatter and are shared by every box.
 */
using System;
using System.Collections.Generic;
using Dalronia.Collections;
using Dalronia.Text;
using Dalronia.Fonts;
using Dalronia.IO;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using Dalronia.Packaging;
using Dalronia.Formatting;
using Dalronia.Formatting.Layout;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Formatting.Styles;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Graphics;
using grph = Dalronia.Drawing.Graphics;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.Links.Targets;
using Dalronia.Publishing;
using Dalronia.Documents.Theme;
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Annotations;
using ElementKind = Dalronia.Formatting.Layout.ElementKind;
using GlyphKind = Dalronia.Fonts.GlyphKind;
using BorderStyle = Dalronia.Formatting.BorderStyle;
using VerticalAlign = Dalronia.Documents.Theme.VerticalAlign;

namespace Dalronia.Layout.Formatting
{
    /// <summary>
    /// Представляет элемент компоновки, который соответствует элементу входного XML-документа.
    /// </summary>
    internal class ReportItemBox : Area
    {
        /// <summary>
        /// Cache behind Source2. It is set on the first read that finds Content.source non-null and
        /// then kept, so the cast to DocumentElement2 runs once per box; while Content has no
        /// source the field stays null and each read tries again.
        /// </summary>
        private DocumentElement2 sourceElement;
        /// <summary>
        /// Cache behind ParentSource, filled the same way from Parent.Content.source. A null result
        /// is not cached, so later reads try again once the parent's content gains a source.
        /// </summary>
        private DocumentElement2 parentSourceElement;
        /// <summary>
        /// Cache behind Context4: Context cast once to WordContentFormatter. The first read throws
        /// InvalidCastException if Context is any other formatter type.
        /// </summary>
        private WordContentFormatter formatter;
        /// <summary>
        /// Cache behind Store, copied from Context4.DocumentStyles on first read. A null
        /// DocumentStyles is not cached and is read again next time.
        /// </summary>
        private CoreSchemaLoader store;

        /// <summary>
        /// Builds a box around an existing area by handing it to the base constructor. The four
        /// cache fields start empty and fill on first use.
        /// </summary>
        protected internal ReportItemBox([Inject] Area src) : base(src) { }
        /// <summary>
        /// Passes the content element both as the content and, cast to IXmlNode, as the source
        /// node. The next constructor takes the source node separately for when the two differ.
        /// </summary>
        protected internal ReportItemBox([Inject] WordContentFormatter context, [Inject] ContentBase definition, [Children] Area parent, [Inject] ContentElement content, [Inject] WritingOrientation edges, [Inject] CellState state)
            : base(context, definition, parent, content, (IXmlNode)content, edges, state)
        { }
        protected internal ReportItemBox([Inject] WordContentFormatter context, [Inject] ContentBase definition, [Children] Area parent, [Inject] ContentElement content, IXmlNode source, [Inject] WritingOrientation edges, [Inject] CellState state)
            : base(context, definition, parent, content, source, edges, state)
        { }

        /// <summary>
        /// Returns true for every box, whatever its ElementKind.
        /// </summary>
        protected override bool UsesEdgeCenters { get { return true; } }

        /// <summary>
        /// Starts from the base graphic and adds at most one rectangle: a widened outline for Root2
        /// or a column strip for Body. For Field2 the formatter's page graphics replace the whole
        /// collection. The result stays null when the base returns null and no branch applies.
        /// </summary>
        protected override grph.PathCollection CreateGraphic(Vector2D origin)
        {
            grph.PathCollection paths = base.CreateGraphic(origin);

            // The rectangle is the border box enlarged on the parent's over and under sides by the
            // length of each side's decoration content, so those decorations lie inside the path.
            if (this.Definition.Type == ElementKind.Root2)
            {
                if (paths == null)
                    paths = new grph.PathCollection();

                // A box with no parent measures its over and under sides by
                // WritingOrientation.Default.
                WritingOrientation parentEdges = Parent == null ? WritingOrientation.Default : Parent.Edges;

                Thickness bounds = Metrics.BorderEdges.Duplicate();
                // Example: a border over edge of 10 with a decoration length of 4 becomes 14. The
                // under side grows the same way on the next line.
                bounds[parentEdges.Over] += Metrics.Decorations[parentEdges.Over].Content.GetLength(false, false, -1d);
                bounds[parentEdges.Under] += Metrics.Decorations[parentEdges.Under].Content.GetLength(false, false, -1d);

                grph.PathBuilder<Double> path = new grph.PathBuilder<Double>();
                BoundingRect rect = bounds.InflateRect(origin, Edges);

                // Fixed overhangs stretch the rectangle past the border box on the left and right:
                // with Left 0 and Right 400 the path runs from -10 to 450. Top and bottom are used
                // as computed.
                Double leftOverhang = -10;
                Double rightOverhang = 50;
                path.Rect(rect.Left + leftOverhang, rect.Bottom, rect.Right + rightOverhang, rect.Top);
                paths.Paths.Add(path);
            }

            // Body boxes whose source NameId is 5680 get no strip. For the others the path spans
            // the default edges, and the horizontal range can be replaced by a Thickness stored in
            // Content.UserData.
            if (this.Definition.Type == ElementKind.Body && Source2 != null && Source2.NameId != 5680)
            {
                if (paths == null)
                    paths = new grph.PathCollection();

                grph.PathBuilder<Double> path = new grph.PathBuilder<Double>();

                BoundingRect rect = Metrics.DefaultEdges.InflateRect(origin, Edges);

                Double x1 = rect.Left;
                Double x2 = rect.Right;

                // The Left and Right of the UserData Thickness are both measured from the left
                // edge of the Row ancestor: a row left of 72 with Left 10 and Right 200 gives x
                // from 82 to 272. This branch needs a Row ancestor for row.Metrics to be read.
                if (Content != null && Content.UserData != null && Content.UserData is Thickness)
                {
                    Area row = GetParent(ElementKind.Row);

                    BoundingRect rowRect = row.Metrics.edges.InflateRect(origin, Edges);

                    x1 = rowRect.Left + ((Thickness)Content.UserData)[Side.Left];
                    x2 = rowRect.Left + ((Thickness)Content.UserData)[Side.Right];
                }

                // Rect takes left, bottom, right and top, in the same order as the Root2 branch.
                path.Rect(x1, rect.Bottom, x2, rect.Top);
                paths.Paths.Add(path);
            }

            // GetPageGraphics writes through the out parameter, so for Field2 boxes whatever the
            // base built is replaced, not extended.
            if (this.Definition.Type == ElementKind.Field2)
            {
                Context4.GetPageGraphics(out paths, origin, this);
            }

            return paths;
        }

        /// <summary>
        /// Runs around the base layout step. Before it, the region's docking mode is stored as this
        /// box's Anchor property, which VerticalAlignment reads, and an incomplete part is clamped
        /// against its page-container siblings. After it, a completed part with an Action state is
        /// grown to hold its child frames and any transparent anchored boxes in RuntimeState.Boxes.
        /// </summary>
        protected internal override void ProcessElement(ContentRegion region, TablePartPosition start, TablePartPosition end)
        {
            this.SetProperty<Dalronia.Anchor>(PropertyKey.Style, region.DockingModeProperty);

            // Every item in Parent.PageContainer is cast to ReportItemBox, so the container may
            // hold only boxes of this class.
            if (start != null && !start.IsComplete)
            {
                foreach (ReportItemBox box in Parent.PageContainer)
                {
                    // Against a top-docked sibling, this box's over extent may not pass the
                    // sibling's under extent, which is read negated. Example: Over 30 against a
                    // sibling Under of -20 sets Over to 20 and shift to 10.
                    if (box.VerticalAlignment == Dalronia.Anchor.Top)
                    {
                        if (Metrics[Parent.Edges.Over] > -box.Metrics[Parent.Edges.Under])
                        {
                            Double shift = Metrics[Parent.Edges.Over];
                            Metrics[Parent.Edges.Over] = -box.Metrics[Parent.Edges.Under];
                            shift -= Metrics[Parent.Edges.Over];
                            // The shift is kept only when the sibling holds anchored boxes.
                            // ResolveBounds reads Remaining from a Marker ancestor's runtime state
                            // and subtracts it from top offsets.
                            if (box.RuntimeState.Boxes != null && box.RuntimeState.Boxes.Count > 0)
                            {
                                RuntimeState.Remaining = shift;
                            }
                        }
                    }
                    else if (box.VerticalAlignment == Dalronia.Anchor.Bottom && -Metrics[Parent.Edges.Under] < box.Metrics[Parent.Edges.Over])
                    {
                        // Against a bottom-docked sibling, Under becomes the negated sibling Over
                        // whenever the negated Under is less than that Over: Under -10 with a
                        // sibling Over of 25 becomes -25.
                        Metrics[Parent.Edges.Under] = -box.Metrics[Parent.Edges.Over];
                    }
                }
            }

            base.ProcessElement(region, start, end);

            if (start != null && !start.IsComplete)
            {
                // The table's pendingFlush flag is recomputed each time an incomplete part is
                // processed: raised while this state is neither final nor initialized, cleared
                // otherwise.
                RuntimeState.Table.pendingFlush = !RuntimeState.IsFinal && !RuntimeState.IsInitialized;
            }

            if (start != null && start.IsComplete)
            {
                // Growth applies only to finished parts that carry an Action state; other boxes
                // keep the size the base step gave them.
                CellState state = RuntimeState.Action;
                if (state != null)
                {
                    Double height = 0d;
                    // The Cursor.Width of each child frame is summed into the needed height.
                    foreach (Area child in ChildFrames)
                    {
                        height += child.Cursor.Width;
                    }

                    List<Area> anchored = RuntimeState.Boxes;
                    if (anchored != null)
                    {
                        // Only transparent anchored boxes count, and only when their anchored
                        // bottom lies past the children: children summing to 100 and an anchor
                        // ending at 140 raise the height to 140.
                        foreach (Area item in anchored)
                        {
                            Double bottom = ComputeAnchorBottom(item);
                            if (bottom > height && item.Definition.Transparent)
                            {
                                height = bottom;
                            }
                        }
                    }

                    // The side named by the docking mode stays fixed. For Top docking the under
                    // side takes the rest, so height 140 with Over 30 sets Under to 110 and the
                    // method returns; otherwise the over side takes it.
                    if (Metrics.edges.GetSpan(Edges.Under) < height)
                    {
                        if (region.DockingModeProperty == Dalronia.Anchor.Top)
                        {
                            Metrics[Edges.Under] = height - Metrics[Edges.Over];
                            return;
                        }
                        Metrics[Edges.Over] = height - Metrics[Edges.Under];
                    }
                }
            }
        }

        /// <summary>
        /// Finds where an anchored item ends along this box's Top side. The item's own
        /// ResolveBounds runs with no CellState, and the reference bound, the offset and the Middle
        /// of the item's border line on that side are added: bound 72, offset 144 and middle 50
        /// give 266.
        /// </summary>
        private Double ComputeAnchorBottom(Area item)
        {
            Thickness offsets; Vector2D origin;
            Thickness bounds = item.ResolveBounds(out offsets, out origin, null);

            Double bottom = bounds[this.Edges.Top] + offsets[this.Edges.Top] + item.BorderLines[this.Edges.Top].Middle;

            // ResolveBounds leaves unset sides as NaN, so one missing piece makes the sum NaN, and
            // the item's own metric on the Bottom side is used instead.
            if (!Double.IsNaN(bottom))
            {
                return bottom;
            }
            else
            {
                return item.Metrics[this.Edges.Bottom];
            }
        }

        /// <summary>
        /// Runs in three stages: destinations for certain source children, then behaviour chosen by
        /// ElementKind, then the base drawing. A stage that records positions calls base.Render
        /// first so the content is on the page, then returns so the base drawing is not repeated.
        /// Destinations, bookmarks and links are added only when the formatter is not in its second
        /// pass.
        /// </summary>
        public override void Render(Vector2D position, WritingOrientation current)
        {
            Boolean found = false;

            if (Source2 != null)
            {
                foreach (DocumentElement2 child in Source2.Children3)
                {
                    // Each child with NameId 528 and a value for attribute 486542801 gets a
                    // destination keyed by that value plus the formatter's depth counter. The
                    // counter is post-incremented and shared by every box, so repeated names stay
                    // distinct: intro with depth 3 gives intro3 and leaves depth at 4.
                    if (child.NameId == 528)
                    {
                        IAttributeValue name = child.Attributes[486542801];
                        if (name != null && !this.Context.IsSecondPass)
                        {
                            // The base drawing runs once, before the first registration, however
                            // many such children there are.
                            if (found == false)
                            {
                                base.Render(position, current);
                                found = true;
                            }
                            PageView view = this.Context.Output.Dest as PageView;
                            if (view != null)
                            {
                                // The recorded position is the border box at Origin, passed
                                // through the current stroke transform and reduced to its bounding
                                // box.
                                this.Context.Output.Resources.NamedRegistry[name.ToString() + (this.Context4.depth++).ToString(), Context].AddPosition(view, view.GraphicsState.StrokeTransformField.Transform(Metrics.BorderEdges.InflateRect(Origin, current)).BBox);
                                // When bookmarks come from Bookmarks, each destination also gets a
                                // top-level bookmark. Using depth - 1 rebuilds the key just
                                // registered, so the bookmark points at that entry.
                                if (this.Context4.inputSettings.BookmarksSource == "Bookmarks")
                                {
                                    NavigationItem target = Context.Output.Resources.NamedRegistry[name.ToString() + (this.Context4.depth - 1).ToString(), Context];
                                    Context.Output.Resources.Annotations.Add(name.ToString(), (InputDocument)Context, new GotoStatement(target, Context));
                                }
                            }
                        }
                    }
                }
            }

            // Once anything was registered, the kind-specific branches and the closing base
            // drawing are skipped.
            if (found)
                return;

            switch (this.Definition.Type)
            {
                case ElementKind.Image:
                    // Image data is looked up under one path of child name ids, then under a
                    // second path that differs only in its first step. With a string relationship
                    // id the image is drawn and linked; otherwise the break leads to the plain
                    // base drawing.
                    if (this.Context.IsSecondPass == false)
                    {
                        DocumentElement2 imageData = Source2.SelectSingleNode(new int[] { 268438181, 268437079, 620759520 });

                        if (imageData == null)
                        {
                            imageData = Source2.SelectSingleNode(new int[] { 268435618, 268437079, 620759520 });
                        }

                        if (imageData != null)
                        {
                            StringAttribute relationId = imageData.Attributes[285215287] as StringAttribute;
                            if (relationId != null)
                            {
                                base.Render(position, current);
                                AddRelationshipLink(current, relationId.Value);
                                return;
                            }
                        }
                    }
                    break;

                case ElementKind.Frame:
                    // Applies only to frames directly in a Group, without a parent source element,
                    // whose metrics are a BorderedCellLayout; the DefaultEdges of both frames are
                    // then cast to ShiftedRect.
                    if (Parent.Definition.Type == ElementKind.Group && ParentSource == null && Metrics is BorderedCellLayout)
                    {
                        // The frame that follows this one in its group, not yet rendered: the two
                        // share the border between them.
                        ReportItemBox previous = (ReportItemBox)Parent.ChildFrames.GetNext(this);

                        // This frame's bottom offset grows by its full bottom decoration, and the
                        // next frame's top offset only by how much its top decoration exceeds
                        // that. Bottom 2 with next top 3 gives +2 and +1; next top 1 gives +2 and
                        // 0.
                        if (previous != null)
                        {
                            ((ShiftedRect)Metrics.DefaultEdges).Offsets[Edges.Bottom] += Metrics.Decorations[Edges.Bottom].Content.GetLength(false, false, -1d);
                            ((ShiftedRect)previous.Metrics.DefaultEdges).Offsets[Edges.Top] += Math.Max(0d, previous.Metrics.Decorations[Edges.Top].Content.GetLength(false, false, -1d) - Metrics.Decorations[Edges.Bottom].Content.GetLength(false, false, -1d));
                        }
                    }

                    // When bookmarks come from Headings, a frame whose style index is not -1 and
                    // whose extracted text is non-empty becomes an outline entry.
                    if (Style != null && Context4.inputSettings.BookmarksSource == "Headings")
                    {
                        Int32 level = Style.Get<Int32>(Keys.Index);
                        String text = Context4.ExtractText(Source2);

                        if (level != -1 && !String.IsNullOrEmpty(text))
                        {
                            if (!found)
                            {
                                base.Render(position, current);
                                found = true;
                            }

                            PageView view = this.Context.Output.Dest as PageView;
                            if (view != null)
                            {
                                // The key is the heading text plus the shared depth counter, so
                                // two equal headings get separate destinations.
                                OutlineAnchor anchor = Context.Output.Resources.NamedRegistry[text + (Context4.depth++).ToString(), Context];
                                anchor.AddPosition(view, view.GraphicsState.StrokeTransformField.Transform(Metrics.BorderEdges.InflateRect(Origin, current)).BBox);
                                GotoStatement target = new GotoStatement(anchor, Context);

                                // levelStack and colorStack are kept in step: each level pushed
                                // has the bookmark made for it pushed beside it, and the top pair
                                // belongs to the latest heading. The first heading becomes a
                                // top-level bookmark.
                                if (Context4.levelStack.Count == 0)
                                {
                                    Bookmark bookmark = Context.Output.Resources.Annotations.Add(text, (InputDocument)Context, target);

                                    Context4.levelStack.Push(level);
                                    Context4.colorStack.Push(bookmark);
                                }
                                else
                                {
                                    // Pops pairs until one has a lower level than this heading or
                                    // the stacks run empty. For levels 1, 2, 2, 1: the first 1 is
                                    // top-level; 2 finds 1 and nests under it; the next 2 pops the
                                    // earlier 2, finds 1 and nests beside it; the last 1 pops 2
                                    // and 1 and becomes top-level.
                                    Int32 previousLevel = -1;
                                    Bookmark parentBookmark = null;
                                    do
                                    {
                                        previousLevel = Context4.levelStack.Pop();
                                        parentBookmark = Context4.colorStack.Pop();
                                    }
                                    while (previousLevel >= level && Context4.levelStack.Count != 0);

                                    // A lower level found is pushed back and becomes the parent.
                                    // Otherwise the stacks emptied without one, and the heading
                                    // starts a new top-level entry.
                                    if (previousLevel < level)
                                    {
                                        Context4.levelStack.Push(previousLevel);
                                        Context4.colorStack.Push(parentBookmark);

                                        // The new entry nests under the bookmark of the nearest
                                        // lower level.
                                        parentBookmark = parentBookmark.Children.Add(text, (InputDocument)Context, target);
                                    }
                                    else
                                    {
                                        parentBookmark = Context.Output.Resources.Annotations.Add(text, (InputDocument)Context, target);
                                    }

                                    // The new heading is pushed last so the next heading is
                                    // compared against it first.
                                    Context4.levelStack.Push(level);
                                    Context4.colorStack.Push(parentBookmark);
                                }
                            }
                        }
                    }

                    // Frames that made no outline entry go on to the plain base drawing.
                    if (found)
                        return;

                    break;

                case ElementKind.Group:
                    if (Source2 != null && Source2.Parent != null)
                    {
                        // Groups whose source parent has local name code 2588 or 2527 are drawn
                        // and linked here on the first pass and then return. On the second pass
                        // they fall through to the check below.
                        if (Source2.Parent.Name.LocalName.Code == 2588 || Source2.Parent.Name.LocalName.Code == 2527)
                        {
                            if (this.Context.IsSecondPass == false)
                            {
                                base.Render(position, current);

                                switch (Source2.Parent.Name.LocalName.Code)
                                {
                                    case 2588:
                                        // Code 2588 can add up to three links over the same border
                                        // box: from a relationship id, from attribute 486545120
                                        // and from attribute 486539426. Each link is added only
                                        // when its attribute exists.
                                        IAttributeValue relationId = Source2.Parent.Attributes[285215287];

                                        if (relationId != null && !this.Context.IsSecondPass)
                                        {
                                            AddRelationshipLink(current, relationId.ToString());
                                        }

                                        IAttributeValue anchorName = Content.source.Parent.Attributes[486545120];
                                        if (anchorName != null && !this.Context.IsSecondPass)
                                        {
                                            String anchorText = anchorName.ToString();

                                            // A single leading slash is dropped before the text is
                                            // registered: /sec1 becomes sec1, and //sec1 becomes
                                            // /sec1.
                                            if (anchorText.StartsWith("/"))
                                            {
                                                anchorText = anchorText.Substring(1);
                                            }

                                            BoundingRect rect = Metrics.BorderEdges.InflateRect(Origin, current);

                                            // Each link is tied to the Marker ancestor's
                                            // RuntimeState.Table, so a Marker ancestor must exist.
                                            // This link's target comes from Registry.AddTextStyle
                                            // with Content.Context.
                                            Output.Dest.Paths.Add(new Link(rect, GetParent(ElementKind.Marker).RuntimeState.Table, Output.Dest.Document.Registry.AddTextStyle(anchorText, null, true, Content.Context), null));
                                        }

                                        IAttributeValue bookmarkName = Content.source.Parent.Attributes[486539426];

                                        if (bookmarkName != null && !this.Context.IsSecondPass)
                                        {
                                            String bookmarkText = bookmarkName.ToString();

                                            if (bookmarkText.StartsWith("/"))
                                            {
                                                bookmarkText = bookmarkText.Substring(1);
                                            }

                                            BoundingRect rect = Metrics.BorderEdges.InflateRect(Origin, current);

                                            // This link's target comes from Registry.AddFont, with
                                            // the formatter cast to InputDocument.
                                            Output.Dest.Paths.Add(new Link(rect, GetParent(ElementKind.Marker).RuntimeState.Table, Output.Dest.Document.Registry.AddFont(bookmarkText, (InputDocument)Context), null));
                                        }
                                        return;
                                    // Code 2527 adds one link from attribute 486539426, registered
                                    // through AddTextStyle like the anchor name above.
                                    case 2527:
                                        IAttributeValue pageLink = Source2.Parent.Attributes[486539426];
                                        if (pageLink != null && !this.Context.IsSecondPass)
                                        {
                                            String linkText = pageLink.ToString();

                                            if (linkText.StartsWith("/"))
                                            {
                                                linkText = linkText.Substring(1);
                                            }

                                            BoundingRect rect = Metrics.BorderEdges.InflateRect(Origin, current);

                                            Output.Dest.Paths.Add(new Link(rect, GetParent(ElementKind.Marker).RuntimeState.Table, Output.Dest.Document.Registry.AddTextStyle(linkText, null, true, Context), null));
                                        }
                                        return;
                                }

                                return;
                            }
                        }
                    }

                    // A group whose source has local name hash 528 draws nothing. On either pass
                    // it only records the current page for its name in FlowsByName; the first page
                    // seen for a name wins, and an empty or missing name adds nothing.
                    if (Source2 != null && Source2.Name.LocalNameHash == 528)
                    {
                        IAttributeValue flowName = Source2.Attributes[486542801];
                        if (flowName != null)
                        {
                            String name = flowName.ToString();
                            if (!String.IsNullOrEmpty(name) && !Context.FlowsByName.ContainsKey(name))
                            {
                                Context.FlowsByName.Add(name, Context.CurrentPage);
                            }
                        }

                        return;
                    }

                    break;
            }

            // Reached when no branch returned, which covers every other kind and the branches
            // above whose conditions did not hold.
            base.Render(position, current);

            if (Source2 != null)
            {
                foreach (DocumentElement2 child in Source2.Children3)
                {
                    if (child.NameId == 528)
                    {
                        IAttributeValue name = child.Attributes[486542801];
                        if (name != null && !this.Context.IsSecondPass)
                        {
                            PageView view = this.Context.Output.Dest as PageView;
                            if (view != null)
                                this.Context.Output.Resources.NamedRegistry[name.ToString(), Context].AddPosition(view, view.GraphicsState.StrokeTransformField.Transform(Metrics.BorderEdges.InflateRect(Origin, current)).BBox);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Adds a link over the border box for a relationship id, looked up among the relationships
        /// of the part that Source2 resolves to in the formatter's package. An unknown id adds
        /// nothing, and a target of /media/a.png is registered as media/a.png.
        /// </summary>
        private void AddRelationshipLink(WritingOrientation current, String id)
        {
            RelationshipsPart relationships = Source2.ResolveStyle(Context4.contentCollection.ParentPackage).Relationships;
            if (relationships[id] != null)
            {
                String target = relationships[id].Target;
                if (target.StartsWith("/"))
                {
                    target = target.Substring(1);
                }

                BoundingRect rect = Metrics.BorderEdges.InflateRect(Origin, current);
                Output.Dest.Paths.Add(new Link(rect, GetParent(ElementKind.Marker).RuntimeState.Table, Output.Dest.Document.Registry.AddTextStyle(target, null, true, Context), null));
            }
        }

        /// <summary>
        /// Page boxes take their style from the formatter's section properties; every other kind
        /// builds it from the content element through StyleProperties.GetBorder.
        /// </summary>
        protected override ComputedStyle CreateElement()
        {
            if (Definition.type == ElementKind.Page)
            {
                return Context4.GetSectionProperties();
            }

            return StyleProperties.GetBorder(Content);
        }

        /// <summary>
        /// A sourceless block Group draws its children's borders as one grid instead of box by box.
        /// Corners and border segments are gathered for count + 1 rows, and
        /// EdgeResolver.ResolveGrid joins them so a border shared by two neighbouring children is
        /// drawn once.
        /// </summary>
        protected override void RenderDecoration(Vector2D origin, Boolean clip, WritingOrientation current, WritingOrientation orientation)
        {
            if (Content != null && Content.source == null && Definition.Type == ElementKind.Group && Content.Options.IsBlock)
            {
                Int32 count = ChildFrames.Count;
                // The grid has count + 1 rows of two corners. Child i writes into rows i and i +
                // 1, so neighbouring children meet in a shared row; three children give a 4 by 2
                // grid.
                Vector2D[,] corners = new Vector2D[count + 1, 2];
                SideSet<BorderDrawing.BorderSegment>[,] segments = new SideSet<BorderDrawing.BorderSegment>[count + 1, 2];
                segments[0, 0] = new SideSet<BorderDrawing.BorderSegment>();
                segments[0, 1] = new SideSet<BorderDrawing.BorderSegment>();

                for (Int32 i = 0; i < count; i++)
                {
                    Area child = ChildFrames[i];
                    // A child whose border edges are not a ShiftedRect stops the whole method, so
                    // neither the grid nor the base decoration is drawn.
                    ShiftedRect rect = child.Metrics.BorderEdges as ShiftedRect;
                    if (rect == null)
                    {
                        return;
                    }

                    SideSet<BorderDrawing.BorderSegment> borders = new SideSet<BorderDrawing.BorderSegment>();
                    // Sides without a border keep an empty slot, so the grid draws nothing on
                    // them.
                    foreach (Side side in DockingHelper.ClockwiseSides)
                    {
                        if (!Border.IsNullOrEmpty(child.Metrics.GetBorder(side)))
                        {
                            borders[side] = new BorderDrawing.BorderSegment(child.Metrics.GetBorder(side), 0d, side, Edges, side);
                        }
                    }

                    segments[i + 1, 0] = new SideSet<BorderDrawing.BorderSegment>();
                    segments[i + 1, 1] = new SideSet<BorderDrawing.BorderSegment>();

                    // Child origins are resolved in a zero-rotation orientation with this box's
                    // mode, so the corner arithmetic works in unrotated side terms.
                    Vector2D childOrigin = child.ResolveOrigin(origin, WritingOrientation.Create(0, Edges.Mode), Edges);
                    foreach (Side side in DockingHelper.ClockwiseSides)
                    {
                        Side next = DockingHelper.RotateClockwise(side);
                        // A corner is where side meets its clockwise neighbour, taken at the
                        // middle of each border line: base edge plus half the offset, so base 100
                        // with offset 4 gives 102.
                        Vector2D corner = childOrigin + DockingHelper.GetOffset(side, rect.BaseEdges[side] + 0.5 * rect.Offsets[side]) + DockingHelper.GetOffset(next, rect.BaseEdges[next] + 0.5 * rect.Offsets[next]);

                        // Children are visited in order, so the corners child i writes into row i
                        // + 1 from its Left and Bottom sides are overwritten by child i + 1's Top
                        // and Right corners.
                        if (side == Edges.Right)
                        {
                            corners[i, 1] = corner;
                            // Child i's Edges.Right border joins corner [i, 1] to [i + 1, 1],
                            // filed as the Bottom end of one and the Top end of the other; its
                            // Edges.Left border joins column 0 the same way.
                            segments[i, 1][Edges.Bottom] = segments[i + 1, 1][Edges.Top] = borders[side];
                        }
                        else if (side == Edges.Top)
                        {
                            corners[i, 0] = corner;
                            // Only child 0 adds its Edges.Top border, across row 0. Every later
                            // row gets its cross line from the Edges.Bottom border of the child
                            // above it by index, so the Edges.Top borders of later children are
                            // not used.
                            if (i == 0)
                            {
                                segments[i, 0][Edges.Right] = segments[i, 1][Edges.Left] = borders[side];
                            }
                        }
                        else if (side == Edges.Left)
                        {
                            corners[i + 1, 0] = corner;
                            segments[i, 0][Edges.Bottom] = segments[i + 1, 0][Edges.Top] = borders[side];
                        }
                        else if (side == Edges.Bottom)
                        {
                            corners[i + 1, 1] = corner;
                            segments[i + 1, 0][Edges.Right] = segments[i + 1, 1][Edges.Left] = borders[side];
                        }
                        else
                        {
                            // Each side must be one of Edges.Right, Top, Left or Bottom; anything
                            // else throws.
                            throw new InvalidOperationException();
                        }
                    }
                }

                // One resolver per corner, holding the corner point and the segments that meet
                // there.
                EdgeResolver[,] resolvers = new EdgeResolver[count + 1, 2];
                for (Int32 i = 0; i < count + 1; i++)
                {
                    resolvers[i, 0] = new EdgeResolver(corners[i, 0], segments[i, 0]);
                    resolvers[i, 1] = new EdgeResolver(corners[i, 1], segments[i, 1]);
                }
                // ResolveGrid draws to the current output, and the base decoration is skipped for
                // this group.
                EdgeResolver.ResolveGrid(resolvers, Edges, Output.Dest);
                return;
            }

            // Draws nothing at all for a box whose parent content has no source, sits in a Group,
            // and whose parent options are breakable and have no source.
            if (Content != null && Content.ParentElement2 != null && Content.ParentElement2.source == null && Parent.Definition.Type == ElementKind.Group && Content.ParentElement2.Options.breakable && Content.ParentElement2.Options.source == null)
            {
                return;
            }

            base.RenderDecoration(origin, clip, current, orientation);
        }

        /// <summary>
        /// Margins from the content element are applied on top of the base states, in this box's
        /// orientation.
        /// </summary>
        public override SideMap<FuzzyNumber> CreateEdgeStates()
        {
            SideMap<FuzzyNumber> states = base.CreateEdgeStates();
            StyleProperties.ApplyMargins(Content, states, Edges);
            return states;
        }

        /// <summary>
        /// The parent content's source, cast to DocumentElement2 and cached in parentSourceElement;
        /// null while the parent or its content has none.
        /// </summary>
        public DocumentElement2 ParentSource
        {
            get
            {
                if (parentSourceElement == null && Parent != null && Parent.Content != null && Parent.Content.source != null)
                {
                    parentSourceElement = (DocumentElement2)Parent.Content.source;
                }
                return parentSourceElement;
            }
        }

        /// <summary>
        /// This box's content source, cached in sourceElement. ResolveBounds, HasShading and other
        /// methods read it without a null check, so their boxes must have a source.
        /// </summary>
        public DocumentElement2 Source2
        {
            get
            {
                if (sourceElement == null && Content != null && Content.source != null)
                {
                    sourceElement = (DocumentElement2)Content.source;
                }
                return sourceElement;
            }
        }

        /// <summary>
        /// Not cached: each read asks StyleProperties.GetStyle for the content's style and falls
        /// back to the source element's ElementStyle, so callers reading it several times repeat
        /// the lookup. Null when both are absent.
        /// </summary>
        public Style Style
        {
            get
            {
                Style style = StyleProperties.GetStyle(Content);
                if (style == null && Source2 != null)
                {
                    return Source2.ElementStyle;
                }
                return style;
            }
        }

        public WordContentFormatter Context4
        {
            get { return formatter ?? (formatter = (WordContentFormatter)Context); }
        }

        public CoreSchemaLoader Store
        {
            get { return store ?? (store = Context4.DocumentStyles); }
        }

        /// <summary>
        /// Returns the Anchor that ProcessElement stored from the region's docking mode, or Start
        /// when none was stored.
        /// </summary>
        public Dalronia.Anchor VerticalAlignment
        {
            get { return this.GetProperty<Dalronia.Anchor>(PropertyKey.Style, Dalronia.Anchor.Start); }
        }

        /// <summary>
        /// Builds the inline layout for text directly inside this box from the parent content's
        /// font and size, and picks a line-height rule. OnLayoutCreated may later replace that rule
        /// from the parent source's style.
        /// </summary>
        protected internal override InlineBox CreateLayout(TextData text)
        {
            ContentElement parentContent = Parent.Content;
            InlineBox box = new LayoutState();
            Font font = parentContent.GetFont(text);
            box.Initialize(font, WritingOrientation.Default, CharWidthTable.Zyyy, parentContent.FontSize);
            WritingOrientation orientation = WritingOrientation.Create(0, Edges.Mode);
            // The box was initialized in the default orientation, while its alignment and scaled
            // metrics use a zero-rotation orientation in this box's mode.
            box.Alignment = font.CharMap.GetAlignment(CharWidthTable.Zyyy, orientation.IsVertical);
            box.Style = new ScaledFontMetrics(box.Alignment, parentContent.FontSize, orientation, font);
            // Font units are scaled by size over UnitsPerEm, and descent is negated so both
            // extents come out positive. Ascent 1854 and Descent -434 in a 2048-unit font at size
            // 12 give 10.86 and 2.54.
            box.Descent = -font.Descent * parentContent.FontSize / font.UnitsPerEm;
            box.Ascent = font.Ascent * parentContent.FontSize / font.UnitsPerEm;

            // If the parent UsesZeroLineHeight, the line height is 0; otherwise it is the font
            // size unless the parent source's style sets a spacing rule. Parent must be a
            // ReportItemBox.
            if (UsesZeroLineHeight((ReportItemBox)Parent))
            {
                box.Container = AlignKind.Proportional;
                box.Source = (FuzzyValue.Scalar)FuzzyValue.Create(0d, Int32.MaxValue, false);
            }
            else
            {
                box.Container = AlignKind.Proportional;
                box.Source = (FuzzyValue.Scalar)FuzzyValue.Create(parentContent.FontSize, Int32.MaxValue, false);

                if (ParentSource != null && ParentSource.ElementStyle != null)
                {
                    Style style = ParentSource.ElementStyle;
                    // AtLeast and Exact both use the formatter's line spacing reduced by the
                    // style's BaseOffset fraction: spacing 14 with BaseOffset 0.25 gives 10.5.
                    // AtLeast also sets PreferAfter, and any other rule keeps the font size.
                    switch (style.Get<Visibility>(Keys.Orientation))
                    {
                        case Visibility.AtLeast:
                            box.Container = AlignKind.PreferAfter;
                            box.Source = (FuzzyValue.Scalar)FuzzyValue.Create(Context4.GetLineSpacing(Parent.Content, ChildAreas) * (1d - style.Get<Double>(LegacyKeys.BaseOffset)), Int32.MaxValue, false);
                            break;
                        case Visibility.Exact:
                            box.Container = AlignKind.Proportional;
                            box.Source = (FuzzyValue.Scalar)FuzzyValue.Create(Context4.GetLineSpacing(Parent.Content, ChildAreas) * (1d - style.Get<Double>(LegacyKeys.BaseOffset)), Int32.MaxValue, false);
                            break;
                    }
                }
            }

            // Finish, for child boxes measured into this layout, checks that Frame is FontHeight
            // before calling ExpandBounds on it.
            box.Frame = BreakKind.FontHeight;
            box.Mode = OverflowKind.Consider;
            return box;
        }

        /// <summary>
        /// True when no child content of box is a field run and some element below box's source has
        /// a child with name id 486543918. One field run among the children keeps the normal line
        /// height.
        /// </summary>
        private Boolean UsesZeroLineHeight(ReportItemBox box)
        {
            foreach (ContentElement child in box.Content.Children4)
            {
                if (IsFieldRun(child.source as DocumentElement2, Context4))
                {
                    return false;
                }
            }

            return ContainsDescendant(box.Source2, 486543918);
        }

        /// <summary>
        /// Depth-first search below node: node itself is not tested, only its children and their
        /// descendants, and null gives false. FindChild is tried at each level before descending,
        /// so a direct match returns without recursion.
        /// </summary>
        private Boolean ContainsDescendant(DocumentElement2 node, Int32 nameId)
        {
            if (node == null)
            {
                return false;
            }

            if (node.FindChild(nameId) != null)
            {
                return true;
            }

            foreach (DocumentElement2 child in node.Children3)
            {
                if (ContainsDescendant(child, nameId))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Replaces the line-height rule from CreateLayout using the parent source's style, and
        /// only when that style exists. The layout must be a LayoutState.
        /// </summary>
        protected override void OnLayoutCreated(InlineBox layout)
        {
            if (ParentSource != null && ParentSource.ElementStyle != null)
            {
                LayoutState state = (LayoutState)layout;
                // With no child areas, nothing has raised the line extents from negative infinity,
                // so the layout's own ascent and descent seed them.
                if (ChildAreas.Count == 0)
                {
                    state.LineAscent = layout.Ascent;
                    state.LineDescent = layout.Descent;
                }

                Style style = ParentSource.ElementStyle;
                // The height is clamped at 0, so extents still at negative infinity give 0 rather
                // than a negative value.
                Double lineHeight = Math.Max(0d, state.LineAscent + state.LineDescent);
                // On the formatter's first run heights shrink by 2 percent; later runs use them
                // unchanged.
                Double scale = Context4.IsFirstRun ? 0.98 : 1d;

                // Content taller than the line extents switches the container to PreferAfter.
                if (lineHeight < layout.Top + layout.Bottom)
                {
                    layout.Container = AlignKind.PreferAfter;
                }

                switch (style.Get<Visibility>(Keys.Orientation))
                {
                    // Auto scales the formatter's line spacing by BaseOffset and by lineHeight /
                    // 12: spacing 12, BaseOffset 0 and lineHeight 14 give 14. Rules other than
                    // Auto and Default keep what CreateLayout set.
                    case Visibility.Auto:
                        layout.Source = (FuzzyValue.Scalar)FuzzyValue.Create(Context4.GetLineSpacing(Parent.Content, ChildAreas) * (1d - style.Get<Double>(LegacyKeys.BaseOffset)) * lineHeight / 12d, Int32.MaxValue, false);
                        return;
                    case Visibility.Default:
                        // A Padding that is NaN or below 0.05 means the measured line height times
                        // the run scale, so 14 on the first run gives 13.72.
                        if (Double.IsNaN(style.Get<Double>(Keys.Padding)) || style.Get<Double>(Keys.Padding) < 0.05)
                        {
                            layout.Source = (FuzzyValue.Scalar)FuzzyValue.Create(lineHeight * scale, Int32.MaxValue, false);
                            return;
                        }
                        // Otherwise the Auto formula applies, times the run scale: spacing 12,
                        // BaseOffset 0 and lineHeight 14 on the first run give 13.72.
                        layout.Source = (FuzzyValue.Scalar)FuzzyValue.Create(Context4.GetLineSpacing(Parent.Content, ChildAreas) * (1d - style.Get<Double>(LegacyKeys.BaseOffset)) * lineHeight / 12d * scale, Int32.MaxValue, false);
                        return;
                }
            }
        }

        /// <summary>
        /// Measures this box into container. Each handled kind builds a fresh LayoutState, merges
        /// its extents into the container, and leaves it as CurrentLayout for Finish; kinds without
        /// a branch keep the current layout, which must be a LayoutState.
        /// </summary>
        public override void Measure(InlineBox container, TextData text)
        {
            LayoutState state = (LayoutState)CurrentLayout;
            Double fontSize = 0d;
            Font font = null;

            switch (Definition.Type)
            {
                // Images take their extents straight from the box's over and under metrics and add
                // themselves to the container as a child.
                case ElementKind.Image:
                    state = new LayoutState();
                    state.Alignment = container.Alignment;
                    state.Style = container.Style;
                    state.Offset = 0d;
                    state.BaseOffset = container.BaseOffset + state.Offset;
                    state.Mode = container.Mode;
                    // MaxAscent and Top share one value, as do MaxDescent and Bottom, before
                    // UpdateMaxExtents runs.
                    state.MaxAscent = state.Top = Metrics[Edges.Over];
                    state.MaxDescent = state.Bottom = Metrics[Edges.Under];
                    state.UpdateMaxExtents();
                    container.IncludeChild(state, state.MaxAscent, state.MaxDescent);
                    break;

                case ElementKind.Group:
                    state = new LayoutState();
                    // A sourceless group passes the container's alignment, style, base offset and
                    // mode down and measures every child into its own state.
                    if (Source2 == null)
                    {
                        state.Alignment = container.Alignment;
                        state.Style = container.Style;
                        state.Offset = 0d;
                        state.BaseOffset = container.BaseOffset + state.Offset;
                        state.Mode = container.Mode;
                        foreach (Area child in ChildFrames)
                        {
                            child.Measure(state, text);
                        }
                        state.UpdateMaxExtents();
                        container.IncludeExtent(state.MaxAscent, state.MaxDescent);
                    }
                    else
                    {
                        // A group with a source takes its alignment from the style's anchor:
                        // Baseline and Auto give the baseline, Top ascending, Bottom descending
                        // and Center the cap-height line.
                        switch (Style.Get<Dalronia.Documents.Theme.Anchor>(Keys.Metrics))
                        {
                            case Dalronia.Documents.Theme.Anchor.Baseline:
                                state.Alignment = GlyphKind.BaseLine;
                                break;
                            case Dalronia.Documents.Theme.Anchor.Bottom:
                                state.Alignment = GlyphKind.Descending;
                                break;
                            case Dalronia.Documents.Theme.Anchor.Top:
                                state.Alignment = GlyphKind.Ascending;
                                break;
                            case Dalronia.Documents.Theme.Anchor.Center:
                                state.Alignment = GlyphKind.CapHeightLine;
                                break;
                            case Dalronia.Documents.Theme.Anchor.Auto:
                                state.Alignment = GlyphKind.BaseLine;
                                break;
                        }
                        state.Style = container.Style;
                        // A field run is shifted by half the style's Position value, so 6 gives an
                        // offset of 3.
                        if (this.IsFieldRun())
                        {
                            state.Offset = Source2.ElementStyle.Get<Double>(Keys.Position) / 2d;
                        }
                        state.BaseOffset = container.BaseOffset + state.Offset;
                        state.Mode = container.Mode;
                        // Only collapsible children are measured, the same ones Finish later
                        // visits.
                        foreach (Area child in ChildFrames)
                        {
                            if (child.Definition.Collapsible)
                            {
                                child.Measure(state, text);
                            }
                        }
                        state.UpdateMaxExtents();
                        container.IncludeExtent(state.MaxAscent, state.MaxDescent);
                    }
                    // The line extents grow by the gap between the border edges and the content
                    // metrics on each side, so a group's border and padding count toward line
                    // height: border under 5 with metric under 3 adds 2.
                    state.LineDescent += Metrics.BorderEdges[Edges.Under] - Metrics[Edges.Under];
                    state.LineAscent += Metrics.BorderEdges[Edges.Over] - Metrics[Edges.Over];
                    break;

                case ElementKind.Text:
                    state = new LayoutState { Alignment = container.Alignment, Style = container.Style };
                    font = Content.GetFont(text);
                    fontSize = Content.FontSize;
                    // Check-box fields divide the font size by the formatter's default line
                    // spacing, so 14 with spacing 1.4 gives 10.
                    if (Content != null && Context4.IsCheckBoxField(Content))
                    {
                        fontSize /= Context4.defaultLineSpacing;
                    }

                    // Text holding only spaces is measured only when the container's IsHidden
                    // property is true or unset, or when the element has shading. Otherwise its
                    // state keeps negative-infinity extents and changes nothing in the merge at
                    // the end.
                    if (!IsWhitespaceOnly(text) || GetContainer().GetProperty<Boolean>(PropertyKey.IsHidden, true) || HasShading())
                    {
                        // Ascent adds ObjectNumber to the font ascent before scaling; descent is
                        // negated so it comes out positive.
                        state.LineAscent = fontSize * (font.Ascent + font.ObjectNumber) / font.UnitsPerEm;
                        state.LineDescent = -fontSize * font.Descent / font.UnitsPerEm;

                        // True applies the superscript metrics, false the subscript ones, and no
                        // value leaves the offset at 0. The ratio is script scale over UnitsPerEm,
                        // and the offset is divided by UnitsPerEm again: size 12, offset 700 and
                        // scale 1300 in a 2048-unit font give about -2.6.
                        Boolean? superscript = Style.Get<Boolean?>(Keys.IsEnabled);
                        if (superscript.HasValue)
                        {
                            Double ratio;
                            if (superscript.Value)
                            {
                                ratio = font.Metrics.SuperscriptScale * 1d / font.UnitsPerEm;
                                state.Offset = -fontSize * font.Metrics.SuperscriptOffset * ratio / font.UnitsPerEm;
                            }
                            else
                            {
                                ratio = font.Metrics.SubscriptScale * 1d / font.UnitsPerEm;
                                state.Offset = fontSize * font.Metrics.SubscriptOffset * ratio / font.UnitsPerEm;
                            }
                        }

                        // Sources with local name codes 1829 and 1830 keep their BaseOffset; for
                        // the others the script offset moves the baseline too.
                        if (Source2.Name.LocalName.Code != 1829 && Source2.Name.LocalName.Code != 1830)
                        {
                            state.BaseOffset += state.Offset;
                        }

                        Double ascent = state.LineAscent;
                        // Descent never drops below the container's BaseOffset: descent 2.5 with
                        // BaseOffset 4 gives 4.
                        Double descent = Math.Max(state.LineDescent, container.BaseOffset);
                        Metrics[Edges.Over] = ascent;
                        Metrics[Edges.Under] = descent;
                        state.Descent = state.MaxDescent = state.Bottom = descent;
                        state.Ascent = state.MaxAscent = state.Top = ascent;
                        container.IncludeExtent(ascent, descent);

                        // Once the extents are fixed, check-box fields are moved by a seventh of
                        // the reduced size, 14 giving 2.
                        if (Content != null && Context4.IsCheckBoxField(Content))
                        {
                            state.Offset -= fontSize / 7d;
                        }
                    }
                    break;

                case ElementKind.Break:
                    TextNavigator navigator = new TextNavigator(text.CreateStartCursor());
                    // Takes the font and size of the first text entry that has a font; the scan
                    // stops at that match.
                    while (navigator.MoveNext(null, 65535))
                    {
                        if (navigator.Entry.Font != null)
                        {
                            font = navigator.Entry.Font.Font;
                            fontSize = navigator.Size;
                            break;
                        }
                    }

                    // Without such an entry, the font manager is asked for the content's font
                    // descriptor with code 46, and the content's own size is used.
                    if (font == null)
                    {
                        Double scale;
                        font = Output.Resources.Resources.FontManager.FindFont(Content.Style.FontDescriptor, 46, out scale);
                        fontSize = Content.FontSize;
                    }

                    state = new LayoutState();
                    // A break gets extents only when the container is hidden or the element has
                    // shading. Otherwise its state stays at negative infinity and leaves the
                    // container's line extents unchanged.
                    if (GetContainer().GetProperty<Boolean>(PropertyKey.IsHidden, true) || HasShading())
                    {
                        Metrics[Edges.Over] = fontSize * (font.Ascent + font.ObjectNumber) / font.UnitsPerEm;
                        state.LineAscent = Metrics[Edges.Over];
                        Metrics[Edges.Under] = -fontSize * font.Descent / font.UnitsPerEm;
                        state.LineDescent = Metrics[Edges.Under];
                        state.Alignment = container.Alignment;
                        state.Style = container.Style;
                        state.Offset = 0d;
                        state.BaseOffset = container.BaseOffset + state.Offset;
                        state.Mode = container.Mode;
                        state.MaxAscent = state.Top = Metrics[Edges.Over];
                        state.MaxDescent = state.Bottom = Metrics[Edges.Under];
                        state.UpdateMaxExtents();
                        container.IncludeChild(state, state.MaxAscent, state.MaxDescent);
                    }
                    break;
            }

            ((LayoutState)container).LineDescent = Math.Max(state.LineDescent, ((LayoutState)container).LineDescent);
            ((LayoutState)container).LineAscent = Math.Max(state.LineAscent, ((LayoutState)container).LineAscent);
            // The two Max merges above leave the container's line extents unchanged for a state
            // still at negative infinity. Finish reads this state back as CurrentLayout.
            CurrentLayout = state;
        }

        /// <summary>
        /// True when the element's style holds a shade color; Source2 must not be null.
        /// </summary>
        private Boolean HasShading()
        {
            return Source2.ElementStyle.ContainsKey<ColorValue>(Keys.Shade);
        }

        /// <summary>
        /// Measures with IsHidden false first. If either line extent is still at negative infinity,
        /// nothing was measured, so the pass is repeated with IsHidden true, which Measure reads
        /// through GetContainer() when deciding whether whitespace-only text and breaks get font
        /// extents.
        /// </summary>
        protected override void PrepareLayout(TextData text, InlineBox layout)
        {
            this.SetProperty<Boolean>(PropertyKey.IsHidden, false);
            base.PrepareLayout(text, layout);
            if (Double.IsNegativeInfinity(((LayoutState)layout).LineDescent) || Double.IsNegativeInfinity(((LayoutState)layout).LineAscent))
            {
                this.SetProperty<Boolean>(PropertyKey.IsHidden, true);
                base.PrepareLayout(text, layout);
            }
        }

        /// <summary>
        /// Scans the leader's text from start to end, skipping deleted entries, and returns false
        /// at the first code point other than 32, so a tab counts as content. An empty span gives
        /// true.
        /// </summary>
        private Boolean IsWhitespaceOnly(TextData text)
        {
            TextNavigator start = new TextNavigator(Leader.Start.Clone());
            TextNavigator end = new TextNavigator(Leader.End3.Clone());
            while (start.MoveNext(end, 65535))
            {
                TextData.CharEntry entry = start.Owner.Entries[start.Index];
                if (!entry.IsDeleted && entry.CodePoint != 32)
                {
                    return false;
                }
            }
            return true;
        }

        private Boolean IsFieldRun()
        {
            return IsFieldRun(Source2, Context4);
        }

        /// <summary>
        /// A node with local name hash 4254 is a field run if a child has hash 5302, or has hash
        /// 4025 while the formatter reports neither a pending section nor a non-empty value for it.
        /// Once true the result stays true; null and other nodes give false.
        /// </summary>
        private static Boolean IsFieldRun(DocumentElement2 node, WordContentFormatter formatter)
        {
            Boolean result = false;
            if (node != null && node.Name.LocalNameHash == 4254)
            {
                foreach (DocumentElement2 child in node.Children3)
                {
                    switch (child.Name.LocalNameHash)
                    {
                        case 4025:
                            if (!formatter.HasPendingSection(child) && !formatter.HasNonEmptyValue(child))
                            {
                                result = true;
                            }
                            break;
                        case 5302:
                            result = true;
                            break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Places the measured layout in its container. Extents still at negative infinity first
        /// become zero; the offset is then shifted for the alignment Measure chose, and the
        /// container's bounds widen. Root2, Frame and unlisted kinds get only the zeroing.
        /// </summary>
        public override void Finish(InlineBox container, TextData text)
        {
            InlineBox layout = CurrentLayout;
            if (layout == null)
            {
                return;
            }

            // Zeroing a layout that never received extents keeps the alignment arithmetic below
            // finite.
            if (Double.IsNegativeInfinity(layout.MaxAscent) || Double.IsNegativeInfinity(layout.MaxDescent))
            {
                layout.MaxAscent = layout.MaxDescent = layout.Top = layout.Bottom = 0d;
            }

            // Image, Body, Group and Break copy the final extents into the box metrics and widen
            // the container by the border edges; Text widens it by the layout's own extents.
            switch (Definition.Type)
            {
                case ElementKind.Image:
                case ElementKind.Body:
                case ElementKind.Group:
                case ElementKind.Break:
                    // Ascending moves the offset up by MaxAscent and Descending down by
                    // MaxDescent. CapHeightLine centres the two boxes: layout extents 20 and 4
                    // against container extents 10 and 2 subtract (16 - 8) / 2 = 4.
                    switch (layout.Alignment)
                    {
                        case GlyphKind.Ascending:
                            layout.Offset -= layout.MaxAscent;
                            layout.BaseOffset -= layout.MaxAscent;
                            layout.AdjustOffset(container);
                            break;
                        case GlyphKind.Descending:
                            layout.Offset += layout.MaxDescent;
                            layout.BaseOffset += layout.MaxDescent;
                            layout.AdjustOffset(container);
                            break;
                        case GlyphKind.CapHeightLine:
                            layout.Offset -= (layout.MaxAscent - layout.MaxDescent) / 2d - (container.MaxAscent - container.MaxDescent) / 2d;
                            layout.BaseOffset -= (layout.MaxAscent - layout.MaxDescent) / 2d - (container.MaxAscent - container.MaxDescent) / 2d;
                            break;
                    }

                    // Collapsible children of a group are finished against this group's layout
                    // once its own offset is known; every child frame is cast to ReportItemBox.
                    if (Definition.Type == ElementKind.Group)
                    {
                        foreach (ReportItemBox child in ChildFrames)
                        {
                            if (child.Definition.Collapsible)
                            {
                                child.Finish(layout, text);
                            }
                        }
                    }

                    // The box's over and under metrics take the layout's Top and Bottom after
                    // alignment.
                    Metrics[Edges.Over] = layout.Top;
                    Metrics[Edges.Under] = layout.Bottom;

                    // The container is widened only when its Frame is FontHeight, as CreateLayout
                    // sets it.
                    if (container.Frame != BreakKind.FontHeight)
                    {
                        return;
                    }
                    // The container grows by this box's border edges rather than the layout
                    // extents, so borders count.
                    container.ExpandBounds(layout, Metrics.BorderEdges[Edges.Over], Metrics.BorderEdges[Edges.Under]);
                    return;

                case ElementKind.Text:
                    switch (layout.Alignment)
                    {
                        case GlyphKind.Ascending:
                            layout.Offset -= layout.MaxAscent;
                            layout.BaseOffset -= layout.MaxAscent;
                            layout.AdjustOffset(container);
                            break;
                        case GlyphKind.Descending:
                            layout.Offset += layout.MaxDescent;
                            layout.BaseOffset += layout.MaxDescent;
                            layout.AdjustOffset(container);
                            break;
                        case GlyphKind.CapHeightLine:
                            layout.Offset -= (layout.MaxAscent - layout.MaxDescent) / 2d - (container.MaxAscent - container.MaxDescent) / 2d;
                            layout.BaseOffset -= (layout.MaxAscent - layout.MaxDescent) / 2d - (container.MaxAscent - container.MaxDescent) / 2d;
                            break;
                    }
                    // Text widens the container by the layout's Top and Bottom whatever the
                    // container's Frame.
                    container.ExpandBounds(layout, layout.Top, layout.Bottom);
                    return;

                // Shapes2 only has its offset adjusted to the container; its metrics and the
                // container's bounds stay as they are.
                case ElementKind.Shapes2:
                    layout.AdjustOffset(container);
                    return;

                case ElementKind.Root2:
                case ElementKind.Frame:
                    return;
            }
        }

        /// <summary>
        /// With a parent source, the indent comes from the Frame ancestor's style: Spacing negated,
        /// else Indent, each less 10 when columns are in use. Spacing 18 with columns gives -28;
        /// Indent 36 without gives 36. A null style gives 0; no parent source or neither key uses
        /// the base.
        /// </summary>
        protected override Double GetIndent()
        {
            if (ParentSource != null)
            {
                // The Frame ancestor must be a ReportItemBox.
                Style style = ((ReportItemBox)GetParent(ElementKind.Frame)).Style;
                if (style == null)
                {
                    return 0d;
                }

                // A ColumnSpan other than -1 marks columns, but under a ContentFormatter only a
                // span found among its column instances counts.
                Boolean hasColumns = style.Get<Int32>(Keys.ColumnSpan) != -1;
                if (Context is ContentFormatter)
                {
                    hasColumns = ((ContentFormatter)Context).Columns.Instances.ContainsKey(style.Get<Int32>(Keys.ColumnSpan));
                }

                if (style.ContainsKey<Double>(Keys.Spacing))
                {
                    return -style.Get<Double>(Keys.Spacing) - (hasColumns ? 10d : 0d);
                }

                if (style.ContainsKey<Double>(Keys.Indent))
                {
                    return style.Get<Double>(Keys.Indent) - (hasColumns ? 10d : 0d);
                }
            }

            return base.GetIndent();
        }

        /// <summary>
        /// Maps the horizontal alignment of the Frame ancestor's style, or else the Body
        /// ancestor's, to a pass number: 0 for left and unlisted values, 1 for center, 2 for right,
        /// 3 for distribute, and for Both 0 when first is set and 3 otherwise. A Frame ancestor
        /// must exist, since its Style is read before the fallback.
        /// </summary>
        internal override Int32 GetLayoutPass(Boolean first, Boolean middle, Boolean last)
        {
            Style style = ((ReportItemBox)GetParent(ElementKind.Frame)).Style ?? ((ReportItemBox)GetParent(ElementKind.Body)).Style;
            Boolean reversed = false;

            // Inside a Row whose Edges.Mode is n1AF1 under a WorkbookFormatter, left and right
            // swap: left gives 2 and right 0.
            if (GetParent(ElementKind.Row) != null && GetParent(ElementKind.Row).Edges.Mode == TextAlignment.n1AF1 && Context is WorkbookFormatter)
            {
                reversed = true;
            }

            if (style != null)
            {
                switch (style.Get<CellAlign>(Keys.Horizontal))
                {
                    case CellAlign.Left:
                        return reversed ? 2 : 0;
                    case CellAlign.Right:
                        return reversed ? 0 : 2;
                    case CellAlign.Center:
                        return 1;
                    case CellAlign.Both:
                        return first ? 0 : 3;
                    case CellAlign.Distribute:
                        return 3;
                    default:
                        return reversed ? 2 : 0;
                }
            }

            // Without a style at either ancestor, the base decides.
            return base.GetLayoutPass(first, middle, last);
        }

        /// <summary>
        /// Halves the amount: the half moves every Area child of the root stage and is returned.
        /// Example: 40 moves each child by 20 and returns 20.
        /// </summary>
        protected override Double DistributeSpace(PendingStage pending, Double amount)
        {
            pending.Stage.Advance(0d);
            amount /= 2d;
            pending.Stage.Advance(0d);

            if (pending.Stage.RootStage.children != null)
            {
                // A negative amount is not applied when the root stage has exactly one child and
                // it is a Group around a single Image; 0 is returned and nothing moves.
                if (amount < 0d && pending.Stage.RootStage.children.Count == 1 && pending.Stage.RootStage.children[0].owner != null
                    && pending.Stage.RootStage.children[0].owner is Area
                    && ((Area)pending.Stage.RootStage.children[0].owner).Definition.Type == ElementKind.Group
                    && HasSingleImageChild((Area)pending.Stage.RootStage.children[0].owner))
                {
                    return 0d;
                }

                // Stage owners that are not Areas are skipped.
                foreach (SplitStage stage in pending.Stage.RootStage.children)
                {
                    if (stage.owner != null && stage.owner is Area)
                    {
                        ((Area)stage.owner).Shift += amount;
                    }
                }
            }

            return amount;
        }

        /// <summary>
        /// True only for an area with exactly one child frame, of kind Image.
        /// </summary>
        private Boolean HasSingleImageChild(Area area)
        {
            return area.ChildFrames != null && area.ChildFrames.Count == 1 && area.ChildFrames[0].Definition.type == ElementKind.Image;
        }

        /// <summary>
        /// Sets page-breaking hints on spec. Frames may get keep priority and weight, a last Break
        /// and sources with code 528 or 524 get infinite length, and breakable Groups and Rows may
        /// be marked as paragraph, content, header or footer.
        /// </summary>
        public override void Normalize(ref SizeSpec spec)
        {
            if (Definition.Type == ElementKind.Frame)
            {
                Boolean keep = false;
                if (Style != null)
                {
                    // A frame is kept when its style asks to keep together, or when it is in a
                    // Row, is not the last child frame of its Body ancestor and is borderless.
                    // That second test needs a Body ancestor.
                    if (Style.Get<Boolean>(Keys.IsKeepTogether))
                    {
                        keep = true;
                    }

                    if (GetParent(ElementKind.Row) != null)
                    {
                        ReportItemBox body = (ReportItemBox)GetParent(ElementKind.Body);
                        if (body.ChildFrames.items.IndexOf(this) != body.ChildFrames.items.Count - 1 && Style.Get<Boolean>(Keys.IsBorderless))
                        {
                            keep = true;
                        }
                    }
                }

                // Without a keep reason, priority and weight stay as passed.
                if (keep)
                {
                    spec.Priority = 1f;
                    spec.Weight = 1f;
                }
            }

            // A Break that is last in its alignment info gets infinite length.
            if (Definition.Type == ElementKind.Break && AlignmentInfo.IsLast)
            {
                spec.Length = float.PositiveInfinity;
            }

            if (Definition.type == ElementKind.Group || Definition.type == ElementKind.Row)
            {
                if (Definition.Breakable)
                {
                    // Outside any Body, content value type 1 marks a paragraph and 3 marks
                    // content; other types set nothing.
                    if (GetParent(ElementKind.Body) == null && StyleProperties.GetValueType(Content) != null)
                    {
                        switch (StyleProperties.GetValueType(Content).Type)
                        {
                            case 1:
                                spec.IsParagraph = true;
                                break;
                            case 3:
                                spec.IsContent = true;
                                break;
                        }
                    }

                    if (Source2 != null)
                    {
                        // For source codes 6036 and 4654, the section is the XML source held by
                        // the Marker ancestor's runtime rows. Attribute 486545120 on its child
                        // 486544959 sets footer for 1, header for 4, paragraph for 3 and content
                        // for 2.
                        if (Source2.Name.LocalName.Code == 6036 || Source2.Name.LocalName.Code == 4654)
                        {
                            DocumentElement2 section = (DocumentElement2)GetParent(ElementKind.Marker).RuntimeState.Rows.XmlSourceProperty;
                            DocumentElement2 sectionType = section.SelectSingleNode(new int[] { 486544959 });
                            if (sectionType != null && sectionType.Attributes[486545120] != null)
                            {
                                switch (sectionType.Attributes[486545120].Type)
                                {
                                    case 1:
                                        spec.IsFooter = true;
                                        break;
                                    case 4:
                                        spec.IsHeader = true;
                                        break;
                                    case 3:
                                        spec.IsParagraph = true;
                                        break;
                                    case 2:
                                        spec.IsContent = true;
                                        break;
                                }
                            }
                            else if (section.Parent.Name.LocalNameHash == 4649 || section.Parent.Parent == null || section.Parent.Parent.Name.LocalNameHash != 512)
                            {
                                // Without that attribute, the section is a paragraph when its
                                // parent has hash 4649, it has no grandparent, or its
                                // grandparent's hash is not 512.
                                spec.IsParagraph = true;
                            }
                        }
                    }
                }
            }

            if (Source2 != null)
            {
                if (Source2.Name.LocalName.Code == 528 || Source2.Name.LocalName.Code == 524)
                {
                    spec.Length = float.PositiveInfinity;
                }
            }
        }

        public override void Refine(ref SizeSpec spec)
        {
            // Frames whose style sets IsStrikethrough, and sourceless groups whose options source
            // passes IsPageWideFrame, are marked as paragraphs.
            if (Definition.Type == ElementKind.Frame && Style != null && Style.Get<Boolean>(Keys.IsStrikethrough))
            {
                spec.IsParagraph = true;
            }

            if (Definition.Type == ElementKind.Group && Content.source == null && IsPageWideFrame(Content.Options.source))
            {
                spec.IsParagraph = true;
            }
        }

        /// <summary>
        /// True only when node is a ContentElement whose source has a position child whose
        /// attribute 486544691 has type 6, and a size child whose attribute 486545234 is a
        /// NumberAttribute equal to 12015. Every other node gives false.
        /// </summary>
        private Boolean IsPageWideFrame(IXmlNode node)
        {
            DocumentElement2 element = null;
            if (node is ContentElement)
            {
                element = (DocumentElement2)((ContentElement)node).source;
            }

            if (element != null)
            {
                DocumentElement2 position = element.SelectSingleNode(new int[] { 486544684, 486544683 });
                DocumentElement2 size = element.SelectSingleNode(new int[] { 486544684, 486544698 });
                if (position != null && size != null && position.Attributes[486544691] != null && position.Attributes[486544691].Type == 6
                    && size.Attributes[486545234] != null && ((NumberAttribute)size.Attributes[486545234]).Number == 12015d)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// For frames, keep settings as in Normalize but with other triggers: IsBreakAfter, or a
        /// borderless style in any Row ancestor, with no last-child test. Collapsible boxes are
        /// suppressed unless their content style is positioned.
        /// </summary>
        public override void ResolveMode(ref SizeSpec spec)
        {
            if (Definition.Type == ElementKind.Frame)
            {
                Boolean keep = false;
                if (Style != null)
                {
                    if (Style.Get<Boolean>(Keys.IsBreakAfter))
                    {
                        keep = true;
                    }

                    if (GetParent(ElementKind.Row) != null && Style.Get<Boolean>(Keys.IsBorderless))
                    {
                        keep = true;
                    }
                }

                if (keep)
                {
                    spec.Priority = 1f;
                    spec.Weight = 1f;
                }
            }

            if (Definition.Collapsible)
            {
                spec.IsSuppressed = !Content.Style.IsPositioned;
            }
        }

        /// <summary>
        /// Builds underline and strike-through settings for Text and Break boxes from the style;
        /// other kinds use the base. No underline is set for boxes without a source, nor for
        /// sources whose first child is a TextElement with class TOC.
        /// </summary>
        public override DecorationStyle CreateListStyle()
        {
            if (Definition.type == ElementKind.Text || Definition.type == ElementKind.Break)
            {
                Style style = Style;
                DecorationStyle decoration = new DecorationStyle();

                if (Source2 != null && (Source2.Children3.Count == 0 || !(Source2.Children3[0] is TextElement) || !((TextElement)Source2.Children3[0]).HasClass("TOC")))
                {
                    decoration.underline = true;
                    // Each underline style maps to one border style. Words draws single lines
                    // broken between words, None turns the underline off again, and any value not
                    // listed gets LargeDashed.
                    switch (style.Get<UnderlineStyle>(Keys.TextAlign))
                    {
                        case UnderlineStyle.None:
                            decoration.underline = false;
                            break;
                        case UnderlineStyle.Single:
                            decoration.underlineStyle = BorderStyle.Single;
                            break;
                        case UnderlineStyle.Double:
                            decoration.underlineStyle = BorderStyle.WideDouble;
                            break;
                        case UnderlineStyle.Thick:
                            decoration.underlineStyle = BorderStyle.Thick;
                            break;
                        case UnderlineStyle.Words:
                            decoration.underlineStyle = BorderStyle.Single;
                            decoration.underlineContinuous = false;
                            break;
                        case UnderlineStyle.Dotted:
                            decoration.underlineStyle = BorderStyle.ThinDotted;
                            break;
                        case UnderlineStyle.DottedHeavy:
                            decoration.underlineStyle = BorderStyle.HeavyDotted;
                            break;
                        case UnderlineStyle.Dash:
                            decoration.underlineStyle = BorderStyle.Dash;
                            break;
                        case UnderlineStyle.DashedHeavy:
                            decoration.underlineStyle = BorderStyle.HeavyDash;
                            break;
                        case UnderlineStyle.DashLong:
                            decoration.underlineStyle = BorderStyle.LongDash;
                            break;
                        case UnderlineStyle.DashLongHeavy:
                            decoration.underlineStyle = BorderStyle.HeavyLongDash;
                            break;
                        case UnderlineStyle.DotDash:
                            decoration.underlineStyle = BorderStyle.DashDot;
                            break;
                        case UnderlineStyle.DashDotHeavy:
                            decoration.underlineStyle = BorderStyle.HeavyDashDot;
                            break;
                        case UnderlineStyle.DotDotDash:
                            decoration.underlineStyle = BorderStyle.NarrowDotDotDash;
                            break;
                        case UnderlineStyle.DashDotDotHeavy:
                            decoration.underlineStyle = BorderStyle.HeavyDashDotDot;
                            break;
                        default:
                            decoration.underlineStyle = BorderStyle.LargeDashed;
                            break;
                    }

                    // The underline color is the style's Accent when set; otherwise the text
                    // color, with a ContrastColor resolved against the element style first.
                    ColorValue color = Source2.ElementStyle.Get<ColorValue>(Keys.Color);
                    if (color != null && color is ContrastColor)
                    {
                        color = ((ContrastColor)color).GetContrastColor(Source2.ElementStyle);
                    }
                    decoration.underlineColor = style.Get<ColorValue>(Keys.Accent) ?? color;
                }

                // IsBlock gives a single strike line and IsInline a double one; with both set, the
                // double style wins since it is assigned last.
                if (style.Get<Boolean>(Keys.IsBlock))
                {
                    decoration.lineThrough = true;
                    decoration.lineThroughStyle = BorderStyle.Single;
                }

                if (style.Get<Boolean>(Keys.IsInline))
                {
                    decoration.lineThrough = true;
                    decoration.lineThroughStyle = BorderStyle.DoubleGap;
                }

                return decoration;
            }

            return base.CreateListStyle();
        }

        /// <summary>
        /// The empty size is the style's Rotation over 40, so 200 gives 5; distribute alignment
        /// also passes the container's span in the End direction. Without a style the empty value
        /// is returned.
        /// </summary>
        protected internal override FuzzyValue EmptyBounds()
        {
            if (Style != null)
            {
                Boolean justified = Style.Get<CellAlign>(Keys.Horizontal) == CellAlign.Distribute;
                if (justified)
                {
                    return FuzzyValue.Create(Style.Get<Double>(Keys.Rotation) / 40d, Style.Get<Double>(Keys.Rotation) / 40d, GetContainer().Metrics.Edges.GetSpan(Edges.End), Int32.MaxValue, true);
                }
                return FuzzyValue.Create(Style.Get<Double>(Keys.Rotation) / 40d, Int32.MaxValue, true);
            }

            return FuzzyValue.Empty;
        }

        /// <summary>
        /// Distribute alignment fixes all three values to width; otherwise the third is at least
        /// the container's span, so width 100 in a 400 container gives 100, 100, 400.
        /// </summary>
        protected internal override FuzzyValue.Data BuildData(Double width)
        {
            if (Style != null)
            {
                Boolean justified = Style.Get<CellAlign>(Keys.Horizontal) == CellAlign.Distribute;
                if (justified)
                {
                    return new FuzzyValue.Data(width, width, width, Int32.MaxValue);
                }
            }

            return new FuzzyValue.Data(width, width, Math.Max(width, GetContainer().Metrics.Edges.GetSpan(Edges.End)), Int32.MaxValue);
        }

        /// <summary>
        /// Created once from the content style's Shadow pattern and stored in Glyph, so later calls
        /// return the same span.
        /// </summary>
        protected internal override CharSpan GetGlyph()
        {
            CharSpan span = Glyph;
            if (span == null)
            {
                HyphenationPattern pattern = Content.Style.Shadow;
                Glyph = span = new CharSpan(2, 2, pattern);
            }
            return span;
        }

        /// <summary>
        /// For text with its own color, the fill color set by the base is replaced by that color,
        /// with a ContrastColor resolved against the element style first. TOC text keeps the base
        /// fill.
        /// </summary>
        protected internal override void FillBlack()
        {
            base.FillBlack();
            if (Definition.Type == ElementKind.Text && Source2 != null && Source2.ElementStyle.Get<ColorValue>(Keys.Color) != null)
            {
                if (Source2.Children3.Count > 0 && Source2.Children3[0] is TextElement && ((TextElement)Source2.Children3[0]).HasClass("TOC"))
                {
                    return;
                }

                ColorValue color = Source2.ElementStyle.Get<ColorValue>(Keys.Color);
                ContrastColor themeColor = color as ContrastColor;
                if (themeColor != null)
                {
                    themeColor = themeColor.GetContrastColor(Source2.ElementStyle);
                }
                Output.Dest.SetFillColor(themeColor ?? color);
            }
        }

        /// <summary>
        /// Two leading and two trailing lines are required at a split unless the style sets
        /// IsAutoWidth.
        /// </summary>
        protected override SplitOptions CreateSplitInfo()
        {
            SplitOptions options = new SplitOptions();
            if (Style == null || !Style.Get<Boolean>(Keys.IsAutoWidth))
            {
                options.LeadingLines = options.TrailingLines = 2;
            }
            return options;
        }

        /// <summary>
        /// Resolves where a tab at the current position stops. Sources with hash 4213 use the field
        /// rule; otherwise the style's stops, plus a synthetic left stop for a horizontal offset,
        /// are scanned for the first one at or past the current length, and without one the next
        /// default tab is used.
        /// </summary>
        protected override StageState CreateAlignmentInfo(CellState state)
        {
            if (Source2 != null && Source2.Name.LocalNameHash == 4213)
            {
                return CreateFieldAlignmentInfo(state);
            }

            Area container = GetContainer();
            Area block = this;
            // Climbs to the nearest Field2, or to a Body whose parent is a Row, Image or Group;
            // tab positions are measured from that block's begin edge. Such an ancestor must
            // exist.
            while (block.Definition.type != ElementKind.Field2
                && (block.Definition.type != ElementKind.Body
                    || block.Parent.Definition.type != ElementKind.Row && block.Parent.Definition.type != ElementKind.Image && block.Parent.Definition.type != ElementKind.Group))
            {
                block = block.Parent;
            }

            // The state's Limit wins over the container's edges when set.
            Thickness limit = state.Limit ?? container.Metrics.edges;
            // Subtracting offset turns a style position into a position on the line: a stop at 144
            // in a block starting 36 past the limit lies at 108.
            Double offset = block.Metrics[container.Edges.Begin] - limit[container.Edges.Begin];
            StageState info = new StageState();
            TabStopCollection tabs = Style.Get<TabStopCollection>(Keys.Items);
            Boolean printable = StyleProperties.IsPrintable(Content);
            // Right is the length already measured on the current line.
            info.Right = state.Context.CurrentMeasure()[true, false].GetLength(-1d);
            TabStop hangingTab = null;
            // The default tab width comes from the formatter's text cursor.
            Double defaultTab = Context4.textCursor.WidthPoints;

            // A non-zero horizontal offset adds a synthetic left stop unless this is the last run;
            // the stop is added to a copy of the style's collection, or to a new empty one.
            if (Source2.ElementStyle.Get<Double>(Keys.OffsetX) != 0d && !Context4.IsLastRun)
            {
                TabStopCollection copy = new TabStopCollection(0);
                if (tabs != null)
                {
                    for (Int32 i = 0; i < tabs.Count; i++)
                    {
                        copy.Add(tabs[i]);
                    }
                }
                tabs = copy;
                hangingTab = new TabStop();
                hangingTab.Alignment = Spacing.Left;
                Double margin = Source2.ElementStyle.Get<Double>(Keys.TopMargin);
                margin = Double.IsNaN(margin) ? 0d : margin;
                // The offset and the margin are each multiplied by 20: OffsetX 18 with no margin
                // gives 360.
                hangingTab.Position = Source2.ElementStyle.Get<Double>(Keys.OffsetX) * 20d + margin * 20d;
                tabs.Add(hangingTab);
            }

            if (tabs != null)
            {
                // Sorted so the scan meets stops in collection order and takes the first that
                // qualifies.
                tabs.Sort();
            }

            Double tolerance = 0.0001;
            info.Left = Double.NaN;

            // A container whose GetLayoutPass(false, false, false) is 2 skips the stops and uses
            // the closed-form default tab at the end.
            if (tabs != null && container.GetLayoutPass(false, false, false) != 2)
            {
                // For printable content whose second stop is not a default stop, the loop ends at
                // index 1, so only the first stop is tried.
                for (Int32 i = 0; i < tabs.Count && (i != 1 || (!printable || tabs[1].IsDefault)); i++)
                {
                    // A stop qualifies when it lies at or past Right, within 0.0001. A second test
                    // also accepts a stop at exactly 108 in a six-stop set inside a table when
                    // Right is between 108.001 and 108.1.
                    if (tabs[i].Position - offset - tolerance >= info.Right
                        || tabs.Count == 6 && tabs[i].Position == 108d && Context4.IsInTable && info.Right > 108.001 && info.Right < 108.1)
                    {
                        if (tabs[i].Alignment != Spacing.Clear)
                        {
                            // For printable content, a numeric stop left of the synthetic hanging
                            // stop is passed over.
                            if (printable && tabs[i].Alignment == Spacing.Num && hangingTab != null && tabs[i].Position < hangingTab.Position)
                            {
                                continue;
                            }

                            info.Left = tabs[i].Position - offset;
                            // A stop past the limit's span on the begin side marks the tab as
                            // last.
                            if (tabs[i].Position - offset - limit.GetSpan(container.Edges.Begin) > 0d)
                            {
                                info.IsLast = true;
                            }
                            info.Alignment = tabs[i].Anchor;

                            Char leader;
                            switch (tabs[i].Leader)
                            {
                                case Justification.Dot:
                                    leader = '.';
                                    break;
                                case Justification.Hyphen:
                                    leader = '-';
                                    break;
                                case Justification.Underscore:
                                    leader = '_';
                                    break;
                                case Justification.MiddleDot:
                                    leader = '·';
                                    break;
                                // A Heavy leader draws no character; a solid rule in a color with
                                // three zero components fills the gap instead, with the Finish
                                // mode.
                                case Justification.Heavy:
                                    leader = '\0';
                                    info.Mode = AxisAlignment.Finish;
                                    info.Fill = BorderStyle.Single;
                                    info.Color = new ColorValue(SRgbColorSpace.Instance, new Double[3]);
                                    break;
                                default:
                                    leader = '\0';
                                    break;
                            }

                            // Without a leader character or child content, the scan ends at this
                            // stop; otherwise the leader is written into the text first.
                            if (leader == 0 || Content.Children4 == null || Content.Children4.Count <= 0)
                            {
                                break;
                            }

                            ContentElement first = ((List<ContentElement>)Content.Children4)[0];
                            Int32 index = first.GetEndPointer(state.Text).Index;
                            TextData text = state.Text;
                            // The character at the end of the first child content is overwritten
                            // in place with the leader, and its glyph with the leader's glyph from
                            // the same font, so the text data itself changes.
                            text.Entries.Items[index].CodePoint = leader;
                            text.Entries.Items[index].Font = text.Entries.Items[index].Font.Font.GetGlyph(text.Entries.Items[index].Font.Font.Encoding.GlyphIndexByCode((Int32)leader));
                            info.Mode = AxisAlignment.Middle;
                            break;
                        }
                    }

                    // For printable content, the first stop that failed the test but has a
                    // non-negative position and is not Clear ends the scan: at 0 when the content
                    // is enabled, otherwise at the first stop's position.
                    if (printable && tabs[i].Position >= 0d && tabs[i].Alignment != Spacing.Clear)
                    {
                        if (StyleProperties.IsEnabled(Content))
                        {
                            info.Left = 0d;
                        }
                        else
                        {
                            info.Left = tabs[0].Position;
                        }
                        info.Alignment = tabs.Count > 0 ? tabs[0].Anchor : Edge.Begin;
                        break;
                    }
                }

                // When no stop qualified, the next multiple of the default tab past Right is used.
                // Tab 36, Right 50 and offset 10 step to 36, then 72, and give Left 62; when Right
                // + offset is negative the stop steps downward instead.
                if (Double.IsNaN(info.Left))
                {
                    Double stop = 0d;
                    if (offset + info.Right < 0d)
                    {
                        while (offset + info.Right < stop - defaultTab)
                        {
                            stop -= defaultTab;
                        }
                    }
                    else
                    {
                        while (stop - 0.001 < info.Right + offset)
                        {
                            stop += defaultTab;
                        }
                    }

                    info.Left = stop - offset;
                    info.Alignment = Edge.Begin;
                    info.Mode = AxisAlignment.Start;
                }
            }
            else
            {
                info.Alignment = Edge.Begin;
                // Same rule in closed form: ceil((50 + 10 + 0.0001) / 36) = 2, and 2 * 36 - 10 =
                // 62.
                info.Left = Math.Ceiling((info.Right + offset + 0.0001) / defaultTab) * defaultTab - offset;
            }

            // A last tab while formatting makes every point in the tracker unbounded in length and
            // removes the tracker's tolerance.
            if (info.IsLast && state.referenceMode == FormatOption.Format)
            {
                foreach (CellRange range in state.Context.Points)
                {
                    range.sizeMode.Length = float.PositiveInfinity;
                }
                state.Context.Tolerance = Double.PositiveInfinity;
            }

            // Printable content in Standard mode is treated as last.
            if (printable && state.referenceMode == FormatOption.Standard)
            {
                info.IsLast = true;
            }

            info.Spacing = new FuzzyNumber(0d);
            return info;
        }

        /// <summary>
        /// Tab stop for sources with hash 4213, read from three attribute types that must all
        /// exist: what the stop is relative to, where it aligns, and which leader fills the gap.
        /// </summary>
        private StageState CreateFieldAlignmentInfo(CellState state)
        {
            Int32 relativeTo = Source2.Attributes[486543641].Type;
            Int32 alignment = Source2.Attributes[486539356].Type;
            Int32 leaderType = Source2.Attributes[486542238].Type;
            StageState info = new StageState();
            info.Right = state.Context.CurrentMeasure()[true, false].GetLength(-1d);
            Area reference = GetParent(ElementKind.Marker);

            // Type 2 measures from the container; 1 and every other value use the Marker ancestor.
            switch (relativeTo)
            {
                case 1:
                    reference = GetParent(ElementKind.Marker);
                    break;
                case 2:
                    reference = GetContainer();
                    break;
            }

            // Type 3 centres on the reference's span, 2 sets the stop at its end and 1 at its
            // start: a span of 468 gives 234, 468 and 0. Other types set no position.
            switch (alignment)
            {
                case 3:
                    info.Alignment = Edge.Inner;
                    info.Left = reference.Metrics.edges.GetSpan(Edges.End) / 2d;
                    break;
                case 2:
                    info.Alignment = Edge.End;
                    info.Left = reference.Metrics.edges.GetSpan(Edges.End);
                    break;
                case 1:
                    info.Alignment = Edge.Begin;
                    info.Left = 0d;
                    break;
            }

            // The gap is filled with the Finish mode unless type 3 switches to Start with no fill;
            // types 5, 1, 2 and 4 pick a leader character.
            info.Mode = AxisAlignment.Finish;
            Char leader = '\0';

            switch (leaderType)
            {
                case 3:
                    info.Mode = AxisAlignment.Start;
                    info.Fill = BorderStyle.None;
                    break;
                case 5:
                    leader = '.';
                    break;
                case 1:
                    leader = '-';
                    break;
                case 2:
                    leader = '·';
                    break;
                case 4:
                    leader = '_';
                    break;
            }

            // The leader replaces the character at the end of the first child content, as in
            // CreateAlignmentInfo; this path needs at least one child content.
            if (leader != 0)
            {
                ContentElement first = ((List<ContentElement>)Content.Children4)[0];
                Int32 index = first.GetEndPointer(state.Text).Index;
                TextData text = state.Text;
                text.Entries.Items[index].CodePoint = leader;
                text.Entries.Items[index].Font = text.Entries.Items[index].Font.Font.GetGlyph(text.Entries.Items[index].Font.Font.Encoding.GlyphIndexByCode((Int32)leader));
                info.Mode = AxisAlignment.Middle;
            }

            return info;
        }

        /// <summary>
        /// Draws the box image and any content items from the loaded page, scaled into the box. On
        /// the first pass, outside Field2 parents, clipped graphics states are restored away before
        /// drawing and rebuilt afterwards, so the image and those items draw outside the enclosing
        /// clips.
        /// </summary>
        protected override void RenderImage()
        {
            Stack<GraphicsStyle> states = new Stack<GraphicsStyle>();
            if (!Context.IsSecondPass && Parent.Definition.Type != ElementKind.Field2)
            {
                // Each step pushes the current state before restoring the enclosing one, so the
                // stack ends with the outermost state on top.
                while (Output.Dest.GraphicsState.StrokeClip != null)
                {
                    states.Push(Output.Dest.GraphicsState);
                    Output.Dest.Restore();
                }
            }

            base.RenderImage();

            // The ColumnSet is the one CreateSizer stored; it must exist by this point.
            ColumnSet columns = this.GetProperty<ColumnSet>(PropertyKey.Decoration, null);
            // Nothing is placed when the loaded page's bounding box has no width or no height.
            if (columns.Input.BBox.Width > 0d && columns.Input.BBox.Height > 0d)
            {
                foreach (PositionedItem item in columns.Input.Items)
                {
                    ContentElement element = item.Item as ContentElement;
                    if (element != null)
                    {
                        Thickness offsets = columns.Offsets;
                        Vector2D origin = Origin;
                        origin.X += columns.Columns[Edges.Left].ComputeOffset(offsets, Metrics.edges, Edges.Left);
                        origin.Y -= columns.Columns[Edges.Top].ComputeOffset(offsets, Metrics.edges, Edges.Top);
                        // The scale maps the loaded page onto the box's offsets: a span of 200
                        // over a width of 100 gives 2.
                        Double scaleX = offsets.GetSpan(Edges.Left) / columns.Input.BBox.Width;
                        Double scaleY = offsets.GetSpan(Edges.Top) / columns.Input.BBox.Height;
                        // Each item's bounds are the offsets moved by the scaled distance between
                        // the item and the page's edges: scale 2, item left 30 and page left 10
                        // move the left bound by -40.
                        Thickness bounds = new Thickness(
                            offsets[Side.Left] - scaleX * item.BBox.Left + scaleX * columns.Input.BBox.Left,
                            offsets[Side.Bottom] - scaleY * item.BBox.Bottom + scaleY * columns.Input.BBox.Bottom,
                            offsets[Side.Right] + scaleX * item.BBox.Right - scaleX * columns.Input.BBox.Right,
                            offsets[Side.Top] + scaleY * item.BBox.Top - scaleY * columns.Input.BBox.Top);

                        CellState cellState = new CellState();
                        SequentialPosition position = (SequentialPosition)element.CreatePosition(null, cellState);
                        // Each item gets a fresh CellState and an area laid out as a child of this
                        // box.
                        Area area = position.ApplyFormat(this, cellState);

                        Boolean fitShape = false;
                        if (element.source != null && element.source.Parent != null)
                        {
                            // Fit-to-text is read from the source parent of the item; type 1 turns
                            // it on.
                            IAttributeValue fit = Context.PublisherSettings.XmlIndex.MsoFitShapeToText.GetAttribute(element.source.Parent);
                            if (fit != null && fit.Type == 1)
                            {
                                fitShape = true;
                            }
                        }

                        // Top-aligned fit-to-text shapes grow: half the span is added on the End
                        // side when that half is below 50, and 100 is added on the under side. A
                        // span of 80 adds 40 and 100.
                        Double halfWidth = bounds.GetSpan(area.Edges.End) / 2d;
                        Double extraHeight = 100d;
                        if (area.GetDisplayAlign() == 0)
                        {
                            if (fitShape)
                            {
                                if (halfWidth < 50d)
                                {
                                    bounds[area.Edges.End] += halfWidth;
                                }
                                bounds[area.Edges.Under] += extraHeight;
                            }
                        }

                        area.BorderLines[Edges.End].Middle = bounds.GetSpan(Edges.End);
                        area.BorderLines[Edges.Over].Middle = bounds.GetSpan(Edges.Over);
                        // The area is first laid out against these bounds in Format mode with an
                        // unbounded tracker, then its edges and shift are set and it is drawn at
                        // the scaled origin.
                        cellState.previous = cellState.Reference = cellState.Current = bounds;
                        cellState.referenceMode = FormatOption.Format;
                        cellState.Context = new StageTracker(Double.PositiveInfinity, false);
                        area.Render(cellState, position, null);
                        cellState.Context.Advance(-1d);
                        area.Metrics.Edges = bounds;
                        area.Shift = Metrics[Edges.Over];
                        area.Render(origin, Edges);
                    }
                }
            }

            // States are rebuilt from outermost to innermost: each one popped is saved anew and
            // gets its fill transform, fill clip paths and optional content applied again.
            while (states.Count > 0)
            {
                GraphicsStyle graphicsState = states.Pop();
                Output.Dest.Save();
                if (graphicsState.FillTransform != null)
                {
                    Output.Dest.ConcatMatrix(graphicsState.FillTransform);
                }
                if (graphicsState.FillClip != null)
                {
                    foreach (grph.PathBuilder<Double> path in graphicsState.FillClip.Paths)
                    {
                        Output.Dest.IntersectClip(path);
                    }
                }
                if (graphicsState.FillContent != null)
                {
                    Output.Dest.BeginOptionalContent(graphicsState.FillContent);
                }
            }
        }

        protected override ColumnSet CreateSizer(SideMap<FuzzyNumber> columns)
        {
            // The ColumnSet is built once per box and kept in the Decoration property, where
            // RenderImage reads it.
            ColumnSet set = this.GetProperty<ColumnSet>(PropertyKey.Decoration, null);
            if (set != null)
            {
                return set;
            }

            this.SetProperty<ColumnSet>(PropertyKey.Decoration, set = CreateColumnSet(Source2));
            return set;
        }

        /// <summary>
        /// Loads the source node as a page and records its size in two column definitions. Code
        /// 3724 loads nothing and gets a 70 by 70 size; a null node or code 3724 falls back to an
        /// empty document.
        /// </summary>
        private ColumnSet CreateColumnSet(IXmlNode node)
        {
            ColumnSet set = new ColumnSet();
            set.Columns = new SideSet<ColumnSet.ColumnDefinition>(new ColumnSet.ColumnDefinition(), new ColumnSet.ColumnDefinition());

            if (node != null && node.Name.LocalName.Code != 3724)
            {
                if (node.Name.LocalName.Code == 4305)
                {
                    // For code 4305 with relative attribute type 2, a WidthReal attribute is
                    // written onto the source node itself: the percent value times the Root2 span
                    // over 1000, so 500 of 612 gives 306. Without a percent and with zero width it
                    // is the full span.
                    IAttributeValue relative = node.Attributes[520096256];
                    if (relative != null && relative.Type == 2)
                    {
                        IAttributeValue width = Context.PublisherSettings.XmlIndex.Width.GetAttribute(node);
                        LengthAttribute percent = (LengthAttribute)node.Attributes[520096264];
                        if (percent != null)
                        {
                            node.Attributes[(AttributeDefinition)Context.PublisherSettings.XmlIndex.WidthReal] = new NumberAttribute(GetParent(ElementKind.Root2).Metrics.edges.GetSpan(Edges.End) * percent.GetLength(AttributeKind.None, null, null) / 1000d, AttributeKind.Percent);
                        }
                        else if (((LengthAttribute)width).GetLength(AttributeKind.None, null, null) == 0d)
                        {
                            node.Attributes[(AttributeDefinition)Context.PublisherSettings.XmlIndex.WidthReal] = new NumberAttribute(GetParent(ElementKind.Root2).Metrics.edges.GetSpan(Edges.End), AttributeKind.Percent);
                        }
                    }
                }

                // A node already in the formatter's elementMap reuses its first page; others are
                // loaded through LoadXmlElement and only the first page is kept.
                if (!Context4.elementMap.ContainsKey(node))
                {
                    set.Input = Output.Resources.Resources.LoadXmlElement(node, node.Info.TextState, Output.Log, (BoundingRect)null, (InputDocument)Context).Pages[0];
                }
                else
                {
                    set.Input = Context4.elementMap[node].Pages[0];
                }
            }

            if (set.Input == null)
            {
                set.Input = Output.Resources.Resources.LoadDocument((InputSource)null, Output.Log, (BoundingRect)null).Pages[0];
            }

            if (node != null && node.Name.LocalName.Code == 3724)
            {
                set.Columns[Edges.Left].Size = 70d;
                set.Columns[Edges.Top].Size = 70d;
            }
            else
            {
                set.Columns[Edges.Left].Size = set.Input.RenderBounds.Width;
                set.Columns[Edges.Top].Size = set.Input.RenderBounds.Height;
            }

            // Both columns get a length of 1.
            set.Columns[Edges.Left].Length = new FuzzyNumber(1d);
            set.Columns[Edges.Top].Length = new FuzzyNumber(1d);
            return set;
        }

        /// <summary>
        /// Unitless numbers are read with AttributeKind.None; any other length with
        /// AttributeKind.Percent.
        /// </summary>
        private Double GetLengthValue(LengthAttribute attribute)
        {
            if (attribute is NumberAttribute && ((NumberAttribute)attribute).Unit == AttributeKind.None)
            {
                return attribute.GetLength(AttributeKind.None, null, null);
            }

            return attribute.GetLength(AttributeKind.Percent, null, null);
        }

        /// <summary>
        /// Works out where a positioned item sits: bounds are a reference box's edges, origin that
        /// box's origin, and offsets the item's distance from it. All start as NaN, so sides left
        /// unset stay NaN for callers such as ComputeAnchorBottom. The branch is chosen by the
        /// source's local name code.
        /// </summary>
        internal override Thickness ResolveBounds(out Thickness offsets, out Vector2D origin, CellState state)
        {
            offsets = new Thickness(Double.NaN);
            Thickness bounds = new Thickness(Double.NaN);
            origin = default(Vector2D);
            PropertyTable properties = Context.PublisherSettings.XmlIndex;
            Area horizontal, vertical;

            // These nine codes share one attribute scheme, read through the publisher's property
            // table: margins, relative-to attributes and position attributes.
            switch (Source2.Name.LocalName.Code)
            {
                case 1213:
                case 2384:
                case 2647:
                case 3046:
                case 3860:
                case 4083:
                case 4305:
                case 4482:
                case 4737:
                {
                    // Margin attributes become offsets directly; a missing one leaves its side
                    // NaN.
                    if (properties.MarginLeft.GetAttribute(Source2) != null)
                    {
                        offsets[Side.Left] = GetLengthValue((LengthAttribute)properties.MarginLeft.GetAttribute(Source2));
                    }
                    if (properties.MarginRight.GetAttribute(Source2) != null)
                    {
                        offsets[Side.Right] = GetLengthValue((LengthAttribute)properties.MarginRight.GetAttribute(Source2));
                    }
                    if (properties.MarginTop.GetAttribute(Source2) != null)
                    {
                        offsets[Side.Top] = GetLengthValue((LengthAttribute)properties.MarginTop.GetAttribute(Source2));
                    }
                    if (properties.MarginBottom.GetAttribute(Source2) != null)
                    {
                        offsets[Side.Bottom] = GetLengthValue((LengthAttribute)properties.MarginBottom.GetAttribute(Source2));
                    }

                    // The page is the default reference in both directions until an attribute
                    // changes it.
                    horizontal = GetParent(ElementKind.Page);
                    vertical = GetParent(ElementKind.Page);

                    // Horizontal reference by type: 5 and 9 the padded page, 7 and 11 the Body or
                    // page, 3 none with the absolute origin, 10 the padded page measured from its
                    // right, anything else the page edges.
                    IAttributeValue horizontalRelative = properties.MsoPositionHorizontalRelative.GetAttribute(Source2);
                    if (horizontalRelative != null)
                    {
                        switch (horizontalRelative.Type)
                        {
                            case 5:
                            case 9:
                                horizontal = GetParent(ElementKind.Page);
                                bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                                bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                                origin[Side.Left] = horizontal.Origin[Side.Left];
                                break;
                            case 7:
                            case 11:
                                horizontal = GetParent(ElementKind.Body) ?? GetParent(ElementKind.Page);
                                // For type 7, a Marker ancestor aligned anywhere but Start
                                // switches the reference to the page.
                                if (((ReportItemBox)GetParent(ElementKind.Marker)).VerticalAlignment != Dalronia.Anchor.Start && horizontalRelative.Type == 7)
                                {
                                    horizontal = GetParent(ElementKind.Page);
                                }
                                bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                origin[Side.Left] = horizontal.Origin[Side.Left];
                                break;
                            case 3:
                                bounds[Side.Left] = bounds[Side.Right] = 0d;
                                origin[Side.Left] = ComputeAbsoluteOrigin()[Side.Left];
                                break;
                            case 10:
                                horizontal = GetParent(ElementKind.Page);
                                bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                                bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                                origin[Side.Left] = horizontal.Origin[Side.Left];
                                // The left offset is counted from the right: padded 0 to 612,
                                // offset -100 and a right decoration of 72 give 612 - 100 - 72 =
                                // 440.
                                offsets[Side.Left] = bounds[Side.Right] - bounds[Side.Left] + offsets[Side.Left] - ((FixedLength)horizontal.Metrics.Decorations[Side.Right]).Length;
                                break;
                            default:
                                horizontal = GetParent(ElementKind.Page);
                                bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                origin[Side.Left] = horizontal.Origin[Side.Left];
                                break;
                        }
                    }
                    else
                    {
                        // Without a horizontal relative attribute, the Field2 ancestor is used, or
                        // a Body with source hash 6036 or 5436 whose padded left is smaller,
                        // except for code 3046.
                        horizontal = GetParent(ElementKind.Field2);
                        if (GetParent(ElementKind.Body) != null)
                        {
                            if (GetParent(ElementKind.Body).Content.source.Name.LocalNameHash == 6036 || GetParent(ElementKind.Body).Content.source.Name.LocalNameHash == 5436)
                            {
                                if (GetParent(ElementKind.Body).Metrics.PaddedEdges[Side.Left] < horizontal.Metrics.PaddedEdges[Side.Left] && Source2.Name.LocalName.Code != 3046)
                                {
                                    horizontal = GetParent(ElementKind.Body);
                                }
                            }
                        }

                        bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                        bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                        // When that box has no origin of its own, its parent's is used.
                        if (!Double.IsNaN(horizontal.Origin[Side.Left]))
                        {
                            origin[Side.Left] = horizontal.Origin[Side.Left];
                        }
                        else
                        {
                            origin[Side.Left] = horizontal.Parent.Origin[Side.Left];
                        }
                    }

                    // Alignment 5 places the item left, 10 right and 2 centred, with the item's
                    // border line as its width: span 468 and width 100 give 0, 368 and 184.
                    if (properties.MsoPositionHorizontal.GetAttribute(Source2) != null)
                    {
                        switch (properties.MsoPositionHorizontal.GetAttribute(Source2).Type)
                        {
                            case 5:
                                offsets[Side.Left] = 0d;
                                break;
                            case 10:
                                offsets[Side.Left] = bounds.GetSpan(Side.Left) - BorderLines[Edges.Left].Middle;
                                break;
                            case 2:
                                offsets[Side.Left] = bounds.GetSpan(Side.Left) / 2d - BorderLines[Edges.Left].Middle / 2d;
                                break;
                        }
                    }

                    // A positive left percent, counted in thousandths of the span, replaces the
                    // offset: 250 of 468 gives 117.
                    if (properties.MsoLeftPercent.GetAttribute(Source2) != null && ((LengthAttribute)properties.MsoLeftPercent.GetAttribute(Source2)).GetLength(AttributeKind.None, null, null) > 0d)
                    {
                        offsets[Side.Left] = bounds.GetSpan(Side.Left) / 1000d * ((LengthAttribute)properties.MsoLeftPercent.GetAttribute(Source2)).GetLength(AttributeKind.None, null, null);
                    }

                    IAttributeValue verticalRelative = properties.MsoPositionVerticalRelative.GetAttribute(Source2);
                    if (verticalRelative != null)
                    {
                        switch (verticalRelative.Type)
                        {
                            // Types 8 and 10 leave the vertical bounds and origin unset.
                            case 8:
                            case 10:
                                break;
                            case 12:
                                vertical = GetParent(ElementKind.Page);
                                bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                origin[Side.Top] = vertical.Origin[Side.Top];
                                break;
                            // Type 9 uses the page, but inside a text box without layout flow it
                            // uses the Body, unless the source part's type id is 108 or 105, the
                            // code is 4737 and child 117443164 exists.
                            case 9:
                                vertical = GetParent(ElementKind.Page);
                                if (IsInsideTextBox() && HasNoLayoutFlow())
                                {
                                    // The part is read from sourceElement's Info.UserData, the
                                    // field that Source2 fills.
                                    PackagePart part = (PackagePart)sourceElement.Info.UserData;
                                    Boolean keepPage = part != null
                                        && (part.Type.Id == 108 || part.Type.Id == 105)
                                        && sourceElement.Name.LocalName.Code == 4737 && sourceElement.FindChild(117443164) != null;
                                    if (!keepPage)
                                    {
                                        vertical = GetParent(ElementKind.Body);
                                    }
                                }
                                bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                origin[Side.Top] = vertical.Origin[Side.Top];
                                break;
                            case 6:
                                bounds[Side.Top] = bounds[Side.Bottom] = 0d;
                                origin[Side.Top] = ComputeAbsoluteOrigin()[Side.Top];
                                break;
                            // Type 7 uses the page edges. Without a vertical position attribute
                            // the origin comes from the Marker, and a top-docked Marker with a set
                            // top offset also supplies the bounds and adds its span to that
                            // offset.
                            case 7:
                                vertical = GetParent(ElementKind.Page);
                                bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                                bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                                if (properties.MsoPositionVertical.GetAttribute(Source2) == null)
                                {
                                    vertical = GetParent(ElementKind.Marker);
                                    if (vertical.RuntimeState.Grid.DockingModeProperty == Dalronia.Anchor.Top && !Double.IsNaN(offsets[Side.Top]))
                                    {
                                        vertical = GetParent(ElementKind.Marker);
                                        bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                                        bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                                        offsets[Side.Top] += vertical.Metrics.Edges.GetSpan(Side.Top);
                                    }
                                }
                                origin[Side.Top] = vertical.Origin[Side.Top];
                                break;
                            case 1:
                                vertical = GetParent(ElementKind.Page);
                                bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                origin[Side.Top] = vertical.Origin[Side.Top];
                                // Type 1 counts the top offset from the bottom of the padded page,
                                // as horizontal type 10 does from the right.
                                offsets[Side.Top] = bounds[Side.Top] - bounds[Side.Bottom] + offsets[Side.Top] - ((FixedLength)vertical.Metrics.Decorations[Side.Bottom]).Length;
                                break;
                            // Type 11 uses the Frame ancestor. A transparent item laid out with a
                            // state takes its top bound from the root stage owner's over edge less
                            // the length measured without that frame, and the origin moves by the
                            // frame's Clear property.
                            case 11:
                                vertical = GetParent(ElementKind.Frame);
                                if (Definition.Transparent && state != null)
                                {
                                    bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLengthExcluding(-1d, vertical);
                                }
                                else
                                {
                                    bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                }
                                bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                Double clearance = vertical.GetProperty<Double>(PropertyKey.Clear, 0d);
                                origin[Side.Top] = vertical.Origin[Side.Top] + clearance;
                                break;
                        }
                    }
                    else if (GetParent(ElementKind.Body) != null && GetParent(ElementKind.Body).Content.source != null && GetParent(ElementKind.Body).Content.source.Name.LocalNameHash == 6036)
                    {
                        // Without a vertical relative attribute, a Body with source hash 6036 is
                        // the reference; otherwise the Frame ancestor, as for type 11 but with no
                        // Clear shift.
                        vertical = GetParent(ElementKind.Body);
                        bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                        bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                        origin[Side.Top] = vertical.Origin[Side.Top];
                    }
                    else
                    {
                        vertical = GetParent(ElementKind.Frame);
                        if (Definition.Transparent && state != null)
                        {
                            bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLengthExcluding(-1d, vertical);
                        }
                        else
                        {
                            bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                        }
                        bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                        origin[Side.Top] = vertical.Origin[Side.Top];
                    }

                    // Vertical alignment: 12 top, 1 bottom and 2 centred, as for the horizontal
                    // rule. A positive top percent then replaces the offset in thousandths of the
                    // span.
                    if (properties.MsoPositionVertical.GetAttribute(Source2) != null)
                    {
                        switch (properties.MsoPositionVertical.GetAttribute(Source2).Type)
                        {
                            case 12:
                                offsets[Side.Top] = 0d;
                                break;
                            case 1:
                                offsets[Side.Top] = bounds.GetSpan(Side.Top) - BorderLines[Edges.Top].Middle;
                                break;
                            case 2:
                                offsets[Side.Top] = bounds.GetSpan(Side.Top) / 2d - BorderLines[Edges.Top].Middle / 2d;
                                break;
                        }
                    }

                    if (properties.MsoTopPercent.GetAttribute(Source2) != null && ((LengthAttribute)properties.MsoTopPercent.GetAttribute(Source2)).GetLength(AttributeKind.None, null, null) > 0d)
                    {
                        offsets[Side.Top] = bounds.GetSpan(Side.Top) / 1000d * ((LengthAttribute)properties.MsoTopPercent.GetAttribute(Source2)).GetLength(AttributeKind.None, null, null);
                    }

                    // Code 3046 takes its offsets from the smaller coordinates of its two endpoint
                    // attributes: from (10, 50) to (80, 20) gives left 10 and top 20.
                    if (Source2.Name.LocalName.Code == 3046)
                    {
                        AttributePair from = Source2.Attributes.Get(2294) as AttributePair;
                        AttributePair to = Source2.Attributes.Get(5607) as AttributePair;
                        if (from != null && to != null)
                        {
                            offsets[Side.Top] = Math.Min(from.Y.GetLength(AttributeKind.Percent, null, null), to.Y.GetLength(AttributeKind.Percent, null, null));
                            offsets[Side.Left] = Math.Min(from.X.GetLength(AttributeKind.Percent, null, null), to.X.GetLength(AttributeKind.Percent, null, null));
                        }
                    }

                    // Inside a Body whose source is missing or not hash 6036, a transparent item's
                    // negative offsets become 0 on every side.
                    if (GetParent(ElementKind.Body) != null)
                    {
                        if (GetParent(ElementKind.Body).Content.source == null || GetParent(ElementKind.Body).Content.source.Name.LocalNameHash != 6036)
                        {
                            if (Definition.Transparent)
                            {
                                foreach (Side side in DockingHelper.ClockwiseSides)
                                {
                                    if (offsets[side] < 0d)
                                    {
                                        offsets[side] = 0d;
                                    }
                                }
                            }
                        }
                    }

                    // The Remaining shift stored by ProcessElement comes off the top offset while
                    // the Marker's Top metric is less than the frame origin, less the frame's
                    // Bottom metric, plus that shift. A NaN shift changes nothing.
                    Area marker = GetParent(ElementKind.Marker);
                    Area frame = GetParent(ElementKind.Frame);
                    Double shift = marker.RuntimeState.Remaining;
                    if (!Double.IsNaN(shift) && marker.Metrics[Edges.Top] < frame.Origin.Y - frame.Metrics[Edges.Bottom] + shift)
                    {
                        offsets[Side.Top] -= shift;
                    }
                    return bounds;
                }

                // Code 1700 reads positions from child elements: the text of child 268439545 is
                // divided by 12700, so 914400 gives 72. Attribute 4371 of each position child
                // picks the reference box; the frame child and both position children must exist.
                case 1700:
                {
                    DocumentElement2 frame = Source2.FindChild(268435618);
                    DocumentElement2 horizontalPosition = frame.FindChild(268439543);
                    DocumentElement2 verticalPosition = frame.FindChild(268439544);

                    if (horizontalPosition.FindChild(268439545) != null)
                    {
                        offsets[Side.Left] = Double.Parse(((TextElement)horizontalPosition.FindChild(268439545).Children3[0]).Text) / 12700d;
                    }
                    if (verticalPosition.FindChild(268439545) != null)
                    {
                        offsets[Side.Top] = Double.Parse(((TextElement)verticalPosition.FindChild(268439545).Children3[0]).Text) / 12700d;
                    }

                    switch (horizontalPosition.Attributes[4371].Type)
                    {
                        case 3:
                        case 6:
                            horizontal = GetParent(ElementKind.Page);
                            bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                            bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                            origin[Side.Left] = horizontal.Origin[Side.Left];
                            break;
                        case 1:
                            horizontal = GetParent(ElementKind.Body);
                            if (horizontal == null)
                            {
                                horizontal = GetParent(ElementKind.Field2);
                            }
                            bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                            bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                            origin[Side.Left] = horizontal.Origin[Side.Left];
                            break;
                        case 4:
                            horizontal = GetParent(ElementKind.Page);
                            bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                            bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                            origin[Side.Left] = horizontal.Origin[Side.Left];
                            break;
                        // Type 8 here, and vertical type 2 below, use no reference box and take
                        // the absolute origin.
                        case 8:
                            bounds[Side.Left] = bounds[Side.Right] = 0d;
                            origin[Side.Left] = ComputeAbsoluteOrigin()[Side.Left];
                            break;
                        // Type 7 counts from the right of the padded page, like type 10 for the
                        // nine shape codes.
                        case 7:
                            horizontal = GetParent(ElementKind.Page);
                            bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                            bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                            origin[Side.Left] = horizontal.Origin[Side.Left];
                            offsets[Side.Left] = bounds[Side.Right] - bounds[Side.Left] + offsets[Side.Left] - ((FixedLength)horizontal.Metrics.Decorations[Side.Right]).Length;
                            break;
                    }

                    // Vertical types 7 and 5 use the padded page, 3 the page edges, 8 the padded
                    // page counted from its bottom, 6 the Frame ancestor.
                    switch (verticalPosition.Attributes[4371].Type)
                    {
                        case 7:
                            vertical = GetParent(ElementKind.Page);
                            bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                            bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                            origin[Side.Top] = vertical.Origin[Side.Top];
                            break;
                        case 5:
                            vertical = GetParent(ElementKind.Page);
                            bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                            bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                            origin[Side.Top] = vertical.Origin[Side.Top];
                            break;
                        case 2:
                            // This type subtracts the full measured length, without leaving out a
                            // frame.
                            if (Definition.Transparent && state != null)
                            {
                                bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLength(-1d);
                            }
                            else
                            {
                                bounds[Side.Top] = 0d;
                            }
                            bounds[Side.Bottom] = 0d;
                            origin[Side.Top] = ComputeAbsoluteOrigin()[Side.Top];
                            break;
                        case 3:
                            vertical = GetParent(ElementKind.Page);
                            bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                            bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                            origin[Side.Top] = vertical.Origin[Side.Top];
                            break;
                        case 8:
                            vertical = GetParent(ElementKind.Page);
                            bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                            bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                            origin[Side.Top] = vertical.Origin[Side.Top];
                            offsets[Side.Top] = bounds[Side.Top] - bounds[Side.Bottom] + offsets[Side.Top] - ((FixedLength)vertical.Metrics.Decorations[Side.Bottom]).Length;
                            break;
                        case 6:
                            vertical = GetParent(ElementKind.Frame);
                            if (Definition.Transparent && state != null)
                            {
                                bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLengthExcluding(-1d, vertical);
                            }
                            else
                            {
                                bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                            }
                            bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                            origin[Side.Top] = vertical.Origin[Side.Top];
                            break;
                    }

                    // A text alignment child replaces the numeric offset: left, right and center
                    // across, top, bottom and center down, with the item's border line as its
                    // size.
                    if (horizontalPosition.FindChild(268435546) != null)
                    {
                        switch (((TextElement)horizontalPosition.FindChild(268435546).Children3[0]).Text)
                        {
                            case "left":
                                offsets[Side.Left] = 0d;
                                break;
                            case "right":
                                offsets[Side.Left] = bounds.GetSpan(Side.Left) - BorderLines[Edges.Left].Middle;
                                break;
                            case "center":
                                offsets[Side.Left] = bounds.GetSpan(Side.Left) / 2d - BorderLines[Edges.Left].Middle / 2d;
                                break;
                        }
                    }

                    if (verticalPosition.FindChild(268435546) != null)
                    {
                        switch (((TextElement)verticalPosition.FindChild(268435546).Children3[0]).Text)
                        {
                            case "top":
                                offsets[Side.Top] = 0d;
                                break;
                            case "bottom":
                                offsets[Side.Top] = bounds.GetSpan(Side.Top) - BorderLines[Edges.Top].Middle;
                                break;
                            case "center":
                                offsets[Side.Top] = bounds.GetSpan(Side.Top) / 2d - BorderLines[Edges.Top].Middle / 2d;
                                break;
                        }
                    }

                    return bounds;
                }

                // Code 5407 reads a position element whose numbers are divided by 20, so 1440
                // gives 72. Without that element the base decides.
                case 5407:
                {
                    DocumentElement2 position = Source2.SelectSingleNode(new int[] { 486544684, 486544683 });
                    if (position != null)
                    {
                        if (!Double.IsNaN(position.GetLength(486544688)))
                        {
                            offsets[Side.Left] = position.GetLength(486544688) / 20d;
                        }
                        if (!Double.IsNaN(position.GetLength(486544690)))
                        {
                            offsets[Side.Top] = position.GetLength(486544690) / 20d;
                        }
                        // Under a parent with hash 5436, a negative top offset becomes 0.
                        if (Content.source.Parent.Name.LocalNameHash == 5436 && offsets[Side.Top] < 0d)
                        {
                            offsets[Side.Top] = 0d;
                        }

                        // Page edges are the vertical default; attribute 486545166 type 1 picks
                        // the padded page, 3 the page edges and 2 the parent or Frame ancestor.
                        vertical = GetParent(ElementKind.Page);
                        bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                        bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                        origin[Side.Top] = vertical.Origin[Side.Top];

                        if (position.Attributes[486545166] != null)
                        {
                            switch (position.Attributes[486545166].Type)
                            {
                                case 1:
                                    vertical = GetParent(ElementKind.Page);
                                    bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                    bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                                case 3:
                                    vertical = GetParent(ElementKind.Page);
                                    bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                                    bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                                case 2:
                                    // A transparent box in a breakable parent uses that parent;
                                    // any other uses the Frame ancestor.
                                    vertical = Definition.Transparent && Parent.Definition.breakable ? Parent : GetParent(ElementKind.Frame);
                                    if (Definition.Transparent && state != null)
                                    {
                                        bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLengthExcluding(-1d, vertical);
                                    }
                                    else
                                    {
                                        bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                    }
                                    bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                            }
                        }

                        if (position.Attributes[486544691] != null)
                        {
                            // Free height is the reference's span less this box's padded span: 700
                            // less 100 gives 600, so type 6 sets 600, type 1 sets 300 and type 5
                            // sets 0.
                            Double freeHeight = vertical.Metrics.edges.GetSpan(Side.Top) - Metrics.PaddedEdges.GetSpan(Edges.Top);
                            switch (position.Attributes[486544691].Type)
                            {
                                case 5:
                                    offsets[Side.Top] = 0d;
                                    break;
                                case 6:
                                    offsets[Side.Top] = freeHeight;
                                    break;
                                case 1:
                                    offsets[Side.Top] = freeHeight / 2d;
                                    break;
                            }
                        }

                        // With neither top nor bottom offset set, the item goes to the top.
                        if (Double.IsNaN(offsets[Side.Top]) && Double.IsNaN(offsets[Side.Bottom]))
                        {
                            offsets[Side.Top] = 0d;
                        }

                        horizontal = GetParent(ElementKind.Page);
                        bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                        bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                        origin[Side.Left] = horizontal.Origin[Side.Left];

                        if (position.Attributes[486541812] != null)
                        {
                            switch (position.Attributes[486541812].Type)
                            {
                                case 1:
                                    horizontal = GetParent(ElementKind.Body) ?? GetParent(ElementKind.Page);
                                    bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                                    bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                                case 3:
                                    horizontal = GetParent(ElementKind.Page);
                                    bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                    bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                                case 2:
                                    horizontal = GetParent(ElementKind.Field2);
                                    bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                    bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                            }
                        }

                        // Horizontal alignment applies only once this box has a positive width:
                        // type 2 sets the left offset to 0, 4 the right offset to 0, and 5 centres
                        // in half the free width.
                        if (position.Attributes[486544689] != null && Metrics.edges.GetSpan(Side.Left) > 0d)
                        {
                            Double freeWidth = horizontal.Metrics.PaddedEdges.GetSpan(Side.Left) - Metrics.PaddedEdges.GetSpan(Edges.Left);
                            switch (position.Attributes[486544689].Type)
                            {
                                case 2:
                                    offsets[Side.Left] = 0d;
                                    break;
                                case 4:
                                    offsets[Side.Right] = 0d;
                                    break;
                                case 5:
                                    offsets[Side.Left] = freeWidth / 2d;
                                    break;
                            }
                        }

                        // With neither left nor right set, left becomes 0; NaN origin coordinates
                        // also become 0.
                        if (Double.IsNaN(offsets[Side.Left]) && Double.IsNaN(offsets[Side.Right]))
                        {
                            offsets[Side.Left] = 0d;
                        }

                        if (Double.IsNaN(origin.X))
                        {
                            origin.X = 0d;
                        }
                        if (Double.IsNaN(origin.Y))
                        {
                            origin.Y = 0d;
                        }
                        return bounds;
                    }
                    break;
                }

                // Code 2230 fills the Marker's box; its top offset is the Marker's span less the
                // spans of the Field2 ancestor's outlines keyed at or above this content's id.
                // Span 200 with outlines keyed 5 and 8 of spans 30 and 20, and id 6, gives 180.
                case 2230:
                {
                    vertical = GetParent(ElementKind.Marker);
                    horizontal = GetParent(ElementKind.Marker);
                    bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                    bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                    bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                    bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                    origin.X = 0d;
                    origin.Y = 0d;
                    offsets[Side.Top] = vertical.Metrics.edges.GetSpan(Side.Top);
                    offsets[Side.Left] = 0d;

                    IntDictionary<Thickness> outlines = GetParent(ElementKind.Field2).GetProperty<IntDictionary<Thickness>>(PropertyKey.Outlines, null);
                    if (outlines != null)
                    {
                        foreach (KeyValuePair<Int32, Thickness> entry in outlines)
                        {
                            if (entry.Key >= Content.Id)
                            {
                                offsets[Side.Top] -= entry.Value.GetSpan(Side.Top);
                            }
                        }
                    }
                    return bounds;
                }

                // Codes 2366 and 4023 use the edges of the first Row among the parent's child
                // frames, or the page, with the parent's origin and the content's width and height
                // as offsets.
                case 2366:
                case 4023:
                {
                    Area sibling = FindSibling(ElementKind.Row) ?? GetParent(ElementKind.Page);
                    bounds = sibling.Metrics.edges.Clone();
                    origin = Parent.Origin;
                    offsets[Side.Left] = StyleProperties.GetWidth(Content);
                    offsets[Side.Top] = StyleProperties.GetHeight(Content);
                    return bounds;
                }

                // Code 5680 keeps the base bounds but zeroes the origin and sets the offsets to 0,
                // NaN, NaN, 0 in the Thickness constructor's order.
                case 5680:
                {
                    Thickness result = base.ResolveBounds(out offsets, out origin, state);
                    origin = new Vector2D(0d, 0d);
                    offsets = new Thickness(0d, Double.NaN, Double.NaN, 0d);
                    return result;
                }

                // Code 6036 follows code 5407 using a frame-properties element, except that
                // attribute 486545355 replaces 486544690 for the top, vertical type 2 copies a NaN
                // bottom from the top, horizontal type 4 sets the left to the full free width, and
                // attribute 486540975 can fix both offsets.
                case 6036:
                {
                    DocumentElement2 frameProperties = Source2.SelectSingleNode(new int[] { 486543138, 486543359, 486541553 });
                    if (frameProperties != null)
                    {
                        if (frameProperties.Attributes[486545321] != null)
                        {
                            offsets[Side.Left] = ((NumberAttribute)frameProperties.Attributes[486545321]).Number / 20d;
                        }
                        if (frameProperties.Attributes[486544690] != null)
                        {
                            offsets[Side.Top] = ((NumberAttribute)frameProperties.Attributes[486544690]).Number / 20d;
                        }
                        if (frameProperties.Attributes[486545355] != null)
                        {
                            offsets[Side.Top] = ((NumberAttribute)frameProperties.Attributes[486545355]).Number / 20d;
                        }

                        vertical = GetParent(ElementKind.Page);
                        bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                        bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                        origin[Side.Top] = vertical.Origin[Side.Top];

                        // Vertical references as for code 5407: 1 the padded page, 3 the page
                        // edges, 2 the parent or Frame ancestor.
                        if (frameProperties.Attributes[486545140] != null)
                        {
                            switch (frameProperties.Attributes[486545140].Type)
                            {
                                case 1:
                                    vertical = GetParent(ElementKind.Page);
                                    bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                    bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                                case 3:
                                    vertical = GetParent(ElementKind.Page);
                                    bounds[Side.Top] = vertical.Metrics.Edges[Side.Top];
                                    bounds[Side.Bottom] = vertical.Metrics.Edges[Side.Bottom];
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                                case 2:
                                    vertical = Definition.Transparent && Parent.Definition.breakable ? Parent : GetParent(ElementKind.Frame);
                                    if (Definition.Transparent && state != null)
                                    {
                                        bounds[Side.Top] = ((Area)state.Context.RootStage.owner).Metrics[Edges.Over] - state.Context.MeasureLengthExcluding(-1d, vertical);
                                    }
                                    else
                                    {
                                        bounds[Side.Top] = vertical.Metrics.PaddedEdges[Side.Top];
                                    }
                                    bounds[Side.Bottom] = vertical.Metrics.PaddedEdges[Side.Bottom];
                                    if (Double.IsNaN(bounds[Side.Bottom]))
                                    {
                                        bounds[Side.Bottom] = bounds[Side.Top];
                                    }
                                    origin[Side.Top] = vertical.Origin[Side.Top];
                                    break;
                            }
                        }

                        horizontal = GetParent(ElementKind.Page);
                        bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                        bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                        origin[Side.Left] = horizontal.Origin[Side.Left];

                        // Horizontal types 1, 3 and 2 pick the padded Body or page, the page
                        // edges, or the Field2 ancestor, as for code 5407.
                        if (frameProperties.Attributes[486541695] != null)
                        {
                            switch (frameProperties.Attributes[486541695].Type)
                            {
                                case 1:
                                    horizontal = GetParent(ElementKind.Body) ?? GetParent(ElementKind.Page);
                                    bounds[Side.Left] = horizontal.Metrics.PaddedEdges[Side.Left];
                                    bounds[Side.Right] = horizontal.Metrics.PaddedEdges[Side.Right];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                                case 3:
                                    horizontal = GetParent(ElementKind.Page);
                                    bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                    bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                                case 2:
                                    horizontal = GetParent(ElementKind.Field2);
                                    bounds[Side.Right] = horizontal.Metrics.Edges[Side.Right];
                                    bounds[Side.Left] = horizontal.Metrics.Edges[Side.Left];
                                    origin[Side.Left] = horizontal.Origin[Side.Left];
                                    break;
                            }
                        }

                        if (frameProperties.Attributes[486545325] != null)
                        {
                            Double freeWidth = horizontal.Metrics.edges.GetSpan(Side.Left) - Metrics.PaddedEdges.GetSpan(Edges.Left);
                            switch (frameProperties.Attributes[486545325].Type)
                            {
                                case 2:
                                    offsets[Side.Left] = 0d;
                                    break;
                                case 4:
                                    offsets[Side.Left] = freeWidth;
                                    break;
                                case 5:
                                    offsets[Side.Left] = freeWidth / 2d;
                                    break;
                            }
                        }

                        if (frameProperties.Attributes[486540975] != null)
                        {
                            switch (frameProperties.Attributes[486540975].Type)
                            {
                                case 3:
                                    offsets[Side.Left] = 0d;
                                    offsets[Side.Top] = 0d;
                                    break;
                                case 1:
                                    // Type 1 puts the item at left 53 and top 3; type 3 at 0 and
                                    // 0.
                                    offsets[Side.Left] = 53d;
                                    offsets[Side.Top] = 3d;
                                    break;
                            }
                        }

                        // Vertical alignment: 6 sets the bottom offset to 0, 5 the top to 0, and 1
                        // centres in the free height.
                        if (frameProperties.Attributes[486545359] != null)
                        {
                            switch (frameProperties.Attributes[486545359].Type)
                            {
                                case 6:
                                    offsets[Side.Bottom] = 0d;
                                    break;
                                case 5:
                                    offsets[Side.Top] = 0d;
                                    break;
                                case 1:
                                    Double freeHeight = vertical.Metrics.edges.GetSpan(Side.Top) - Metrics.PaddedEdges.GetSpan(Edges.Top);
                                    offsets[Side.Top] = freeHeight / 2d;
                                    break;
                            }
                        }

                        if (Double.IsNaN(origin.X))
                        {
                            origin.X = 0d;
                        }
                        if (Double.IsNaN(origin.Y))
                        {
                            origin.Y = 0d;
                        }
                        return bounds;
                    }
                    break;
                }

                // Code 4877 fills the page edges with zero begin and end offsets. The parent's
                // hash picks whether the over or the under offset is 0, and the origin sits at the
                // negated bottom edge.
                case 4877:
                {
                    switch (ParentSource.Name.LocalNameHash)
                    {
                        case 1896:
                        case 2082:
                        case 3729:
                            offsets[Edges.Over] = 0d;
                            break;
                        case 1895:
                        case 2081:
                        case 3728:
                            offsets[Edges.Under] = 0d;
                            break;
                    }
                    offsets[Edges.Begin] = 0d;
                    offsets[Edges.End] = 0d;
                    bounds = GetParent(ElementKind.Page).Metrics.edges;
                    origin = new Vector2D(0d, -bounds[Edges.Bottom]);
                    return bounds;
                }

                default:
                    return base.ResolveBounds(out offsets, out origin, state);
            }

            // Reached when code 5407 or 6036 has no position element.
            return base.ResolveBounds(out offsets, out origin, state);
        }

        /// <summary>
        /// True when the content's source or any ancestor of it has local name code 5436; the node
        /// itself counts.
        /// </summary>
        private Boolean IsInsideTextBox()
        {
            if (Content != null)
            {
                for (IXmlNode node = Content.source; node != null; node = node.Parent)
                {
                    if (node.Name.LocalName.Code == 5436)
                    {
                        return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// True unless the source's child 117445980 carries a LayoutFlow attribute; no content or
        /// no source also gives true.
        /// </summary>
        private Boolean HasNoLayoutFlow()
        {
            if (Content != null && Content.source != null)
            {
                DocumentElement2 properties = ((DocumentElement2)Content.source).FindChild(117445980);
                if (properties != null && Context.PublisherSettings.XmlIndex.LayoutFlow.GetAttribute(properties) != null)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// First child frame of the parent with the given kind, or null.
        /// </summary>
        private Area FindSibling(ElementKind kind)
        {
            if (Parent != null && Parent.ChildFrames != null)
            {
                foreach (Area sibling in Parent.ChildFrames)
                {
                    if (sibling.Definition.type == kind)
                        return sibling;
                }
            }

            return null;
        }

        /// <summary>
        /// Adds the wrap distances around this box to info.Lengths and sets the wrap stream, then
        /// moves the box down past any line segments it overlaps.
        /// </summary>
        protected override void SetupLayoutBounds(AnchorInfo info)
        {
            // The base setup runs first, so the distances below add to its values.
            base.SetupLayoutBounds(info);
            Double left, right, top, bottom;
            PropertyTable properties = Context.PublisherSettings.XmlIndex;

            if (this.Definition.Type == ElementKind.Row)
            {
                DocumentElement2 position = Source2.SelectSingleNode(new int[] { 486544684, 486544683 });

                // Row distances come from the position element, divided by 20, and a missing value
                // adds 0; Rows must have the position element.
                left = position.GetLength(486542257) / 20d;
                right = position.GetLength(486543723) / 20d;
                top = position.GetLength(486544880) / 20d;
                bottom = position.GetLength(486539883) / 20d;

                info.Lengths[Edges.Top] += Double.IsNaN(top) ? 0d : top;

                info.Lengths[Edges.Left] += Double.IsNaN(left) ? 0d : left;
                // A negative left or right decoration is added back as distance: -5 adds 5.
                if (((FixedLength)Metrics.decorations[Edges.Left]).Length < 0d)
                    info.Lengths[Edges.Left] -= ((FixedLength)Metrics.decorations[Edges.Left]).Length;

                info.Lengths[Edges.Right] += Double.IsNaN(right) ? 0d : right;
                if (((FixedLength)Metrics.decorations[Edges.Right]).Length < 0d)
                    info.Lengths[Edges.Right] -= ((FixedLength)Metrics.decorations[Edges.Right]).Length;

                info.Lengths[Edges.Bottom] += Double.IsNaN(bottom) ? 0d : bottom;
            }

            if (this.Definition.Type == ElementKind.Body)
            {
                // A Body wraps only vertically when the formatter needs a wrapper for its content,
                // and on all sides otherwise; source code 6036 adds 5 on the left.
                if (Context.NeedsWrapper(this.Content))
                    info.Stream = LengthUnit.Vertical;
                else
                    info.Stream = LengthUnit.All;

                if (Source2.Name.LocalName.Code == 6036)
                {
                    info.Lengths[Edges.Left] += 5d;
                }
            }

            if (this.Definition.Type == ElementKind.Image)
            {
                switch (Source2.Name.LocalName.Code)
                {
                    // Code 1700 adds two sets of distances, each divided by 12700: from the frame
                    // child and from its wrap child. A missing value adds 0.
                    case 1700:
                        DocumentElement2 frame = Source2.SelectSingleNode(new int[] { 268435618 });
                        if (frame != null)
                        {
                            left = frame.GetLength(1589) / 12700d;
                            right = frame.GetLength(1590) / 12700d;
                            top = frame.GetLength(1592) / 12700d;
                            bottom = frame.GetLength(1588) / 12700d;

                            info.Lengths[Edges.Top] += Double.IsNaN(top) ? 0d : top;
                            info.Lengths[Edges.Left] += Double.IsNaN(left) ? 0d : left;
                            info.Lengths[Edges.Right] += Double.IsNaN(right) ? 0d : right;
                            info.Lengths[Edges.Bottom] += Double.IsNaN(bottom) ? 0d : bottom;
                        }

                        DocumentElement2 wrap = Source2.SelectSingleNode(new int[] { 268435618, 268437222 });
                        if (wrap != null)
                        {
                            left = wrap.GetLength(2895) / 12700d;
                            right = wrap.GetLength(4254) / 12700d;
                            top = wrap.GetLength(5302) / 12700d;
                            bottom = wrap.GetLength(361) / 12700d;

                            info.Lengths[Edges.Top] += Double.IsNaN(top) ? 0d : top;
                            info.Lengths[Edges.Left] += Double.IsNaN(left) ? 0d : left;
                            info.Lengths[Edges.Right] += Double.IsNaN(right) ? 0d : right;
                            info.Lengths[Edges.Bottom] += Double.IsNaN(bottom) ? 0d : bottom;
                        }
                        break;
                    case 1213:
                    case 2384:
                    case 2647:
                    case 3046:
                    case 3860:
                    case 4083:
                    case 4305:
                    case 4482:
                    case 4737:
                        // The nine shape codes read wrap distances from attributes; a missing left
                        // or right defaults to 9, a missing top or bottom to 0.
                        LengthAttribute wrapLeft = (LengthAttribute)Source2.Attributes[(AttributeDefinition)properties.MsoWrapDistanceLeft];
                        LengthAttribute wrapRight = (LengthAttribute)Source2.Attributes[(AttributeDefinition)properties.MsoWrapDistanceRight];
                        LengthAttribute wrapTop = (LengthAttribute)Source2.Attributes[(AttributeDefinition)properties.MsoWrapDistanceTop];
                        LengthAttribute wrapBottom = (LengthAttribute)Source2.Attributes[(AttributeDefinition)properties.MsoWrapDistanceBottom];

                        left = wrapLeft == null ? Double.NaN : wrapLeft.GetLength(AttributeKind.Percent, null, null);
                        right = wrapRight == null ? Double.NaN : wrapRight.GetLength(AttributeKind.Percent, null, null);
                        bottom = wrapBottom == null ? Double.NaN : wrapBottom.GetLength(AttributeKind.Percent, null, null);
                        top = wrapTop == null ? Double.NaN : wrapTop.GetLength(AttributeKind.Percent, null, null);

                        // When child 553654157 has attribute 5695 of type 4, the box wraps only
                        // vertically, and if a descendant exists at the given path a missing top
                        // or bottom becomes 9.36.
                        if (Source2.SelectSingleNode(new int[] { 553654157 }) != null
                            && Source2.SelectSingleNode(new int[] { 553654157 }).Attributes[5695] != null
                            && Source2.SelectSingleNode(new int[] { 553654157 }).Attributes[5695].Type == 4)
                        {
                            info.Stream = LengthUnit.Vertical;
                            if (Source2.SelectSingleNode(new int[] { 117445980, 486544947, 486544671 }) != null)
                            {
                                top = Double.IsNaN(top) ? 9.36 : top;
                                bottom = Double.IsNaN(bottom) ? 9.36 : bottom;
                            }
                        }

                        info.Lengths[Edges.Top] += Double.IsNaN(top) ? 0d : top;
                        info.Lengths[Edges.Left] += Double.IsNaN(left) ? 9d : left;
                        info.Lengths[Edges.Right] += Double.IsNaN(right) ? 9d : right;
                        info.Lengths[Edges.Bottom] += Double.IsNaN(bottom) ? 0d : bottom;
                        break;
                }
            }

            // A box other than an Image that overlaps earlier line segments of the anchor box is
            // pushed below them. Shifts build up in dictionary order, the top distance shrinks and
            // the bottom grows by the same amount, and the total is stored under this content's
            // id.
            IntDictionary<Thickness> segments = info.Box.GetRunList();
            if (this.Definition.Type != ElementKind.Image && segments != null && segments.Count > 0)
            {
                Double shift = 0d;
                foreach (Thickness segment in segments.Values)
                {
                    shift = ShiftBelowSegment(segment, info.Lengths, info.Box.Edges, shift);
                }

                info.Lengths[Edges.Top] -= shift;
                info.Lengths[Edges.Bottom] += shift;
                info.Box.SetSegmentValue(Content.Id, shift);
            }
        }

        /// <summary>
        /// Chooses the layer for this box from z-order attributes. Boxes without content and
        /// transparent boxes get none; others start from -2 when their Marker is not aligned to
        /// Start, else 0, and add a fraction from the attribute.
        /// </summary>
        protected override LayerPath GetTemplate()
        {
            if (Content == null)
                return null;

            PropertyTable properties = Context.PublisherSettings.XmlIndex;

            Double offset = 0d;
            if (Definition.Transparent)
                return null;

            if (GetParent(ElementKind.Marker) != null && ((ReportItemBox)GetParent(ElementKind.Marker)).VerticalAlignment != Dalronia.Anchor.Start)
                offset = -2d;

            if (Source2 != null)
            {
                switch (Source2.Name.LocalName.Code)
                {
                    case 1213:
                    case 2384:
                    case 2647:
                    case 3046:
                    case 3860:
                    case 4083:
                    case 4305:
                    case 4482:
                    case 4737:
                        IAttributeValue zIndex = properties.ZIndex.GetAttribute(Source2);
                        if (zIndex != null && zIndex.Type == -3)
                        {
                            // Z-index values of type -3 are divided by Int32.MaxValue, so
                            // 1073741824 gives about 0.5 before the offset is added.
                            return LayerPath.Create(((IntegerAttribute)zIndex).Value / 2147483647d + offset);
                        }
                        break;
                    case 1700:
                        if (Source2.SelectSingleNode(new int[] { 268435618 }) != null)
                        {
                            // relativeHeight is read as a length with AttributeKind.None and
                            // divided by Int32.MaxValue like the z-index.
                            IAttributeValue relativeHeight = Source2.SelectSingleNode(new int[] { 268435618 }).Attributes[4372];
                            if (Source2.SelectSingleNode(new int[] { 268435618 }).Attributes[434] != null)
                            {
                                // Attribute 434 of type 4 lowers the layer by 1 more.
                                if (Source2.SelectSingleNode(new int[] { 268435618 }).Attributes[434].Type == 4)
                                {
                                    offset += -1d;
                                }
                            }

                            if (relativeHeight != null)
                            {
                                return LayerPath.Create(((LengthAttribute)relativeHeight).GetLength(AttributeKind.None, null, null) / 2147483647d + offset);
                            }
                        }
                        break;
                    // Code 5407 has no z attribute, so only a non-zero offset sets its layer.
                    case 5407:
                        if (offset != 0d)
                        {
                            return new LayerPath(offset);
                        }
                        break;
                }
            }

            return base.GetTemplate();
        }

        /// <summary>
        /// Boxes with source hash 1700 arrange their content and then join the Marker ancestor's
        /// anchored list; the Contains check keeps repeated calls from adding the box twice.
        /// </summary>
        protected override FormatResult ClipToBounds(CellState state, Dalronia.Formatting.Contents.Positions.ContentPosition start, Dalronia.Formatting.Contents.Positions.ContentPosition end)
        {
            if (Source2 != null)
            {
                if (Source2.Name.LocalNameHash == 1700)
                {
                    this.ArrangeContent(state);

                    Area marker = this.GetParent(ElementKind.Marker);
                    if (marker.RuntimeState.Boxes == null)
                        marker.RuntimeState.Boxes = new List<Area>();

                    if (!marker.RuntimeState.Boxes.Contains(this))
                    {
                        marker.RuntimeState.Boxes.Add(this);
                    }
                }
            }
            return base.ClipToBounds(state, start, end);
        }

        /// <summary>
        /// Builds anchor info for a positioned box: the nearest Body or Field2 ancestor becomes the
        /// anchor box, and the wrap stream follows the source's local name code.
        /// </summary>
        protected override AnchorInfo CreateOptions(CellState state)
        {
            AnchorInfo info = new AnchorInfo();
            Area box = this.Parent;
            while (box != null && box.Definition.type != ElementKind.Body
                && box.Definition.type != ElementKind.Field2)
            {
                box = box.Parent;
            }

            // A box with no such ancestor throws InvalidOperationException.
            if (box == null)
            {
                throw new InvalidOperationException();
            }

            info.Box = box;

            switch (this.Source2.Name.LocalName.Code)
            {
                case 1700:
                    DocumentElement2 frame = this.Source2.SelectSingleNode(new int[] { 268435618 });

                    // For code 1700 each wrap child of the frame sets the stream, so with several
                    // the last wins. Types 1 and 4 wrap all sides, 3 all but Left, 2 all but
                    // Right, and child 6046 wraps only vertically.
                    foreach (DocumentElement2 child in frame.Children3)
                    {
                        switch (child.Name.LocalNameHash)
                        {
                            case 6041:
                            case 6044:
                            case 6045:
                                IAttributeValue wrapText = child.Attributes[6042];
                                switch (wrapText.Type)
                                {
                                    case 1:
                                    case 4:
                                        info.Stream = LengthUnit.All;
                                        break;
                                    case 3:
                                        info.Stream = LengthUnit.Bottom | LengthUnit.Right | LengthUnit.Top;
                                        break;
                                    case 2:
                                        info.Stream = LengthUnit.Left | LengthUnit.Bottom | LengthUnit.Top;
                                        break;
                                }
                                break;
                            case 6046:
                                info.Stream = LengthUnit.Vertical;
                                break;
                        }
                    }
                    break;
                case 5407:
                    info.Stream = LengthUnit.All;
                    break;
                case 1213:
                case 2384:
                case 2647:
                case 3046:
                case 3860:
                case 4083:
                case 4305:
                case 4482:
                case 4737:
                    info.Stream = LengthUnit.All;
                    break;
                case 6036:
                    info.Stream = LengthUnit.All;
                    break;
                // Codes 5407, 6036 and the nine shape codes wrap all sides and 2230 only
                // vertically; other codes keep the stream AnchorInfo starts with.
                case 2230:
                    info.Stream = LengthUnit.Vertical;
                    break;
            }

            return info;
        }

        /// <summary>
        /// Reduces each of the four shifted offsets by the given amount, never below 0, and mirrors
        /// each result as a Border2 with a false flag in the layout's TextSource. 10 less 4 becomes
        /// 6; 3 less 5 becomes 0. Boxes whose default edges are not a ShiftedRect are left alone.
        /// </summary>
        protected override void SetOffsets(Double begin, Double end, Double over, Double under)
        {
            ShiftedRect rect = Metrics.DefaultEdges as ShiftedRect;

            if (rect == null)
            {
                return;
            }

            ((BorderedCellLayout)Metrics).TextSource[Parent.Edges.Begin] = new Border2(rect.offsets[Parent.Edges.Begin] = Math.Max(0d, rect.offsets[Parent.Edges.Begin] - begin), false);
            ((BorderedCellLayout)Metrics).TextSource[Parent.Edges.End] = new Border2(rect.offsets[Parent.Edges.End] = Math.Max(0d, rect.offsets[Parent.Edges.End] - end), false);
            ((BorderedCellLayout)Metrics).TextSource[Parent.Edges.Over] = new Border2(rect.offsets[Parent.Edges.Over] = Math.Max(0d, rect.offsets[Parent.Edges.Over] - over), false);
            ((BorderedCellLayout)Metrics).TextSource[Parent.Edges.Under] = new Border2(rect.offsets[Parent.Edges.Under] = Math.Max(0d, rect.offsets[Parent.Edges.Under] - under), false);
        }

        /// <summary>
        /// Stores the style's border for key in border and returns true when there is none. In an
        /// &amp;&amp; chain the first key that has a border stops the chain, and that border stays
        /// in the out variable.
        /// </summary>
        private Boolean IsBorderMissing(Style style, out Border border, Key<BorderSpec> key)
        {
            return (border = (Border)style.Get<BorderSpec>(key)) == null;
        }

        /// <summary>
        /// Fills a table's row sizes, cell borders, spans, width and layout mode from the element
        /// styles. Tables in ExcelMode are left as they are.
        /// </summary>
        protected override void RenderSpecific(Thickness bounds)
        {
            TableCollection table = (TableCollection)this.Content.Children4;

            if (table.ExcelMode)
                return;

            // Head and foot modes become Custom for every table handled here.
            table.HeadMode = TableCollection.CellMode.Custom;
            table.FootMode = TableCollection.CellMode.Custom;

            Style style = Source2.ElementStyle;

            SideSet<Border> noBorders = new SideSet<Border>((Border)null, (Border)null);

            // One size per row, from the row element's style; RowSizes and Elements share the
            // index.
            for (Int32 i = 0; i < table.RowSizes.Length; i++)
            {
                Style rowStyle = ((DocumentElement2)table.Elements[i]).ElementStyle;
                // A row height of 0 is stored as NaN for both limits; 18 sets both to 18.
                Double height = rowStyle.Get<Double>(Keys.Shift);
                table.RowSizes[i] = new TableCollection.RowSize(noBorders, height == 0d ? Double.NaN : height, height == 0d ? Double.NaN : height, table.Elements[i]);

                // Borderless rows get an unbounded maximum height spec.
                if (rowStyle.Get<Boolean>(Keys.IsBorderless))
                {
                    table.RowSizes[i].MaxHeightMode = new SizeSpec(float.PositiveInfinity, float.PositiveInfinity, float.PositiveInfinity);
                }
            }

            for (Int32 i = 0; i < table.Columns.Length; i++)
            {
                table.Columns[i] = null;
            }

            for (Int32 row = 0; row < table.CellBorders.GetLength(0); row++)
            {
                for (Int32 column = 0; column < table.CellBorders.GetLength(1); column++)
                {
                    Int32 offset;
                    // Positions without a cell are skipped.
                    TableCollection.TableCell cell = table.GetCellWithOffset(row, column, out offset);

                    if (cell == null)
                        continue;

                    Style cellStyle = ((DocumentElement2)cell.Element2.source).ElementStyle;

                    // Cells whose source has attribute 6032 get the same border on every side:
                    // width 0, sRGB components 1, 1, 1, style Nil. Their width is taken as is,
                    // without the NumberAttribute filter used below.
                    if (((DocumentElement2)cell.Element2.source).Attributes[6032] != null)
                    {
                        Border hidden = new Border(0d, new ColorValue(SRgbColorSpace.Instance, new Double[] { 1d, 1d, 1d }), BorderStyle.Nil, false);
                        table.CellBorders[row, column] = new TableCollection.CellBorder(new SideSet<Border>(hidden, hidden));
                        cell.Width = cellStyle.Get<LengthAttribute>(Keys.NameAttribute);
                    }
                    else
                    {
                        // Each side tries a chain of style keys, with the later keys depending on
                        // whether the cell is in the first or last row or column; a missing
                        // result, or one with the NoBorder style, then falls back to one more key.
                        Border startBorder;
                        if (IsBorderMissing(cellStyle, out startBorder, Keys.HeaderBottom))
                        {
                            if (column == 0)
                            {
                                if (IsBorderMissing(cellStyle, out startBorder, Keys.BottomLeftRadius) && IsBorderMissing(cellStyle, out startBorder, Keys.BottomBorderWidth) &&
                                    IsBorderMissing(cellStyle, out startBorder, Keys.LeftOffset))
                                {
                                    // The last call in each chain runs only for its out value; its
                                    // result is ignored.
                                    IsBorderMissing(cellStyle, out startBorder, Keys.TopBorderStyle);
                                }
                            }
                            else
                            {
                                if (IsBorderMissing(cellStyle, out startBorder, Keys.TopLeftInset) && IsBorderMissing(cellStyle, out startBorder, Keys.BottomBorderWidth) &&
                                    IsBorderMissing(cellStyle, out startBorder, Keys.TopOffset))
                                {
                                    IsBorderMissing(cellStyle, out startBorder, Keys.TopBorderStyle);
                                }
                            }
                        }

                        // NoBorder is compared by reference.
                        if (startBorder == null || (Object)startBorder.Style == (Object)BorderStyle.NoBorder)
                        {
                            // The fallback key for the start side depends on whether this is the
                            // first column.
                            IsBorderMissing(cellStyle, out startBorder,
                                  column == 0 ? Keys.BorderBottom : Keys.BorderStart);
                        }

                        Border endBorder;
                        if (IsBorderMissing(cellStyle, out endBorder, Keys.HeaderRight))
                        {
                            if (column == table.CellBorders.GetLength(1) - 1)
                            {
                                if (IsBorderMissing(cellStyle, out endBorder, Keys.TopRightRadius) && IsBorderMissing(cellStyle, out endBorder, Keys.RightBorderWidth) &&
                                    IsBorderMissing(cellStyle, out endBorder, Keys.BottomRightInset))
                                {
                                    IsBorderMissing(cellStyle, out endBorder, Keys.LeftBorderColor);
                                }
                            }
                            else
                            {
                                if (IsBorderMissing(cellStyle, out endBorder, Keys.TopRightRadius) && IsBorderMissing(cellStyle, out endBorder, Keys.RightBorderWidth) &&
                                    IsBorderMissing(cellStyle, out endBorder, Keys.TopOffset))
                                {
                                    IsBorderMissing(cellStyle, out endBorder, Keys.LeftBorderColor);
                                }
                            }
                        }

                        if (endBorder == null || (Object)endBorder.Style == (Object)BorderStyle.NoBorder)
                        {
                            IsBorderMissing(cellStyle, out endBorder, column == table.CellBorders.GetLength(1) - 1
                                                            ? Keys.BorderRight
                                                            : Keys.BorderStart);
                        }

                        Border topBorder;
                        if (IsBorderMissing(cellStyle, out topBorder, Keys.HeaderTop))
                        {
                            if (row == 0)
                            {
                                if (IsBorderMissing(cellStyle, out topBorder, Keys.TopLeftRadius) && IsBorderMissing(cellStyle, out topBorder, Keys.TopBorderWidth) &&
                                    IsBorderMissing(cellStyle, out topBorder, Keys.BottomLeftInset))
                                {
                                    IsBorderMissing(cellStyle, out topBorder, Keys.BottomBorderColor);
                                }
                            }
                            else
                            {
                                if (IsBorderMissing(cellStyle, out topBorder, Keys.TopLeftRadius) && IsBorderMissing(cellStyle, out topBorder, Keys.RightBorderColor) &&
                                    IsBorderMissing(cellStyle, out topBorder, Keys.BottomLeftInset))
                                {
                                    IsBorderMissing(cellStyle, out topBorder, Keys.LeftBorderStyle);
                                }
                            }
                        }

                        if (topBorder == null || (Object)topBorder.Style == (Object)BorderStyle.NoBorder)
                            IsBorderMissing(cellStyle, out topBorder, row == 0 ? Keys.BorderTop : Keys.BorderEnd);

                        Border bottomBorder;
                        if (IsBorderMissing(cellStyle, out bottomBorder, Keys.HeaderLeft))
                        {
                            if (row == table.CellBorders.GetLength(0) - 1)
                            {
                                if (IsBorderMissing(cellStyle, out bottomBorder, Keys.BottomRightRadius) && IsBorderMissing(cellStyle, out bottomBorder, Keys.LeftBorderWidth) &&
                                    IsBorderMissing(cellStyle, out bottomBorder, Keys.RightOffset))
                                {
                                    IsBorderMissing(cellStyle, out bottomBorder, Keys.RightBorderStyle);
                                }
                            }
                            else
                            {
                                if (IsBorderMissing(cellStyle, out bottomBorder, Keys.BottomRightRadius) && IsBorderMissing(cellStyle, out bottomBorder, Keys.RightBorderColor) &&
                                    IsBorderMissing(cellStyle, out bottomBorder, Keys.RightOffset))
                                {
                                    IsBorderMissing(cellStyle, out bottomBorder, Keys.LeftBorderStyle);
                                }
                            }
                        }

                        if (bottomBorder == null || (Object)bottomBorder.Style == (Object)BorderStyle.NoBorder)
                        {
                            IsBorderMissing(cellStyle, out bottomBorder, row == table.CellBorders.GetLength(0) - 1
                                                            ? Keys.BorderLeft
                                                            : Keys.BorderEnd);
                        }

                        // Missing borders become Border.Empty, arranged by FromPairs in this box's
                        // orientation.
                        SideSet<Border> borders = SideSet<Border>.FromPairs(Edges, topBorder ?? Border.Empty, bottomBorder ?? Border.Empty,
                                                     startBorder ?? Border.Empty, endBorder ?? Border.Empty);
                        table.CellBorders[row, column] = new TableCollection.CellBorder(borders);

                        // The width is kept only when it is a NumberAttribute; other lengths
                        // become null.
                        cell.Width = cellStyle.Get<LengthAttribute>(Keys.NameAttribute) as NumberAttribute;
                        // The cell's vertical alignment comes from the style through
                        // Context4.ToContentPosition.
                        cell.Format = Context4.ToContentPosition(cellStyle.Get<VerticalAlign>(Keys.Vertical));

                        FrameStyleReader reader = new FrameStyleReader(cell.Element2.source);
                        Boolean? merged = reader.EnabledFlag;

                        // A merge flag that is present and false continues the cell above: its row
                        // span grows by 1, every column it spans in this row points to it, and its
                        // margins are recomputed. The row at HeadRows does not merge upward.
                        if (!merged.GetValueOrDefault() && merged.HasValue && row != table.HeadRows)
                        {
                            TableCollection.TableCell above = table.GetCellWithOffset(row - 1, column, out offset);
                            if (above != null)
                            {
                                above.RowSpan += 1;
                                for (Int32 spanned = above.Column; spanned < above.Column + above.ColumnSpan; spanned++)
                                {
                                    table.SetCell(row, spanned, above);
                                }

                                StyleProperties.SetMargins(above.Element2, Context4.CreateBoundsRange(above.Element2));
                            }
                        }
                    }
                }
            }

            // The table's own four borders; a missing one is Border.Empty.
            BorderSpec topSpec = style.Get<BorderSpec>(Keys.BorderTop);
            BorderSpec leftSpec = style.Get<BorderSpec>(Keys.BorderLeft);
            BorderSpec bottomSpec = style.Get<BorderSpec>(Keys.BorderBottom);
            BorderSpec rightSpec = style.Get<BorderSpec>(Keys.BorderRight);

            table.Borders = SideSet<Border>.FromPairs(Edges,
                topSpec == null ? Border.Empty : (Border)topSpec,
                leftSpec == null ? Border.Empty : (Border)leftSpec,
                bottomSpec == null ? Border.Empty : (Border)bottomSpec,
                rightSpec == null ? Border.Empty : (Border)rightSpec);

            // Under a Marker aligned to Start, half of PaddingTop and PaddingRight are added to
            // the span a Percent2 width resolves against; otherwise nothing is added.
            Double paddingScale = 0d;
            if (((ReportItemBox)this.GetParent(ElementKind.Marker)).VerticalAlignment == Dalronia.Anchor.Start)
                paddingScale = 0.5;

            if (style.Get<LengthAttribute>(Keys.ElementAttribute) != null)
            {
                // A Percent2 width with a positive span becomes a fixed value: span 468 with
                // paddings 10 and 10 at scale 0.5 passes 478 to GetLength. Without a span or for
                // other units the style value is kept; with no width at all, 100 Percent2 is used.
                if (((NumberAttribute)style.Get<LengthAttribute>(Keys.ElementAttribute)).Unit == AttributeKind.Percent2)
                {
                    if (bounds.GetSpan(Edges.End) > 0d)
                    {
                        table.Width2 = new NumberAttribute(style.Get<LengthAttribute>(Keys.ElementAttribute).GetLength(AttributeKind.Percent2, null,
                                                        bounds.GetSpan(Edges.End) + style.Get<Double>(Keys.PaddingTop) * paddingScale +
                                                        style.Get<Double>(Keys.PaddingRight) * paddingScale), AttributeKind.Percent);
                    }
                    else
                    {
                        table.Width2 = style.Get<LengthAttribute>(Keys.ElementAttribute);
                    }
                }
                else
                    table.Width2 = style.Get<LengthAttribute>(Keys.ElementAttribute);
            }
            else
                table.Width2 = new NumberAttribute(100d, AttributeKind.Percent2);

            // IsDefaulted selects fixed layout, otherwise automatic.
            table.Alignment = style.Get<Boolean>(Keys.IsDefaulted) ? LengthMode.Fixed : LengthMode.Auto;
        }

        /// <summary>
        /// Returns 0 for top, 1 for centre and 2 for bottom, going by the VerticalAlign mapping
        /// below; RenderImage grows fit-to-text shapes only at 0.
        /// </summary>
        protected internal override Int32 GetDisplayAlign()
        {
            PropertyTable properties = Context.PublisherSettings.XmlIndex;

            if (Definition.type == ElementKind.Marker)
            {
                // A bottom-docked Marker gives 2. A Start-docked Marker reads its page section's
                // child 486545128, whose attribute type 3, 1 or 2 gives 0, 2 or 1.
                Dalronia.Anchor docking = RuntimeState.Grid.DockingModeProperty;
                if (docking == Dalronia.Anchor.Bottom)
                {
                    return 2;
                }

                if (docking == Dalronia.Anchor.Start)
                {
                    DocumentElement2 section = (DocumentElement2)((ContentElement)GetParent(ElementKind.Page).Source).source;
                    if (section != null && section.FindChild(486545128) != null)
                    {
                        switch (section.FindChild(486545128).Attributes[486545120].Type)
                        {
                            case 3:
                                return 0;
                            case 1:
                                return 2;
                            case 2:
                                return 1;
                        }
                    }
                }
            }

            if (Source2 != null)
            {
                // NameIds 677, 5436 and 5680 read the style's vertical alignment, and 5683 reads
                // the VTextAnchor attribute with types 1, 2 and 3 giving 0, 2 and 1. Unmatched
                // values use the base.
                switch (Source2.NameId)
                {
                    case 677:
                    case 5436:
                    case 5680:
                        switch (Source2.ElementStyle.Get<VerticalAlign>(Keys.Vertical))
                        {
                            case VerticalAlign.Top:
                                return 0;
                            case VerticalAlign.Bottom:
                                return 2;
                            case VerticalAlign.Center:
                                return 1;
                        }
                        break;
                    case 5683:
                        if (properties.VTextAnchor.GetAttribute(Source2) != null)
                        {
                            switch (properties.VTextAnchor.GetAttribute(Source2).Type)
                            {
                                case 1:
                                    return 0;
                                case 2:
                                    return 2;
                                case 3:
                                    return 1;
                            }
                        }
                        break;
                }
            }

            return base.GetDisplayAlign();
        }

        /// <summary>
        /// Space to skip before this box on the current line: if a transparent child of the root
        /// stage owner wraps the matching side, the distance down to its far edge, otherwise the
        /// shift needed to clear line segments. Root2 boxes, boxes without content and states
        /// without a root stage get 0.
        /// </summary>
        protected override Double GetLeadingSpace(CellState state)
        {
            if (Content == null || state.Context.RootStage == null || Definition.type == ElementKind.Root2)
            {
                return 0d;
            }

            DocumentElement2 frameProperties = null;
            Int32 wrap = 2;
            if (this.Source2 != null)
            {
                // The inner break leaves only the grandchild loop, so with several children the
                // last one holding a grandchild with hash 627 supplies frameProperties.
                foreach (DocumentElement2 child in this.Source2.Children3)
                {
                    foreach (DocumentElement2 grandChild in child.Children3)
                    {
                        if (grandChild.Name.LocalNameHash == 627)
                        {
                            frameProperties = grandChild;
                            break;
                        }
                    }
                }

                // wrap starts at 2; a frame of type 2 that has attribute 486540124 replaces it
                // with that attribute's type.
                if (frameProperties != null && frameProperties.Attributes[486544959] != null
                    && frameProperties.Attributes[486544959].Type == 2
                    && frameProperties.Attributes[486540124] != null)
                {
                    wrap = frameProperties.Attributes[486540124].Type;
                }
            }

            // The root stage's owner supplies the children checked and the edges measured against.
            Area owner = (Area)state.Context.RootStage.owner;
            if (owner.Children2 != null)
            {
                foreach (Area child in owner.Children2)
                {
                    if (child.Definition.Transparent)
                    {
                        Boolean overlaps;
                        // Wrap 4 matches every transparent child, 1 only those whose stream
                        // includes the bit of Edges.Right, 3 those with the bit of Edges.Left; 2
                        // and other values match none.
                        switch (wrap)
                        {
                            case 4:
                                overlaps = true;
                                break;
                            case 1:
                                overlaps = ((Int32)child.Anchor.Stream & (Int32)Edges.Right) != 0;
                                break;
                            case 3:
                                overlaps = ((Int32)child.Anchor.Stream & (Int32)Edges.Left) != 0;
                                break;
                            default:
                                overlaps = false;
                                break;
                        }

                        if (overlaps)
                        {
                            // The first matching child decides: its anchor length on the owner's
                            // under side less the length measured so far.
                            return child.Anchor.Lengths[owner.Edges.Under] - state.Context.MeasureLength(0d);
                        }
                    }
                }
            }

            return ComputeSegmentOffset(state, owner);
        }

        /// <summary>
        /// Moves rect, already moved down by shift, below segment when the two overlap, and
        /// returns the new shift; otherwise returns shift. Over and Begin are stored negated, as
        /// in the line segments of Area, so rect's over edge sits at shift - rect[Over].
        /// </summary>
        private static Double ShiftBelowSegment(Thickness segment, Thickness rect, WritingOrientation edges, Double shift)
        {
            // Example: shift 0 with rect Over -20 and Under 40 spans 20 to 40. A segment spanning
            // 30 to 50 that overlaps across returns 50 + (-20) = 30, which puts rect's over edge
            // at 30 + 20 = 50, the segment's under edge.
            Double over = shift - rect[edges.Over];
            Double under = shift + rect[edges.Under];
            if (segment[edges.End] > -rect[edges.Begin] && rect[edges.End] > -segment[edges.Begin]
                && segment[edges.Under] > over && under > -segment[edges.Over])
            {
                return segment[edges.Under] + rect[edges.Over];
            }
            return shift;
        }

        /// <summary>
        /// Runs ShiftBelowSegment over box's segment list for this content's cell rectangle; no
        /// cell rectangle or no segments gives 0.
        /// </summary>
        private Double ComputeSegmentOffset(CellState state, Area box)
        {
            Double offset = 0;

            Thickness cell = GetCellRect(Content.Id);

            if (cell == null)
                return offset;

            IntDictionary<Thickness> segments = box.GetSegmentList();

            if (segments != null)
            {
                // Shifts compound: a segment met later is tested against the rectangle already
                // moved by earlier ones.
                foreach (Thickness segment in segments.Values)
                {
                    offset = ShiftBelowSegment(segment, cell, box.Edges, offset);
                }
            }

            return offset;
        }

        /// <summary>
        /// For NameId 5407, resizes the box to width along the parent's direction according to its
        /// anchor alignment before the base adjustment runs.
        /// </summary>
        protected override void ApplyAdjustment(CellState state, Double width)
        {
            WritingOrientation orientation = Parent.Edges;

            if (Source2 != null)
            {
                switch (Source2.NameId)
                {
                    case 5407:

                        CellAlign alignment = Source2.ElementStyle.Get<CellAlign>(Keys.Anchor);
                        // IsCollapsed swaps left and right alignment; centre is unchanged.
                        if (Source2.ElementStyle.Get<Boolean>(Keys.IsCollapsed))
                        {
                            switch (alignment)
                            {
                                case CellAlign.Left:
                                    alignment = CellAlign.Right;
                                    break;
                                case CellAlign.Right:
                                    alignment = CellAlign.Left;
                                    break;
                            }
                        }

                        switch (alignment)
                        {
                            case CellAlign.Left:
                                // Left alignment extends the end side: width 200 on a span of 150
                                // adds 50 at the end. Right adds it at the begin side and Center
                                // 25 at each. In Format mode state.Current changes the same way by
                                // its own difference.
                                if (width != Metrics.edges.GetSpan(orientation.Begin))
                                {
                                    Metrics[orientation.End] += width - Metrics.edges.GetSpan(orientation.Begin);
                                    if (state.referenceMode == FormatOption.Format)
                                        state.Current[orientation.End] += width - state.Current.GetSpan(orientation.Begin);
                                }
                                break;

                            case CellAlign.Right:
                                if (width != Metrics.edges.GetSpan(orientation.Begin))
                                {
                                    Metrics[orientation.Begin] += width - Metrics.edges.GetSpan(orientation.Begin);
                                    if (state.referenceMode == FormatOption.Format)
                                        state.Current[orientation.Begin] += width - state.Current.GetSpan(orientation.Begin);
                                }
                                break;

                            case CellAlign.Center:
                                if (width != Metrics.edges.GetSpan(orientation.Begin))
                                {
                                    Double difference = width - Metrics.edges.GetSpan(orientation.Begin);
                                    Metrics[orientation.Begin] += difference / 2;
                                    Metrics[orientation.End] += difference / 2;
                                    if (state.referenceMode == FormatOption.Format)
                                    {
                                        Double stateDifference = width - state.Current.GetSpan(orientation.Begin);
                                        state.Current[orientation.Begin] += stateDifference / 2;
                                        state.Current[orientation.End] += stateDifference / 2;
                                    }
                                }
                                break;
                        }
                        break;
                }
            }

            base.ApplyAdjustment(state, width);
        }

        /// <summary>
        /// Text boxes show their leader text; others show their kind.
        /// </summary>
        public override String ToString()
        {
            if (Definition.Type == ElementKind.Text)
                return Leader.ToString();
            else
                return Definition.Type.ToString();
        }

        /// <summary>
        /// Under a WordPageFormatter, measurement uses an unbounded tracker that is left open and
        /// marked as overflowing on odd pages; other formatters use the base.
        /// </summary>
        protected override FormatResult CreateMeasureInfo(TablePartPosition start, TablePartPosition end)
        {
            if (Context is Dalronia.Presentation.Formatting.WordPageFormatter)
                return base.CreateMeasureInfo(start, end, new StageTracker(Double.PositiveInfinity, false)
                {
                    Closed = false,
                    HasOverflow = Owner.IsOddPage
                }
                );
            else
                return base.CreateMeasureInfo(start, end);
        }

        /// <summary>
        /// Inline layout with running line extents. Both start at negative infinity, so until
        /// Measure sets them the Max merges ignore them, PrepareLayout can tell nothing was
        /// measured, and OnLayoutCreated clamps them to a height of 0.
        /// </summary>
        private class LayoutState : InlineBox
        {
            public Double LineDescent = Double.NegativeInfinity;
            public Double LineAscent = Double.NegativeInfinity;
        }
    }
}
