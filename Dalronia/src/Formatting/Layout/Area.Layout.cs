/*
 * Lays out, measures, positions and paints one formatting area, and keeps its per-area settings in
 * a keyed property store. Layout takes a cell state and a pair of content positions. Depending on
 * the reference mode, and on whether the area is collapsible, nested or turned against its parent,
 * it skips the content, flows it into the caller's state, or breaks it in a private unbounded
 * stage to measure a width clamped by BorderLines. Values cross passes through properties: Layout
 * writes Gutters into the Field2 ancestor's Rows map, and a later Layout of content with the same
 * Id reads them back as Heights. After layout, ResolveEdges fixes Shift and edge Metrics and
 * recurses into table cells for rows, ApplyOffsets adds text decorations, and Render2 with
 * DrawChildren paints backgrounds, falling back to table-level styles for cells that have none of
 * their own.
 */
using System;
using Dalronia;
using Dalronia.Collections;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Text;
using Dalronia.Xml;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area : SplitStage.IStageOwner
    {
        /// <summary>
        /// Returns Completed|Placed when the content between start and end has been consumed or
        /// skipped. It returns None|Placed when the outer stage asks for relayout, and otherwise
        /// whatever FlowLayout returns. Every skip path moves start to end, so the caller sees that
        /// content as used.
        /// </summary>
        public FormatResult Layout([Dalronia.Annotations.Inject] CellState state, [Dalronia.Annotations.Inject] SequentialPosition start, [Dalronia.Annotations.Children] SequentialPosition end)
        {
            // Rows on the nearest Field2 ancestor maps content Ids to run lists saved by earlier
            // layouts; the flow path at the end of this method writes to the same map.
            Area field = GetParent(ElementKind.Field2);
            var rows = field.GetProperty(PropertyKey.Rows, null);

            if (rows != null && rows.ContainsKey(Content.Id))
            {
                // Restores the list saved for this content, so GetSegmentList sees the Gutters
                // recorded the last time an area for this content was flowed.
                this.SetProperty(PropertyKey.Heights, rows[Content.Id]);
            }

            if (state.referenceMode == FormatOption.Default && Parent.Definition.type == ElementKind.Row)
            {
                // In Default mode under a row, the span already reached along the row's End edge
                // becomes the fixed Middle. BorderLines keeps its map in the property store, so
                // the value persists and is read by later calls in other modes.
                BorderLines[Parent.Edges.End].Middle = state.Current.GetSpan(Parent.Edges.End);
            }

            // Outside Default mode most branches return early. Only a collapsible area whose root
            // stage is not owned by a Root2 area falls through to the measuring block below.
            if (state.referenceMode != FormatOption.Default)
            {
                if (Definition.collapsible)
                {
                    if (state.Context.RootStage != null && ((Area)state.Context.RootStage.owner).Definition.type == ElementKind.Root2)
                    {
                        if (!double.IsNaN(BorderLines[state.Context.RootStage.side].Middle))
                        {
                            // A recorded fixed length is prepended to the current stage of the
                            // shared context before the content is skipped. A NaN Middle means no
                            // length was recorded, so nothing is added.
                            state.Context.current.current.Prepend(BorderLines[state.Context.RootStage.side].Middle, false);
                        }
                        start.RetreatTo(end);
                        return FormatResult.Completed | FormatResult.Placed;
                    }
                }
                else
                {
                    // A nested area inside an active root stage contributes nothing here; its
                    // content is skipped.
                    if (Definition.Nested && state.Context.RootStage != null)
                    {
                        start.RetreatTo(end);
                        return FormatResult.Completed | FormatResult.Placed;
                    }
                    SideMap<FuzzyNumber> limits = BorderLines;
                    // When a fixed length is known, the current flow node is pushed out by the
                    // shortfall. For example, a Middle of 120 against a current span of 90 pushes
                    // by 30, while a span already at or past 120 pushes nothing.
                    if (!double.IsNaN(limits[Parent.Edges.End].Middle))
                    {
                        // The push goes along End when the node has an End arc, and along Over
                        // otherwise.
                        if (((FlowNode) state.Current).arcs[Edges.End] != null)
                        {
                            if (limits[Edges.End].Middle > state.Current.GetSpan(Edges.End))
                            {
                                ((FlowNode) state.Current).PushFlow(limits[Edges.End].Middle - state.Current.GetSpan(Edges.End), Edges.End);
                            }
                        }
                        else
                        {
                            if (limits[Edges.Over].Middle > state.Current.GetSpan(Edges.Over))
                            {
                                ((FlowNode) state.Current).PushFlow(limits[Edges.Over].Middle - state.Current.GetSpan(Edges.Over), Edges.Over);
                            }
                        }
                    }
                    // Content is flowed into the caller's state only when the flow node has a
                    // Begin arc; otherwise it is skipped and reported as placed.
                    if (((FlowNode) state.Current).arcs[Edges.Begin] != null)
                    {
                        return FlowLayout(state, start, end, false);
                    }
                    else
                    {
                        start.RetreatTo(end);
                        return FormatResult.Completed | FormatResult.Placed;
                    }
                }
            }

            // breaking cyclic context dependency
            // inserting subarea must not break dependency of the parent area
            if (Definition.collapsible || Edges.Under != Parent.Edges.Under || Definition.Nested)
            {
                // This path measures the area on its own. Its metrics start as a copy of the
                // current state's four sides and are then limited by BorderLines.
                var limits = BorderLines;
                {
                    foreach (var side in DockingHelper.ClockwiseSides)
                    {
                        Metrics[side] = state.Current[side];
                    }
                }
                {
                    var edge = Edges.End;
                    // End and its opposite side are made to sum to the limit: a fixed Middle of
                    // 100 with 10 on the opposite side gives End 90. Without a fixed value, the
                    // max applies only when the current span exceeds it, and a NaN max never
                    // compares as smaller, so it never clamps.
                    if (!double.IsNaN(limits[edge].Middle))
                    {
                        // Outside Default mode, the flow node is also pushed by the same amount
                        // along End, so the caller's state carries the fixed length too.
                        if (state.referenceMode != FormatOption.Default)
                        {
                            ((FlowNode) state.Current).PushFlow(limits[edge].Middle - Metrics[DockingHelper.Opposite(edge)], Edges.End);
                        }
                        Metrics[edge] = limits[edge].Middle - Metrics[DockingHelper.Opposite(edge)];
                    }
                    else if (limits[edge].max < Metrics.edges.GetSpan(edge))
                    {
                        if (state.referenceMode != FormatOption.Default)
                        {
                            ((FlowNode) state.Current).PushFlow(limits[edge].max - Metrics[DockingHelper.Opposite(edge)], Edges.End);
                        }
                        Metrics[edge] = limits[edge].max - Metrics[DockingHelper.Opposite(edge)];
                    }
                }

                // breaking area content; a new context avoids depending on shared context objects
                {
                    CellState inner = new CellState();
                    // All three state fields start as one and the same cloned object, so the flow
                    // below works on a copy and not on Metrics or the caller's state. Default mode
                    // starts from the metrics just set above; other modes start from the caller's
                    // current state.
                    inner.previous = inner.Reference = inner.Current = state.referenceMode == FormatOption.Default ? Metrics.edges.Clone() : state.Current.Clone();
                    inner.referenceMode = state.referenceMode;
                    // An infinite stage limit lets the content lay out at its natural length, so
                    // the measured total is not cut by the outer context.
                    inner.Context = new StageTracker(double.PositiveInfinity, false);
                    inner.Context.Begin(this, Edges.Under);
                    // FlowLayout is called again and again until start reaches end; each call has
                    // to advance start for the loop to finish.
                    while (start.IsBefore(end))
                    {
                        FlowLayout(inner, start, end, false);
                    }
                    // The stage is closed and advanced before MeasureTotal, so the total covers
                    // everything flowed into it.
                    inner.Context.End(this);
                    inner.Context.Advance(0f);

                    /// width is now determined by breaking area content
                    double measured = inner.Context.MeasureTotal(0f);

                    /// width is limited by min/max constraints
                    {
                        double width = measured;
                        // A fixed Middle replaces the measured width, then min and max clamp it in
                        // that order, so max wins when the two conflict. For example, measured 80
                        // with min 100 and max 150 gives 100. NaN bounds fail both comparisons and
                        // leave the width unchanged.
                        if (!double.IsNaN(limits[Edges.Under].Middle))
                        {
                            width = limits[Edges.Under].Middle;
                        }
                        if (width < limits[Edges.Under].min)
                        {
                            width = limits[Edges.Under].min;
                        }
                        if (width > limits[Edges.Under].max)
                        {
                            width = limits[Edges.Under].max;
                        }

                        {
                            WritingOrientation parentEdges = Parent.Edges;
                            // The width goes to Under when this area's Under edge matches its
                            // parent's Under or End edge, or when ComputeSkipFlag is true;
                            // otherwise it goes to Over. Either way, Over and Under together sum
                            // to the width.
                            if (Edges.Under == parentEdges.Under || Edges.Under == parentEdges.End || ComputeSkipFlag())
                            {
                                Metrics[Edges.Under] = width - Metrics[Edges.Over];
                            }
                            else
                            {
                                Metrics[Edges.Over] = width - Metrics[Edges.Under];
                            }
                        }

                        {
                            double offset = 0f;
                            // Display align 1 centres the measured content in the extra space and
                            // 2 pushes it to the far end: with width 120 and measured 80, the
                            // offsets are 20 and 40. Any other value leaves the content in place.
                            switch (GetDisplayAlign())
                            {
                                case 1:
                                    offset = (width - measured) / 2f;
                                    break;
                                case 2:
                                    offset = (width - measured);
                                    break;
                            }
                            if (offset != 0f)
                            {
                                // Only breakable children are shifted; other children keep their
                                // Shift.
                                foreach (Area child in Children)
                                {
                                    if (child.Definition.breakable)
                                    {
                                        child.Shift += offset;
                                    }
                                }
                            }

                            if (state.referenceMode == FormatOption.Default)
                            {
                                // In Default mode, the area's span along the root stage's side is
                                // prepended into the outer context's current stage. A relayout
                                // request turns the result into None|Placed, so the caller treats
                                // the content as not completed.
                                state.Context.current.current.Prepend(Metrics.edges.GetSpan(state.Context.RootStage.side), false);
                                if (state.Context.NeedsRelayout)
                                {
                                    return FormatResult.None | FormatResult.Placed;
                                }
                            }
                            return FormatResult.Completed | FormatResult.Placed;
                        }
                    }
                }
            }

            {
                // All other areas flow directly in the caller's state. They then publish their
                // Gutters to the Field2 ancestor under this content's Id, which is where the start
                // of Layout looks for them.
                FormatResult result = FlowLayout(state, start, end, false);
                {
                    var gutters = this.GetProperty(PropertyKey.Gutters, null);
                    if (gutters != null)
                    {
                        if (rows == null)
                        {
                            // The map is created on first use and then set on the field, because a
                            // new dictionary is not stored there yet.
                            rows = new IntDictionary<IntDictionary<Thickness>>();
                        }
                        rows[Content.Id] = gutters;
                        field.SetProperty(PropertyKey.Rows, rows);
                    }
                    // A breakable flag on this area marks the whole field breakable; this method
                    // only ever sets it to true.
                    if (this.GetProperty(PropertyKey.IsBreakable, false))
                    {
                        field.SetProperty(PropertyKey.IsBreakable, true);
                    }
                    return result;
                }
            }
        }

        /// <summary>
        /// Narrows the End limits of the given map to what the content can take, using the same
        /// condition as the measuring path of Layout. The lower bound rises to the Standard
        /// measure; the upper bound falls to the MaxWidth measure, which is first raised to any
        /// explicit min. Min 50, measures 70 and 200 and max 300 give 70 to 200; an explicit min of
        /// 250 gives 250 to 250.
        /// </summary>
        private void ClampEdgeLimits(SideMap<FuzzyNumber> limits)
        {
            if (Definition.collapsible || Edges.Under != Parent.Edges.Under || Definition.Nested)
            {
                double minimum = MeasureContent(FormatOption.Standard, true, double.PositiveInfinity);
                double maximum = MeasureContent(FormatOption.MaxWidth, true, double.PositiveInfinity);
                if (!double.IsNaN(limits[Edges.End].min))
                {
                    maximum = Math.Max(limits[Edges.End].min, maximum);
                }
                if (double.IsNaN(limits[Edges.End].min) || limits[Edges.End].min < minimum)
                {
                    limits[Edges.End].min = minimum;
                }
                if (double.IsNaN(limits[Edges.End].max) || limits[Edges.End].max > maximum)
                {
                    limits[Edges.End].max = maximum;
                }
            }
        }

        /// <summary>
        /// Takes the border insets a parent cell gives this area; plain areas keep their offsets.
        /// </summary>
        protected virtual void SetOffsets(double begin, double end, double over, double under)
        {
        }

        /// <summary>Internal method used when cloning an Area</summary>
        protected virtual Area Clone()
        {
            return new Area(this);
        }

        /// <summary>
        /// Per-side flags. ApplyOffsets uses the entries for the parent's Begin and End sides to
        /// pick the leader metrics, and passes the whole set to ApplyVisibility.
        /// </summary>
        [Dalronia.Annotations.Inject]
        internal SideSet<bool> BreakFlags = new SideSet<bool>();

        /// <summary>
        /// -1 marks that no tolerance has been set: ResolveEdges keeps the current value when given
        /// -1, while ApplyScale overwrites it. ApplyOffsets passes it to the link length
        /// calculations.
        /// </summary>
        protected double LengthTolerance = -1f;

        /// <summary>
        /// Stays NaN until DrawChildren stores the origin resolved for a table cell's content.
        /// </summary>
        protected internal Vector2D Origin = Vector2D.NaN;

        private readonly SideSet<BorderDrawing.BorderSegment> EmptyResult = new SideSet<BorderDrawing.BorderSegment>();

        /// <summary>Clone method used when a new area must be created</summary>
        protected internal Area([Dalronia.Annotations.Inject] Area src)
        {
            // Definition, context, parent, content and orientation are shared references with the
            // source. Metrics is cloned with this area as its owner, and Children are created
            // fresh from the definition, not copied.
            this.Definition = src.Definition;
            this.Context = src.Context;
            this.Parent = src.Parent;
            this.Content = src.Content;
            this.Edges = src.Edges;
            this.IsCloned = src.IsCloned;
            this.HasTrailingSpace = src.HasTrailingSpace;
            this.Source = src.Source;
            this.Metrics = src.Metrics.Clone(this);
            this.Shift = src.Shift;
            this.ExtraSpace = src.ExtraSpace;
            this.Children = Definition.CreateContent(this);
            // Only properties whose key is inherited are carried over, and entries with a negative
            // hash code are skipped. Compound values are cloned through ICloneable, so a compound
            // key must hold an ICloneable or null, or the cast throws.
            this.PropertyStore = new ChainedDictionary<PropertyKey, object>(src.PropertyStore.Count);
            foreach (var entry in src.PropertyStore.Entries)
            {
                if (entry.HashCode >= 0 && entry.Key.IsInherited)
                {
                    if (entry.Key.IsCompound)
                    {
                        PropertyStore.Insert(entry.HashCode, entry.Key, (entry.value == null) ? (null) : ((ICloneable)entry.value).Clone());
                    }
                    else
                    {
                        /// just put the same object -> there is only one value representation for immutable context attribute
                        PropertyStore.Insert(entry.HashCode, entry.Key, entry.value);
                    }
                }
            }
        }

        /// <summary>Constructor</summary>
        protected internal Area([Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.FlowContentBuilder context, [Dalronia.Annotations.Inject] ContentBase definition, [Dalronia.Annotations.Children] Area parent, [Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.ContentElement content, [Dalronia.Annotations.Inject] Dalronia.Xml.IXmlNode source, [Dalronia.Annotations.Inject] WritingOrientation edges, [Dalronia.Annotations.Inject] CellState state)
        {
            // The property store exists before CreateLayout and CreateContent run, and both calls
            // receive this area. Metrics is built from the caller's state before the children are
            // created.
            this.Context = context;
            this.Definition = definition;
            this.Parent = parent;
            this.Content = content;
            this.Edges = edges;
            this.Source = source;
            this.PropertyStore = new ChainedDictionary<PropertyKey, object>();

            this.Metrics = definition.CreateLayout(this, state);
            this.Children = definition.CreateContent(this);
        }


        public ContentElement ContentOwner
        {
            get
            {
                // Walks from this area up through Parent until one carries content. The loop exits
                // only by returning, so some ancestor must have content; otherwise a null Parent
                // is dereferenced.
                for (Area area = this; ; area = area.Parent)
                {
                    if (area.Content != null)
                    {
                        return area.Content;
                    }
                }
            }
        }

        public Dalronia.Xml.IXmlNode SourceDocument
        {
            get
            {
                // The same upward search over content elements, starting at ContentOwner and
                // following ParentElement2 until an element has a source node.
                for (Dalronia.Formatting.Contents.ContentElement element = this.ContentOwner; ; element = element.ParentElement2)
                {
                    if (element.source != null)
                    {
                        return element.source;
                    }
                }
            }
        }

        public virtual bool IsFreeEdge(Side side)
        {
            // Breakable areas judge their Under and Over edges, collapsible ones their End and
            // Begin edges; a trailing space closes the last edge and cloning closes the first.
            // Breakable is tested first, so an area that is both uses only the breakable rules.
            // Every other side, or any other kind of area, returns false.
            if (Definition.breakable)
            {
                if (side == Edges.Under)
                {
                    return !HasTrailingSpace;
                }
                else if (side == Edges.Over)
                {
                    return !IsCloned;
                }
            }
            else if (Definition.collapsible)
            {
                if (side == Edges.End)
                {
                    return !HasTrailingSpace;
                }
                else if (side == Edges.Begin)
                {
                    return !IsCloned;
                }
            }
            return false;
        }

        [Dalronia.Annotations.Inject]
        public EmptyEnumerable Kids => Children;

        [Dalronia.Annotations.Inject]
        public Area Owner => GetParent(ElementKind.Page);

        /// <summary>
        /// Builds the start position for laying out this area's content, chosen by element kind.
        /// Leaf, text, frame and row positions return at once; root, body, group and field kinds
        /// fall through to pick a starting child below. Any other kind throws.
        /// </summary>
        public Dalronia.Formatting.Contents.Positions.ContentPosition CreatePosition(CellState state)
        {
            SequentialPosition position;
            switch (Definition.type)
            {
                case ElementKind.Image:
                case ElementKind.Break:
                    {
                        var leaf = new LeafPosition(Content);
                        leaf.Offset = BaseOffset;
                        return leaf;
                    }
                case ElementKind.Text:
                    {
                        Area.TextRange leader = Leader;
                        // Text starts at the leader's start, with start and end pointers taken for
                        // the owner of the leader's start.
                        var text = new TextPosition(Content, Content.GetStartPointer(leader.Start.Owner), Content.GetEndPointer(leader.Start.Owner), leader.Start);
                        text.Offset = BaseOffset;
                        return text;
                    }
                case ElementKind.Frame:
                    {
                        // A frame starts at its first child frame, or at its own content when it
                        // has no child frames.
                        var first = ChildFrames.Count == 0 ? Content.CreatePosition(null, state) : ChildFrames.items[0].CreatePosition(state);
                        first.Offset = BaseOffset;
                        return first;
                    }
                case ElementKind.Root2:
                    // A Root2 area walks its parent's content children and uses the parent's
                    // TextFormat property.
                    position = new LineContentPosition(Parent.Content, (System.Collections.Generic.List<ContentElement>) Parent.Content.Children4, 0, Parent.GetProperty(PropertyKey.TextFormat, null));
                    break;
                case ElementKind.Body:
                case ElementKind.Group:
                case ElementKind.Field2:
                case ElementKind.FieldEnd:
                    position = new SequentialPosition(Content, (System.Collections.Generic.List<ContentElement>) Content.Children4);
                    break;
                case ElementKind.Row:
                    // A cloned row gets a position without its cell grid.
                    if (IsCloned)
                    {
                        return new TablePosition(Content);
                    }
                    else
                    {
                        return new TablePosition(Content, (CellGrid) Children);
                    }
                default:
                    throw new InvalidOperationException("Invalid AreaContentType.");
            }

            // determine start contents
            if (ChildFrames.Count > 0)
            {
                // With child frames, the position begins at the element of the first child frame;
                // IndexOf yields -1 if that element is not in the list.
                position.ChildPosition = ChildFrames.items[0].CreatePosition(state);
                position.Index = position.Elements.IndexOf(position.ChildPosition.Element);

                if (ChildFrames.items[0].IsCloned)
                {
                    position.ChildPosition = null; /// needed for sequences with gaps -> else duplicated content
                }
            }
            else
            {
                position.Index = 0;
            }

            /// if the contents are empty, use the first visible content of the parent's frames
            if (ChildFrames.Count == 0 && Parent != null && Parent.Definition.type == ElementKind.Frame)
            {
                // -1 marks that no donor frame has been found yet. If the parent's frames 0 and 1
                // are empty and frame 2 has children, the index comes from frame 2's first child;
                // if none is found, it falls back to 0.
                position.Index = -1;
                for (int frameIndex = 0; frameIndex < Parent.ChildFrames.Count; frameIndex++)
                {
                    if (Parent.ChildFrames[frameIndex].ChildFrames.Count != 0)
                    {
                        position.ChildPosition = Parent.ChildFrames[frameIndex].ChildFrames.items[0].CreatePosition(state);
                        position.Index = position.Elements.IndexOf(position.ChildPosition.Element);
                        if (Parent.ChildFrames[frameIndex].ChildFrames.items[0].IsCloned)
                        {
                            position.ChildPosition = null; /// needed for sequences with gaps -> else duplicated content
                        }
                        break;
                    }
                }
                if (position.Index == -1)
                {
                    position.Index = 0;
                }
            }
            position.Offset = BaseOffset;
            return position;
        }

        /// <summary>
        /// The entry is kept and only its value is set to null, so GetProperty then returns its
        /// default and GetNullableProperty returns an empty value. A key with no entry is left
        /// alone.
        /// </summary>
        protected void ClearProperty([Dalronia.Annotations.Inject] PropertyKey key)
        {
            int hash = this.PropertyStore.GetHashCode(key);
            int index = this.PropertyStore.FindEntry(key, hash);
            if (index != -1)
            {
                PropertyStore.Entries[index].value = null;
            }
        }

        /// <summary>Method that gets access to all the local variables of the object. In case the requested type is invalid, the code crashes, but this calls for redesign</summary>
        [Dalronia.Annotations.Children]
        public T GetProperty<T>([Dalronia.Annotations.Inject] PropertyKey.Key<T> key, [Dalronia.Annotations.Children] T defaultValue)
        {
            {
                // The key's hash is computed once and used for the lookup. A missing entry and a
                // stored null both yield defaultValue.
                int hash = this.PropertyStore.GetHashCode(key);
                int index = this.PropertyStore.FindEntry(key, hash);
                if (index == -1)
                {
                    return defaultValue;
                }
                else
                {
                    return (T)(PropertyStore.Entries[index].value ?? (object)defaultValue);
                }
            }
        }

        /// <summary>Method that gets access to all the local variables of the object. In case the requested type is invalid, the code crashes, but this calls for redesign</summary>
        [Dalronia.Annotations.Children]
        protected System.Nullable<T> GetNullableProperty<T>([Dalronia.Annotations.Inject] PropertyKey.Key<T> key) where T : struct
        {
            {
                int hash = this.PropertyStore.GetHashCode(key);
                int index = this.PropertyStore.FindEntry(key, hash);
                if (index == -1)
                {
                    return default(Nullable<T>);
                }
                else
                {
                    // A stored null here unboxes to an empty value.
                    return (Nullable<T>)PropertyStore.Entries[index].value;
                }
            }
        }

        /// <summary>Method that sets access to all the local variables of the object. In case the requested type is invalid, the code crashes, but this calls for redesign</summary>
        public void SetProperty<T>([Dalronia.Annotations.Inject] PropertyKey.Key<T> key, [Dalronia.Annotations.Children] T value)
        {
            // Adds an entry for a new key or overwrites the existing one in place, reusing the
            // hash computed for the lookup.
            int hash = this.PropertyStore.GetHashCode(key);
            int index = this.PropertyStore.FindEntry(key, hash);
            if (index == -1)
            {
                this.PropertyStore.Insert(hash, key, value);
            }
            else
            {
                PropertyStore.Entries[index].value = value;
            }
        }

        /// <summary>Method that sets access to all the local variables of the object. In case the requested type is invalid, the code crashes, but this calls for redesign</summary>
        protected void SetNullableProperty<T>([Dalronia.Annotations.Inject] PropertyKey.Key<T> key, [Dalronia.Annotations.Children] System.Nullable<T> value) where T : struct
        {
            int hash = this.PropertyStore.GetHashCode(key);
            int index = this.PropertyStore.FindEntry(key, hash);
            if (index == -1)
            {
                // An empty nullable is stored as null, which GetNullableProperty reads back as empty.
                this.PropertyStore.Insert(hash, key, value.HasValue ? (object)value.Value : null);
            }
            else
            {
                PropertyStore.Entries[index].value = value.HasValue ? (object)value.Value : null;
            }
        }

        /// <summary>
        /// Heights is filled by Layout from the Field2 ancestor's Rows map for this content's Id.
        /// </summary>
        internal IntDictionary<Thickness> GetSegmentList()
        {
            return GetProperty(PropertyKey.Heights, null);
        }

        /// <summary>
        /// Gutters is what Layout copies into the Field2 ancestor's Rows map after flowing this
        /// area.
        /// </summary>
        internal IntDictionary<Thickness> GetRunList()
        {
            return GetProperty(PropertyKey.Gutters, null);
        }

        internal void SetSegmentValue(int index, double value)
        {
            IntDictionary<double> dict;
            // The Sizes map is created and stored on first write; writing the same index again
            // overwrites the earlier value.
            if ((dict = this.GetProperty(PropertyKey.Sizes, null)) == null)
            {
                this.SetProperty(PropertyKey.Sizes, dict = new IntDictionary<double>());
            }
            dict[index] = value;
        }

        [Dalronia.Annotations.Inject]
        public virtual SideMap<FuzzyNumber> BorderLines
        {
            get
            {
                // A missing map is created once and stored, so later reads return the same
                // instance and keep changes made through it, such as the Middle set in Layout.
                // Setting null makes the next read create a fresh map.
                SideMap<FuzzyNumber> limits = GetProperty(PropertyKey.Dimensions, null);
                if (limits == null)
                {
                    this.SetProperty(PropertyKey.Dimensions, limits = CreateEdgeStates());
                }
                return limits;
            }
            set
            {
                this.SetProperty(PropertyKey.Dimensions, value);
            }
        }

        public virtual SideMap<FuzzyNumber> CreateEdgeStates()
        {
            // Both values start as NaN, which Layout and ClampEdgeLimits treat as unset.
            return new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
        }

        public virtual Nullable<Vector2D> ExplicitAnchor
        {
            get => GetNullableProperty(PropertyKey.Origin);
            set => SetNullableProperty(PropertyKey.Origin, value);
        }

        public QuadSpan GetCell(Side side, bool inner)
        {
            switch (Definition.type)
            {
                case ElementKind.Frame:
                    var span = Metrics.GetOffsetBox(side, inner, true);
                    span.Append(0f, true);
                    return span;
                case ElementKind.Row:
                    return Metrics.GetOffsetBox(side, inner, true);
                default:
                    return Metrics.GetOffsetBox(side, inner, false);
            }
        }

        public virtual void ResolveMode(ref SizeSpec size)
        {
        }

        public virtual void Normalize(ref SizeSpec size)
        {
            ElementKind kind = Definition.type;
            // Only Root2 areas take part; a ForcedPosition, when set, is merged into the size.
            if (kind != ElementKind.Root2)
            {
                return;
            }
            {
                var forced = ForcedPosition;
                if (forced.HasValue)
                {
                    size.MergeFrom(forced.Value);
                }
            }
        }

        public virtual void Refine(ref SizeSpec size)
        {
        }

        public void ApplyOffsets()
        {
            // For text, the break flags on the parent's Begin and End sides select the leader's
            // metrics. A link on either side becomes a decoration on that side, with its length
            // computed at LengthTolerance and its priority kept.
            if (Definition.type == ElementKind.Text)
            {
                var data = Leader.Metrics[BreakFlags[Parent.Edges.Begin], BreakFlags[Parent.Edges.End]];
                if (data.leftLink != null)
                {
                    Metrics.decorations[Parent.Edges.Begin] = new StackableLength(FuzzyValue.Create(data.leftLink.GetLength(LengthTolerance), data.leftLink.Priority, false));

                }
                if (data.rightLink != null)
                {
                    Metrics.decorations[Parent.Edges.End] = new StackableLength(FuzzyValue.Create(data.rightLink.GetLength(LengthTolerance), data.rightLink.Priority, false));
                }
            }
            // Visibility is applied for every kind of area, after the decorations are set.
            Metrics.ApplyVisibility(BreakFlags);
        }

        public virtual void ResolveEdges(double position, double start, double end, Side side, double tolerance)
        {
            // A tolerance of -1 keeps the stored value; any other value replaces it.
            LengthTolerance = tolerance == -1f ? LengthTolerance : tolerance;

            switch (Definition.type)
            {
                case ElementKind.Root2:
                    // Root2 adds its Over metric to the position and leaves its edge metrics
                    // alone.
                    Shift = position + Metrics[Edges.Over];
                    break;
                case ElementKind.Row:
                    // A row takes the position and its two edges, then positions the cells of the
                    // previous, current and next grids.
                    Shift = position;
                    Metrics[DockingHelper.Opposite(side)] = start;
                    Metrics[side] = end;
                    {
                        double offset = 0f;
                        // The offset starts at minus the grid's Left and grows by each column
                        // width. It is not reset between grids, so the columns of the three grids
                        // follow one another: Left 5 with widths 30 and 40 places the first column
                        // at -5 and the second at 25.
                        offset -= CellGrid.Left;

                        // The previous and next grids may be null; null grids are skipped.
                        CellGrid[] grids = { CellGrid.Previous, CellGrid, CellGrid.Next };
                        for (int gridIndex = 0; gridIndex < grids.Length; gridIndex++)
                        {
                            var grid = grids[gridIndex];
                            if (grid != null)
                            {
                                for (int major = grid.FirstColumn; major < grid.FirstColumn + grid.ColumnCount; major++)
                                {
                                    for (int minor = 0; minor < grid.RowCount; minor++)
                                    {
                                        var cell = grid[major, minor];
                                        if (cell != null)
                                        {
                                            /// only contents in first row and first column of area can contribute
                                            if (cell.Column == major && cell.EndColumn == minor)
                                            {
                                                // The cell's Margin tracker is advanced before its
                                                // merged length is read. The widths of cell.Row
                                                // tracks, starting at the cell's Column, are summed
                                                // into size.
                                                var tracker = cell.Content.GetProperty(PropertyKey.Margin, null);
                                                tracker.Advance(0f);
                                                double size = 0f;
                                                for (int track = cell.Column; track < cell.Column + cell.Row; track++)
                                                {
                                                    size += grid.GetWidth(track);
                                                }
                                                // The free space is size minus the laid out length;
                                                // only a positive spacing shifts the cell's
                                                // breakable children.
                                                double spacing = GetSpacingOffset(cell, size - tracker.RootStage.mergedValue.GetLength());
                                                if (spacing > 0f)
                                                {
                                                    foreach (Area child in cell.Content.Kids)
                                                    {
                                                        if (child.Definition.breakable)
                                                        {
                                                            child.Shift += spacing;
                                                        }
                                                    }
                                                }
                                                // Cells oriented like the row are resolved
                                                // recursively along Under. All other cells only get
                                                // their Under metric and Shift set here, with the
                                                // border edges taken out.
                                                if (cell.Content.Edges.Under == Edges.Under)
                                                {
                                                    /// each row of each area needs to be positioned
                                                    cell.Content.ResolveEdges(offset, cell.Content.Metrics[Edges.Over] - cell.Content.Metrics.BorderEdges[Edges.Over], (size + cell.Content.Metrics[Edges.Under] - cell.Content.Metrics.BorderEdges[Edges.Under]), Edges.Under, -1f);
                                                }
                                                else
                                                {
                                                    cell.Content.Metrics[Edges.Under] = (size + cell.Content.Metrics[Edges.Under] - cell.Content.Metrics.BorderEdges.GetSpan(Edges.Under));
                                                    cell.Content.Shift = offset + cell.Content.Metrics.BorderEdges[Edges.Over];
                                                }
                                            }
                                        }
                                    }

                                    offset += grid.GetWidth(major);
                                }
                            }
                        }
                    }
                    break;
                case ElementKind.Body:
                    /// do not pass the scroll position to children
                    Shift = position;
                    /// entangle common origin width and height from context defaults
                    if (Edges.Under == side || Parent.Definition.type == ElementKind.Row)
                    {
                        Metrics[DockingHelper.Opposite(side)] = start;
                        Metrics[side] = end;
                    }

                    if (Edges.Under != side)
                    {
                        // When the side being resolved is not Under, the opposite-side metric is
                        // added to Shift.
                        Shift += Metrics[DockingHelper.Opposite(side)];
                    }
                    break;
                case ElementKind.FieldEnd:
                    Shift = position;
                    /// entangle common origin width and height from context defaults
                    Metrics[DockingHelper.Opposite(side)] = start;
                    Metrics[side] = end;

                    /// update child area positions
                    for (int frameIndex = 0; frameIndex < ChildFrames.Count; frameIndex++)
                    {
                        // Each frame's span stage is advanced before its merged length is read;
                        // that length becomes the frame's Under metric, with Over reset to 0.
                        // Cursor.Spans needs an entry for each child frame.
                        Cursor.Spans[frameIndex].Stage.Advance(0f);

                        ChildFrames[frameIndex].Metrics[Edges.Over] = 0f;
                        ChildFrames[frameIndex].Metrics[Edges.Under] = Cursor.Spans[frameIndex].Stage.RootStage.mergedValue[true, true].GetLength(0f);
                    }
                    break;
                default:
                    /// do not pass the scroll position to children
                    Shift = position;
                    /// entangle common origin width and height from context defaults
                    Metrics[DockingHelper.Opposite(side)] = start;
                    Metrics[side] = end;
                    break;
            }
        }

        private double GetSpacingOffset(GridCell<Area> cell, double freeSpace)
        {
            // Only cloned cell contents are offset. An explicit positive cell offset wins;
            // otherwise Middle takes half the free space and Bottom all of it, so 40 free gives 20
            // or 40. Other alignments give 0.
            if (!cell.Content.IsCloned)
            {
                return 0f;
            }
            else
            {
                if (cell.Offset > 0f)
                {
                    return cell.Offset;
                }
                else
                {
                    if (cell.Alignment == VerticalAlign.Middle)
                    {
                        return freeSpace / 2f;
                    }
                    else if (cell.Alignment == VerticalAlign.Bottom)
                    {
                        return freeSpace;
                    }
                    else
                    {
                        return 0f;
                    }
                }
            }
        }

        public void ApplyScale(double tolerance)
        {
            // Unlike ResolveEdges, -1 is stored here as given.
            LengthTolerance = tolerance;
        }

        public Dalronia.Publisher.Output.IOutputContext Output => Context.Output;

        protected virtual bool IsVisible => true;

        protected virtual PathCollection CreateGraphic(Vector2D origin)
        {
            return null;
        }

        /// <summary>
        /// Returns null here, so Render2 paints no background for plain areas.
        /// </summary>
        protected virtual Dalronia.Xml.Css.ComputedStyle CreateElement()
        {
            return null;
        }

        private void DrawChildren(Vector2D origin, WritingOrientation current)
        {
            {
                // Children4 must be a TableCollection. The three grids start at table rows 0,
                // HeadRows, and HeadRows plus BodyRows, and these offsets index RowSizes and
                // Spans.
                var table = (TableCollection)Content.Children4;
                CellGrid[] grids = { CellGrid.Previous, CellGrid, CellGrid.Next };
                int[] firstRows = { 0, table.HeadRows, table.HeadRows + table.BodyRows };

                for (int gridIndex = 0; gridIndex < grids.Length; gridIndex++)
                {
                    var grid = grids[gridIndex];
                    if (grid != null)
                    {
                        int rowOffset = firstRows[gridIndex];
                        for (int major = grid.FirstColumn; major < grid.FirstColumn + grid.ColumnCount; major++)
                        {
                            for (int minor = 0; minor < grid.RowCount; minor++)
                            {
                                var cell = grid[major, minor];
                                if (cell != null)
                                {
                                    // Each cell's resolved origin is stored in Origin before
                                    // painting.
                                    var cellOrigin = cell.Content.ResolveOrigin(origin, current, Edges);
                                    cell.Content.Origin = cellOrigin;

                                    int saved = -1;
                                    var orientation = WritingOrientation.Create(cell.Content.Edges.Angle - Edges.Angle, cell.Content.Edges.Mode);
                                    // When the cell turns against the row, the output state is
                                    // saved and rotated about the cell origin, with degrees
                                    // converted to radians. Otherwise saved stays -1, so the
                                    // restores below run only for rotated cells.
                                    if (orientation.Angle != 0)
                                    {
                                        saved = Context.Output.Dest.Save();
                                        var rotation = AffineMatrix.CreateRotation(-orientation.Angle * Math.PI / 180, cell.Content.Origin.X, cell.Content.Origin.Y);
                                        Context.Output.Dest.ConcatMatrix(rotation);
                                    }

                                    // The background style comes from the cell itself, else from
                                    // RowSizes, Spans, Columns and Rows in that order; the first
                                    // renderer found paints the cell and ends its handling.
                                    var style = cell.Content.CreateElement();
                                    if (style != null)
                                    {
                                        cell.Content.PaintBackground(cellOrigin, style);
                                        if (saved > -1)
                                        {
                                            Context.Output.Dest.RestoreTo(saved);
                                        }
                                    }
                                    else
                                    {
                                        // RowSizes and Spans are indexed by the grid's row offset
                                        // plus major, while Columns and Rows use minor alone.
                                        var rowSize = table.RowSizes[rowOffset + major];
                                        if (rowSize != null)
                                        {
                                            style = rowSize.CreateRenderer(Context);
                                            if (style != null)
                                            {
                                                cell.Content.PaintBackground(cellOrigin, style);
                                                if (saved > -1)
                                                {
                                                    Context.Output.Dest.RestoreTo(saved);
                                                }
                                                continue;
                                            }
                                        }
                                        var span = table.Spans[rowOffset + major];
                                        if (span != null)
                                        {
                                            style = span.CreateRenderer(Context);
                                            if (style != null)
                                            {
                                                cell.Content.PaintBackground(cellOrigin, style);
                                                if (saved > -1)
                                                {
                                                    Context.Output.Dest.RestoreTo(saved);
                                                }
                                                continue;
                                            }
                                        }
                                        var column = table.Columns[minor];
                                        if (column != null)
                                        {
                                            style = column.CreateRenderer(Context);
                                            if (style != null)
                                            {
                                                cell.Content.PaintBackground(cellOrigin, style);
                                                if (saved > -1)
                                                {
                                                    Context.Output.Dest.RestoreTo(saved);
                                                }
                                                continue;
                                            }
                                        }
                                        var row = table.Rows[minor];
                                        if (row != null)
                                        {
                                            style = row.CreateRenderer(Context);
                                            if (style != null)
                                            {
                                                cell.Content.PaintBackground(cellOrigin, style);
                                                if (saved > -1)
                                                {
                                                    Context.Output.Dest.RestoreTo(saved);
                                                }
                                                continue;
                                            }
                                        }

                                        // Reached when no source gives a style, so a rotation is
                                        // still undone.
                                        if (saved > -1)
                                        {
                                            Context.Output.Dest.RestoreTo(saved);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected virtual void Render2(Vector2D origin, WritingOrientation current)
        {
            // Paints this area's background when it has a style; rows then paint the backgrounds
            // of their table cells.
            var style = CreateElement();
            if (style != null)
            {
                PaintBackground(origin, style);
            }

            if (Definition.Type == ElementKind.Row)
            {
                DrawChildren(origin, current);
            }
        }
    }
}
