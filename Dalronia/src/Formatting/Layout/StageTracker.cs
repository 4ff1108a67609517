namespace Dalronia.Formatting.Layout {
	
	
	internal class StageTracker {
		
		protected readonly System.Collections.Generic.List<CellRange> Stages = new System.Collections.Generic.List<CellRange>();
		
		private readonly QuadSpan scratch = new QuadSpan();
		
		public SplitStage current;
		
		public SplitStage RootStage;
		
		public bool Closed;
		
		public bool IsDirty;
		
		public bool NeedsRefresh;
		
		public bool HasOverflow;
		
		public double Tolerance;
		
		private readonly bool byLength;
		
		internal SizeSpec LastMetrics;
		
		public StageTracker(double tolerance, bool byLength) {
			this.Tolerance = tolerance;
			this.byLength = byLength;
		}
		
		public SplitStage Find(SplitStage.IStageOwner owner) {
			return this.RootStage.Find(owner);
		}
		
		public static StageTracker Create(double tolerance) {
			return new StageTracker(tolerance, true);
		}
		
		/// <summary>
		/// Returns the span between two break points: it starts from the stage after the range at
		/// fromIndex and the stage before the range at toIndex, then climbs both paths until they
		/// share a parent.
		/// </summary>
		public double MeasureGap(int fromIndex, int toIndex) {
			SplitStage first = this.Stages[fromIndex].end;
			// The flag passed with each merged value is true when that stage runs across the root
			// direction rather than along it.
			QuadSpan firstSpan = new QuadSpan(first.mergedValue, (first.side != this.RootStage.side));
			SplitStage second = this.Stages[toIndex].start;
			QuadSpan secondSpan = new QuadSpan(second.mergedValue, (second.side != this.RootStage.side));
			// This is taken before the climb, because the climb changes depth; it decides which
			// span is kept when both paths reach the same stage.
			bool firstDeeper = (first.depth > second.depth);
			while (first.parent != second.parent) {
				// The deeper path (or the first path, on equal depth) climbs one level per pass,
				// so the two paths end at the same depth with a common parent.
				if ((first.depth >= second.depth)) {
					// When the parent stacks along the root direction, the siblings that follow
					// are prepended to the span; otherwise they are appended across it.
					if ((first.parent.side == this.RootStage.side)) {
						for (int i = (first.parent.children.IndexOf(first) + 1); (i < first.parent.children.Count); i++) {
							firstSpan.Prepend(first.parent.children[i].mergedValue, (first.parent.children[i].side != this.RootStage.side));
						}
					}
					else {
						for (int i = (first.parent.children.IndexOf(first) + 1); (i < first.parent.children.Count); i++) {
							firstSpan.Append(first.parent.children[i].mergedValue, (first.parent.children[i].side != this.RootStage.side));
						}
					}
					// The parent's own edges are added around the span on every level climbed, so
					// borders of all enclosing stages are counted.
					firstSpan.Append(first.parent.Get(DockingHelper.Opposite(this.RootStage.side), true), true);
					firstSpan.Prepend(first.parent.Get(this.RootStage.side, false), false);
					first = first.parent;
				}
				// The second path climbs only while it is at least one level deeper than the first
				// path.
				if ((second.depth >= (first.depth + 1))) {
					secondSpan.Append(second.leadingValue, (second.parent.side != this.RootStage.side));
					secondSpan.Append(second.parent.Get(DockingHelper.Opposite(this.RootStage.side), false), true);
					secondSpan.Prepend(second.parent.Get(this.RootStage.side, false), false);
					second = second.parent;
				}
			}
			QuadSpan result;
			SplitStage top;
			// Both paths met at one stage, so no siblings lie between them.
			if ((first == second)) {
				if (firstDeeper) {
					result = firstSpan;
					top = first;
				}
				else {
					result = secondSpan;
					top = second;
				}
			}
			else {
				// The paths ended as siblings under one parent, so only the children strictly
				// between the two indexes are added.
				int firstIndex = first.parent.children.IndexOf(first);
				int secondIndex = second.parent.children.IndexOf(second);
				if ((first.parent.side == this.RootStage.side)) {
					for (int i = (firstIndex + 1); (i < secondIndex); i++) {
						firstSpan.Prepend(first.parent.children[i].mergedValue, (first.parent.children[i].side != this.RootStage.side));
					}
					// The second path's span is joined after the siblings in between, keeping the
					// order from fromIndex to toIndex.
					firstSpan.Prepend(secondSpan, false);
				}
				else {
					for (int i = (firstIndex + 1); (i < secondIndex); i++) {
						firstSpan.Append(first.parent.children[i].mergedValue, (first.parent.children[i].side != this.RootStage.side));
					}
					firstSpan.Append(secondSpan, false);
				}
				firstSpan.Append(first.parent.Get(DockingHelper.Opposite(this.RootStage.side), true), true);
				firstSpan.Prepend(first.parent.Get(this.RootStage.side, true), false);
				result = firstSpan;
				top = first.parent;
			}
			
			// The edges of every ancestor up to the root are added, so the result is a length
			// measured from the root.
			while (top.parent != null) {
				top = top.parent;
				result.Append(top.Get(DockingHelper.Opposite(this.RootStage.side), true), true);
				result.Prepend(top.Get(this.RootStage.side, true), false);
			}

			return result[true, true].GetLength();
		}
		
		public System.Collections.Generic.List<CellRange> Points {
			get {
				return Stages;
			}
		}
		
		/// <summary>
		/// The 0.001 margin keeps rounding errors from being read as overflow.
		/// </summary>
		public bool ExceedsTolerance {
			get {
				return (this.MeasureTotal(0) > (this.Tolerance + 0.001));
			}
		}
		
		/// <summary>
		/// Measures from the current stage up to the root. Along the root direction, lengths add
		/// up; across it, the span grows by the current value.
		/// </summary>
		public double MeasureLength(double offset) {
			if ((this.current != null)) {
				Side side = this.RootStage.side;
				// The shared scratch span is reused here, so it must not be held across calls to
				// other measure methods.
				QuadSpan span = this.scratch;
				span.Reset();
				
				for (SplitStage stage = this.current; stage != null; stage = stage.parent) {
					if ((stage.side == side)) {
						span.Append(stage.current, false);
						span.Append(stage.mergedValue, false);
					}
					else {
						span.Prepend(stage.current, true);
						span.Append(stage.Get(DockingHelper.Opposite(side), true), true);
					}
				}
				return span.GetLength(offset);
			}
			// When no stage is open, the merged value of the root is the complete measure.
			return this.RootStage.mergedValue.GetLength(offset);
		}

		/// <summary>
		/// Works like MeasureLength, but leaves out the current value of the stage owned by the
		/// area while still counting its merged value.
		/// </summary>
		public double MeasureLengthExcluding(double offset, Area area) {
			if ((this.current != null)) {
				Side side = this.RootStage.side;
				SplitStage stage = this.current;
				QuadSpan span = this.scratch;
				span.Reset();
				
				// Climbs to the stage owned by the area or its parent; stages below it are left
				// out. If neither is found, stage ends as null and the span stays empty.
				while (((stage != null) 
							&& ((stage.owner != area) 
							&& (stage.owner != area.Parent)))) {
					stage = stage.parent;
				}

				while (stage != null) {
					if ((stage.side == side)) {
						if ((stage.owner != area)) {
							span.Append(stage.current, false);
						}
						span.Append(stage.mergedValue, false);
					}
					else {
						if ((stage.owner != area)) {
							span.Prepend(stage.current, true);
						}
						span.Append(stage.Get(DockingHelper.Opposite(side), true), true);
					}

					stage = stage.parent;
				}
				return span.GetLength(offset);
			}
			return this.RootStage.mergedValue.GetLength(offset);
		}
		
		/// <summary>
		/// Returns the shared scratch span, so its content holds only until the next measure call.
		/// When no stage is open, only the root's current value is kept.
		/// </summary>
		public QuadSpan BuildMeasure() {
			QuadSpan span = this.scratch;
			span.Reset();
			if ((this.current != null)) {
				Side side = this.RootStage.side;
				for (SplitStage stage = this.current; stage != null; stage = stage.parent) {
					if ((stage.side == side)) {
						span.Append(stage.current, false);
						span.Append(stage.mergedValue, false);
					}
					else {
						span.Prepend(stage.current, true);
						span.Append(stage.Get(DockingHelper.Opposite(side), true), true);
					}
				}
				return span;
			}
			span.Set(this.RootStage.current, false);
			return span;
		}

		/// <summary>
		/// Unlike MeasureLength, this also adds the leading edge of each same-side stage and the
		/// merged value of each cross-side stage, which gives the whole extent.
		/// </summary>
		public double MeasureTotal(double offset) {
			if ((this.current != null)) {
				Side side = this.RootStage.side;
				SplitStage stage = this.current;
				QuadSpan span = this.scratch;
				span.Reset();
				
				while (stage != null) {
					if ((stage.side == side)) {
						span.Append(stage.current, false);
						span.Append(stage.mergedValue, false);
						span.Prepend(stage.Get(side, true), false);
					}
					else {
						span.Prepend(stage.current, true);
						span.Prepend(stage.mergedValue, true);
						span.Append(stage.Get(DockingHelper.Opposite(side), true), true);
					}
					stage = stage.parent;
				}
				return span.GetLength(offset);
			}
			return this.RootStage.mergedValue.GetLength(offset);
		}
		
		/// <summary>
		/// Builds the same span as MeasureTotal but returns it unmeasured. It returns the shared
		/// scratch span, or, when no stage is open, the root's own merged value.
		/// </summary>
		public QuadSpan CurrentMeasure() {
			if ((this.current != null)) {
				Side side = this.RootStage.side;
				SplitStage stage = this.current;
				QuadSpan span = this.scratch;
				span.Reset();
				
				while (stage != null) {
					if ((stage.side == side)) {
						span.Append(stage.current, false);
						span.Append(stage.mergedValue, false);
						span.Prepend(stage.Get(side, true), false);
					}
					else {
						span.Prepend(stage.current, true);
						span.Prepend(stage.mergedValue, true);
						span.Append(stage.Get(DockingHelper.Opposite(side), true), true);
					}
					stage = stage.parent;
				}
				return span;
			}
			return this.RootStage.mergedValue;
		}
		
		/// <summary>
		/// Opens a nested stage under the current one. The first call creates the root and a
		/// sentinel range with no owner and no previous stage.
		/// </summary>
		public SplitStage Begin(SplitStage.IStageOwner owner, Side side) {
			if ((this.RootStage == null)) {
				this.current = this.RootStage = new SplitStage(owner, null, side);
				this.Stages.Add(new CellRange(null, null, this.RootStage, SizeSpec.Auto));
			}
			else {
				// A child stage must run along the root direction or opposite to it; any other
				// side is rejected.
				if (((side != this.RootStage.side) 
							&& !DockingHelper.IsOpposite(side, this.RootStage.side))) {
					throw new System.InvalidOperationException("Invalid stage direction");
				}
				SplitStage parent = this.current;
				this.current = new SplitStage(owner, parent, side);
				SplitStage sibling = parent.LastChild;
				// A break point is recorded only between siblings; the first child of a stage adds
				// no range.
				if ((sibling != null)) {
					CellRange range = new CellRange(parent.owner, sibling, this.current, parent.Mode);
					
					// Each owner down the previous sibling's last-child chain may tighten the
					// break spec before it is judged.
					while (((sibling != null) 
								&& (sibling.owner != null))) {
						sibling.owner.Normalize(ref range.sizeMode);
						sibling = sibling.LastChild;
					}
					// A spec that must be rendered forces a refresh.
					if (range.sizeMode.ShouldRender(this.byLength, this, (this.Stages.Count == 0))) {
						this.NeedsRefresh = true;
					}
					this.Stages.Add(range);
				}
				parent.Add(this.current);
			}
			// The newest range, or the root sentinel, is then refined by the new owner.
			CellRange last = this.Stages[(this.Stages.Count - 1)];
			owner.Refine(ref last.sizeMode);
			if (last.sizeMode.ShouldRender(this.byLength, this, (this.Stages.Count == 1))) {
				this.NeedsRefresh = true;
			}
			return this.current;
		}
		
		/// <summary>
		/// Stages must be closed in the order they were opened; closing a stage that is not current
		/// throws.
		/// </summary>
		public void End(SplitStage.IStageOwner owner) {
			if ((owner != this.current.owner)) {
				throw new System.InvalidOperationException("Invalid end of stage");
			}
            this.current.FinishMerge();
            this.current = this.current.parent;
            // Closing the root adds a closing range that has no next stage; BuildStage also clears
            // Next on the range it splits at.
            if ((this.current == null)) {
                CellRange range = new CellRange(null, this.RootStage, null, SizeSpec.Auto);
                for (SplitStage stage = this.RootStage; stage != null && stage.owner != null; stage = stage.LastChildWithOwner) {
                    stage.owner.Normalize(ref range.sizeMode);
                }
                if (range.sizeMode.ShouldRender(this.byLength, this, (this.Stages.Count == 0))) {
                    this.NeedsRefresh = true;
                }
                if (range.sizeMode.ShouldRender(this.byLength, this, (this.Stages.Count == 0))) {
                    this.NeedsRefresh = true;
                }
                this.Stages.Add(range);
            }
		}
		
		public QuadSpan Current {
			get {
				return this.current.current;
			}
		}
		
		/// <summary>
		/// A hard line break asks the tracker for a break as a must-render range does.
		/// </summary>
		public bool ForcedBreak {
			get {
				return this.NeedsRefresh;
			}
			set {
				this.NeedsRefresh = value;
			}
		}
		
		/// <summary>
		/// A line is split only once the text measured on it runs past the tolerance, and never in
		/// a closed tracker.
		/// </summary>
		public bool CanSplit {
			get {
				return !this.Closed && this.ExceedsTolerance;
			}
		}
		
		/// <summary>
		/// The space is used up when the tracker must break before what was just placed.
		/// </summary>
		public bool IsExhausted {
			get {
				return this.NeedsRelayout;
			}
		}
		
		/// <summary>
		/// A closed tracker never asks for relayout. Otherwise it does so on a pending refresh, or
		/// when content overflows and some break point after the sentinel has a finite cost.
		/// </summary>
		public virtual bool NeedsRelayout {
			get {
				if (this.Closed) {
					return false;
				}
				if (this.NeedsRefresh) {
					return true;
				}
				if (this.byLength) {
					if (this.ExceedsTolerance) {
						// Index 0 is the root sentinel and is never a break candidate, so the loop
						// stops at 1.
						for (int i = (this.Stages.Count - 1); (0 < i); i--) {
							if ((this.Stages[i].sizeMode.Length < System.Single.PositiveInfinity)) {
								return true;
							}
						}
					}
				}
				else {
					if (this.ExceedsTolerance) {
						for (int i = (this.Stages.Count - 1); (0 < i); i--) {
							if (((this.Stages[i].sizeMode.Weight < System.Single.PositiveInfinity) 
										&& (this.Stages[i].sizeMode.Priority < System.Single.PositiveInfinity))) {
								return true;
							}
						}
					}
				}
				return false;
			}
		}
		
		/// <summary>
		/// Only valid in weight/priority mode; length mode throws. The return value is always 0.
		/// </summary>
		public double ApplyPositions(Dalronia.Formatting.Contents.Positions.ContentPosition position, double available) {
			if (this.byLength) {
				throw new System.InvalidOperationException();
			}
			Area root = (this.RootStage.owner as Area);
			if ((root != null)) {
				System.Collections.Generic.List<Area> children = root.Children2;
				if ((children != null)) {
					foreach (Area item in children) {
						// Only anchored children that may split and are not fixed are handled.
						if (item.Definition.IsAnchored && item.Definition.Breakable && !item.Definition.IsFixed) {
							Dalronia.Formatting.Contents.Positions.ContentPosition start = item.CreatePosition(null);
							Area.AnchorInfo anchor = item.Anchor;
							// The child's tracker is given the space left after its anchor extent,
							// and only when at least 0.01 remains.
							if ((available >= (anchor.Extent + 0.01))) {
								anchor.Stage.Tolerance = (available - anchor.Extent);
								start = null;
								if (anchor.Stage.ExceedsTolerance) {
									Area split = anchor.Stage.FindBestStage();
									if ((split != null)) {
										start = split.CreatePosition(null);
										item.BreakFlags[item.Edges.Under] = true;
										item.ApplyOffsets();
										// The under-edge metric is the root's merged size minus
										// the over-edge metric, with the outer-minus-inner
										// over-edge span added back in.
										item.Metrics[item.Edges.Under] = anchor.Stage.RootStage.mergedValue[false, true].mid - item.Metrics[item.Edges.Over] 
													+ item.Metrics.BorderEdges.GetSpan(item.Edges.Over) - item.Metrics.DefaultEdges.GetSpan(item.Edges.Over);
										anchor.Stage.Advance(0);
									}
								}
							}
							if ((start != null)) {
								Area container = item.Parent.Parent;
								// Climbs past wrappers and areas without content to reach the
								// container whose content id keys the cell list.
								while ((container.Definition.Transparent || (container.Content == null))) {
									container = container.Parent;
								}
								Dalronia.Formatting.Contents.Positions.TablePartPosition tablePart = (position as Dalronia.Formatting.Contents.Positions.TablePartPosition);
								if ((tablePart != null)) {
									System.Collections.Generic.List<Area.ContentPosition> cells;
									if (!tablePart.CellsByColumn.TryGetValue(container.Content.Id, out cells)) {
										tablePart.CellsByColumn.Add(container.Content.Id, (cells = new System.Collections.Generic.List<Area.ContentPosition>()));
									}
									cells.Add(new Area.ContentPosition() {
										Position = start, Content = container.Content});
								}
							}
						}
					}
				}
			}
			return 0;
		}
		
		/// <summary>
		/// Chooses the range at which to split. It returns null when the tracker is closed or when
		/// no range after the sentinel fits.
		/// </summary>
		public Area FindBestStage() {
            if (this.Closed) {
                return null;
            }
            // The threshold starts at negative infinity, so the first pass takes only ranges that
            // must be rendered. Each later pass raises it to the lowest cost skipped in the
            // previous pass.
            float threshold = System.Single.NegativeInfinity;
			int index = (this.Stages.Count - 1);
            CellRange best;
			if (!this.NeedsRefresh || this.ExceedsTolerance) {

				while (true) {
					float next = System.Single.PositiveInfinity;
					for (; (0 < index); index--) {
						SizeSpec spec = this.Stages[index].sizeMode;
						// The cost is the length in length mode, otherwise the larger of weight
						// and priority.
						float value = this.byLength ? spec.Length : System.Math.Max(spec.Weight, spec.Priority);
						if (spec.ShouldRender(this.byLength, this, (index == 0)) 
								|| (value <= threshold)) {
							// The scan goes from the last range backward and stops at the first
							// allowed range whose measure to the root fits within the tolerance.
							if ((this.MeasureToRoot(index) < (this.Tolerance + 0.001))) {
								break;
							}
							// At index 1 with no skipped costs left, no higher threshold could
							// help, so the scan stops.
							if ((index == 1) 
										&& System.Single.IsPositiveInfinity(next)) {
								break;
							}
						}
						else {
							next = System.Math.Min(value, next);
						}
					}
					// The loop ends when a range is found or nothing was skipped; otherwise it
					// rescans with the higher threshold.
					if (((0 < index) 
								|| System.Single.IsPositiveInfinity(next))) {
						break;
					}
					index = (this.Stages.Count - 1);
					threshold = next;
				}
				if ((index == 0)) {
					return null;
				}
				else {
					best = this.Stages[index];
					// Among earlier ranges, any must-render range, or one with a strictly lower
					// cost, replaces the choice.
					for (int i = (index - 1); (0 < i); i--) {
						SizeSpec spec = this.Stages[i].sizeMode;
						if (spec.ShouldRender(this.byLength, this, (i == 0)) 
								|| (this.byLength ? (spec.Length < best.sizeMode.Length)
									: (System.Math.Max(spec.Weight, spec.Priority) 
									< System.Math.Max(best.sizeMode.Weight, best.sizeMode.Priority)))) {
							best = this.Stages[i];
						}
					}
				}
			}
			else {
				// In refresh mode without overflow, the earliest must-render range wins, and the
				// sentinel at 0 is included.
				best = this.Stages[index];
                for (int i = (index - 1); (0 <= i); i--) {
                    SizeSpec spec = this.Stages[i].sizeMode;
                    if (spec.ShouldRender(this.byLength, this, (i == 0))) {
						best = this.Stages[i];
					}
				}
			}
			return this.BuildStage(best);
		}
		
		/// <summary>
		/// Splits the stage tree at the range. It repeats for each ancestor owner up to the root
		/// and returns the area created last, or null when the range has no owner.
		/// </summary>
		public Area BuildStage(CellRange range) {
			this.LastMetrics = range.sizeMode;
			Area area = null;
			while ((range.axis != null)) {
				if (this.byLength) {
					area = ((Area)(range.axis)).CreateContinuation(range);
				}
				else {
					area = ((Area)(range.axis)).CreateChild(range);
				}
				// The parent keeps the children up to and including the previous stage; the later
				// children move to a new split stage.
				SplitStage parent = (range.start ?? range.end).parent;
				parent.mergedValue = new QuadSpan(range.end.leadingValue, false);
				parent.mergedValue.Prepend(parent.Get(parent.side, true), false);
				parent.sameSide = parent.sameSideWrapped;
				SplitStage split = new SplitStage(area, parent.parent, parent.side);
				split.resolvedMode = parent.resolvedMode;
				int splitIndex = parent.children.IndexOf(range.start);
				parent.current = new QuadSpan();
				// The parent's current value is rebuilt from the children it keeps.
				for (int i = 0; (i <= splitIndex); i++) {
					parent.current.Prepend(parent.children[i].mergedValue, !(parent.children[i].side == split.side));
				}
				// When the next stage is not the following child, it is moved under the split
				// stage on its own.
				if (((splitIndex == (parent.children.Count - 1)) 
							|| (range.end != parent.children[(splitIndex + 1)]))) {
					SplitStage moved = range.end;
					moved.parent = split;
					split.mergedValue.Prepend(moved.mergedValue, !(moved.side == split.side));
					moved.leadingValue = new QuadSpan(split.mergedValue, false);
				}
				for (int i = (splitIndex + 1); (i < parent.children.Count); i++) {
					parent.children[i].parent = split;
					split.Add(parent.children[i]);
					split.current.Prepend(parent.children[i].mergedValue, !(parent.children[i].side == split.side));
					parent.children[i].leadingValue = new QuadSpan(split.mergedValue, false);
				}
				split.mergedValue.Prepend(split.current, false);
				split.mergedValue.Prepend(split.Get(split.side, false), false);
				if ((splitIndex < (parent.children.Count - 1))) {
					// Moved children are removed from the parent only after they have been copied
					// into the split stage.
					parent.children.RemoveRange((splitIndex + 1), (parent.children.Count - splitIndex - 1));
				}
				split.leadingValue = new QuadSpan(parent.leadingValue, false);
				split.leadingValue.Prepend(parent.mergedValue, false);
				range.start = parent;
				range.end = split;
				// The range then points at the new pair one level up, so the next pass splits the
				// grandparent.
				range.axis = ((parent.parent == null) ? null : parent.parent.owner);
			}
			// Ranges after the chosen one describe content that now lies in the split-off part, so
			// they are dropped.
			int rangeIndex = this.Stages.IndexOf(range);
			if ((rangeIndex < (this.Stages.Count - 1))) {
				this.Stages.RemoveRange((rangeIndex + 1), (this.Stages.Count - rangeIndex - 1));
			}
			range.end = null;
			return area;
		}
		
		/// <summary>
		/// Measures from the stage after the range up to the root by using leading values. With no
		/// stage after it, the whole root length is used.
		/// </summary>
		private double MeasureToRoot(int index) {
			SplitStage stage = this.Stages[index].end;
			if ((stage == null)) {
				return this.RootStage.mergedValue.GetLength();
			}
			QuadSpan span = this.scratch;
			span.Reset();
			
			while ((stage.parent != null)) {
				if ((stage.parent.side == this.RootStage.side)) {
					span.Append(stage.leadingValue, false);
					span.Prepend(stage.parent.Get(this.RootStage.side, true), false);
				}
				else {
					span.Prepend(stage.leadingValue, true);
					span.Append(stage.parent.Get(DockingHelper.Opposite(this.RootStage.side), true), true);
				}
				stage = stage.parent;
			}
			return span.GetLength();
		}
		
		public void Link(StageTracker other) {
		}
		
		/// <summary>
		/// Both the root direction and its opposite return the spec of the last range; any other
		/// side throws.
		/// </summary>
		public SizeSpec GetMetricsFor(Side side) {
			if ((side == this.RootStage.side)) {
				return this.Stages[(this.Stages.Count - 1)].sizeMode;
			}
			if (DockingHelper.IsOpposite(side, this.RootStage.side)) {
				return this.Stages[(this.Stages.Count - 1)].sizeMode;
			}
			throw new System.ArgumentException("Invalid side - is not parallel to stackDir", "getAt");
		}
		
		public void Advance(double offset) {
			if ((this.RootStage != null)) {
				this.RootStage.ResolveBorders(this.RootStage.side, new Dalronia.Cryptography.SideFlags<bool>(true, true, this.RootStage.side), new QuadSpan(), offset);
			}
		}
	}
}
namespace Dalronia {
	
