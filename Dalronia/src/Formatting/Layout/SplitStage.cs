/*
 * Models one node of a tree of layout split stages, each holding spans for its body, its own side
 * and the opposite side, plus totals built from its children. The constructor seeds the total from
 * the opposite-side span and the leading value from the parent; FinishMerge completes the total
 * and folds it into the parent's body, so children finish before their parent. RecomputeTotals
 * rebuilds these totals from the children, ResolveBorders walks the tree pairing links of
 * neighbouring spans and passes lengths and break flags to Area owners, and ApplyScale collapses
 * every span before scaling the owner. Side spans are fetched lazily from the IStageOwner and
 * cached.
 */
using System;
using System.Collections.Generic;
using Dalronia.Cryptography;


namespace Dalronia.Formatting.Layout
{
    internal class SplitStage
    {
        /// <summary>
        /// Supplies side spans, mode and scaling; when it is null, Get and GetForWrite start each
        /// side span as a new empty QuadSpan.
        /// </summary>
        internal SplitStage.IStageOwner owner;
        internal SplitStage parent;
        /// <summary>
        /// 0 at the root, and the parent's depth plus one below it.
        /// </summary>
        internal readonly int depth;
        /// <summary>
        /// Created by the first Add; null on a stage that has never had a child.
        /// </summary>
        [Dalronia.Annotations.Children]
        internal List<SplitStage> children;

        /// <summary>
        /// Caches Mode after its first read; null until then.
        /// </summary>
        internal Nullable<SizeSpec> resolvedMode;

        /// <summary>
        /// Total of the stage, built from the opposite-side span, the body and the own-side span;
        /// parents fold it into their body, and ResolveBorders and RecomputeTotals sum it across
        /// siblings.
        /// </summary>
        internal QuadSpan mergedValue;
        /// <summary>
        /// Body of the stage: the sum of child totals, filled by each child's FinishMerge or by
        /// RecomputeTotals.
        /// </summary>
        internal QuadSpan current;
        internal readonly Side side;
        /// <summary>
        /// The four side spans, chosen by side (own or opposite) and by wrapped; each is null until
        /// its first Get or GetForWrite loads it from the owner.
        /// </summary>
        internal QuadSpan otherSide;
        internal QuadSpan otherSideWrapped;
        internal QuadSpan sameSide;
        internal QuadSpan sameSideWrapped;
        /// <summary>
        /// The part of the parent's body ahead of this stage: in the constructor, the parent's
        /// total plus its current body; after RecomputeTotals on the parent, the sum of earlier
        /// siblings.
        /// </summary>
        internal QuadSpan leadingValue;
        internal bool isFinalized;

        /// <summary>
        /// owner and side must be set before mergedValue is seeded, because Get reads both.
        /// </summary>
        public SplitStage(SplitStage.IStageOwner owner, SplitStage parent, Side side)
        {
            this.owner = owner;
            this.parent = parent;
            this.side = side;
            depth = parent == null ? 0 : parent.depth + 1;
            current = new QuadSpan();
            mergedValue = new QuadSpan();
            mergedValue.Prepend(Get(DockingHelper.Opposite(side), false), true);
            if (parent == null)
            {
                leadingValue = new QuadSpan();
            }
            else
            {
                // Sees the parent's body as it stands at construction; RecomputeTotals on the
                // parent later replaces this with the sum of the earlier siblings.
                leadingValue = new QuadSpan(parent.mergedValue, false);
                leadingValue.Prepend(parent.current, false);
            }
        }

