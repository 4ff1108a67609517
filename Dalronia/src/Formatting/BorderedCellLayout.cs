/*
 * Models a box whose edges are wrapped by two border layers, an inner ring and an outer ring, plus
 * per-side decorations. The constructor chains three rectangles: the base edges, innerEdges offset
 * from them by inner border lengths, and outerEdges offset from innerEdges by outer border
 * lengths. ReleaseSpacing, Trim and GetOffsetBox add up these layer lengths per side.
 * ApplyVisibility rewrites the border maps and the shifted offsets together, either swapping in
 * split variants or emptying borders. Copies rebuild the rectangle chain over cloned edges and
 * cloned offsets.
 */
using System.Xml;
using Dalronia.Formatting.Layout;

namespace Dalronia.Formatting
{
	internal class BorderedCellLayout : BoxProperties
	{
		/// <summary>
		/// ApplyVisibility changes entries in this map and in innerBorders, which is why the copy
		/// constructor clones both.
		/// </summary>
		private readonly SideMap<Border> borders;
		private readonly SideMap<Border2> innerBorders;

		private readonly BoundsBase innerEdges;
		private readonly BoundsBase outerEdges;

		/// <summary>
		/// Split variants are only read here, never written, so copies share these maps by
		/// reference.
		/// </summary>
		private readonly SideMap<Border> splitBorders;
		private readonly SideMap<Border2> splitInnerBorders;

		public BorderedCellLayout(Dalronia.Formatting.Layout.Area owner, Thickness edges, SideMap<LengthValue> decorations,
				SideMap<Border> borders, SideMap<Border2> innerBorders)
			: base(owner, edges, decorations)
		{
			this.borders = borders;
			this.innerBorders = innerBorders;

			Thickness temp = new Thickness();
			foreach (Side side in DockingHelper.ClockwiseSides)
				temp[side] = innerBorders[side].Length;
			// Each side of innerEdges is offset from edges by that side's inner border length,
			// e.g. an inner top of 0.5 gives a top offset of 0.5.
			innerEdges = new ShiftedRect(edges, temp);

			temp = new Thickness();
			foreach (Side side in DockingHelper.ClockwiseSides)
				temp[side] = borders[side].Length;
			outerEdges = new ShiftedRect(innerEdges, temp);
		}

		public BorderedCellLayout(Dalronia.Formatting.Layout.Area owner, Thickness edges, SideMap<LengthValue> decorations,
				SideMap<Border> borders, SideMap<Border2> innerBorders,
				SideMap<Border> splitBorders, SideMap<Border2> splitInnerBorders)
			: this(owner, edges, decorations, borders, innerBorders)
		{
			this.splitBorders = splitBorders;
			this.splitInnerBorders = splitInnerBorders;
		}

		internal BorderedCellLayout(BorderedCellLayout src, Dalronia.Formatting.Layout.Area owner)
			: base(owner, src.edges.Clone(), src.decorations.Clone(true))
		{
			innerBorders = src.innerBorders.Clone(false);
			borders = src.borders.Clone(false);

			splitBorders = src.splitBorders;
			splitInnerBorders = src.splitInnerBorders;

			// Keeps the source's rectangle chain. Where a layer was the same object as the layer
			// beneath it, the copy reuses its own layer; otherwise it builds a new ShiftedRect
			// over its own edges with cloned offsets.
			if (ReferenceEquals(src.edges, src.innerEdges))
				innerEdges = edges;
			else
				innerEdges = new ShiftedRect(edges, ((ShiftedRect)src.innerEdges).offsets.Clone());

			if (ReferenceEquals(src.innerEdges, src.outerEdges))
				outerEdges = innerEdges;
			else
				outerEdges = new ShiftedRect(innerEdges, ((ShiftedRect)src.outerEdges).offsets.Clone());
		}

		/// <summary>
		/// Returns the readonly inner border map itself, so callers see the entries that
		/// ApplyVisibility replaces.
		/// </summary>
		public SideMap<Border2> TextSource
		{
			get { return innerBorders; }
		}

		public override void ReleaseSpacing(CellState state, Side side)
		{
			FixedLength _line = (FixedLength)decorations[side];

			// A star decoration releases only its own length, measured from state.Reference. A
			// fixed one releases the decoration plus both border layers from state.previous, e.g.
			// decoration 2, border 1 and inner 0.5 set the side from previous with -3.5.
			if (_line.IsStar)
				state.Current.SetSideFrom(state.Reference, -_line.Length, side);
			else
				state.Current.SetSideFrom(state.previous, -_line.Length - borders[side].Length - innerBorders[side].Length, side);
		}

		public override BoundsBase BorderEdges
		{
			get { return outerEdges; }
		}

		public override Border GetBorder(Side side)
		{
			return borders[side];
		}

		public override BoxProperties Clone(Dalronia.Formatting.Layout.Area owner)
		{
			return new BorderedCellLayout(this, owner);
		}

		public override double this[Side side]
		{
			// Reads and writes the base edges, not the inner or outer rectangles.
			get { return edges[side]; }
			set { edges[side] = value; }
		}

		public override void Adjust(Thickness reference, double delta, Side side)
		{
			edges.SetSideFrom(reference, delta, side);
		}