	/// <summary>
	/// Specifies copying behavior.
	/// </summary>
	internal interface ICloneable<T> : System.ICloneable where T : class {
		T Clone();
	}
	
	
	internal interface IXmlSerializable2 {
		
		void WriteXml(System.Xml.XmlWriter writer);
		
		void ReadXml(System.Xml.XmlReader reader);
	}
	
	
	internal delegate void ProgressHandler(string description, double current, double overall);
	
	/// <summary>
	/// Delegate to log warnings.
	/// </summary>
	internal delegate void WarningHandler(Dalronia.Publisher.Logs.APLogWarningType type, string message, object source);
	
	/// <summary>
	/// Delegate to log messages.
	/// </summary>
	internal delegate void MessageHandler(Dalronia.Publisher.Logs.APLogMessageType type, string message, object source);
	
	/// <summary>
	/// Delegate to report rendering progress.
	/// Stage description, parent stage description, weight.
	/// </summary>
	internal delegate void StageHandler(string stageDescription, string parentDescription, double weight);
	
	
	/// <summary>
	/// Specifies the directions one can move in a rectangular space.
	/// </summary>
	internal enum Side {
		
		Left = 1,
		
		Bottom = 2,
		
		Right = 4,
		
		Top = 8,
	}
	
	internal interface IStrokeBounds {
		
