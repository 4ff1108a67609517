/*
 * Lays out one formatting object and its content inside a shared stage tracker. Render is the main
 * entry point: it sets limits with ArrangePositions and ApplyAdjustment, opens a stage for the
 * area, lays out any pending continuations, and hands off to LayoutElement, which picks the
 * routine for the element kind. Afterwards Render pads and aligns the result and closes the stage
 * again. A state.referenceMode of 0 means real formatting; MeasureContent passes Standard or
 * MaxWidth instead, and then all stage bookkeeping is skipped. ArrangeContent is a separate
 * one-shot layout into the area's own resolved bounds, guarded by the IsVisible property. Areas
 * exchange data through property-store entries such as Clear, Scale, Borders and Footnotes, and
 * through the tracker's Points list and Closed flag.
 */
namespace Dalronia.Formatting.Layout {
	using System;
	using System.Collections.Generic;
	using Dalronia.Formatting.Contents;
	using Dalronia.Formatting.Contents.Positions;
	using Dalronia.Annotations;
	using Dalronia.Collections;
	using Dalronia.Xml;
	using Dalronia.Formatting;

	/// <summary>
	/// Base class for all formatting objects
	/// </summary>
	internal partial class Area : SplitStage.IStageOwner {
		/// <summary>
		/// Sentinel side value of -1; Render starts coordsOfParentBlock at the same value before
		/// any stage has been resolved.
		/// </summary>
		public const Side NoPosition = (Side)(-1);

		/// <summary>
		/// Set in Render from the start position's offset; children get this value plus the
		/// parent-axis span of the parent's metrics (see CreateChild). Render subtracts it from the
		/// min, max and middle limits before comparing them with the measured size.
		/// </summary>
		protected internal double BaseOffset;

		protected internal readonly IXmlNode Source;

		/// <summary>
		/// Parent formatting object if any.
		/// </summary>
		[Children]
		protected internal Area Parent;

		/// <summary>
		/// Content of this formatting object.
		/// </summary>
		protected internal readonly ContentElement Content;

		/// <summary>
		/// Passed as the builder argument when AddContinuations wraps inline continuation content
		/// in a new group element.
		/// </summary>
		[Inject]
		protected internal readonly FlowContentBuilder Context;

		/// <summary>
		/// Holds this area's resolved edges; ArrangePositions, ApplyAdjustment and ArrangeContent
		/// write into it side by side.
		/// </summary>
		[Inject]
		protected internal readonly BoxProperties Metrics;

		private bool IsCloned;

		private bool HasTrailingSpace;

		/// <summary>
		/// This area's own writing orientation; the outer flow is read from Parent.Edges instead.
		/// </summary>
		[Inject]
		protected internal readonly WritingOrientation Edges;

		/// <summary>
		/// Its type selects the layout routine, and its breakable, Transparent and Nested flags
		/// gate several methods.
		/// </summary>
		[Inject]
		protected internal readonly ContentBase Definition;

		/// <summary>
		/// Set to the leading space when this area owns the root stage, and later passed as the
		/// first argument of ResolveEdges in ArrangeContent.
		/// </summary>
		public double Shift;

		private double ExtraSpace;

		[Inject]
		private EmptyEnumerable Children;

		/// <summary>
		/// Render looks here for PropertyKey.Scale, the key RequiredGap uses, so it can tell an
		/// explicitly set gap from the getter's default of 0.
		/// </summary>
		[Inject]
		private readonly ChainedDictionary<PropertyKey, object> PropertyStore;

		protected object State;

		private double Offset;

