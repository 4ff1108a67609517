/*
 * Lays out one line of content inside an area. It finds the horizontal segments left free by
 * reserved regions and floated children, and flows content into each segment. The flow repeats
 * until the segments stop changing as the line's depth grows. The flowed stages are then aligned,
 * and the line's over/under metrics and leading are derived from an inline box. FormatContent and
 * MeasureWidth share FlowLayout and StageTracker: the first places content, the second only
 * measures the widest unbreakable run and pushes the enclosing flow wider. The file also holds
 * page-number helpers and the incremental table-part processing, whose TableState is kept between
 * calls.
 */
namespace Dalronia.Formatting.Layout
{
    using Dalronia;
    using Dalronia.Collections;
    using Dalronia.Publisher.Output;
    using Dalronia.Formatting.Contents;
    using Dalronia.Formatting.Contents.Positions;
    using Dalronia.Text;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Runtime.CompilerServices;
	
	
	
    internal partial class Area : SplitStage.IStageOwner
    {
        #region 格式

        /// <summary>
        /// Returns the free horizontal segments for a line of the given depth (extent) below the
        /// root stage's current offset, with margins trimming the begin and end edges. When the
        /// root area has reserved regions or transparent children, the line's box is split around
        /// every obstacle it overlaps vertically and isDefault is false. Otherwise a single
        /// margin-inset segment with zero over/under is returned and isDefault is true. Thicknesses
        /// here hold the Over and Begin sides negated, so a box covers [-t[Over], t[Under]]
        /// vertically and [-t[Begin], t[End]] horizontally, which is what every overlap test below
        /// relies on.
        /// </summary>
        [Dalronia.Annotations.InjectAttribute]
        protected virtual System.Collections.Generic.List<Thickness> GetAvailableSegments([Dalronia.Annotations.InjectAttribute] CellState context, double extent, out bool isDefault, Thickness margins)
        {
            System.Collections.Generic.List<Thickness> segments = new System.Collections.Generic.List<Thickness>();
            // When the root stage is not owned by an Area, root is null and the method falls
            // through to the default segment built from this area's own Edges.
            Area root = context.Context.RootStage.owner as Area;
            if (root != null)
            {
                // The Heights map takes precedence; Gutters is read only when no Heights map is
                // stored.
                Dalronia.Collections.IntDictionary<Thickness> reserved = root.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, null) ?? root.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Gutters, null);
                System.Collections.Generic.List<Area> children = root.Children2;
                if (children != null || reserved != null)
                {
                    bool hasTransparent = false;
                    // Any transparent child sends the method down the splitting path, even one
                    // whose anchor is visible; only transparent children with hidden anchors later
                    // become obstacles, so this path can still end with the single unsplit bounds
                    // segment.
                    if (children != null)
                    {
                        foreach (Area child in children)
                        {
                            if (child.Definition.Transparent)
                            {
                                hasTransparent = true;
                            }
                        }
                    }
                    if (hasTransparent || reserved != null)
                    {
                        // The line's box starts at the tracker's current length and reaches extent
                        // further, so its Over side is stored as -offset and its Under side as
                        // offset + extent.
                        double offset = context.Context.MeasureLength(0);
                        Thickness bounds = Thickness.CreateInner(
                            root.Edges, 
                            -offset, offset + extent, 
                            margins[root.Edges.Begin],
                            margins[root.Edges.End]);
                        segments.Add(bounds);
                        System.Collections.Generic.List<Thickness> obstacles = new System.Collections.Generic.List<Thickness>();
                        if (reserved != null)
                        {
                            obstacles.AddRange(reserved.Values);
                        }
                        if (children != null)
                        {
                            foreach (Area area in children)
                            {
                                if (area.Definition.Transparent && !area.Anchor.IsVisible2)
                                {
                                    // A floated child may also have an entry in the reserved map;
                                    // that entry is dropped so the child counts once, by its
                                    // anchor lengths. List.Remove removes only the first equal
                                    // Thickness.
                                    if (reserved != null && reserved.ContainsKey(area.Content.Id))
                                    {
                                        obstacles.Remove(reserved[area.Content.Id]);
                                    }

                                    Area.AnchorInfo anchor = area.Anchor;
                                    Thickness lengths = anchor.Lengths.Clone();
                                    // A side missing from the anchor's Stream flags is set to
                                    // +infinity. Because Over and Begin are stored negated,
                                    // +infinity there also means the obstacle reaches without
                                    // limit in that direction.
                                    foreach (Side side in new[] { root.Edges.Over, root.Edges.Begin, root.Edges.End })
                                    {
                                        if (((int) anchor.Stream & (int) side) == 0)
                                        {
                                            lengths[side] = double.PositiveInfinity;
                                        }
                                    }
                                    // The Under side must be in the Stream flags; without it the
                                    // obstacle would have no bottom, and the method throws
                                    // instead.
                                    if (((int) anchor.Stream & (int) root.Edges.Under) == 0)
                                    {
                                        throw new System.InvalidOperationException();
                                    }
                                    obstacles.Add(lengths);
                                }
                            }
                        }
                        foreach (Thickness obstacle in obstacles)
                        {
                            // Open-interval overlap: an obstacle that only touches the line's top
                            // or bottom does not split any segment.
                            if (obstacle[root.Edges.Under] > -bounds[root.Edges.Over] && bounds[root.Edges.Under] > -obstacle[root.Edges.Over])
                            {
                                // Each overlapped segment is replaced by up to two remnants, and
                                // delta keeps the index moving past them. Example: segment [0,100]
                                // and obstacle [30,50] give remnants [50,100] and then [0,30]
                                // inserted at the same index, so delta is -1+1+1 = 1 and the next
                                // check starts after both.
                                for (int index = 0; index < segments.Count; index++)
                                {
                                    Thickness segment = segments[index];
                                    int delta = 0;
                                    if (segment[root.Edges.End] > -obstacle[root.Edges.Begin] && obstacle[root.Edges.End] > -segment[root.Edges.Begin])
                                    {
                                        segments.RemoveAt(index);
                                        delta = -1;
                                        // A remnant narrower than 0.001 is not kept, so an
                                        // obstacle ending at the segment's end within rounding
                                        // leaves no sliver.
                                        if (obstacle[root.Edges.End] < segment[root.Edges.End] - 0.001)
                                        {
                                            Thickness after = segment.Clone();
                                            after[root.Edges.Begin] = -obstacle[root.Edges.End];
                                            segments.Insert(index, after);
                                            delta++;
                                        }
                                        // Inserting at the same index after the after-part keeps
                                        // the list ordered from begin to end.
                                        if (obstacle[root.Edges.Begin] < segment[root.Edges.Begin] - 0.001)
                                        {
                                            Thickness before = segment.Clone();
                                            before[root.Edges.End] = -obstacle[root.Edges.Begin];
                                            segments.Insert(index, before);
                                            delta++;
                                        }
                                    }
                                    index += delta;
                                }
                            }
                        }
                        // The list can end up empty when an obstacle covers the whole line;
                        // ArrangeLine then takes its zero-segment branch.
                        isDefault = false;
                        foreach (Thickness item in segments)
                        {
                            // Only the horizontal extents matter to callers, so every segment is
                            // flattened to zero over/under before it is returned.
                            item[root.Edges.Over] = item[root.Edges.Under] = 0;
                        }
                        return segments;
                    }
                }
            }
            // Default: one segment spanning the full width between the begin and end margins,
            // taken from the root's edges when a root area exists.
            segments.Add(root != null
                ? Thickness.CreateInner(root.Edges, 0.0, 0.0, margins[root.Edges.Begin], margins[root.Edges.End])
                : Thickness.CreateInner(Edges, 0.0, 0.0, margins[Edges.Begin], margins[Edges.End]));
            isDefault = true;
            return segments;
        }
        
        /// <summary>
        /// Selects the alignment mode ArrangeItems uses. isInitial is true for the first pending
        /// stage it handles, the last segment, and false for the rest. The base returns 0, so each
        /// stage is advanced with 0 and no space is redistributed; overrides may return 1 (split
        /// remaining space in half), 2 (push content to the end) or 3 (scale around the owner's
        /// alignment stage).
        /// </summary>
        internal virtual int GetLayoutPass(bool isLast, bool isInitial, bool isOverflow)
        {
            return 0;
        }

        /// <summary>
        /// Walks the stage tree depth first and adds into total the min, middle and max spacing of
        /// every Break-owned stage aligned to Trailing. A Break-owned stage ends the descent
        /// whatever its alignment.
        /// </summary>
        private void AccumulateFloatSpace(SplitStage stage, FuzzyNumber total)
        {
            Area area = stage.owner as Area;
            if (area != null && area.Definition.type == ElementKind.Break)
            {
                Area.StageState state = area.AlignmentInfo;
                if (state.Alignment == Area.Edge.Trailing)
                {
                    total.min += state.Spacing.min;
                    total.Middle += state.Spacing.Middle;
                    total.max += state.Spacing.max;
                }
                return;
            }
            if (stage.children != null)
            {
                foreach (SplitStage child in stage.children)
                {
                    AccumulateFloatSpace(child, total);
                }
            }
        }
        /// <summary>
        /// Same walk as AccumulateFloatSpace. It scales each trailing Break stage by amount and
        /// then recomputes totals from that stage up to the root, so every ancestor's merged value
        /// includes the new spacing.
        /// </summary>
        private void ApplyFloatSpace(SplitStage stage, double amount)
        {
            Area area = stage.owner as Area;
            if (area != null && area.Definition.type == ElementKind.Break)
            {
                Area.StageState state = area.AlignmentInfo;
                if (state.Alignment == Area.Edge.Trailing)
                {
                    stage.ApplyScale(amount, true, true);
                    for (; stage != null; stage = stage.parent)
                    {
                        stage.RecomputeTotals();
                    }
                }
                return;
            }
            if (stage.children != null)
            {
                foreach (SplitStage child in stage.children)
                {
                    ApplyFloatSpace(child, amount);
                }
            }
        }
        /// <summary>
        /// Aligns the stages flowed into the line's segments. The list is walked from the last
        /// segment to the first. A trailing-aligned owner first stretches its trailing breaks. Then
        /// either the pass mode distributes the space left in the segment, or, for pass 3 with an
        /// owner, the gap is spread over the stages around the owner's alignment stage. Once a
        /// stage with an owner is handled, the earlier segments are only advanced with 0.
        /// </summary>
        protected internal virtual void ArrangeItems(System.Collections.Generic.List<Area.PendingStage> pending, bool isLast, bool isOverflow)
        {
            int pass = GetLayoutPass(isLast, true, isOverflow);
            for (int index = pending.Count - 1; index >= 0; index--)
            {
                Area.PendingStage item = pending[index];
                if (item.Owner != null && item.Owner.AlignmentInfo.Alignment == Area.Edge.Trailing)
                {
                    double boundary = item.Bounds.GetSpan(Edges.End);
                    FuzzyNumber space = new FuzzyNumber(0);
                    AccumulateFloatSpace(item.Stage.RootStage, space);
                    // The summed spacing is shifted so its min is 0. Example: min 2, middle 5, max
                    // 9 becomes 0, 3, 7, so the excess below is measured from the tightest
                    // spacing.
                    space.max -= space.min;
                    space.Middle -= space.min;
                    space.min = 0;

                    // excess is how far the segment's end lies beyond the root's merged middle
                    // length; Membership then maps it onto the 0..middle..max range to get the
                    // scale handed to ApplyFloatSpace.
                    double excess = boundary - item.Stage.RootStage.mergedValue[true, true].mid;
                    double amount = FuzzyNumber.Membership(excess, 0, space.Middle - space.min, space.max - space.min) ;

                    ApplyFloatSpace(item.Stage.RootStage, amount);
                }
                // Stages without an owner always take the pass branch; an owner takes it too
                // unless pass is 3.
                if (item.Owner == null || pass != 3)
                {
                    double limit = item.Bounds.GetSpan(Edges.End);
                    double remaining = limit - item.Stage.MeasureTotal(0); ;
                    // A negative remaining means the content is longer than the segment. With a
                    // break pending, the stage is advanced by where the segment's span falls
                    // within the merged length's shrink (-1), natural (0) and stretch (1) values,
                    // not by the pass.
                    if (remaining < 0 && Context.HasPendingBreak)
                    {
                        QuadSpan.Data total = item.Stage.RootStage.mergedValue[true, true];
                        item.Stage.Advance(FuzzyNumber.Membership(item.Bounds.GetSpan(Edges.End), total.GetLength(-1d), total.GetLength(0d), total.GetLength(1d)));
                    }
                    else
                    {
                        switch (pass)
                        {
                            case 0:
                                item.Stage.Advance(0);
                                break;
                            case 1:
                                DistributeSpace(item, remaining);
                                break;
                            // Pass 2 shifts every Area child by the whole remaining space, putting
                            // the content against the segment's end edge.
                            case 2:
                                item.Stage.Advance(0);
                                item.Stage.Advance(0);
                                if (item.Stage.RootStage.children != null)
                                {
                                    foreach (SplitStage child in item.Stage.RootStage.children)
                                    {
                                        if (child.owner != null && child.owner is Area)
                                        {
                                            ((Area)child.owner).Shift += remaining;
                                        }
                                    }
                                }
                                break;
                            // Pass 3 without an owner fits the content to the segment by placing
                            // its span within the merged length's -1, 0 and 1 values.
                            case 3:
                                QuadSpan.Data merged = item.Stage.RootStage.mergedValue[true, true];
                                item.Stage.Advance(FuzzyNumber.Membership(item.Bounds.GetSpan(Edges.End), merged.GetLength(-1d), merged.GetLength(0d), merged.GetLength(1d)));
                                break;
                        }
                    }
                    // Collapsible children are shifted by the distance from the segment's begin
                    // edge to the line's begin metric, which includes the indent FormatContent
                    // subtracted.
                    double indent = Metrics[Edges.Begin] - item.Bounds[Edges.Begin];
                    if (item.Stage.RootStage.children != null)
                    {
                        foreach (SplitStage stage in item.Stage.RootStage.children)
                        {
                            Area area = stage.owner as Area;
                            if (area != null && area.Definition.collapsible)
                            {
                                area.Shift += indent;
                            }
                        }
                    }
                }
                else
                {
                    // gap is the segment's span minus the content's total at its -1 state.
                    double gap = item.Bounds.GetSpan(Edges.End) - item.Stage.MeasureTotal(-1);
                    SplitStage origin = item.Owner.AlignmentInfo.stage;
                    SplitStage current = origin;
                    QuadSpan trailing = new QuadSpan();
                    // Climbing from the owner's alignment stage to the root, this collects the
                    // space that can still flex after that stage. Under an End-side parent that is
                    // the later siblings; otherwise it is the stage's own leading value. The
                    // parent's End value is added at every level.
                    for (; current.parent != null; current = current.parent)
                    {
                        if (current.parent.side == Edges.End && current.parent.children != null)
                        {
                            for (int next = current.parent.children.IndexOf(current) + 1; next < current.parent.children.Count; next++)
                            {
                                trailing.Prepend(current.parent.children[next].mergedValue, false);
                            }
                        }
                        else
                        {
                            trailing.Prepend(current.leadingValue, true);
                        }
                        trailing.Prepend(current.parent.Get(Edges.End, false), false);
                    }
                    QuadSpan.Data range = trailing[true, true];
                    // The gap is mapped onto the collected range, measured from its min, to give
                    // one scale that is applied at every level of the climb.
                    double scale = FuzzyNumber.Membership(gap, 0, range.mid - range.min, range.max - range.min);
                    current = origin;
                    for (; current.parent != null; current = current.parent)
                    {
                        if (current.parent.children != null)
                        {
                            int position = current.parent.children.IndexOf(current);
                            // On an End-side parent, leaf siblings (no children) right after the
                            // current stage are skipped. The first non-leaf one is scaled on one
                            // side only (false, true), and every stage after it is scaled on both
                            // sides.
                            if (current.parent.side == Edges.End)
                            {
                                position++;
                                for (; position < current.parent.children.Count && current.parent.children[position].children == null; position++)
                                {
                                }
                                if (position < current.parent.children.Count)
                                {
                                    current.parent.children[position].ApplyScale(scale, false, true);
                                }
                                for (int following = position + 1; following < current.parent.children.Count; following++)
                                {
                                    current.parent.children[following].ApplyScale(scale, true, true);
                                }
                            }
                            else
                            {
                                position--;
                                for (; position >= 0 && current.parent.children[position].children == null; position--)
                                {
                                }
                                if (position >= 0)
                                {
                                    current.parent.children[position].ApplyScale(scale, true, false);
                                }
                                for (int preceding = 0; preceding < position - 1; preceding++)
                                {
                                    current.parent.children[preceding].ApplyScale(scale, true, true);
                                }
                            }
                        }
                        // Totals are recomputed level by level during the climb, so each parent
                        // reflects the scaling just applied to its children.
                        current.parent.RecomputeTotals();
                    }
                    item.Stage.Advance(-1);
                }
                // After the first stage handled (the last segment), the pass is read again with
                // isInitial false for the remaining segments.
                if (index == pending.Count - 1)
                {
                    pass = GetLayoutPass(isLast, false, isOverflow);
                }
                // Once a stage with an owner has been aligned, the earlier segments are only
                // advanced with 0 and the method returns without aligning them.
                if (item.Owner != null)
                {
                    for (int previous = index - 1; previous >= 0; previous--)
                    {
                        pending[previous].Stage.Advance(0);
                    }
                    return;
                }
            }
        }

        /// <summary>
        /// Centres content. The stage is advanced twice with 0, and every Area child is shifted by
        /// half the space, which is also returned. Example: 40 units left in the segment shift each
        /// child by 20.
        /// </summary>
        protected virtual double DistributeSpace(Area.PendingStage pending, double space)
        {
            pending.Stage.Advance(0);
            space /= 2;
            pending.Stage.Advance(0);
            if (pending.Stage.RootStage.children != null)
            {
                foreach (SplitStage child in pending.Stage.RootStage.children)
                {
                    if (child.owner != null && child.owner is Area)
                    {
                        ((Area)child.owner).Shift += space;
                    }
                }
            }
            return space;
        }
        /// <summary>
        /// Builds a scalar from shape with min, mid and max each reduced by used and halved,
        /// keeping priority and inversion. Example: mid 20 with used 12 gives 4, the share for each
        /// of the two sides.
        /// </summary>
        protected virtual FuzzyValue.Scalar CreateCenteredShape(FuzzyValue.Scalar shape, double used)
        {
            FuzzyValue.Scalar.ScalarBuilder builder = Context.Layout;
            builder.Data.SetMin((shape.Data.Min - used) / 2, 1);
            builder.Data.SetMid((shape.Data.Mid - used) / 2, 1);
            builder.Data.SetMax((shape.Data.Max - used) / 2, 1);
            builder.Data.SetPriority(shape.Data.Priority, 1);
            builder.SetInverted(shape.Inverted, 1);
            return builder.Create();
        }
        /// <summary>
        /// Like CreateCenteredShape but not halved: the whole remainder (shape minus used) goes to
        /// a single side. Example: mid 20 with used 12 gives 8.
        /// </summary>
        protected virtual FuzzyValue.Scalar CreateOffsetShape(FuzzyValue.Scalar shape, double used)
        {
            FuzzyValue.Scalar.ScalarBuilder builder = Context.Layout;
            builder.Data.SetMin(shape.Data.Min - used, 1);
            builder.Data.SetMid(shape.Data.Mid - used, 1);
            builder.Data.SetMax(shape.Data.Max - used, 1);
            builder.Data.SetPriority(shape.Data.Priority, 1);
            builder.SetInverted(shape.Inverted, 1);
            return builder.Create();
        }

        /// <summary>
        /// Hook called after children have finished on the box and before its metrics are read into
        /// this area.
        /// </summary>
        protected virtual void OnLayoutCreated(InlineBox box)
        {
        }
        
        /// <summary>
        /// The renderer EmitOutput stores on its first pass, read back by key; null before it has
        /// been stored.
        /// </summary>
        public RuleRenderer Painter { get { return GetProperty<RuleRenderer>(PropertyKey.Placement, null); } }
        /// <summary>
        /// First-line indent. FormatContent subtracts it from the begin metric when content
        /// remains, and MeasureWidth compares its sign with the writing direction. The base has
        /// none.
        /// </summary>
        protected virtual double GetIndent()
        {
            return 0;
        }
        
        /// <summary>
        /// The inline box a line of text is set in. The formatters of text content override it to
        /// set the box up from their font; the base box is empty.
        /// </summary>
        protected internal virtual InlineBox CreateLayout(Dalronia.Text.TextData text)
        {
            return new InlineBox();
        }

        /// <summary>
        /// Builds the line's inline box and writes its over/under metrics and the decoration shapes
        /// that fill the leftover line height. Children are measured into the box (PrepareLayout),
        /// the box's max extents are updated, and then each child finishes on it before the hook
        /// runs. The result is stored in CurrentLayout.
        /// </summary>
        protected internal void ArrangeLine(Dalronia.Text.TextData text, System.Collections.Generic.List<Thickness> segments)
        {
            InlineBox box = CreateLayout(text);
            PrepareLayout(text, box);
            box.UpdateMaxExtents();
            foreach (Area child in ChildAreas)
            {
                child.Finish(box, text);
            }
            OnLayoutCreated(box);
            double extent = 0;
            // extent accumulates the over and under metrics as they are assigned, so after the
            // switch it is the line's used height.
            switch (box.Frame)
            {
                case BreakKind.MaxHeight:
                    // MaxHeight scales ascent and descent so they sum to the source's mid.
                    // Example: ascent 8, descent 2 and mid 15 give ratio 1.5, so over 12 and under
                    // 3.
                    double ratio = box.Source.Data.Mid / (box.Ascent + box.Descent);
                    extent += Metrics[Edges.Over] = box.Ascent * ratio;
                    extent += Metrics[Edges.Under] = box.Descent * ratio;
                    break;
                case BreakKind.LineHeight:
                    // LineHeight adds half of the leftover height to each side. Example: top 10,
                    // bottom 4 and mid 20 leave 3 per side, so over 13 and under 7.
                    FuzzyValue.Scalar centered = CreateCenteredShape(box.Source, box.Top + box.Bottom);
                    extent += Metrics[Edges.Over] = box.Top + centered.Data.Mid;
                    extent += Metrics[Edges.Under] = box.Bottom + centered.Data.Mid;
                    break;
                default:
                    // Top and bottom are both negative infinity when no child set them. The line
                    // then uses the font's ascent and descent only when there are no segments;
                    // otherwise it has zero height.
                    if (double.IsNegativeInfinity(box.Top) && double.IsNegativeInfinity(box.Bottom))
                    {
                        if (segments.Count == 0)
                        {
                            // The chained assignment also writes the ascent and descent back into
                            // the box's top, bottom and max extents, so later readers of
                            // CurrentLayout see finite values.
                            extent += Metrics[Edges.Over] = box.Top = box.MaxAscent = box.Ascent;
                            extent += Metrics[Edges.Under] = box.Bottom = box.MaxDescent = box.Descent;
                        }
                        else
                        {
                            extent += Metrics[Edges.Over] = 0;
                            extent += Metrics[Edges.Under] = 0;
                        }
                    }
                    else
                    {
                        extent += Metrics[Edges.Over] = box.Top;
                        extent += Metrics[Edges.Under] = box.Bottom;
                    }
                    break;
            }
            // Distributes whatever the source height leaves beyond extent: split evenly (Center),
            // all over (Start), all under (End), by the over/under ratio (Proportional), or all
            // under but never negative (PreferAfter). None clears both decorations.
            switch (box.Container)
            {
                case AlignKind.None:
                    Metrics.decorations[Edges.Over].Content = FuzzyValue.Empty;
                    Metrics.decorations[Edges.Under].Content = FuzzyValue.Empty;
                    break;
                case AlignKind.Center:
                    FuzzyValue.Scalar shared = CreateCenteredShape(box.Source, extent);
                    Metrics.decorations[Edges.Over].Content = shared;
                    Metrics.decorations[Edges.Under].Content = shared;
                    break;
                case AlignKind.Start:
                    FuzzyValue.Scalar offset = CreateOffsetShape(box.Source, extent);
                    Metrics.decorations[Edges.Over].Content = offset;
                    Metrics.decorations[Edges.Under].Content = FuzzyValue.Empty;
                    break;
                case AlignKind.End:
                    offset = CreateOffsetShape(box.Source, extent);
                    Metrics.decorations[Edges.Over].Content = FuzzyValue.Empty;
                    Metrics.decorations[Edges.Under].Content = offset;
                    break;
                case AlignKind.Proportional:
                    FuzzyValue.Scalar.ScalarBuilder builder = Context.Layout;
                    if (box.Source.Data.Mid > extent)
                    {
                        builder.SetFrom(box.Source, 1, -extent, 1);
                        Metrics.decorations[Edges.Over].Content = FuzzyValue.Empty;
                        Metrics.decorations[Edges.Under].Content = builder.Create();
                    }
                    else if (extent > 0)
                    {
                        double share = Metrics[Edges.Over] / extent;
                        builder.SetFrom(box.Source, 1, -extent * share, share);
                        Metrics.decorations[Edges.Over].Content = builder.Create();
                        share = Metrics[Edges.Under] / extent;
                        builder.SetFrom(box.Source, 1, -extent * share, share);
                        Metrics.decorations[Edges.Under].Content = builder.Create();
                    }
                    break;
                case AlignKind.PreferAfter:
                    FuzzyValue.Scalar.ScalarBuilder clamped = Context.Layout;
                    // Each bound is clamped at 0, so a line taller than its source gets no
                    // negative space below it.
                    clamped.Data.SetMin(System.Math.Max(0, box.Source.Data.Min - extent), 1);
                    clamped.Data.SetMid(System.Math.Max(0, box.Source.Data.Mid - extent), 1);
                    clamped.Data.SetMax(System.Math.Max(0, box.Source.Data.Max - extent), 1);
                    clamped.Data.SetPriority(box.Source.Data.Priority, 1);
                    clamped.SetInverted(box.Source.Inverted, 1);
                    Metrics.decorations[Edges.Over].Content = FuzzyValue.Empty;
                    Metrics.decorations[Edges.Under].Content = clamped.Create();
                    break;
            }
            CurrentLayout = box;
        }
        /// <summary>
        /// Measures each child area into the box before ArrangeLine finishes them.
        /// </summary>
        protected virtual void PrepareLayout(Dalronia.Text.TextData text, InlineBox box)
        {
            foreach (Area child in ChildAreas)
            {
                child.Measure(box, text);
            }
        }
        
        /// <summary>
        /// The area whose alignment governs the stages flowed in FormatContent, stored under the
        /// Owner key; each pending stage records it as its Owner.
        /// </summary>
        public Area ActiveStage { get { return GetProperty<Area>(PropertyKey.Owner, null); } set { SetProperty<Area>(PropertyKey.Owner, value); } }
        /// <summary>
        /// Measures the widest run that has to stay on one line, using a throwaway cell whose
        /// tracker has unlimited length. Content is flowed until start reaches end, and the
        /// tracker's points are scanned for break candidates. The longest gap between successive
        /// accepted candidates, plus any indent, becomes required. When the current flow is
        /// narrower than that, it is pushed outward along its end edge by the shortfall. Returns
        /// Completed.
        /// </summary>
        public FormatResult MeasureWidth([Dalronia.Annotations.InjectAttribute] CellState context, [Dalronia.Annotations.InjectAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition start, [Dalronia.Annotations.ChildrenAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition end)
        {
            CellState measure = new CellState()
            {
                referenceMode = context.referenceMode
            };
            // NaN bounds mark the measuring cell as having no real position; only the tracker's
            // lengths are used.
            measure.Reference = measure.previous = measure.Current = new Thickness(double.NaN, double.NaN);
            measure.Context = StageTracker.Create(double.PositiveInfinity);
            measure.Text = context.Text;
            measure.Context.Begin(this, Edges.End);
            while (start.IsBefore(end))
            {
                FlowLayout(measure, start, end, true);
            }
            measure.Context.End(this);
            double required = 0;
            int from = 0;
            int indentIndex = -1;
            // direction turns the indent's sign into one relative to the writing mode, so positive
            // means an ordinary first-line indent and negative a hanging one.
            double direction = (Edges.Mode == 0 ? 1 : -1);
            for (int point = 1; point < measure.Context.Points.Count; point++)
            {
                // A point is a candidate when it is the last one, or in Standard mode when its
                // size mode has a finite length, or in MaxWidth mode when its size mode says it
                // should render.
                if (point == measure.Context.Points.Count - 1 || 
                    (measure.referenceMode == FormatOption.Standard && measure.Context.Points[point].sizeMode.Length < float.MaxValue) || 
                    (measure.referenceMode == FormatOption.MaxWidth && measure.Context.Points[point].sizeMode.ShouldRender(true, measure.Context, point == 0)))
                {
                    // In Standard mode a candidate closes a run only when the gap from the start
                    // exceeds the negated indent, or when it is the last point and nothing has
                    // been measured yet. Other modes accept every candidate.
                    if (required == 0 && point == measure.Context.Points.Count - 1 || measure.Context.MeasureGap(0, point) > -GetIndent() * direction || measure.referenceMode != FormatOption.Standard)
                    {
                        double indent = 0;
                        // A positive indent is added to the first run only, and that run's point
                        // is recorded.
                        if (from == 0 && GetIndent() * direction > 0)
                        {
                            indent = GetIndent();
                            indentIndex = point;
                        }
                        // With a hanging indent, runs after the first add the gap up to the point
                        // before the recorded first-run point, since those lines start further
                        // out.
                        if (indentIndex > 1 && GetIndent() * direction < 0)
                        {
                            indent = measure.Context.MeasureGap(0, indentIndex - 1);
                        }
                        if (from == 0 && GetIndent() * direction < 0)
                        {
                            indentIndex = point;
                        }
                        // Example: candidate gaps 30 then 50 with no indent give required = 50,
                        // and from moves to each accepted point.
                        required = System.Math.Max(required, measure.Context.MeasureGap(from, point) + indent);
                        from = point;
                    }
                }
            }
            if (context.Current.GetSpan(Edges.End) < required)
            {
                ((FlowNode)context.Current).PushFlow(required - context.Current.GetSpan(Edges.End), Edges.End);
            }
            return FormatResult.Completed;
        }
        /// <summary>
        /// Compares two segment lists element by element with Equals. Two nulls are equal; a null
        /// and a non-null list are not.
        /// </summary>
        private static bool AreSegmentsEqual(System.Collections.Generic.List<Thickness> first, System.Collections.Generic.List<Thickness> second)
        {
            if (first == null || second == null)
            {
                return first == null && second == null;
            }
            if (first.Count != second.Count)
            {
                return false;
            }
            for (int index = 0; index < first.Count; index++)
            {
                if (!first[index].Equals(second[index]))
                {
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Formats the line. Content is flowed into each free segment; the line is arranged to get
        /// its depth, and the segments are asked for again at that depth. Whenever they change, the
        /// flow restarts from the saved position. Afterwards the stages are aligned, the first
        /// stage's size mode is merged into the parent tracker, and the line's decorations and
        /// under edge are pushed into the current stage. The result flags say whether content
        /// remains.
        /// </summary>
        public FormatResult FormatContent([Dalronia.Annotations.InjectAttribute] CellState context, [Dalronia.Annotations.InjectAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition start, [Dalronia.Annotations.ChildrenAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition end)
        {
            // Copy of the starting position, so each retry of the segment loop can rewind start to
            // it.
            LineContentPosition restart = (LineContentPosition)start.Clone();
            Metrics[Edges.Begin] = context.Current[Edges.Begin];
            Metrics[Edges.End] = context.Current[Edges.End];
            // The begin metric is moved back by the indent only while content remains to be
            // placed.
            if (!start.IsAtEnd)
            {
                Metrics[Edges.Begin] -= GetIndent();
            }
            double depth = 0;
            System.Nullable<SizeSpec> first = null;
            System.Nullable<SizeSpec> last = null;
            System.Collections.Generic.List<Thickness> segments = null;
            bool isFirstPass = true;
            System.Collections.Generic.List<Area.PendingStage> pending = new System.Collections.Generic.List<Area.PendingStage>();
            bool overflow = false;
            bool isDefault;
            // The old segments value is read as the first argument before the assignment in the
            // second, so the comparison is old against new. The first call always differs from
            // null, so the body runs at least once. It runs again only while a deeper line meets
            // different obstacles.
            while (!AreSegmentsEqual(segments, segments = GetAvailableSegments(context, depth, out isDefault, Metrics.edges)))
            {
                overflow = false;
                bool isFirstStage = true;
                if (isFirstPass)
                {
                    isFirstPass = false;
                }
                else
                {
                    // A retry throws away everything from the previous attempt: the first and last
                    // metrics, the rewound position, the pending stages and the child frames.
                    first = last = null;
                    start.RetreatTo(restart);
                    pending.Clear();
                    ChildFrames.items.Clear();
                }
                for (int index = 0; index < segments.Count; index++)
                {
                    Thickness segment = segments[index];
                    Area.PendingStage stage = new Area.PendingStage()
                    {
                        Bounds = segment.Clone()
                    };
                    CellState cell = new CellState()
                    {
                        referenceMode = context.referenceMode,
                        Current = segment,
                        previous = segment,
                        Context = stage.Stage = StageTracker.Create(segment.GetSpan(Edges.End))
                    };
                    // With a break pending, a wide tolerance is loosened by the smaller of one
                    // font size and 5%. Example: tolerance 100 and font size 12 exceed 24, so 5 is
                    // added, giving 105.
                    if (Context.HasPendingBreak && stage.Stage.Tolerance > 2 * Parent.Content.FontSize)
                    {
                        stage.Stage.Tolerance += System.Math.Min(Parent.Content.FontSize, 0.05 * stage.Stage.Tolerance);
                    }
                    // Clear is the distance from the segment's begin edge to the line's begin
                    // metric.
                    cell.Clear = Metrics[Edges.Begin] - segment[Edges.Begin];
                    cell.Limit = segment;
                    cell.Text = context.Text;
                    cell.Context.Begin(this, Edges.End);
                    FormatResult result = FlowLayout(cell, start, end, true);
                    cell.Context.End(this);
                    // On Retry, start is rewound to the stage FindBestStage picks, when one
                    // exists, so the next segment continues from there.
                    if ((result & FormatResult.Retry) != 0)
                    {
                        Area best = cell.Context.FindBestStage();
                        if (best != null)
                        {
                            start.RetreatTo(best.CreatePosition(context));
                        }
                    }
                    // first comes from the first segment whose root stage received children; last
                    // is overwritten by every segment, so it ends as the last segment's end
                    // metrics.
                    if (isFirstStage && cell.Context.RootStage.children != null && cell.Context.RootStage.children.Count > 0)
                    {
                        first = new System.Nullable<SizeSpec>(cell.Context.GetMetricsFor(Edges.Begin));
                        isFirstStage = false;
                    }
                    last = new System.Nullable<SizeSpec>(cell.Context.GetMetricsFor(Edges.End));
                    stage.Owner = ActiveStage;
                    pending.Add(stage);
                    if (ActiveStage != null)
                    {
                        ActiveStage.AlignContent(cell);
                    }
                    // An overflowing segment stops the loop; the remaining segments get no stage
                    // and ArrangeItems is told about the overflow.
                    if ((result & FormatResult.Overflow) != 0)
                    {
                        overflow = true;
                        break;
                    }
                }
                // The line is arranged after each pass, and depth only grows, so each call to
                // GetAvailableSegments asks for a line at least as deep as the last.
                ArrangeLine(context.Text, segments);
                depth = System.Math.Max(depth, Metrics.PaddedEdges.GetSpan(Edges.Under));
            }
            if (last != null)
            {
                ForcedPosition = last;
            }
            // isLast is true when nothing remains to place, which lets the pass choice treat the
            // final line differently.
            ArrangeItems(pending, start.IsEmpty, overflow);
            if (first != null)
            {
                // The first segment's begin-side size mode is merged into the parent tracker's
                // last point.
                context.Context.Points[context.Context.Points.Count - 1].sizeMode.MergeFrom(first.Value);
            }
            // The stage's other side starts fresh with the over decoration, and its merged value
            // is built from it, before the under edge span is added to the current span.
            context.Context.current.otherSide = context.Context.current.otherSideWrapped = new QuadSpan();
            context.Context.current.otherSide.Prepend(Metrics.decorations[Edges.Over].Content, true);
            context.Context.current.mergedValue = new QuadSpan(context.Context.current.otherSide, false);
            context.Context.current.current.Prepend(Metrics.edges.GetSpan(Edges.Under), false);
            // A position with no elements left is moved to end.
            if (start.Elements.Count == 0)
            {
                start.RetreatTo(end);
            }
            // A relayout request returns Retry only when split marks were applied or all content
            // was placed; otherwise the result depends only on whether start is empty.
            if (Parent.ApplySplitMarks(context.Context.current.parent, context) || start.IsEmpty)
            {
                if (context.Context.NeedsRelayout)
                {
                    return FormatResult.Retry | FormatResult.Placed;
                }
            }
            if (start.IsEmpty)
            {
                return FormatResult.Completed | FormatResult.Placed;
            }
            return FormatResult.Continued | FormatResult.Placed;
        }
        /// <summary>
        /// Dispatches on the cell's mode: Format places content and both measuring modes only
        /// compute a width. Any other mode throws ArgumentException.
        /// </summary>
        public virtual FormatResult ApplyFormatAction([Dalronia.Annotations.InjectAttribute] CellState context, [Dalronia.Annotations.InjectAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition start, [Dalronia.Annotations.ChildrenAttribute] Dalronia.Formatting.Contents.Positions.LineContentPosition end)
        {
            switch (context.referenceMode)
            {
                case FormatOption.Format:
                    return FormatContent(context, start, end);
                case FormatOption.Standard:
                case FormatOption.MaxWidth:
                    return MeasureWidth(context, start, end);
                default:
                    throw new System.ArgumentException("Unknown FormatAction");
            }
        }
        /// <summary>
        /// Passed to the rule renderer when EmitOutput creates it; the base reports nothing
        /// pending.
        /// </summary>
        protected virtual bool HasPendingOutput()
        {
            return false;
        }
        /// <summary>
        /// On the first pass a rule renderer is created and stored, and the destination's
        /// text-written flag is cleared before children render; the rules are drawn afterwards at
        /// the line's begin edge.
        /// </summary>
        private void EmitOutput()
        {
            RuleRenderer renderer = null;
            // The renderer is created only on the first pass, and the draw below is guarded by the
            // same test, so it is never used while null.
            if (!Context.IsSecondPass)
            {
                renderer = new RuleRenderer(HasPendingOutput());
                SetProperty<RuleRenderer>(PropertyKey.Placement, renderer);
                Context.Output.Dest.IsRecording = false;
            }
            foreach (Area child in Children)
            {
                child.Render(Origin, WritingOrientation.Create(0, Edges.Mode));
            }
            if (!Context.IsSecondPass)
            {
                // The rules are drawn from the origin offset by the begin metric along the begin
                // edge.
                renderer.Draw(Output.Dest, Origin + DockingHelper.GetOffset(Edges.Begin, Metrics[Edges.Begin]), Edges);
            }
        }
        /// <summary>
        /// Only valid on Page areas, where Children is cast to a TagFormatCollection; on any other
        /// element kind it throws InvalidOperationException.
        /// </summary>
        [Dalronia.Annotations.InjectAttribute]
        public TagFormatCollection PageContainer { get { if (Definition.type != ElementKind.Page) { throw new InvalidOperationException("Current area is not page."); } return (TagFormatCollection)Children; } }
        /// <summary>
        /// Optional page number, stored under the Counter key; assigning null stores an unset
        /// value.
        /// </summary>
        public System.Nullable<Dalronia.Publisher.Number> PageNumber
        { get { return GetNullableProperty<Dalronia.Publisher.Number>(PropertyKey.Counter); } set { SetNullableProperty<Dalronia.Publisher.Number>(PropertyKey.Counter, value); } }
        /// <summary>
        /// IsEvenPage and IsOddPage both read PageNumber.Value, which throws
        /// InvalidOperationException while no number is set.
        /// </summary>
        public bool IsEvenPage { get { return PageNumber.Value.Value % 2 == 0; } }
        public bool IsOddPage { get { return PageNumber.Value.Value % 2 == 1; } }
        /// <summary>
        /// Creates the TableState on first access. A State of another type makes the cast throw.
        /// </summary>
        internal Area.TableState RuntimeState
        {
            get
            {
                if (State == null)
                {
                    State = new TableState();
                }
                return (Area.TableState)State;
            }
        }
        /// <summary>
        /// Processes a table part in steps and keeps its progress in TableState between calls. The
        /// first call builds a formatting cell spanning the area's under edge. Each loop closes the
        /// previous box, resolves the next one at start, registers it and measures it, until the
        /// state is initialized, a box stops, or start reaches end. Overflow marks the state final;
        /// Retry or a completed start marks it initialized.
        /// </summary>
        protected internal virtual void ProcessElement([Dalronia.Annotations.InjectAttribute] Dalronia.Formatting.Contents.ContentRegion region, [Dalronia.Annotations.InjectAttribute] TablePartPosition start, [Dalronia.Annotations.ChildrenAttribute] TablePartPosition end)
        {
            Area.TableState state = (Area.TableState)State;
            if (state == null)
            {
                State = state = new TableState();
            }
            if (state.Action == null)
            {
                state.Action = new CellState();
                state.Action.previous = state.Action.Reference = Metrics.edges.Clone();
                state.Action.Current = Metrics.edges.Clone();
                state.Action.referenceMode = FormatOption.Format;
                // The tracker's overflow flag comes from the owner's page parity, so it reads
                // PageNumber and throws if the owner has none.
                state.Action.Context = new StageTracker(Metrics.edges.GetSpan(Edges.Under), false)
                {
                    HasOverflow = Owner.IsOddPage
                };
                state.Action.Context.Begin(this, Edges.Under);
                state.Grid = region;
            }
            // An incomplete position that was modified ends the processing: the state is marked
            // final, the flag is reset and nothing is measured.
            if (!start.IsComplete && start.Modified)
            {
                state.IsFinal = true;
                start.Modified = false;
                return;
            }
            FormatResult result;
            do
            {
                // Before the next box opens, the previous one is closed, its cursor width is added
                // to the current span, and its tracker scope ends. This keeps Begin and End
                // paired.
                if (state.Box != null)
                {
                    state.Box.Close(state.Action);
                    state.Action.Context.current.current.Prepend(state.Box.Cursor.Width, false);
                    state.Action.Context.End(state.Box);
                    state.Box = null;
                }
                state.Box = Context.ResolveBox(start.Element, this, state.Action, start, ElementKind.FieldEnd);
                ChildFrames.Add(state.Box);
                result = state.Box.CreateMeasureInfo(start, end);
                // The last box opened stays open in state.Box after the loop; FinishState relies
                // on it being there.
                state.Action.Context.Begin(state.Box, Edges.Under);
            }
            while (!state.IsInitialized && (result & FormatResult.Stop) == 0 && start.IsBefore(end));
            if ((result & FormatResult.Overflow) != 0)
            {
                state.IsFinal = true;
                return;
            }
            if ((result & FormatResult.Retry) != 0)
            {
                state.IsInitialized = true;
                return;
            }
            if (start.IsComplete)
            {
                state.IsInitialized = true;
            }
        }
        /// <summary>
        /// Finishes the table part. Only when a box is still held from ProcessElement is alignment
        /// applied and each child rendered from the origin; otherwise nothing is drawn.
        /// </summary>
        private void FinishState()
        {
            Area.TableState state = RuntimeState;
            if (state.Box != null)
            {
                ApplyAlignment(state);
                foreach (Area child in Children)
                {
                    child.Render(Origin, WritingOrientation.Create(0, Edges.Mode));
                }
            }
        }
        
        #endregion
    }
}