		void IncludeStroke(Vector2D start, Vector2D end, double weight);
	}
	
	
	internal enum TextAlignment {
		
		Default,
		
		Start,
		
		Center,
		
		End,
		
		Left,
		
		Right,
		
		Justify,
		
		Inside,
		TopLeft = 8,
		TopRight = 9,
		Normal = 10,
		TopToBottom = 13,
		BottomToTop = 14,
		LrTb = 15,
		LrBt = 16,
		RlTb = 17,
		// a run's direction is the horizontal writing mode it is laid out in (WritingOrientation.Create)
		LeftToRight = LrTb,
		RightToLeft = RlTb,
		RlBt = 18,
		TbLr = 19,
		TbRl = 20,
		BtLr = 21,
		BtRl = 22,
		n03CF = 23,
		n0428 = 24,
		n1953 = 25,
		n1AF1 = 26,
		n1AF4 = 27,
	}
	
	
	/// <summary>
	/// Defines available arithmetic operations.
	/// </summary>
	internal enum AttributeContext {
		
		/// <summary>
		/// Creates an absolute value.
		/// </summary>
		Abs,
		
		/// <summary>
		/// Adds two values.
		/// </summary>
		Add,
		
		/// <summary>
		/// Divides two values.
		/// </summary>
		Divide,
		