		/// <summary>
		/// Runs in both modes before Render opens its stage, so it uses the parent's orientation.
		/// It applies the limit hook for the element kind, copies the begin and end of
		/// state.Current into Metrics, then works out the start offset that ApplyAdjustment must
		/// match.
		/// </summary>
		protected virtual void ArrangePositions([Inject] CellState state) {
			if(!Definition.breakable) throw new InvalidOperationException();
			WritingOrientation dection = Parent.Edges;
			var immediateCoords = BorderLines;

			Metrics.ReleaseSpacing(state, dection.Begin);
			Metrics.ReleaseSpacing(state, dection.End);

			if(Definition.type == ElementKind.Body)
				ClampEdgeLimits(immediateCoords);
			else if(Definition.type == ElementKind.Row)
				LayoutTable(immediateCoords, state);
			else if(Definition.type == ElementKind.Image)
				EnsureGridBounds(immediateCoords, state);

			if(state.referenceMode == 0) AlignRelativeEdges(state, immediateCoords);

			Metrics[dection.Begin] = state.Current[dection.Begin];
			Metrics[dection.End] = state.Current[dection.End];

			// The start offset is the current begin span, replaced by the end limit's middle value
			// if one is set, then clamped to [min, max]. For example, a span of 120 with no
			// middle, min 0 and max 100 gives 100.
			var realStart = Metrics.edges.GetSpan(dection.Begin);
			if(!double.IsNaN(immediateCoords[dection.End].Middle)) realStart = immediateCoords[dection.End].Middle;
			if(realStart < immediateCoords[dection.End].min) realStart = immediateCoords[dection.End].min;
			if(realStart > immediateCoords[dection.End].max) realStart = immediateCoords[dection.End].max;

			// A NaN middle clears the under side, so a fixed value from an earlier pass cannot
			// survive.
			if(double.IsNaN(immediateCoords[dection.Under].Middle)) {
				Metrics[dection.Under] = double.NaN;
			} else {
				Metrics[dection.Under] = immediateCoords[dection.Under].Middle;
			}

			ApplyAdjustment(state, realStart);
		}

		/// <summary>
		/// Does nothing when the offset already equals the begin span. Otherwise it moves the
		/// chosen side of both Metrics and the cell state by the difference, so the two stay in
		/// step.
		/// </summary>
		protected virtual void ApplyAdjustment(CellState state, double offset) {
			var dection = Parent.Edges;
			if(offset != Metrics.edges.GetSpan(dection.Begin)) {
				var direction = dection.End;
				// Transparent areas whose anchor stream has no bit set for the end side adjust the
				// begin side instead.
				if(Definition.Transparent && (((int) Anchor.Stream & (int) direction) == 0)) {
					direction = dection.Begin;
				}
				if(Edges.Under == dection.Over && ComputeSkipFlag()) {
					direction = dection.Begin;
				}
				// The delta is measured against the chosen side's own span. For example, offset 80
				// and span 60 add 20.
				Metrics[direction] += (offset - Metrics.edges.GetSpan(direction));
				// In measuring mode the current node is a FlowNode, so the delta is pushed as flow
				// rather than written.
				if(state.referenceMode == 0) {
					state.Current[direction] += (offset - state.Current.GetSpan(direction));
				} else {
					((FlowNode) state.Current).PushFlow((offset - state.Current.GetSpan(direction)), direction);
				}
			}
		}

		/// <summary>
		/// The casts require position types that match the element kind; a mismatch throws an
		/// InvalidCastException, and an unlisted kind throws InvalidOperationException.
		/// </summary>
		protected virtual FormatResult LayoutElement([Inject] CellState state,
			[Inject] Contents.Positions.ContentPosition from, [Children] Contents.Positions.ContentPosition to) {
			switch(Definition.type) {
				case ElementKind.Group: return FlowLayout(state, (SequentialPosition) from, (SequentialPosition) to, false);
				case ElementKind.Body: return Layout(state, (SequentialPosition) from, (SequentialPosition) to);
				case ElementKind.Image: return GridLayout(state, (LeafPosition) from, (LeafPosition) to);
				case ElementKind.Root2: return ApplyFormatAction(state, (LineContentPosition) from, (LineContentPosition) to);
				case ElementKind.Frame: return LayoutLines(state, (LineContentPosition) from, (LineContentPosition) to);
				case ElementKind.Row: return Arrange(state, (TablePosition) from, (TablePosition) to);
				default: throw new InvalidOperationException();
			}
		}

		/// <summary>
		/// Render treats -1 as no alignment, 0 as a gap at the end, 1 as centring and 2 as a gap at
		/// the start; the default of 0 pads at the end.
		/// </summary>
		protected internal virtual int GetDisplayAlign() { return 0; }

		/// <summary>
		/// Uses the area's own under side when leading, otherwise its end side. That side is kept
		/// if there is no root stage yet or if it lies on the root stage's axis; otherwise the
		/// current stage's side wins.
		/// </summary>
		private Side ResolveAnchor(StageTracker tracker, bool leading) {
			var coordsStart = leading ? Edges.Under : Edges.End;
			if(tracker.RootStage == null ||
				coordsStart == tracker.RootStage.side ||
				DockingHelper.IsOpposite(coordsStart, tracker.RootStage.side)) {
				return coordsStart;
			}
			return tracker.current.side;
		}