        /// <summary>
        /// Like Get, but never returns the shared QuadSpan.Empty instance: if the cached span is
        /// that instance, a new span replaces it in the field, so the caller can modify the result
        /// without changing every other holder of Empty. Only the stage's own side and its opposite
        /// are accepted; any other side throws ArgumentException.
        /// </summary>
        internal QuadSpan GetForWrite(Side side, bool wrapped)
        {
            if (side == this.side)
            {
                if (wrapped)
                {
                    return GetForWrite(side, wrapped, ref sameSideWrapped);
                }
                return GetForWrite(side, wrapped, ref sameSide);
            }
            if (DockingHelper.IsOpposite(side, this.side))
            {
                if (wrapped)
                {
                    return GetForWrite(side, wrapped, ref otherSideWrapped);
                }
                return GetForWrite(side, wrapped, ref otherSide);
            }
            throw new ArgumentException("Invalid side", "side");
        }

        /// <summary>
        /// Returns the cached span for the given side and wrapped flag, loading it on first use;
        /// the result may be the shared QuadSpan.Empty if the owner returned it.
        /// </summary>
        internal QuadSpan Get(Side side, bool wrapped)
        {
            if (side == this.side)
            {
                if (wrapped)
                {
                    return Get(side, wrapped, ref sameSideWrapped);
                }
                return Get(side, wrapped, ref sameSide);
            }
            if (DockingHelper.IsOpposite(side, this.side))
            {
                if (wrapped)
                {
                    return Get(side, wrapped, ref otherSideWrapped);
                }
                return Get(side, wrapped, ref otherSide);
            }
            throw new ArgumentException("Invalid side", "side");
        }

        /// <summary>
        /// Loads the field from the owner's GetCell, or a new span when there is no owner, then
        /// swaps Empty for a new span; the field is updated through ref, so the choice is cached
        /// for later calls.
        /// </summary>
        internal QuadSpan GetForWrite(Side side, bool wrapped, ref QuadSpan value)
        {
            if (value == null)
            {
                value = owner == null ? new QuadSpan() : owner.GetCell(side, wrapped);
            }
            if (object.ReferenceEquals(value, QuadSpan.Empty))
            {
                value = new QuadSpan();
            }
            return value;
        }

        internal QuadSpan Get(Side side, bool wrapped, ref QuadSpan value)
        {
            if (value == null)
            {
                value = owner == null ? new QuadSpan() : owner.GetCell(side, wrapped);
            }
            return value;
        }

        /// <summary>The stage's body, as the table layout grows it by its header and top border.</summary>
        internal QuadSpan Extent
        {
            get { return current; }
        }

        internal SplitStage LastChild
        {
            get
            {
                if (children != null && children.Count != 0)
                {
                    return children[children.Count - 1];
                }
                return null;
            }
        }

        /// <summary>
        /// Picks the last child that has an owner, but still returns the last child rather than
        /// null when none has one. Children A (owner), B (none) give A; B and C, both without
        /// owner, give C.
        /// </summary>
        internal SplitStage LastChildWithOwner
        {
            get
            {
                if (children == null || children.Count == 0)
                {
                    return null;
                }
                for (int i = children.Count - 1; i >= 0; i--)
                {
                    if (children[i].owner != null)
                    {
                        return children[i];
                    }
                }
                return children[children.Count - 1];
            }
        }

        /// <summary>
        /// Resolved once: starts from the parent's mode (Auto at the root), lets the owner adjust
        /// it, and caches the result, so a later change to a parent's mode does not reach a child
        /// that has already been read.
        /// </summary>
        public SizeSpec Mode
        {
            get
            {
                if (!resolvedMode.HasValue)
                {
                    SizeSpec mode = parent == null ? SizeSpec.Auto : parent.Mode;
                    owner.ResolveMode(ref mode);
                    resolvedMode = mode;
                }
                return resolvedMode.Value;
            }
        }

        /// <summary>
        /// Only appends to children; the child's parent link comes from its own constructor, so the
        /// stage passed there should be the one Add is called on.
        /// </summary>
        internal void Add(SplitStage stage)
        {
            if (children == null)
            {
                children = new System.Collections.Generic.List<SplitStage>();
            }
            children.Add(stage);
        }


        public override string ToString()
        {
            return string.Format("SplitStage: '{0}'; depth: {1}", owner, depth);
        }