		/// <summary>
		/// Creates a maximum between two values.
		/// </summary>
		Max,
		
		/// <summary>
		/// Creates a minimum between two values.
		/// </summary>
		Min,
	}
	
	/// <summary>
	/// Allows access to the values organized by <see cref="Side"/>
	/// </summary>
	internal interface BoundsBase : IIndexedValue <System.Double> {
		
		double GetSpan(Side side);
		
		BoundingRect InflateRect(Vector2D origin, [Dalronia.Annotations.InjectAttribute] WritingOrientation flow);
		
		Thickness Duplicate();
	}
	
	/// <summary>
	/// Allows access to values organized by <see cref="Side"/>
	/// </summary>
	/// <typeparam name="T">
	/// Type of the value.
	/// </typeparam>
	internal interface IIndexedValue<T> {
		
		/// <summary>
		/// Gets the value by <see cref="Side"/>.
		/// </summary>
		T this[Side side] {get;}
    }

	/// <summary>
	/// Manipulates values organized by <see cref="Side"/>
	/// </summary>
	/// <typeparam name="T">
	/// Type of value.
	/// </typeparam>
	internal interface SideMap<T> : IIndexedValue <T> {
		
		/// <summary>
		/// Gets or sets the value by <see cref="Side"/>.
		/// </summary>
		new T this[Side side] {get; set;}
		