		protected virtual double GetLeadingSpace(CellState state) { return 0; }

		/// <summary>
		/// Only runs in formatting mode. Without a root stage, only transparent areas continue, and
		/// they use their anchor's state. The begin and end edges are then shifted onto the first
		/// available segment at the relevant size.
		/// </summary>
		protected virtual void AlignRelativeEdges(CellState state, SideMap<FuzzyNumber> limits) {
			var inheritedCoords = state;
			if(state.Context.RootStage == null) {
				if(Definition.Transparent) inheritedCoords = Anchor.Action;
				else return;
			}
			// Image, Body and Row always continue; other kinds continue only when transparent.
			switch(Definition.type) {
				case ElementKind.Image:
				case ElementKind.Body:
				case ElementKind.Row:
					break;
				default:
					if(!Definition.Transparent) return;
					break;
			}

			// The font size is the default probe size; a middle limit on the root side overrides
			// it.
			var size = Content.FontSize;
			if(!double.IsNaN(limits[inheritedCoords.Context.RootStage.side].Middle)) {
				size = limits[inheritedCoords.Context.RootStage.side].Middle;
			}

			bool truncated;
			var coordsOfNextBlocks = GetAvailableSegments(inheritedCoords, size, out truncated, state.previous);
			// Current moves by the same amount as previous, so its offset from previous is kept.
			// For example, previous begin 10, segment 30 and current 50 give current 70 and
			// previous 30.
			if(coordsOfNextBlocks.Count > 0) {
				state.Current[Parent.Edges.Begin] -= state.previous[Parent.Edges.Begin] - coordsOfNextBlocks[0][Parent.Edges.Begin];
				state.previous[Parent.Edges.Begin] = coordsOfNextBlocks[0][Parent.Edges.Begin];
				state.Current[Parent.Edges.End] -= state.previous[Parent.Edges.End] - coordsOfNextBlocks[0][Parent.Edges.End];
				state.previous[Parent.Edges.End] = coordsOfNextBlocks[0][Parent.Edges.End];
			}
		}