        /// <summary>
        /// Adds the body and then the own-side span to the total seeded in the constructor, then
        /// folds that total into the parent's body, passing true when this stage faces a different
        /// side from its parent. The parent's body must hold every child before the parent
        /// finishes, so children run this first.
        /// </summary>
        internal void FinishMerge()
        {
            isFinalized = true;
            mergedValue.Prepend(current, false);
            mergedValue.Prepend(Get(side, false), false);
            if (parent != null)
            {
                parent.current.Prepend(mergedValue, side != parent.side);
            }
        }

        /// <summary>
        /// Recursive pass that pairs the links of neighbouring spans along the parent's axis and
        /// pushes lengths and break flags into Area owners. accumulated holds the totals of the
        /// earlier siblings, and flags are per-side bools narrowed by emptiness tests as the pass
        /// goes; children get a fresh accumulated built from their own earlier siblings.
        /// </summary>
        public void ResolveBorders(Side rootSide, SideFlags<bool> flags, QuadSpan accumulated, double tolerance)
        {
            if (parent != null)
            {
                Side parentOpposite = DockingHelper.Opposite(parent.side);
                QuadSpan opposite = Get(parentOpposite, false);
                QuadSpan same = Get(parent.side, false);
                // Four pieces in order: before (earlier siblings), leading (span on the side
                // opposite the parent's), body and trailing (span on the parent's side). Each
                // indexer takes two bools, each a side flag ANDed with whether the spans between
                // that end and the edge are inner-empty.
                QuadSpan.Data before = accumulated[flags[parentOpposite], flags[parent.side] && opposite.IsInnerEmpty && current.IsInnerEmpty && same.IsInnerEmpty];
                QuadSpan.Data leading = Get(parentOpposite, false)[flags[parent.side] && current.IsInnerEmpty && same.IsInnerEmpty, flags[parentOpposite] && accumulated.IsInnerEmpty];
                QuadSpan.Data body = current[flags[parentOpposite] && accumulated.IsInnerEmpty && opposite.IsInnerEmpty, flags[parent.side] && same.IsInnerEmpty];
                QuadSpan.Data trailing = Get(parent.side, false)[flags[parentOpposite] && accumulated.IsInnerEmpty && opposite.IsInnerEmpty && current.IsInnerEmpty, flags[parent.side]];
                // Records whether the body's link facing leading was set before reduction; that
                // link is leftLink when this stage shares the parent's side and rightLink
                // otherwise.
                bool hadLink = !object.ReferenceEquals(side == parent.side ? body.leftLink : body.rightLink, FuzzyValue.EmptyData);

                // A single Link becomes a one-sided link: before keeps it on its right, leading
                // and trailing on their left, so each can pair with the piece after it; leading's
                // left link is reduced at once against before's right link.
                if (before.Link != null)
                {
                    before.rightLink = before.Link;
                    before.leftLink = null;
                }
                if (leading.Link != null)
                {
                    leading.leftLink = leading.Link;
                    leading.rightLink = null;
                    FuzzyValue.Data.Reduce(ref before.rightLink, ref leading.leftLink);
                }
                if (trailing.Link != null)
                {
                    trailing.leftLink = trailing.Link;
                    trailing.rightLink = null;
                }
                // Same side as the parent: body.leftLink pairs with leading, or with before when
                // leading has no link at all, and body.rightLink pairs with trailing. On the
                // opposite side, the body's left and right links swap roles.
                if (side == parent.side)
                {
                    if (object.ReferenceEquals(leading.leftLink, FuzzyValue.EmptyData) && leading.rightLink == null)
                    {
                        FuzzyValue.Data.Reduce(ref body.leftLink, ref before.rightLink);
                    }
                    else
                    {
                        FuzzyValue.Data.Reduce(ref body.leftLink, ref leading.leftLink);
                    }
                    FuzzyValue.Data.Reduce(ref body.rightLink, ref trailing.leftLink);
                }
                else
                {
                    if (object.ReferenceEquals(leading.leftLink, FuzzyValue.EmptyData) && leading.rightLink == null)
                    {
                        FuzzyValue.Data.Reduce(ref body.rightLink, ref before.rightLink);
                    }
                    else
                    {
                        FuzzyValue.Data.Reduce(ref body.rightLink, ref leading.leftLink);
                    }
                    FuzzyValue.Data.Reduce(ref body.leftLink, ref trailing.leftLink);
                }

                // Leading is merged into before, so the Area gets a single length for everything
                // ahead of its body.
                Area area = owner as Area;
                before.Prepend(leading, true);
                if (area != null)
                {
                    // For a Definition.type of 0, the body's left link moves into before and both
                    // body links are cleared, so the body length passed to ResolveEdges carries no
                    // link.
                    if ((int)area.Definition.type == 0)
                    {
                        before.Prepend(body.leftLink);
                        body.leftLink = FuzzyValue.EmptyData;
                        body.rightLink = FuzzyValue.EmptyData;
                    }
                    area.ResolveEdges(before.GetLength(tolerance), 0d, body.GetLength(tolerance), parent.side, tolerance);
                }
                // The opposite flag is narrowed in two steps, by accumulated here and by the
                // opposite span after BreakFlags are set, so BreakFlags see only the first test.
                flags[parentOpposite] &= accumulated.IsInnerEmpty;
                if (area != null)
                {
                    // A side's break flag is set only when that side's flag is true and its
                    // decoration Content is Inverted.
                    area.BreakFlags[side] = flags[side] & area.Metrics.Decorations[side].Content.Inverted;
                    area.BreakFlags[DockingHelper.Opposite(side)] = flags[DockingHelper.Opposite(side)] & area.Metrics.Decorations[DockingHelper.Opposite(side)].Content.Inverted;
                    area.ApplyOffsets();
                }
                flags[parentOpposite] &= opposite.IsInnerEmpty;
                flags[parent.side] &= same.IsInnerEmpty;
                // Reassigning the parameter leaves the caller's span untouched; the new span
                // starts this stage's own child sequence.
                accumulated = new QuadSpan();
                if (hadLink)
                {
                    // When the body had a leading-facing link and reduction cleared it to
                    // EmptyData, the children's sequence starts with a FuzzyValue built from 0 and
                    // int.MaxValue.
                    if (object.ReferenceEquals(side == parent.side ? body.leftLink : body.rightLink, FuzzyValue.EmptyData))
                    {
                        accumulated.Prepend(FuzzyValue.Create(0d, int.MaxValue, false), false);
                    }
                }
            }
            else
            {
                // The root starts its children with an empty accumulated span and leaves the flags
                // as passed.
                accumulated = new QuadSpan();
            }

            // Children are only visited under an Area owner.
            if (children != null && children.Count > 0 && owner is Area)
            {
                int lastFilledIndex = -1;
                // If the own-side flag is set and the own-side span is inner-empty, the flag goes
                // to the last child with a non-empty total and to every child after it: with
                // totals [filled, filled, empty] that is index 1, so children 1 and 2 get it. If
                // all are empty the index stays at the last child; otherwise it stays -1 and no
                // child gets the flag.
                if (flags[side] && Get(side, false).IsInnerEmpty)
                {
                    lastFilledIndex = children.Count - 1;
                    for (int i = children.Count - 1; i >= 0; i--)
                    {
                        if (!children[i].mergedValue.IsInnerEmpty)
                        {
                            lastFilledIndex = i;
                            break;
                        }
                    }
                }
                SideFlags<bool> childFlags = new SideFlags<bool>(false, flags[DockingHelper.Opposite(side)], side);
                for (int i = 0; i < children.Count; i++)
                {
                    // Once set, childFlags[side] stays true for all remaining children.
                    if (i == lastFilledIndex)
                    {
                        childFlags[side] = true;
                    }
                    SplitStage child = children[i];
                    // Each child sees the totals of the siblings before it, added with true when
                    // that child faces a different side from this stage.
                    child.ResolveBorders(rootSide, childFlags, accumulated, tolerance);
                    accumulated.Prepend(child.mergedValue, child.side != side);
                }
            }
        }