		/// <summary>
		/// Clones the object.
		/// </summary>
		SideMap <T> Clone(bool deep);
	}
	
	/// <summary>
	/// Defines valid dash patterns for vector graphics objects.
	/// </summary>
	internal enum DashPattern {
		
		/// <summary>
		/// A pattern where visible part is one third longer than invisible part (x + x * 1/3, x * 1/3).
		/// </summary>
		Dash,
		
		/// <summary>
		/// A pattern where visible and invisible parts are equal (x, x).
		/// </summary>
		EvenDash,
		
		/// <summary>
		/// A pattern where visible part is twice longer than invisible part (x + x * 2, x).
		/// </summary>
		LongDash,
		
		/// <summary>
		/// A pattern where one dot is separated from another by space twice its length (x, x * 2).
		/// </summary>
		Dot,
	}
	
	internal interface IQuadrilateral {
		
		double X0 { get; }
		
		double Y0 { get; }
		
		double X1 { get; }
		
		double Y1 { get; }
		
		double X2 { get; }
		
		double Y2 { get; }
		
		double X3 { get; }
		
		double Y3 { get; }
		
		BoundingRect BBox { get; }
		
		IQuadrilateral Transform(double dx, double dy, double sx, double sy);
	}
	
	internal interface IReferenceCounted : System.IDisposable {
		
		void AddReference();
		
		void ReleaseReference();
		
		int Depth { get; }
	}
	
	internal enum LogStageMode {
		
		Normal = 0,
		
		Detailed = 1,
		
		Silent = 2,
		Invisible = 3,
		Transparent = 4,
	}
	
	[System.FlagsAttribute()]
	internal enum LengthUnit {
		
		None = 0,
		
		Left = 1,
		
		Bottom = 2,
		
		Right = 4,
		
		Top = 8,
		
		Horizontal = 5,
		
		Vertical = 10,
		
		All = 15,
		
		Over = 16,
		
		Under = 32,
		
		Begin = 64,
		
		End = 128,
		
		BeginEnd = 192,
		
		OverUnder = 48,
		