		/// <summary>
		/// The from position supplies BaseOffset, and the stage opened here must be closed by
		/// End(this) before returning. Only the relayout return path and the normal end of the
		/// formatting branch close it.
		/// </summary>
		public virtual FormatResult Render([Inject] CellState state,
			[Inject] Contents.Positions.ContentPosition from, [Children] Contents.Positions.ContentPosition to) {
			if(!Definition.breakable) throw new InvalidOperationException();
			BaseOffset = from.Offset;
			IsCloned = !from.IsAtEnd;
			SideMap<FuzzyNumber> newPoints = null;
			var oldPoints = -1;
			// The tracker's Closed flag is saved so that it can be restored after alignment forces
			// it to true.
			var children = state.Context.Closed;
			Side coordsOfParentBlock = unchecked((Side)(-1));
			int displayAlignment = -1;
			SplitStage oldParent = null;
			double emptyOffset = 0;

			// Layout area and clear bit if not in measurement mode
			if(state.referenceMode == 0) {
				emptyOffset = GetLeadingSpace(state);
			}
			ArrangePositions(state);
			if(state.referenceMode == 0) {
				// Positive leading space is recorded as the Clear property. If this area owns the
				// root stage it becomes Shift; otherwise it is inserted as its own continuation
				// stage along the parent's under side.
				if(emptyOffset > 0) {
					SetProperty<double>(PropertyKey.Clear, emptyOffset);
					if(state.Context.RootStage.owner == this) Shift = emptyOffset;
					else {
						var beginEmpty = new Area.ContinuationStage();
						state.Context.Begin(beginEmpty, Parent.Edges.Under);
						state.Context.current.current.Extend(emptyOffset, false);
						state.Context.End(beginEmpty);
					}
				}

				// The point count is recorded so that only points added during this area's layout
				// are suppressed later.
				oldPoints = state.Context.Points.Count;
				// Following code is correct only for those situations 
				// when area content always follow after area itself.
				oldParent = state.Context.Begin(this, ResolveAnchor(state.Context, true));
				// The resolved side of the root stage is the axis on which display alignment is
				// measured.
				coordsOfParentBlock = state.Context.RootStage.side;

				newPoints = BorderLines;
				displayAlignment = GetDisplayAlign();
				// Apply display-align attribute
				if(newPoints[coordsOfParentBlock].IsNaN ||
					coordsOfParentBlock != Edges.Under && !DockingHelper.IsOpposite(Edges.Under, coordsOfParentBlock) ||
					displayAlignment == -1) {
					// Alignment is dropped when there is no limit on that side, when the side is
					// off the area's under axis, or when the alignment is -1.
					newPoints = null;
				}

				if(newPoints != null) {
					// For area always pad already laid out content upto 
					// minimal size when alignment is required.
					state.Context.Closed = true;
					// Calls Shift(0, false) on both write slots of the aligned side and its
					// opposite in the enclosing stage before content is added.
					oldParent.GetForWrite(coordsOfParentBlock, true).Shift(0, false);
					oldParent.GetForWrite(coordsOfParentBlock, false).Shift(0, false);
					oldParent.GetForWrite(DockingHelper.Opposite(coordsOfParentBlock), true).Shift(0, false);
					oldParent.GetForWrite(DockingHelper.Opposite(coordsOfParentBlock), false).Shift(0, false);
				}
			} else {
				// In measuring mode a negative end span is pushed back to zero; for example, -5
				// pushes 5.
				if(state.Current.GetSpan(Edges.End) < 0)
					((FlowNode) state.Current).PushFlow(-state.Current.GetSpan(Edges.End), Edges.End);
			}
			
			AddContinuations(state);
			// Continuations are laid out before the area's own content, so they come first in
			// ChildFrames.
			var grab = LayoutElement(state, from, to);
			HasTrailingSpace = from.IsEmpty;

			// Parent area padding and alignment
			if(state.referenceMode == 0) {
				var remainingOffset = 0d;
				// A required gap applies only when the area's under side is the root axis and
				// Scale was explicitly set. For example, a gap of 50 with 30 measured appends a
				// trailing stage of 20.
				if(Edges.Under == state.Context.RootStage.side &&
					PropertyStore.ContainsKey(PropertyKey.Scale)) {
					remainingOffset = RequiredGap - state.Context.MeasureLength(-1);
				}
				if(remainingOffset > 0) {
					var endEmpty = new Area.ContinuationStage {
						IsContinued = true
					};
					state.Context.Begin(endEmpty, Parent.Edges.Under);
					state.Context.current.current.Extend(remainingOffset, false);
					state.Context.End(endEmpty);
				}

				if(newPoints != null) {
					// The target size is clamped to [min - BaseOffset, max - BaseOffset], and a
					// middle value overrides the clamp. For example, real size 40, min 60, max 100
					// and BaseOffset 10 give a target of 50 and a difference of 10.
					var realSize = state.Context.current.current[false, false].GetLength();
					var targetSize = realSize;
					if(targetSize < newPoints[coordsOfParentBlock].min - BaseOffset)
						targetSize = newPoints[coordsOfParentBlock].min - BaseOffset;
					if(targetSize > newPoints[coordsOfParentBlock].max - BaseOffset)
						targetSize = newPoints[coordsOfParentBlock].max - BaseOffset;
					if(!double.IsNaN(newPoints[coordsOfParentBlock].Middle - BaseOffset))
						targetSize = newPoints[coordsOfParentBlock].Middle - BaseOffset;
					// When content overflows the target, every point added since oldPoints is
					// marked suppressed.
					if(realSize > targetSize) {
						for(var i = oldPoints; i < state.Context.Points.Count; ++i)
							state.Context.Points[i].sizeMode.IsSuppressed = true;
					}

					var difference = targetSize - realSize;

					var beginGap = double.NaN;
					var endGap = double.NaN;

					// A centred Body inside a Row with orientation mode 0 is never shrunk by a
					// negative difference.
					if(Definition.type == ElementKind.Body &&
						difference < 0 &&
						displayAlignment == 1 &&
						GetParent(ElementKind.Row) != null &&
						Edges.Mode == 0) {
						difference = 0;
					}

					// With a difference of 10: alignment 0 gives an end gap of 10, alignment 1
					// gives 5 and 5, and alignment 2 gives a begin gap of 10.
					switch(displayAlignment) {
						case 0: endGap = difference; break;
						case 1:	beginGap = endGap = difference / 2; break;
						case 2: beginGap = difference; break;
						default: throw new InvalidOperationException("Invalid display align");
					}

					// The begin gap is applied even when negative. It becomes the first child
					// stage, and the parent and every later child's leading value shift by it.
					if(!double.IsNaN(beginGap)) {
						var leftIndent = new SplitStage(null, oldParent, Edges.Under);
						leftIndent.current.Extend(beginGap, false);
						leftIndent.mergedValue.Extend(beginGap, false);
						if(oldParent.children == null) oldParent.children = new List<SplitStage>();
						oldParent.children.Insert(0, leftIndent);
						oldParent.current.Shift(beginGap, false);
						for(var i = 1; i < oldParent.children.Count; ++i)
							oldParent.children[i].leadingValue.Shift(beginGap, false);
					}

					// The end gap is only added when positive. A range from the previous last
					// child to the new stage is recorded as a point.
					if(!double.IsNaN(endGap) && endGap > 0) {
						var end = new SplitStage(null, oldParent, Edges.Under);
						if(oldParent.LastChild != null) {
							var lineEnd = new CellRange(null, oldParent.LastChild, end, oldParent.Mode);
							state.Context.Points.Add(lineEnd);
						}
						end.current.Extend(endGap, false);
						end.mergedValue.Extend(endGap, false);
						oldParent.Add(end);
						oldParent.current.Extend(endGap, false);
					}

					// The saved Closed flag is restored before the relayout check, so that path
					// also leaves the tracker consistent.
					state.Context.Closed = children;
					// An early return here skips linked-content formatting and the frame offset
					// record below.
					if(state.Context.NeedsRelayout) {
						state.Context.End(this);
						return FormatResult.Relayout | FormatResult.Placed;
					}
				}
				state.Context.End(this);

				// A Root2 area first collects linked areas from all of its child areas and only
				// then formats them, so collection is not disturbed by formatting.
				if(Definition.type == ElementKind.Root2) {
					var allSvgs = new List<Area>();
					foreach(Area fo in ChildAreas) {
						fo.CollectLinkedAreas(allSvgs);
					}
					foreach(Area oneSvg in allSvgs) {
						oneSvg.FormatLinkedContent(state);
					}
				}

				if(Content != null && Content.Options.source != null) {
					FormatLinkedContent(state);
				}
			}

			// Fill parent area info.

			if(Definition.Type == ElementKind.Frame && state.Context.current != null && Content != null) {
				// Current interval is during layout of inlines,
				// so this special formatting object will never break formatti
				var areaParent = GetParent(ElementKind.FieldEnd);
				// The offsets are stored on the nearest FieldEnd ancestor, keyed by content id;
				// the dictionary is created on first use. This block runs in both modes.
				var areas = areaParent.GetProperty<IntDictionary<Thickness>>(PropertyKey.Borders, null);
				if(areas == null)
					areaParent.SetProperty<IntDictionary<Thickness>>(PropertyKey.Borders, areas = new IntDictionary<Thickness>());
				// The stored range runs from minus the inline offset to the offset plus the
				// current length. GetCachedPosition reads it back.
				var areaInlineOffset = state.Context.MeasureLength(0);
				var parentAreaInfo = Thickness.CreateInner(areaParent.Edges,
					-areaInlineOffset, areaInlineOffset + state.Context.Current.GetLength(0),
					0, 0);
				areas[Content.Id] = parentAreaInfo;
			}

			return grab;
		}