        /// <summary>
        /// Each child's leadingValue becomes a copy of the sum of the children before it (the first
        /// gets an empty span), and current becomes the sum of all. mergedValue is then rebuilt as
        /// opposite span, body, own span around the parent's side, or the stage's own side at the
        /// root. Stages without children keep their values.
        /// </summary>
        public void RecomputeTotals()
        {
            if (children != null)
            {
                current = new QuadSpan();
                for (int i = 0; i < children.Count; i++)
                {
                    children[i].leadingValue = new QuadSpan(current, false);
                    current.Prepend(children[i].mergedValue, false);
                }
                mergedValue = new QuadSpan();
                Side baseSide = (parent ?? this).side;
                mergedValue.Prepend(Get(DockingHelper.Opposite(baseSide), false), true);
                mergedValue.Prepend(current, side != baseSide);
                mergedValue.Prepend(Get(baseSide, false), false);
            }
        }

        /// <summary>
        /// Every child but the last gets collapseEnd forced true; only the last passes on the
        /// caller's end. With three children and start and end both false: child 0 scales with
        /// (false, true) and its leading value collapses with (false, true); child 1 scales with
        /// (true, true), leading (false, true); child 2 scales with (true, false), leading (true,
        /// false). The stage's own spans then collapse with the caller's flags.
        /// </summary>
        public void ApplyScale(double tolerance, bool collapseStart, bool collapseEnd)
        {
            bool originalStart = collapseStart;
            bool originalEnd = collapseEnd;
            if (children != null)
            {
                for (int i = 0; i < children.Count; i++)
                {
                    if (i != children.Count - 1 && !collapseEnd)
                    {
                        collapseEnd = true;
                    }
                    else if (i == children.Count - 1)
                    {
                        collapseEnd = originalEnd;
                    }
                    children[i].ApplyScale(tolerance, collapseStart, collapseEnd);
                    if (i == 1)
                    {
                        collapseStart = originalStart;
                    }
                    children[i].leadingValue.Collapse(tolerance, collapseStart, collapseEnd);
                    collapseStart = true;
                }
            }
            mergedValue.Collapse(tolerance, originalStart, originalEnd);
            current.Collapse(tolerance, originalStart, originalEnd);
            Get(side, true).Collapse(tolerance, originalStart, originalEnd);
            Get(side, false).Collapse(tolerance, originalStart, originalEnd);
            Get(DockingHelper.Opposite(side), true).Collapse(tolerance, originalStart, originalEnd);
            Get(DockingHelper.Opposite(side), false).Collapse(tolerance, originalStart, originalEnd);
            // The owner is scaled after all spans; a filler stage with no owner has none.
            if (owner != null)
            {
                owner.ApplyScale(tolerance);
            }
        }

        /// <summary>
        /// Depth-first search in child order that matches owners by reference and returns the first
        /// hit, or null; searching for null returns the first stage without an owner.
        /// </summary>
        internal SplitStage Find(IStageOwner owner)
        {
            if (this.owner == owner)
            {
                return this;
            }
            if (children != null)
            {
                foreach (SplitStage stageData in children)
                {
                    SplitStage result = stageData.Find(owner);
                    if (result != null)
                    {
                        return result;
                    }

                }

            }

            return null;
        }

        /// <summary>
        /// Implemented by the objects behind stages: GetCell supplies each side span on first use,
        /// ResolveMode adjusts the inherited mode, and ApplyScale runs after the stage's spans are
        /// collapsed.
        /// </summary>
        public interface IStageOwner
        {
            QuadSpan GetCell(Side side, bool wrapped);
            void ResolveMode(ref SizeSpec mode);
            void Normalize(ref SizeSpec mode);
            void Refine(ref SizeSpec mode);
            void ApplyScale(double tolerance);
        }
    }
}