		Relative = 240,
	}
	
	internal enum RelativeSide {
		
		Begin = 64,
		
		End = 128,
		
		Over = 16,
		
		Under = 32,
	}
	
	internal enum Axis {
		
		Vertical = 10,
		
		Horizontal = 5,
	}
	
	internal enum Anchor {
		
		Left = 11,
		
		Bottom = 7,
		
		Right = 14,
		
		Top = 13,
		
		Start = 15,
	}
}
namespace Dalronia.Collections {
	
	/// <summary>
	/// Provides access to a collection of values organised in a grid.
	/// </summary>
	internal interface IIndexedList
    {
		int FirstIndex();

		int LastIndex();
		
		int NextIndex(int index);

		int StepForward(int index);

		int PreviousIndex(int index);

		int StepBackward(int index);
		
		object this[int index] {
			get;
			set;
		}
	}
	
	/// <summary>
	/// Represents a method that creates a new instance.
	/// </summary>
	/// <typeparam name="T">
	/// Specifies the type of the object to create.
	/// </typeparam>
	internal interface IFactory<T> {
		
		/// <summary>
		/// Creates an object of type T.
		/// </summary>
		/// <returns>
		/// A new instance of the object.
		/// </returns>
		T Create();
	}
}
namespace Dalronia.Configuration {
	
	/// <summary>
	/// Specifies settings section IDs.
	/// </summary>
	internal enum SettingsSection {
		
		/// <summary>
		/// PageSettings object.
		/// </summary>
		PageSettings,
		
		/// <summary>
		/// FontsSettings object.
		/// </summary>
		FontsSettings,
		
		/// <summary>
		/// SecuritySettings object.
		/// </summary>
		SecuritySettings,
		
		/// <summary>
		/// FoInputSettings object.
		/// </summary>
		FoInputSettings,
		
		/// <summary>
		/// SvgInputSettings object.
		/// </summary>
		SvgInputSettings,
		
		/// <summary>
		/// HtmlInputSettings object.
		/// </summary>
		HtmlInputSettings,
		
		/// <summary>
		/// WordInputSettings object.
		/// </summary>
		WordInputSettings,
		
		/// <summary>
		/// WordMetadataSettings object.
		/// </summary>
		WordMetadataSettings,
		
		/// <summary>
		/// GeneralInputSettings object.
		/// </summary>
		GeneralInputSettings,
		
		/// <summary>
		/// PdfOutputSettings object.
		/// </summary>
		PdfOutputSettings,
		
		/// <summary>
		/// EpsOutputSettings object.
		/// </summary>
		EpsOutputSettings,
		
		/// <summary>
		/// AltOutputSettings object.
		/// </summary>
		AltOutputSettings,
		
		/// <summary>
		/// PSOutputSettings object.
		/// </summary>
		PSOutputSettings,
		
		/// <summary>
		/// XPSOutputSettings object.
		/// </summary>
		XPSOutputSettings,
		
		/// <summary>
		/// MetafileOutputSettings object.
		/// </summary>
		MetafileOutputSettings,
		
		/// <summary>
		/// TIFFOutputSettings object.
		/// </summary>
		TIFFOutputSettings,
		
		/// <summary>
		/// OutputSettings object.
		/// </summary>
		GeneralOutputSettings,
		
		/// <summary>
		/// Log object.
		/// </summary>
		LogSettings,
	}
}
namespace Dalronia.Drawing {
	
	/// <summary>
	/// The interface provides general operations for all image types.
	/// </summary>
	internal interface IRasterImage : IReferenceCounted, System.IDisposable {	
		
		/// <summary>
		/// Gets width of the image.
		/// </summary>
		double Width {
			get;
		}
		
		/// <summary>
		/// Gets height of the image.
		/// </summary>
		double Height {
			get;
		}
		
		/// <summary>
		/// Scaled width
		/// </summary>
		double ScaledWidth {
			get;
		}
		
		/// <summary>
		/// Scaled height
		/// </summary>
		double ScaledHeight {
			get;
		}

        /// <summary>
        /// Sets the display size of the image.
        /// </summary>
		void Resize(int width, int height);

        /// <summary>
        /// Resets the display size.
        /// </summary>
		void Reset();
		
		/// <summary>
		/// Convert this image to image supported by .NET
		/// </summary>
		/// <returns>
		/// The converted image.
		/// </returns>
		System.Drawing.Image ToBitmap();

        /// <summary>
        /// Gets a stream containing the image data
        /// </summary>
        System.IO.Stream Stream { get; }

        /// <summary>
        /// Gets the image format of this image.
        /// </summary>
        System.Drawing.Imaging.ImageFormat Format { get; }

        /// <summary>
        /// Gets the base URI of the external image file.
        /// </summary>
        string BaseURI { get; }

        /// <summary>
        /// Saves the image to the specified stream.
        /// </summary>
        void Save(System.IO.Stream stream);
	}
	
	/// <summary>
	/// Defines line end caps that can be used to identify line caps.
	/// </summary>
	internal enum LineCap2 {
		
		/// <summary>
		/// Specifies a flat line cap.
		/// </summary>
		Butt,
		
		/// <summary>
		/// Specifies a round line cap.
		/// </summary>
		Round,
		
		/// <summary>
		/// Specifies a square line cap.
		/// </summary>
		Square,
	}
	
	[System.FlagsAttribute()]
	internal enum LineOptions {
		
		None = 0,
		
		StrokeFlag = 1,
		
		FillFlag = 2,
		
		NoPaint = 3,
	}
	
	/// <summary>
	/// Specifies the join style for elements of a complex shape 
	/// or contiguous shapes.
	/// </summary>
	internal enum LineJoin2 {
		
		/// <summary>
		/// Joined shapes and line elements are mitered at their 
		/// intersection points.
		/// </summary>
		Miter,
		
		/// <summary>
		/// Joined shapes and line elements incorporate rounded corners 
		/// at their intersection points.
		/// </summary>
		Round,
		
		/// <summary>
		/// Joined shapes and line elements are cut off (beveled) at their intersection points.
		/// </summary>
		Bevel,
	}
	
	/// <summary>
	/// Provides an API to issue operations that can be traversed via <see cref="IGeometryWriter{T}"/> interface.
	/// </summary>
	/// <typeparam name="T">
	/// Type of the value such as Double, Single.
	/// </typeparam>
	internal interface IPathBuilder<T> {
		