		/// <summary>
		/// Returns null when the ancestor has no dictionary or no entry for the id.
		/// </summary>
		internal Thickness GetCachedPosition(int id) {
			var areas = GetParent(ElementKind.FieldEnd).GetProperty<IntDictionary<Thickness>>(PropertyKey.Borders, null);
			Thickness areaInfo = null;
			if(areas != null) areas.TryGetValue(id, out areaInfo);
			return areaInfo;
		}

		/// <summary>
		/// Footnote positions parked on the root stage owner under this content's id are laid out
		/// as child frames of this area, then removed so they are not laid out twice. This requires
		/// the root stage owner to be an Area.
		/// </summary>
		internal void AddContinuations(CellState state) {
			if(state.referenceMode == 0 && Content != null) {
				var removedCoords = ((Area) state.Context.RootStage.owner).GetProperty<ChainedDictionary<int, List<Area.ContentPosition>>>(PropertyKey.Footnotes, null);
				if(removedCoords != null && removedCoords.ContainsKey(Content.Id)) {
					var removedFO = removedCoords[Content.Id];
					foreach(Area.ContentPosition beginResult in removedFO) {
						var content = beginResult.Position.Element.ParentElement2;
						// Inline parents are wrapped in a new Group element under this content, so
						// each one gets a block-level area.
						if(beginResult.Position.Element.ParentElement2.Options.IsInline) {
							content = new ContentElement(content.source, Context, Content,
								new List<ContentElement>(), ElementKind.Group, new ContentKind(content.Options.source, true, false, false));
						}
						var position = content.CreatePosition(null, null);
						var byTheEnd = false;
						// Body and Marker areas clone the state with the flag set to true; other
						// kinds pass false.
						switch(Definition.type) {
							case ElementKind.Body:
							case ElementKind.Marker: byTheEnd = true; break;
						}
						// Each continuation gets its own cloned state, so its layout does not move
						// the caller's state.Current.
						var dim = state.Clone(byTheEnd);
						var result = position.ApplyFormat(this, dim);
						result.SetProperty<Contents.Positions.ContentPosition>(PropertyKey.Layout, beginResult.Position);
						result.Render(dim, position, null);
						ChildFrames.Add(result);
					}
					removedCoords.Remove(Content.Id);
				}
			}
		}

