/*
 * Formats layout areas of several kinds: anchored boxes, collapsible areas with display alignment,
 * and multi-column regions whose columns are laid out, re-run and balanced. Format opens a split
 * stage on the shared StageTracker, dispatches by element kind in FormatContent, then pads the
 * stage toward border-line limits before ending it. Anchored boxes record their lengths in
 * integer-keyed Thickness dictionaries stored as properties (Gutters, Shadows). CreateMeasureInfo
 * reads those back after each column and feeds them in as Heights, Outlines and Rows on the next
 * pass, retrying up to six passes while anything changed. BalanceColumns, reached through Close,
 * re-runs CreateMeasureInfo with a growing height limit.
 */
namespace Dalronia.Formatting.Layout {
	internal partial class Area : SplitStage.IStageOwner {
		/// <summary>
		/// Places an anchored area relative to anchor.Box. Nested definitions only compute and
		/// record lengths against the box. Other definitions render into a private tracker of
		/// unbounded length, then push the resulting extent up to the nearest non-collapsible,
		/// non-pass-through ancestor as RequiredGap. On both paths this area is appended to
		/// anchor.Box.Children2.
		/// </summary>
		public FormatResult FormatAnchored(CellState state, Dalronia.Formatting.Contents.Positions.ContentPosition start, Dalronia.Formatting.Contents.Positions.ContentPosition end) {
			// Outside the Format reference mode nothing is laid out; start is moved to end so the
			// range counts as consumed.
			if (state.referenceMode != FormatOption.Format) {
				start.RetreatTo(end);
				return FormatResult.Completed;
			}
			// state is replaced by a clone further down, so the caller's tracker is captured here
			// for measuring the anchor's leading length at the end.
			StageTracker tracker = state.Context;
			Area.AnchorInfo anchor = CreateOptions(state);
			Anchor = anchor;
			state.Text = null;
			anchor.Action = state;
			FormatResult result;
			if (Definition.Nested) {
				ArrangeContent(state);
				SetupLayoutBounds(anchor);
				Dalronia.Collections.IntDictionary<Thickness> gutters;
				// Gutters on the box maps content ids to the lengths computed on this pass; it is
				// created on first use so every nested anchor can add its entry.
				if ((gutters = anchor.Box.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Gutters, null)) == null) {
					anchor.Box.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Gutters, gutters = new Dalronia.Collections.IntDictionary<Thickness>());
				}
				// Heights is filled by CreateMeasureInfo from an earlier pass or an earlier
				// column, and may be null.
				Dalronia.Collections.IntDictionary<Thickness> heights = anchor.Box.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, null);
				// Thickness is a reference type (it can be null below), so lengths is the same
				// object as anchor.Lengths. Sides whose bit is missing from anchor.Stream become
				// infinite in anchor.Lengths itself; Under is never touched here.
				Thickness lengths = anchor.Lengths;
				foreach (Side side in new Side[] {
					anchor.Box.Edges.Over, anchor.Box.Edges.Begin, anchor.Box.Edges.End
				}) {
					if (((int) anchor.Stream & (int) side) == 0) {
						lengths[side] = double.PositiveInfinity;
					}
				}
				Thickness previousLengths = null;
				if (heights != null) {
					heights.TryGetValue(Content.Id, out previousLengths);
				}
				// A re-run is needed when there is no earlier entry and either the box is a Field2
				// or the tracker already reaches past the anchor's Over length. It is also needed
				// when an earlier entry exists and Begin or End differ (two infinities count as
				// equal) or Over grew. A previous Over of 12 and a new one of 15 counts as a
				// change; 15 shrinking to 12 does not.
				bool changed = false;
				if (previousLengths == null) {
					if (anchor.Box.Definition.type == ElementKind.Field2) {
						changed = true;
					}
					if (state.Context.MeasureLength(-1) > -anchor.Lengths[anchor.Box.Edges.Over]) {
						changed = true;
					}
				} else if (!AreEqualWithInfinity(anchor.Lengths[anchor.Box.Edges.Begin], previousLengths[anchor.Box.Edges.Begin]) || !AreEqualWithInfinity(anchor.Lengths[anchor.Box.Edges.End], previousLengths[anchor.Box.Edges.End]) || anchor.Lengths[anchor.Box.Edges.Over] > previousLengths[anchor.Box.Edges.Over]) {
					changed = true;
				}
				if (changed) {
					// CreateMeasureInfo reads IsBreakable on each column area to decide whether
					// another pass is needed.
					anchor.Box.SetProperty<bool>(PropertyKey.IsBreakable, true);
				}
				// Recorded on every call, so the next pass can compare against it through Heights.
				gutters[Content.Id] = anchor.Lengths;
				// Content needing a wrapper also records its lengths on the enclosing Field2 area
				// under Shadows. CreateMeasureInfo returns Shadows on the next pass as Outlines,
				// so missing Outlines means no earlier pass supplied them, and the owner is marked
				// breakable.
				if (Context.NeedsWrapper(Content)) {
					Area field = GetParent(ElementKind.Field2);
					Dalronia.Collections.IntDictionary<Thickness> outlines = field.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Outlines, null);
					Dalronia.Collections.IntDictionary<Thickness> shadows = field.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Shadows, null);
					if (shadows == null) {
						field.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Shadows, shadows = new Dalronia.Collections.IntDictionary<Thickness>());
					}
					shadows[Content.Id] = anchor.Lengths;
					if (outlines == null) {
						Owner.SetProperty<bool>(PropertyKey.IsBreakable, true);
					}
				}
				// Nested anchors consume no flow content here, so this path reports completed and
				// placed.
				result = FormatResult.Completed | FormatResult.Placed;
			} else {
				// The reference comes from the parent when the parent's definition is breakable,
				// otherwise from the anchor box. It is cloned before serving as the new state's
				// reference, previous and current thicknesses.
				Thickness reference = Parent.Definition.breakable ? Parent.Metrics.edges.Clone() : anchor.Box.Metrics.edges.Clone();
				anchor.Extent = GetLeadingSpace(state);
				// The End-side middle limit is derived only while it is NaN. It is the
				// maximum-width content measurement plus the outer edge span on End, minus the
				// padded span on End.
				if (double.IsNaN(BorderLines[Edges.End].Middle)) {
					BorderLines[Edges.End].Middle = MeasureContent(FormatOption.MaxWidth, false, state.previous.GetSpan(Edges.End)) + Metrics.edges.GetSpan(Edges.End) - Metrics.PaddedEdges.GetSpan(Edges.End);
				}
				// Rendering runs on a cloned state with its own unbounded tracker, so the anchored
				// content's length is measured in that tracker rather than the caller's.
				state = state.Clone(false);
				state.previous = state.Reference = reference.Clone();
				state.Current = state.previous.Clone();
				anchor.Stage = state.Context = new StageTracker(double.PositiveInfinity, false);
				result = Render(state, start, end);
				state.Context.Advance(0d);
				// An Under metric still NaN after rendering is taken as the rendered length minus
				// the Over metric; a length of 30 with Over 4 gives Under 26.
				if (double.IsNaN(Metrics[Edges.Under])) {
					Metrics[Edges.Under] = state.Context.RootStage.current[false, false].GetLength(-1d) - Metrics[Edges.Over];
				}
				ResolveEdges(Shift, Metrics[Edges.Over], Metrics[Edges.Under], Edges.Under, -1);
				// Only areas whose IsCloned flag is false get the Over break flag set and their
				// offsets applied.
				if (!IsCloned) {
					BreakFlags[Edges.Over] = true;
					ApplyOffsets();
				}
				double offset;
				// When this area's Under side matches the box's, the offset is the rendered Over
				// length. Otherwise it is the negated metric on the box's Over side plus the
				// padded edge there.
				if (Edges.Under == anchor.Box.Edges.Under) {
					offset = state.Context.RootStage.Get(Edges.Over, false).GetLength();
				} else {
					offset = -Metrics[anchor.Box.Edges.Over] + Metrics.PaddedEdges[anchor.Box.Edges.Over];
				}
				// The anchor extent sums the leading space, the caller's tracker length and that
				// offset. extent then adds the Over edge and the Under padding on the box's axis.
				anchor.Extent += tracker.MeasureLength(0d) + offset;
				double extent = anchor.Extent + Metrics.Edges[anchor.Box.Edges.Over] + Metrics.PaddedEdges[anchor.Box.Edges.Under];
				anchor.Lengths = Thickness.CreateInner(anchor.Box.Edges, -anchor.Extent + offset, extent, Metrics.PaddedEdges[anchor.Box.Edges.Begin], Metrics.PaddedEdges[anchor.Box.Edges.End]);
				// Walks up from the grandparent past collapsible and pass-through containers. The
				// first other ancestor keeps the larger of its current RequiredGap and extent.
				Area container = Parent.Parent;
				for (; container.Definition.collapsible || (container.Content != null && container.Content.Options.PassThrough); container = container.Parent) {
				}
				container.RequiredGap = System.Math.Max(container.RequiredGap, extent);
			}
			// Children2 is created lazily. Each call appends this area, so two calls for the same
			// area list it twice.
			if (anchor.Box.Children2 == null) {
				anchor.Box.Children2 = new System.Collections.Generic.List<Area>();
			}
			anchor.Box.Children2.Add(this);
			return result;
		}

		/// <summary>
		/// Over and Under are this area's padded edges shifted in opposite directions by the box's
		/// Over metric; Begin and End are the padded edges unchanged.
		/// </summary>
		protected virtual void SetupLayoutBounds(Area.AnchorInfo anchor) {
			Area box = anchor.Box;
			anchor.Lengths = Thickness.CreateInner(box.Edges, Metrics.PaddedEdges[box.Edges.Over] - box.Metrics[box.Edges.Over], Metrics.PaddedEdges[box.Edges.Under] + box.Metrics[box.Edges.Over], Metrics.PaddedEdges[box.Edges.Begin], Metrics.PaddedEdges[box.Edges.End]);
		}

		/// <summary>
		/// Returns the overlap of two signed thicknesses along the Over/Under axis, or 0 when they
		/// are apart on either axis; a sum at or below zero means no contact. Example: first Under
		/// 5 and second Over 3 give 8, provided both Begin/End sums are positive and second Under
		/// plus first Over plus tolerance is positive. The tolerance relaxes only that last check.
		/// </summary>
		protected double GetOverlap(Thickness first, Thickness second, WritingOrientation orientation, double tolerance) {
			if (first[orientation.Begin] + second[orientation.End] <= 0 || second[orientation.Begin] + first[orientation.End] <= 0) {
				return 0;
			}
			double overlap = first[orientation.Under] + second[orientation.Over];
			if (overlap <= 0 || second[orientation.Under] + first[orientation.Over] + tolerance <= 0) {
				return 0;
			}
			return overlap;
		}

		/// <summary>
		/// Kept in the property bag under the Background key rather than in a field.
		/// </summary>
		[Dalronia.Annotations.Children] protected virtual InlineBox CurrentLayout {
			get {
				return this.GetProperty<InlineBox>(PropertyKey.Background, null);
			}

			set {
				this.SetProperty<InlineBox>(PropertyKey.Background, value);
			}
		}

		/// <summary>
		/// The default supplies no style.
		/// </summary>
		public virtual DecorationStyle CreateListStyle() {
			return null;
		}

		/// <summary>
		/// Only collapsible definitions are formatted through this path. Body areas also clamp
		/// their border-line limits before content is laid out.
		/// </summary>
		protected virtual void PrepareFormat([Dalronia.Annotations.Inject] CellState state) {
			if (Definition.collapsible == false) {
				throw new System.InvalidOperationException();
			}
			if (Definition.type == ElementKind.Body) {
				ClampEdgeLimits(BorderLines);
			}
		}

		/// <summary>
		/// -1 turns off limit-based alignment in Format. Format treats 0, 1 and 2 as free space
		/// after, split evenly, or before, and throws for any other value.
		/// </summary>
		protected virtual int GetRoleFlag() {
			return -1;
		}

		/// <summary>
		/// Formats a collapsible area inside a new split stage on the shared tracker. When
		/// border-line limits apply, it pads the stage so its length lands on the target.
		/// </summary>
		public FormatResult Format([Dalronia.Annotations.Inject] CellState state, [Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.Positions.ContentPosition start, [Dalronia.Annotations.Children] Dalronia.Formatting.Contents.Positions.ContentPosition end) {
			if (Definition.collapsible == false) {
				throw new System.InvalidOperationException();
			}
			BaseOffset = start.Offset;
			IsCloned = !start.IsAtEnd;
			// Points added from this index on belong to this area; only those are suppressed when
			// the content is too long.
			int firstPoint = state.Context.Points.Count;
			Side side = state.Context.RootStage.side;
			// The stage runs along the root side when that side lies on a different axis from End,
			// otherwise along End.
			SplitStage stage = state.Context.Begin(this, Edges.End != side && DockingHelper.IsSameAxis(Edges.End, side) == false ? side : Edges.End);
			PrepareFormat(state);
			bool closed = state.Context.Closed;
			SideMap<FuzzyNumber> limits = BorderLines;
			int displayAlign = GetRoleFlag();
			// Limits apply only when the limit on that side is a number, the side is on End's
			// axis, and the role flag is not -1.
			if (limits[side].IsNaN || (Edges.End != side && DockingHelper.IsSameAxis(Edges.End, side) == false) || displayAlign == -1) {
				limits = null;
			}
			if (limits != null) {
				// While limits apply, the context is closed and every side of the stage is shifted
				// by zero; the earlier Closed value is restored after padding.
				state.Context.Closed = true;
				stage.GetForWrite(side, true).Shift(0, false);
				stage.GetForWrite(side, false).Shift(0, false);
				stage.GetForWrite(DockingHelper.Opposite(side), true).Shift(0, false);
				stage.GetForWrite(DockingHelper.Opposite(side), false).Shift(0, false);
			}
			FormatResult result = FormatContent(state, start, end);
			HasTrailingSpace = start.IsEmpty;
			if (limits != null) {
				double length = state.Context.current.current[false, false].GetLength();
				// Target is the content length clamped to [min, max] relative to BaseOffset, and a
				// defined Middle overrides the clamp. Example: length 40, BaseOffset 10, min 60,
				// max 100 give target 50 and free space 10.
				double target = length;
				if (target < limits[side].min - BaseOffset) {
					target = limits[side].min - BaseOffset;
				}
				if (target > limits[side].max - BaseOffset) {
					target = limits[side].max - BaseOffset;
				}
				if (double.IsNaN(limits[side].Middle - BaseOffset) == false) {
					target = limits[side].Middle - BaseOffset;
				}
				int point;
				// Content longer than the target has its size points suppressed, and free becomes
				// negative.
				if (length > target) {
					for (point = firstPoint; point < state.Context.Points.Count; point++) {
						state.Context.Points[point].sizeMode.IsSuppressed = true;
					}
				}
				double free = target - length;
				double before = double.NaN;
				double after = double.NaN;
				switch (displayAlign) {
					case 0:
					after = free;
					break;
					case 1:
					before = after = free / 2;
					break;
					case 2:
					before = free;
					break;
					default:
					throw new System.InvalidOperationException("Invalid display align");
				}
				// The leading stage is inserted first among the children, so the stage and every
				// existing child's leading value shift by the same amount; the loop starts at 1 to
				// skip the new stage.
				if (double.IsNaN(before) == false) {
					SplitStage leading = new SplitStage(null, stage, Edges.End);
					leading.current.Extend(before, false);
					leading.mergedValue.Extend(before, false);
					stage.children.Insert(0, leading);
					stage.current.Shift(before, false);
					for (int child = 1; child < stage.children.Count; child++) {
						stage.children[child].leadingValue.Shift(before, false);
					}
				}
				// The trailing stage is appended and the stage's current value extended by the
				// same amount.
				if (double.IsNaN(after) == false) {
					SplitStage trailing = new SplitStage(null, stage, Edges.End);
					trailing.current.Extend(after, false);
					trailing.mergedValue.Extend(after, false);
					stage.Add(trailing);
					stage.current.Extend(after, false);
				}
				state.Context.Closed = closed;
				// A tracker that needs relayout turns the result into an overflow even when the
				// content completed.
				if (state.Context.NeedsRelayout) {
					result = FormatResult.Overflow | FormatResult.Placed;
				}
			}
			// Pairs with the Begin call above.
			state.Context.End(this);
			return result;
		}

		/// <summary>
		/// Dispatches by element kind. Each position is cast to the type its layout expects, so a
		/// position of another type throws InvalidCastException.
		/// </summary>
		protected virtual FormatResult FormatContent([Dalronia.Annotations.Inject] CellState state, [Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.Positions.ContentPosition start, [Dalronia.Annotations.Children] Dalronia.Formatting.Contents.Positions.ContentPosition end) {
			if (Definition.collapsible == false) {
				throw new System.InvalidOperationException();
			}
			switch (Definition.type) {
				case ElementKind.Body:
				return Layout(state, (Dalronia.Formatting.Contents.Positions.SequentialPosition) start, (Dalronia.Formatting.Contents.Positions.SequentialPosition) end);
				case ElementKind.Image:
				return GridLayout(state, (Dalronia.Formatting.Contents.Positions.LeafPosition) start, (Dalronia.Formatting.Contents.Positions.LeafPosition) end);
				case ElementKind.Text:
				return Execute(state, (Dalronia.Formatting.Contents.Positions.TextPosition) start, (Dalronia.Formatting.Contents.Positions.TextPosition) end);
				case ElementKind.Break:
				return ArrangeAligned(state, (Dalronia.Formatting.Contents.Positions.LeafPosition) start, (Dalronia.Formatting.Contents.Positions.LeafPosition) end);
				case ElementKind.Group:
				return FlowLayout(state, (Dalronia.Formatting.Contents.Positions.SequentialPosition) start, (Dalronia.Formatting.Contents.Positions.SequentialPosition) end, true);
				default:
				throw new System.InvalidOperationException();
			}
		}

		[Dalronia.Annotations.Inject] protected internal virtual Area CreateContinuation([Dalronia.Annotations.Inject] CellRange range) {
			// Root2 areas split directly, without the collapsible check or the BaseOffset
			// adjustment below.
			if (Definition.type == ElementKind.Root2) {
				return SplitAt(range);
			}
			if (Definition.collapsible == false) {
				throw new System.InvalidOperationException();
			}
			Area continuation;
			switch (Definition.type) {
				case ElementKind.Text:
				continuation = CreateStage(range);
				break;
				case ElementKind.Group:
				continuation = SplitAt(range);
				break;
				default:
				throw new System.InvalidOperationException();
			}
			// Text and Group continuations start further on by this area's edge span along the
			// parent's End side.
			continuation.BaseOffset = BaseOffset + Metrics.edges.GetSpan(Parent.Edges.End);
			return continuation;
		}

		/// <summary>
		/// Empty hook for derived areas.
		/// </summary>
		public virtual void Finish(InlineBox box, Dalronia.Text.TextData text) {
		}

		/// <summary>
		/// Empty hook for derived areas.
		/// </summary>
		public virtual void Measure(InlineBox box, Dalronia.Text.TextData text) {
		}

		/// <summary>
		/// Root2 and Group areas visit their children before themselves, so descendants come before
		/// their ancestors in the list. Every visited area with linked content is added.
		/// </summary>
		protected void CollectLinkedAreas(System.Collections.Generic.List<Area> areas) {
			ElementKind kind = Definition.type;
			if (kind == ElementKind.Root2 || kind == ElementKind.Group) {
				foreach (Area child in Children) {
					child.CollectLinkedAreas(areas);
				}
			}
			if (Content != null && Content.Options.LinkedContent != null) {
				areas.Add(this);
			}
		}

		/// <summary>
		/// Only transparent definitions can be formatted detached; they take the anchored path.
		/// </summary>
		public FormatResult FormatDetached(CellState state, Dalronia.Formatting.Contents.Positions.ContentPosition start, Dalronia.Formatting.Contents.Positions.ContentPosition end) {
			if (Definition.Transparent) {
				return FormatAnchored(state, start, end);
			}
			throw new System.InvalidOperationException();
		}

		/// <summary>
		/// Formats linked content into a new area. The area is attached here, or to the enclosing
		/// Field2 area when the content needs a wrapper; in that case the linked id is also
		/// appended to the grandparent's Indexes list, created on first use.
		/// </summary>
		private void FormatLinkedContent(CellState state) {
			Dalronia.Formatting.Contents.ContentElement linked = (Dalronia.Formatting.Contents.ContentElement) Content.Options.LinkedContent;
			if (linked == null) {
				return;
			}
			// A position saved under the Layout key resumes formatting; otherwise a new position
			// is created from the linked content.
			Dalronia.Formatting.Contents.Positions.ContentPosition start = this.GetProperty<Dalronia.Formatting.Contents.Positions.ContentPosition>(PropertyKey.Layout, null) ?? linked.CreatePosition(null, state);
			Dalronia.Formatting.Contents.Positions.ContentPosition end = null;
			Area area = start.ApplyFormat(this, state);
			area.FormatDetached(state, start, end);
			Area target = Context.NeedsWrapper(linked) ? GetParent(ElementKind.Field2) : this;
			if (Context.NeedsWrapper(linked)) {
				if (Parent.Parent.GetProperty<System.Collections.Generic.List<int>>(PropertyKey.Indexes, null) == null) {
					Parent.Parent.SetProperty<System.Collections.Generic.List<int>>(PropertyKey.Indexes, new System.Collections.Generic.List<int>());
				}
				Parent.Parent.GetProperty<System.Collections.Generic.List<int>>(PropertyKey.Indexes, null).Add(linked.Id);
			}
			target.ChildFrames.Add(area);
		}

		/// <summary>
		/// State must hold a LineMeasure; any other non-null type throws InvalidCastException.
		/// </summary>
		public Area.LineMeasure Cursor {
			get {
				return (Area.LineMeasure) State;
			}
		}

		/// <summary>
		/// With no tracker, each column gets its own new tracker.
		/// </summary>
		protected virtual FormatResult CreateMeasureInfo([Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.Positions.TablePartPosition start, [Dalronia.Annotations.Children] Dalronia.Formatting.Contents.Positions.TablePartPosition end) {
			return CreateMeasureInfo(start, end, null);
		}

		/// <summary>
		/// Lays out a FieldEnd area as columns taken from the flow points, formatting each column
		/// from where the previous one stopped. A pass is re-run from the saved start when a column
		/// area was marked breakable or was given a height key its new gutters lack, up to six
		/// passes. measure.Width collects the largest measured length.
		/// </summary>
		protected virtual FormatResult CreateMeasureInfo([Dalronia.Annotations.Inject] Dalronia.Formatting.Contents.Positions.TablePartPosition start, [Dalronia.Annotations.Children] Dalronia.Formatting.Contents.Positions.TablePartPosition end, StageTracker tracker) {
			if (Definition.type != ElementKind.FieldEnd) {
				throw new System.InvalidOperationException();
			}
			Dalronia.Formatting.Contents.Positions.TablePartPosition initial = (Dalronia.Formatting.Contents.Positions.TablePartPosition) start.Clone();
			Area.LineMeasure measure = (Area.LineMeasure) State;
			// The first call creates the LineMeasure, takes the parent's edges, and saves the
			// start in Bounds so BalanceColumns can re-run from the same place.
			if (measure == null) {
				State = measure = new Area.LineMeasure();
				Metrics.Edges = Parent.Metrics.edges.Clone();
				measure.Bounds = (Dalronia.Formatting.Contents.Positions.TablePartPosition) start.Clone();
			}
			measure.Spans = Context.GetFlowPoints(this, start);
			if (measure.Spans.Count == 0) {
				throw new System.InvalidOperationException("0 columns!");
			}
			int pass = 0;
			bool retry;
			FormatResult result;
			do {
				retry = false;
				if (pass > 0) {
					// Later passes rewind to the position this call began at and drop the frames
					// from the previous pass.
					start.RetreatTo(initial);
					ChildFrames.items.Clear();
				}
				result = FormatResult.Completed | FormatResult.Placed;
				for (int column = 0; column < measure.Spans.Count; column++) {
					if (!start.IsBefore(end)) {
						break;
					}
					CellState columnState = new CellState {referenceMode = FormatOption.Format};
					// startBounds and topBounds are the same object as bounds, so every edit lands
					// in bounds. Begin moves by the column start, End becomes the column end
					// relative to Begin, and Over drops by the parent's measured total. Under is
					// capped by Limit while balancing.
					Thickness bounds = Parent.Metrics.edges.Clone();
					Thickness startBounds = bounds;
					startBounds[Edges.Begin] = startBounds[Edges.Begin] - measure.Spans[column].Start;
					bounds[Edges.End] = measure.Spans[column].End2 - bounds[Edges.Begin];
					Thickness topBounds = bounds;
					topBounds[Edges.Over] = topBounds[Edges.Over] - Parent.RuntimeState.Action.Context.MeasureTotal(0);
					if (measure.Limit.HasValue) {
						bounds[Edges.Under] = measure.Limit.Value - bounds[Edges.Over];
					}
					columnState.Reference = columnState.previous = bounds.Clone();
					columnState.Current = bounds.Clone();
					// A supplied tracker is shared by all columns; otherwise each column gets a
					// tracker whose length is the Under span. The tracker is kept on the span for
					// BalanceColumns.
					columnState.Context = tracker ?? new StageTracker(bounds.GetSpan(Edges.Under), false) {Closed = start.IsComplete, HasOverflow = Owner.IsOddPage};
					measure.Spans[column].Stage = columnState.Context;
					Area columnArea = Context.ResolveBox(Content, this, columnState, start, ElementKind.Field2);
					// On later passes, the previous pass's gutters, shadows and rows come back as
					// Heights, Outlines and Rows.
					if (pass > 0 && measure.Spans[column].Lines != null) {
						columnArea.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, measure.Spans[column].Lines);
					}
					if (pass > 0 && measure.Spans[column].Items != null) {
						columnArea.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Outlines, measure.Spans[column].Items);
					}
					columnArea.SetProperty<Dalronia.Collections.ChainedDictionary<int, System.Collections.Generic.List<Area.ContentPosition>>>(PropertyKey.Footnotes, start.CellsByColumn);
					if (pass > 0 && measure.Spans[column].Groups != null) {
						columnArea.SetProperty<Dalronia.Collections.IntDictionary<Dalronia.Collections.IntDictionary<Thickness>>>(PropertyKey.Rows, measure.Spans[column].Groups);
					}
					// Entries pending from the previous column are carried forward. They go into
					// this column's Pending, merged without overwriting when it already has lines
					// and a Pending, otherwise replacing it. They also go into its Heights without
					// overwriting keys.
					if (column > 0) {
						Dalronia.Collections.IntDictionary<Thickness> inherited = new Dalronia.Collections.IntDictionary<Thickness>();
						if (measure.Spans[column - 1].Pending != null) {
							foreach (int key in measure.Spans[column - 1].Pending.Keys) {
								inherited.Add(key, measure.Spans[column - 1].Pending[key]);
							}
						}
						if (inherited.Count != 0) {
							if (measure.Spans[column].Lines != null && measure.Spans[column].Pending != null) {
								foreach (int key in inherited.Keys) {
									measure.Spans[column].Pending.AddIfAbsent(key, inherited[key]);
								}
							} else {
								measure.Spans[column].Pending = inherited;
							}
							Dalronia.Collections.IntDictionary<Thickness> heights = columnArea.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, null);
							if (heights != null) {
								foreach (int key in inherited.Keys) {
									heights.AddIfAbsent(key, inherited[key]);
								}
								columnArea.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, heights);
							} else {
								columnArea.SetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, inherited);
							}
						}
					}
					columnArea.Metrics.Edges = bounds;
					ChildFrames.Add(columnArea);
					// Begin and End bracket the column's flow layout, with Under as the stage
					// side.
					columnState.Context.Begin(columnArea, Edges.Under);
					columnArea.AddContinuations(columnState);
					FormatResult columnResult = columnArea.FlowLayout(columnState, start, end, false);
					columnState.Context.End(columnArea);
					// A column needs another pass when an anchor marked it breakable or when a
					// height it was given has no gutter entry this time.
					if (columnArea.GetProperty<bool>(PropertyKey.IsBreakable, false)) {
						retry = true;
					}
					measure.Spans[column].Lines = columnArea.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Gutters, null);
					// Only the first column's Pending is its own gutters; later columns get theirs
					// from the carry-over above.
					if (column == 0) {
						measure.Spans[column].Pending = measure.Spans[column].Lines;
					}
					measure.Spans[column].Items = columnArea.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Shadows, null);
					measure.Spans[column].Groups = columnArea.GetProperty<Dalronia.Collections.IntDictionary<Dalronia.Collections.IntDictionary<Thickness>>>(PropertyKey.Rows, null);
					Dalronia.Collections.IntDictionary<Thickness> measured = columnArea.GetProperty<Dalronia.Collections.IntDictionary<Thickness>>(PropertyKey.Heights, null);
					if (measured != null) {
						foreach (int key in measured.Keys) {
							if (measure.Spans[column].Lines == null || measure.Spans[column].Lines.ContainsKey(key) == false) {
								retry = true;
							}
						}
					}
					// On overflow, a forced break or a refresh request, the next column starts at
					// the first child frame of the best stage. A cloned frame keeps the index but
					// clears the child position.
					if ((columnResult & (FormatResult.Overflow | FormatResult.ForcedBreak)) != 0 || columnState.Context.NeedsRefresh) {
						Area best = columnState.Context.FindBestStage();
						if (best != null) {
							start.ChildPosition = best.ChildFrames.items[0].CreatePosition(columnState);
							start.Index = start.Elements.IndexOf(start.ChildPosition.Element);
							if (best.ChildFrames.items[0].IsCloned) {
								start.ChildPosition = null;
							}
						}
						// Wrapper frames the best stage can hold are removed, walking backward so
						// removals don't shift frames not yet visited.
						for (int frame = columnArea.ChildFrames.Count - 1; frame >= 0; frame--) {
							if (columnArea.ChildFrames[frame].Context.NeedsWrapper(columnArea.ChildFrames[frame].Content)) {
								bool placed = best != null && best.FindAreaFor(columnArea.ChildFrames[frame]) != null;
								if (placed) {
									columnArea.ChildFrames.items.RemoveAt(frame);
								}
							}
						}
						measure.Width = System.Math.Max(measure.Width, columnState.Context.ApplyPositions(start, columnState.Context.Tolerance));
						if (best != null || columnState.Context.NeedsRefresh) {
							bool forcedBreak = false;
							// Flags 6, 7 and 8 end the column loop with a forced break; 7 also
							// marks start modified on an odd page, and 8 on an even page.
							switch (columnState.Context.LastMetrics.Flags) {
								case 6:
								forcedBreak = true;
								break;
								case 7:
								if (Owner.IsOddPage) {
									start.Modified = true;
								}
								forcedBreak = true;
								break;
								case 8:
								if (Owner.IsEvenPage) {
									start.Modified = true;
								}
								forcedBreak = true;
								break;
							}
							measure.Width = System.Math.Max(measure.Width, columnState.Context.RootStage.mergedValue[true, true].GetLength(-1));
							if (forcedBreak) {
								result = FormatResult.ForcedBreak | FormatResult.Placed;
								break;
							}
							// Overflow in the last column ends the pass as an overflow.
							if (column == measure.Spans.Count - 1) {
								result = FormatResult.Overflow | FormatResult.Placed;
								break;
							}
						} else {
							measure.Width = System.Math.Max(measure.Width, columnState.Context.RootStage.mergedValue[true, true].GetLength(-1));
						}
					} else {
						measure.Width = System.Math.Max(measure.Width, columnState.Context.ApplyPositions(start, columnState.Context.Tolerance));
						measure.Width = System.Math.Max(measure.Width, columnState.Context.RootStage.mergedValue[true, true].GetLength(-1));
					}
					// A completed column ends the column loop, and the remaining columns are not
					// formatted.
					if ((columnResult & FormatResult.Completed) != 0) {
						break;
					}
				}
				pass++;
			} while (retry && pass < 6);
			return result;
		}

		/// <summary>Closing a section box balances its columns before its width is taken.</summary>
		internal void Close(CellState state) {
			BalanceColumns(state);
		}

		/// <summary>
		/// Runs once per LineMeasure and only when there is more than one span. The limit starts at
		/// the span-width-weighted average of the column trackers' totals. While that average plus
		/// 5% is below measure.Width, columns are re-laid out with Limit 5% below the current
		/// height, raised by that step until a pass ends without overflow. Spans of width 100 and
		/// 200 with totals 30 and 60 give height 50 and step 2.5, so limits 47.5, 50, 52.5 and on
		/// are tried.
		/// </summary>
		private void BalanceColumns(CellState state) {
			Area.LineMeasure measure = (Area.LineMeasure) State;
			if (measure.IsComplete || measure.Spans.Count == 1) {
				return;
			}
			measure.IsComplete = true;
			double weighted = 0;
			double total = 0;
			foreach (Area.SpanMetrics span in measure.Spans) {
				// Spans without a tracker add width to the divisor but nothing to the weighted
				// sum. If every width is zero, height is NaN and nothing is re-laid out.
				if (span.Stage != null) {
					weighted += span.End2 * span.Stage.MeasureTotal(-1);
				}
				total += span.End2;
			}
			double height = weighted / total;
			double step = 0.05 * height;
			Dalronia.Formatting.Contents.Positions.TablePartPosition bounds = measure.Bounds;
			if (height + step < measure.Width) {
				while (true) {
					ChildFrames.items.Clear();
					measure.Width = 0;
					measure.Limit = height - step;
					Dalronia.Formatting.Contents.Positions.TablePartPosition position = (Dalronia.Formatting.Contents.Positions.TablePartPosition) bounds.Clone();
					// For the re-run, the Marker ancestor's Rows point at the saved position's
					// parent; the previous value is restored afterwards.
					Dalronia.Formatting.Contents.ContentState rows = GetParent(ElementKind.Marker).RuntimeState.Rows;
					GetParent(ElementKind.Marker).RuntimeState.Rows = position.Parent;
					FormatResult result = CreateMeasureInfo(position, null);
					GetParent(ElementKind.Marker).RuntimeState.Rows = rows;
					if ((result & FormatResult.Overflow) == 0) {
						break;
					}
					height += step;
				}
			}
		}

		/// <summary>
		/// The default is false.
		/// </summary>
		protected virtual bool ComputeSkipFlag() {
			return false;
		}
	}
}