		/// <summary>
		/// Emits its operations to the provided target implementation.
		/// </summary>
		/// <param name="target">
		/// The destination of the traversal operations.
		/// </param>
		void Transfer(IGeometryWriter <T> target);
		
		/// <summary>
		/// Emits its operations using the specified translator to the target implementation.
		/// </summary>
		/// <typeparam name="TOut">
		/// The new type of the value.
		/// </typeparam>
		/// <param name="target">
		/// The destination of the traversal operations.
		/// </param>
		/// <param name="mapper">
		/// The translator object to translate original value to a new one.
		/// </param>
		void Transfer<TOut>(IGeometryWriter <TOut> target, IValueMapper <T, TOut> mapper);
	}
	
	/// <summary>
	/// Describes an interface that provides access to the data describing vector graphics
	/// via <see cref="IGeometryWriter{T}"/> enumeration interface.
	/// </summary>
	/// <typeparam name="T">
	/// Type of the value such as Double, Single, Integer, Long.
	/// </typeparam>
	internal interface IPathSource<T> {

        System.Collections.Generic.IEnumerable<IPathBuilder<T>> Segments { get; }

		/// <summary>
		/// Emits its operations to the provided target implementation.
		/// </summary>
		/// <param name="target">
		/// The destination of the traversal operations.
		/// </param>
		void Transfer(IGeometryWriter <T> target);
		
		/// <summary>
		/// Emits its operations using the specified translator to the target implementation.
		/// </summary>
		/// <typeparam name="TOut">
		/// The new type of the value.
		/// </typeparam>
		/// <param name="target">
		/// The destination of the traversal operations.
		/// </param>
		/// <param name="mapper">
		/// The translator object to translate original value to a new one.
		/// </param>
		void Transfer<TOut>(IGeometryWriter <TOut> target, IValueMapper <T, TOut> mapper);
	}
	
	/// <summary>
	/// The implementers of this interface define simple vector image data and data operation
	/// which can be enumerated in a certain order (usually in writing order).
	/// </summary>
	/// <typeparam name="T">
	/// Type of value operated by the vector data such as Single, Double, Long.
	/// </typeparam>
	internal interface IGeometryWriter<T> {
		
		void MoveTo(T x, T y);
		
		void SetPosition(T x, T y);
		
		void Rect(T x, T y, T width, T height);
		
		void Pie(T x, T y, T width, T height, T x2, T y2);
		
		void Circle(T x, T y, T r);
		
		void Arc(T x, T y, T r, T startAngle, T endAngle, bool clockwise);
		
		void Line(T x, T y, T x2, T y2);
		
		void Chord(T x, T y, T x2, T y2, T startAngle, T endAngle, bool clockwise);
		
		void Bezier(T x1, T y1, T x2, T y2, T x3, T y3, T weight, bool startFlag, bool endFlag);
		
		void SetEndPoint(T x1, T y1, T x2, T y2, T x3, T y3);
		
		void Ellipse(T x1, T y1, T x2, T y2);
		
		void BeginPath();
		
		void EndPath();
		
		/// <summary>
		/// Gets or sets left bounding box coordinate.
		/// </summary>
		T Left { get; set;}

		/// <summary>
		/// Gets or sets right bounding box coordinate.
		/// </summary>
		T Right { get; set;}
		
		/// <summary>
		/// Gets or sets top bounding box coordinate.
		/// </summary>
		T Top { get; set;}
		
		/// <summary>
		/// Gets or sets bottom bounding box coordinate.
		/// </summary>
		T Bottom { get; set;}
	}
	
	/// <summary>
	/// Converts between numeric data types.
	/// </summary>
	/// <typeparam name="TIn">
	/// Type to convert from.
	/// </typeparam>
	/// <typeparam name="TOut">
	/// Type to convert to.
	/// </typeparam>
	internal interface IValueMapper <TIn, TOut> {
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformX(TIn src);
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformY(TIn src);
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformWidth(TIn src);
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformHeight(TIn src);
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformRadius(TIn src);
		
		/// <summary>
		/// Converts numeric argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		TOut TransformAngle(TIn src);
		
		/// <summary>
		/// Converts Boolean argument.
		/// </summary>
		/// <param name="src">
		/// Argument to convert.
		/// </param>
		/// <returns>
		/// Converted argument.
		/// </returns>
		bool TransformFlag(bool src);
	}
}
namespace Dalronia.Drawing.Colors {

    /// <summary>
    /// Defines named colors that are used for indexing.
    /// </summary>
    internal enum Colors {
		
		Aqua,
		
		AliceBlue,
		
		Azure,
		
		Fuchsia,
		
		Lavender,
		
		Lime,
		
		Magenta,
		
		Black,
		
		BlanchedAlmond,
		
		Blue,
		
		BlueViolet,
		
		DarkBlue,
		
		DarkCyan,
		
		DarkMagenta,
		
		DarkSlateBlue,
		
		DarkSlateGray,
		
		LightBlue,
		
		LightCyan,
		
		LightSteelBlue,
		
		MediumBlue,
		
		MediumPurple,
		
		MediumSlateBlue,
		
		MediumVioletRed,
		
		MidnightBlue,
		
		Navy,
		
		PaleVioletRed,
		
		Purple,
		
		SlateBlue,
		
		SteelBlue,
		
		Bisque,
		
		Brown,
		
		Coral,
		
		Crimson,
		
		DarkOrange,
		
		DarkRed,
		
		IndianRed,
		
		LavenderBlush,
		
		LavenderBlush2,
		
		LightCoral,
		
		LightGoldenrodYellow,
		
		LightPink,
		
		LightSalmon,
		
		Moccasin,
		
		OrangeRed,
		
		MistyRose2,
		
		Pink,
		
		Red2,
		
		Salmon,
		
		SandyBrown,
		
		SeaShell,
		
		Sienna,
		
		Tomato,
		
		Aquamarine,
		
		Gray,
		
		GreenYellow,
		
		Green,
		
		Khaki,
		
		LightGreen,
		
		MediumSpringGreen,
		
		SpringGreen,
		
		OliveDrab,
		
		Khaki2,
		
		Gold,
		
		LawnGreen,
		
		LimeGreen,
		
		PeachPuff,
		
		SpringGreen2,
		
		SeaGreen,
		
		Turquoise,
		
		AntiqueWhite,
		
		DarkGray,
		
		DarkGray2,
		
		DarkKhaki,
		