		public override void Trim(Thickness previous, Thickness reference, WritingOrientation orientation, bool keepOverUnder, bool keepEnds)
		{
			// Begin and end follow the same star/fixed rule as ReleaseSpacing.
			if (!keepEnds)
			{
				FixedLength _line = (FixedLength)decorations[orientation.Begin];

				if (_line.IsStar)
					Adjust(reference, -_line.Length, orientation.Begin);
				else
					Adjust(previous, -_line.Length - borders[orientation.Begin].Length - innerBorders[orientation.Begin].Length, orientation.Begin);

				_line = (FixedLength)decorations[orientation.End];

				if (_line.IsStar)
					Adjust(reference, -_line.Length, orientation.End);
				else
					Adjust(previous, -_line.Length - borders[orientation.End].Length - innerBorders[orientation.End].Length, orientation.End);
			}

			// Over and under always subtract all three layers from previous, without checking
			// IsStar.
			if (!keepOverUnder)
			{
				Adjust(previous, -((FixedLength)decorations[orientation.Over]).Length - borders[orientation.Over].Length - innerBorders[orientation.Over].Length, orientation.Over);
				Adjust(previous, -((FixedLength)decorations[orientation.Under]).Length - borders[orientation.Under].Length - innerBorders[orientation.Under].Length, orientation.Under);
			}
		}

		public override BoundsBase DefaultEdges
		{
			get { return innerEdges; }
		}

		public override Border2 GetCornerRadius(Side side)
		{
			return innerBorders[side];
		}

		public override QuadSpan GetOffsetBox(Side side, bool forceFree, bool option)
		{
			QuadSpan _size = new QuadSpan();

			// forceFree treats the side as free whatever the owner reports.
			bool free = forceFree || owner.IsFreeEdge(side);

			// On a free side, or one with no split variant, the inner border is prepended with its
			// effect flag. Otherwise the normal length shifts the right side and the split length
			// shifts the left side.
			if (free || splitInnerBorders == null || splitInnerBorders[side] == null)
			{
				Border2 _t = innerBorders[side];
				if (!Border2.IsNullOrEmpty(_t))
					_size.Prepend(_t.Length, _t.HasEffect(free, true));
			}
			else
			{
				Border2 _t = innerBorders[side];
				if (!Border2.IsNullOrEmpty(_t))
					_size.ShiftRightSide(_t.Length);

				_t = splitInnerBorders[side];
				if (!Border2.IsNullOrEmpty(_t))
					_size.ShiftLeftSide(_t.Length);
			}

			// The outer border makes the same choice and is applied after the inner border.
			if (free || splitBorders == null || splitBorders[side] == null)
			{
				Border _b = borders[side];

				if (!Border.IsNullOrEmpty(_b))
					_size.Prepend(_b.Length, _b.ChooseFlag(free, true));
			}
			else
			{
				Border _b = borders[side];
				if (!Border.IsNullOrEmpty(_b))
					_size.ShiftRightSide(_b.Length);

				_b = splitBorders[side];
				if (!Border.IsNullOrEmpty(_b))
					_size.ShiftLeftSide(_b.Length);
			}

			LengthValue _line = decorations[side];
			// Only stackable decorations contribute, adding their Content with a false flag.
			if (_line is StackableLength)
				_size.Prepend(_line.Content, false);

			return _size;
		}

		public override void ApplyVisibility(SideSet<bool> breakFlags)
		{
			bool free;
			foreach (Side side in DockingHelper.ClockwiseSides)
			{
				free = owner.IsFreeEdge(side);

				// On a side that is neither free nor broken and has a split border, the border is
				// swapped and the outer offset drops by the length difference, e.g. border 3
				// replaced by split 1 subtracts 2.
				if (!free && splitBorders != null && splitBorders[side] != null && !breakFlags[side])
				{
					((ShiftedRect)outerEdges).offsets[side] -= (borders[side].Length - splitBorders[side].Length);
					borders[side] = splitBorders[side];

					if (splitInnerBorders != null && splitInnerBorders[side] != null)
					{
						((ShiftedRect)innerEdges).offsets[side] -= (innerBorders[side].Length - splitInnerBorders[side].Length);
						innerBorders[side] = splitInnerBorders[side];
					}
				}
				else
				{
					Border _b = borders[side];
					// Otherwise the border is dropped when ChooseFlag says so. The inner border is
					// checked for removal only after the outer one has been dropped.
					if (_b.ChooseFlag(free, breakFlags[side]))
					{
						if (_b.Length > 0)
							((ShiftedRect)outerEdges).offsets[side] -= _b.Length;

						borders[side] = Border.Empty;

						Border2 _s = innerBorders[side];

						if (_s.HasEffect(free, breakFlags[side]))
						{
							if (_s.Length > 0)
								((ShiftedRect)innerEdges).offsets[side] -= _s.Length;

							innerBorders[side] = Border2.Empty;
						}
					}
				}
			}
		}

		public override bool IsRendered
		{
			get
			{
				// The shared EmptyBorders reference skips the per-side scan; otherwise any
				// non-empty side yields false.
				if (ReferenceEquals(borders, EmptyBorders))
					return true;

				foreach (Side side in DockingHelper.ClockwiseSides)
					if (!Border.IsNullOrEmpty(borders[side]))
						return false;

				return true;
			}
		}
	}
}