		/// <summary>
		/// Frame, Body, Group and Field2 create children with SplitAt, and Row uses Split. The
		/// child's BaseOffset is this one plus the parent-axis span; for example, 10 plus 25 gives
		/// 35.
		/// </summary>
		[Inject] protected internal virtual Area CreateChild([Inject] CellRange range) {
			Area result;
			switch(Definition.type) {
				case ElementKind.Frame:
				case ElementKind.Body:
				case ElementKind.Group:
				case ElementKind.Field2:
					result = SplitAt(range);
					break;
				case ElementKind.Row:
					result = Split(range);
					break;
				default: throw new InvalidOperationException();
			}
			result.BaseOffset = BaseOffset + Metrics.edges.GetSpan(Parent.Edges.Under);
			return result;
		}

		/// <summary>
		/// Measures content in a throwaway state whose outer node has the given extent. The result
		/// is the end span that layout pushed onto that node. Stepwise mode calls LayoutElement
		/// until the position is exhausted; otherwise it calls one full Render, which requires a
		/// breakable definition.
		/// </summary>
		protected internal double MeasureContent(FormatOption action, bool stepwise, double extent) {
			if(action != FormatOption.Standard && action != FormatOption.MaxWidth)
				throw new InvalidOperationException();
			CellState dim = new CellState();
			var position = Content.CreatePosition(null, dim);
			// The outer FlowNode gets the extent; the child node starts at 0, so measured flow
			// accumulates on the outer node.
			var border = new FlowNode(null, Edges.Begin, null, 0, null, extent);
			dim.Reference = dim.previous = border;
			dim.Current = new FlowNode(border, Edges.Begin, border, 0, border, 0);
			dim.referenceMode = action;
			dim.Context = new StageTracker(double.PositiveInfinity, false);
			if(stepwise) {
				while(position.IsBefore(null))
					LayoutElement(dim, position, null);
			} else {
				Render(dim, position, null);
			}
			return border.GetSpan(Edges.End);
		}

		public List<Area> Children2 {
			get { return GetProperty<List<Area>>(PropertyKey.Children, null); }
			set { SetProperty<List<Area>>(PropertyKey.Children, value); }
		}

		/// <summary>
		/// Read through the Scale key, with a default of 0 when unset.
		/// </summary>
		public double RequiredGap {
			get { return GetProperty<double>(PropertyKey.Scale, 0); }
			set { SetProperty<double>(PropertyKey.Scale, value); }
		}

		/// <summary>
		/// Only nested definitions are accepted. Nothing is laid out: from is moved back to `to`,
		/// and the result is reported as completed and placed.
		/// </summary>
		protected virtual FormatResult ClipToBounds(CellState state, Contents.Positions.ContentPosition from, Contents.Positions.ContentPosition to) {
			if(!Definition.Nested) throw new InvalidOperationException();

			from.RetreatTo(to);
			return FormatResult.Completed | FormatResult.Placed;
		}

		/// <summary>
		/// The default leaves every margin side NaN, meaning unconstrained, takes the origin from
		/// the parent and returns the parent's edge object itself.
		/// </summary>
		internal virtual Thickness ResolveBounds(out Thickness margins, out Vector2D origin, CellState state) {
			margins = new Thickness(double.NaN); origin = Parent.Origin;
			return Parent.Metrics.edges;
		}