		DarkOliveGreen,
		
		FloralWhite,
		
		DimGray,
		
		ForestGreen,
		
		Goldenrod,
		
		GreenYellow2,
		
		LemonChiffon,
		
		LightGray,
		
		LightSeaGreen,
		
		LightSlateGray,
		
		MediumAquamarine,
		
		MediumSeaGreen,
		
		OldLace,
		
		PaleGreen2,
		
		PaleTurquoise,
		
		Silver,
		
		WhiteSmoke,
		
		SlateGray,
		
		Tan2,
		
		Teal,
		
		Thistle,
		
		Yellow,
		
		AliceBlue2,
		
		Blue2,
		
		CornflowerBlue,
		
		MistyRose,
		
		NavajoWhite,
		
		Ivory,
		
		DarkBlue2,
		
		DodgerBlue,
		
		Linen,
		
		Orchid,
		
		PapayaWhip,
		
		DarkViolet,
		
		DeepPink,
		
		DeepSkyBlue,
		
		PaleGreen,
		
		Peru,
		
		Plum,
		
		RoyalBlue,
		
		SkyBlue,
		
		LightSkyBlue,
		
		Violet,
		
		Wheat,
		
		WhiteSmoke2,
		
		Yellow2,
		
		Red,
		
		Beige,
		
		BlueViolet2,
		
		CadetBlue,
		
		Chartreuse,
		
		DarkTurquoise,
		
		DarkSeaGreen,
		
		Cornsilk,
		
		DeepNavy,
		
		Firebrick,
		
		Fuchsia2,
		
		Gainsboro,
		
		GhostWhite,
		
		LightGoldenrodYellow2,
		
		LightYellow,
		
		Lime2,
		
		MediumOrchid,
		
		Tan,
		
		Olive,
		
		Orange,
		
		PowderBlue,
		
		RosyBrown,
		
		SlateGray2,
		
		Snow,
		
		White,
		
		YellowGreen,
		
		Other,
		
		Unknown,
	}
	
	/// <summary>
	/// Defines valid color space types.
	/// </summary>
	internal enum ColorSpaceKind {
		
		/// <summary>
		/// Device-dependent grayscale.
		/// </summary>
		DeviceGray,
		
		/// <summary>
		/// Device-dependent RGB.
		/// </summary>
		DeviceRGB,
		
		/// <summary>
		/// Device-dependent CMYK.
		/// </summary>
		DeviceCMYK,
		
		/// <summary>
		/// Device-independent grayscale.
		/// </summary>
		CalGray,
		
		/// <summary>
		/// Device-independent RGB.
		/// </summary>
		CalRGB,
		
		CalCmyk,
		
		/// <summary>
		/// Device-independent Lab.
		/// </summary>
		Lab,
		
		/// <summary>
		/// ICC-based space.
		/// </summary>
		ICCBased,
		
		CalGray2,
		
		/// <summary>
		/// Pattern space.
		/// </summary>
		Pattern,
		
		/// <summary>
		/// Separation space.
		/// </summary>
		Separation,
		
		Indexed,
		
		Multichannel,
		
		CalRgb,
		
		Lab2,
		
		IccBased,
		
		DeviceN,
		Hsl = 17,
		Shading,
		Custom,
		CalGrayDirect,
	}
}
namespace Dalronia.Drawing.OptionalContent {
	
	/// <summary>
	/// Describes an interface that provides an access to visibility status
	/// based on usage name
	/// </summary>
	internal interface IContentVisibility {
		
		/// <summary>
		/// Indicates whether a content with the specific usage name visible or not
		/// </summary>
		bool IsVisible(ViewContext context);
	}
	
	/// <summary>
	/// Describes optional content group usage
	/// </summary>
	[System.FlagsAttribute()]
	internal enum ContentUsage {
		
		/// <summary>
		/// None
		/// </summary>
		None = 0,
		
		/// <summary>
		/// A View usage. Optional content is occurring for viewing
		/// </summary>
		View = 1,
		
		/// <summary>
		/// A Print usage. Optional content is occurring for printing
		/// </summary>
		Print = 2,
		
		/// <summary>
		/// An Export usage. Optional content is occurring for exporting
		/// </summary>
		Export = 4,
		
		/// <summary>
		/// A Zoom usage. A print option that is dependant on the magnification
		/// </summary>
		Zoom = 8,
		
		/// <summary>
		/// A User usage. Content is being used within an application to a user.
		/// </summary>
		User = 16,
		
		/// <summary>
		/// A Language usage. Specifies language.
		/// </summary>
		Language = 32,
	}
	
	/// <summary>
	/// A struct to handle information about View, Print and Export usages 
	/// from node Usage/View, Usage/Print and Usage/Export
	/// </summary>
	internal struct UsageSet {
		
		public ContentUsage View;
		
		public ContentUsage Print;
		
		public ContentUsage Export;
	}
	
	[System.FlagsAttribute()]
	internal enum UsageFlags {
		
		View = 1,
		
		Print = 2,
		
		Both = 3,
	}
	
	/// <summary>
	/// Describes a usage subtype
	/// </summary>
	internal enum UsageKind {
		
		View,
		
		Print,
		
		Export,
	}
	
	internal enum ContentPart {
		
		Ind,
		
		Ttl,
		
		Org,
	}
}
namespace Dalronia.Drawing.Text {
	
	/// <summary>
	/// Offers subset selection from character codes.
	/// </summary>
	internal interface IGlyphFilter {
		
		/// <summary>
		/// Determines whether a character code is within the subset.
		/// </summary>
		/// <param name="letter">
		/// The character to test.
		/// </param>
		/// <returns>
		/// <b>true</b> if <c>letter</c> is within the subset, 
		/// or <b>false</b> otherwise.
		/// </returns>
		bool IsIncluded(int letter);
	}
}
namespace Dalronia.Drawing.WMF.Options {
	
	/// <summary>
	/// Enumerates Windows constants that are supported by the library.
	/// </summary>
	internal enum WmfRecordKind {
		
		Transparent,
		
		Opaque,
		
		FontType,
		
		PaletteFlags,
		
		TransformMode,
		
		FillMode,
		
		DeviceContext,
		
		ColorUsage,
		
		LogicalColorSpace,
		
		GlobalFlags,
		// Brush styles as the brush record casts them here: solid (0) and null (1).
		SolidBrush = 0,
		NullBrush = 1,
	}
}