		/// <summary>
		/// The IsVisible property set by ArrangeContent; it defaults to false.
		/// </summary>
		public bool IsLayoutPending {
			get { return GetProperty<bool>(PropertyKey.IsVisible, false); }
		}

		protected virtual void OnBeforeLayout(CellState state) { }

		/// <summary>
		/// The first call performs a full layout into the resolved bounds. Later calls only correct
		/// Origin: on each axis they use the first side with a known margin, Over before Under and
		/// Begin before End.
		/// </summary>
		protected void ArrangeContent(CellState state) {
			if(IsLayoutPending) {
				Thickness size;
				var childrenZone = ResolveBounds(out size, out Origin, state);
				var sizes = GetParent(ElementKind.Field2).GetProperty<IntDictionary<double>>(PropertyKey.Sizes, null);
				if(Definition.Type != ElementKind.Image && sizes != null && sizes.ContainsKey(Content.Id))
					childrenZone[Edges.Over] -= sizes[Content.Id];

				// Correct area offset when unorderedly layed out through floating text
				if(!double.IsNaN(size[Edges.Over])) Origin[Edges.Over] -= Metrics.PaddedEdges[Edges.Over] - childrenZone[Edges.Over] + size[Edges.Over];
				else if(!double.IsNaN( size[Edges.Under])) Origin[Edges.Under] -= Metrics.PaddedEdges[Edges.Under] - childrenZone[Edges.Under] + size[Edges.Under];
				if(!double.IsNaN( size[Edges.Begin])) Origin[Edges.Begin] -= Metrics.PaddedEdges[Edges.Begin] - childrenZone[Edges.Begin] + size[Edges.Begin];
				else if(!double.IsNaN( size[Edges.End])) Origin[Edges.End] -= Metrics.PaddedEdges[Edges.End] - childrenZone[Edges.End] + size[Edges.End];
				return;
			}
			// The flag is set before layout, so a re-entrant call takes the origin-only path.
			SetProperty<bool>(PropertyKey.IsVisible, true);

			var dim = new CellState();
			// This copy is seen only by EnsureGridBounds; state.Current is replaced at the line
			// that clones the bounds.
			if(state != null) dim.Current = state.Current.Clone();

			var immediateCoords = BorderLines;

			if(Definition.type == ElementKind.Body)
				ClampEdgeLimits(immediateCoords);
			else if(Definition.type == ElementKind.Image)
				EnsureGridBounds(immediateCoords, dim);

			Thickness margins;
			// Reference and previous are the same clone, so the two insets below differ only in
			// what they subtract.
			dim.previous = dim.Reference = ResolveBounds(out margins, out Origin, state).Clone();
			dim.Current = dim.previous.Clone();
			dim.referenceMode = FormatOption.Format;
			dim.Context = new StageTracker(double.PositiveInfinity, false);
			// A star decoration insets by its length plus the margin. Other decorations also
			// subtract border and corner radius; for example, 5 + 1 + 2 with margin 0 insets by 8.
			foreach(var direction in DockingHelper.ClockwiseSides) {
				var size = double.IsNaN(margins[direction]) ? 0 : margins[direction];
				var sizeConstraint = (FixedLength) Metrics.decorations[direction];
				if(sizeConstraint.IsStar) {
					dim.Current.SetSideFrom(dim.Reference, - sizeConstraint.Length - size, direction);
				} else {
					dim.Current.SetSideFrom(dim.previous, -sizeConstraint.Length - Metrics.GetBorder(direction).Length - Metrics.GetCornerRadius(direction).Length - size, direction);
				}
			}

			// Rows lay out their table after the insets, so they see the inner box.
			if(Definition.type == ElementKind.Row)
				LayoutTable(immediateCoords, dim);

			foreach(var side in DockingHelper.ClockwiseSides) {
				Metrics[side] = dim.Current[side];
			}

			// Allign baseline parallel to side constraints
			var beginCorrection = dim.Current.GetSpan(Edges.Under);

			// Mostly fix unexpected results when formatting bands with float formatting objects
			var fox = double.IsNaN(margins[Edges.End]) ? Edges.End : Edges.Begin;
			// If a margin fixes the span on a side that has no middle limit, the current Metrics
			// span becomes that middle value.
			foreach(var direction in new Side[] { Edges.End, Edges.Under }) {
				if(double.IsNaN(immediateCoords[direction].Middle) &&
					!double.IsNaN(margins.GetSpan(direction))) {
					var realSize = Metrics.edges.GetSpan(direction);
					immediateCoords[direction].Middle = realSize;
				}
			}
			// The side fox is set to the end limit minus its opposite coordinate; for example,
			// middle 200 and opposite 30 give 170. Without a middle, only out-of-range values are
			// clamped to min or max.
			if(!double.IsNaN(immediateCoords[Edges.End].Middle)) {
				Metrics[fox] = immediateCoords[Edges.End].Middle - Metrics[DockingHelper.Opposite(fox)];
				dim.Current[fox] = immediateCoords[Edges.End].Middle - dim.Current[DockingHelper.Opposite(fox)];
			} else {
				if(Metrics.edges.GetSpan(fox) > immediateCoords[Edges.End].max) {
					Metrics[fox] = immediateCoords[Edges.End].max - Metrics[DockingHelper.Opposite(fox)];
					dim.Current[fox] = immediateCoords[Edges.End].max - dim.Current[DockingHelper.Opposite(fox)];
				} else if(Metrics.edges.GetSpan(fox) < immediateCoords[Edges.End].min) {
					Metrics[fox] = immediateCoords[Edges.End].min - Metrics[DockingHelper.Opposite(fox)];
					dim.Current[fox] = immediateCoords[Edges.End].min - dim.Current[DockingHelper.Opposite(fox)];
				}
			}

			// Uses a private tracker and a single LayoutElement call, so Render's padding and
			// alignment steps do not run here.
			dim.Context.Begin(this, Edges.Under);

			Contents.Positions.ContentPosition position = Content.CreatePosition(null, dim);
			OnBeforeLayout(dim);
			LayoutElement(dim, position, null);

			double length = dim.Context.current.current.GetLength(-1);

			dim.Context.End(this);

			dim.Context.Advance(0);

			// Body and transparent areas start their extent at the current over coordinate and
			// shorten the length by it; other kinds use 0 and the full length.
			if(Definition.type != ElementKind.Body && !Definition.Transparent) {
				ResolveEdges(Shift, 0, length, Edges.Under, -1);
			} else {
				ResolveEdges(Shift, dim.Current[Edges.Over], length - dim.Current[Edges.Over], Edges.Under, -1
					);
			}

			// Origin moves by the gap between the Metrics edges and the laid-out box on the over
			// and begin sides.
			Origin[Edges.Over] -= Metrics.edges[Edges.Over] - dim.Current[Edges.Over];
			Origin[Edges.Begin] -= Metrics.edges[Edges.Begin] - dim.Current[Edges.Begin];

			// A transparent area with no under value takes the root stage length minus its over
			// value.
			if(Definition.Transparent && double.IsNaN(Metrics[Edges.Under])) {
				Metrics[Edges.Under] = dim.Context.RootStage.current[false, false].GetLength(-1) - Metrics[Edges.Over];
			}

			// When only the under margin is fixed and the under span changed, over and under move
			// by the same delta. For example, 40 growing to 60 adds 20 to over and takes 20 from
			// under.
			if(beginCorrection != Metrics.edges.GetSpan(Edges.Under) &&
				double.IsNaN(margins[Edges.Over]) &&
				!double.IsNaN(margins[Edges.Under])) {
				beginCorrection = Metrics.edges.GetSpan(Edges.Under) - beginCorrection;
				Metrics[Edges.Over] += beginCorrection;
				Metrics[Edges.Under] -= beginCorrection;
			}
		}

		public AnchorInfo Anchor {
			get { return GetProperty<AnchorInfo>(PropertyKey.Anchor, null); }
			set { SetProperty<AnchorInfo>(PropertyKey.Anchor, value); }
		}

		/// <summary>
		/// The default anchor uses the nearest Marker ancestor as its box and sets all stream bits,
		/// so the transparent-area test in ApplyAdjustment keeps the end side.
		/// </summary>
		protected virtual AnchorInfo CreateOptions(CellState state) {
			return new AnchorInfo {
				Box = GetParent(ElementKind.Marker),
				Stream = LengthUnit.All
			};
		}

		/// <summary>
		/// Positive infinity equals only positive infinity; other values use ==, so NaN never
		/// compares equal.
		/// </summary>
		private static bool AreEqualWithInfinity(double a, double b) {
			if(double.IsPositiveInfinity(a))
				return double.IsPositiveInfinity(b);
			return a == b;
		}
	}
}
