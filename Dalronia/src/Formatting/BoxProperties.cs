/*
 * Holds a box's per-side edge values in a Thickness together with a per-side map of decoration
 * lengths, and derives from them the edge sets that layout asks for by line style. The indexer and
 * Adjust write straight into the edges object, while ReleaseSpacing and Trim subtract decoration
 * lengths from either a reference or a previous Thickness. The virtual members return plain
 * defaults here: the same edges for border and default, empty borders and corners, and always
 * rendered.
 */
namespace Dalronia.Formatting
{
	using System;
	using Dalronia.Xml.Css;
	using Dalronia.Formatting.Layout;

	internal class BoxProperties : SideMap<double>, IIndexedValue<double>
	{
		internal readonly Thickness edges;
		internal SideMap<LengthValue> decorations;
		internal readonly Dalronia.Formatting.Layout.Area owner;

		public BoxProperties(Dalronia.Formatting.Layout.Area owner, Thickness edges, SideMap<LengthValue> decorations)
		{
			this.owner = owner;
			this.edges = edges;
			this.decorations = decorations;
		}

		public Thickness Edges
		{
			get
			{
				return edges;
			}
			set
			{
				// Copies the incoming values into the existing edges object pair by pair (left
				// with right, then bottom with top), since the field itself is readonly.
				edges.SetSidePair(Side.Left, value[Side.Left], value[Side.Right]);
				edges.SetSidePair(Side.Bottom, value[Side.Bottom], value[Side.Top]);
			}
		}

		public Thickness PaddedEdges
		{
			get
			{
				Thickness result = new Thickness();
				LengthValue value;
				// Builds a new Thickness on each call. Each side starts from BorderEdges and adds
				// the decoration length only for a fixed non-star length or a stackable one; star
				// lengths and any other kind add nothing. Example: a left border of 2 with a fixed
				// decoration of 3 gives 5.
				foreach (Side side in DockingHelper.ClockwiseSides)
				{
					value = Decorations[side];
					if (value is FixedLength && !((FixedLength)value).IsStar)
					{
						result[side] = BorderEdges[side] + ((FixedLength)value).Length;
					}
					else if (value is StackableLength)
					{
						result[side] = BorderEdges[side] + value.Content.GetLength(false, false, -1);
					}
					else
					{
						result[side] = BorderEdges[side];
					}
				}
				return result;
			}
		}

		public virtual BoundsBase DefaultEdges
		{
			get
			{
				return edges;
			}
		}

		public virtual void ApplyVisibility(SideSet<bool> visibility)
		{
		}

		public virtual bool IsRendered
		{
			get
			{
				return true;
			}
		}

		public virtual BoundsBase BorderEdges
		{
			get
			{
				return edges;
			}
		}

		/// <summary>
		/// In this base class Border, Content and any unlisted style all return the same edges
		/// object; only Padding builds a new one.
		/// </summary>
		public BoundsBase GetEdges(LineStyle style)
		{
			LineStyle s = style;
			switch (s)
			{
				case LineStyle.Border:
					return BorderEdges;
				case LineStyle.Content:
					return Edges;
				case LineStyle.Padding:
					return PaddedEdges;
				default:
					return DefaultEdges;
			}
		}

		public virtual Border2 GetCornerRadius(Side side)
		{
			return Border2.Empty;
		}

		public virtual Border GetBorder(Side side)
		{
			return Border.Empty;
		}

		public SideMap<LengthValue> Decorations
		{
			get
			{
				return decorations;
			}
		}

		public virtual BoxProperties Clone(Layout.Area owner)
		{
			// Builds the copy for the given owner from clones of the edges and the decorations.
			return new BoxProperties(owner, this.edges.Clone(), this.decorations.Clone(true));
		}

		public virtual void ReleaseSpacing(CellState state, Side side)
		{
			// The decoration on this side must be a FixedLength, or the cast throws. Nothing
			// changes unless the length is measured. A star length restarts the side from the
			// state's Reference, and any other length restarts it from the previous edges; both
			// are reduced by the length.
			FixedLength length = (FixedLength)decorations[side];
			if (length.IsMeasured)
			{
				if (length.IsStar)
				{
					state.Current.SetSideFrom(state.Reference, -length.Length, side);
					return;
				}
				state.Current.SetSideFrom(state.previous, -length.Length, side);
			}
		}

		public virtual QuadSpan GetOffsetBox(Side side, bool isFirst, bool isLast)
		{
			// Only a non-empty stackable decoration adds content; otherwise the span comes back
			// empty.
			StackableLength stackable = this.decorations[side] as StackableLength;
			QuadSpan box = new QuadSpan();
			if (stackable != null && !stackable.Content.IsEmpty)
			{
				box.Prepend(stackable.Content, false);
			}
			return box;
		}

		SideMap<double> SideMap<double>.Clone(bool deep)
		{
			// Cloning through the SideMap interface is refused, so callers must use Clone(owner),
			// which gives the copy an owner.
			throw new InvalidOperationException();
		}

		public virtual double this[Side side]
		{
			get
			{
				return edges[side];
			}
			set
			{
				edges[side] = value;
			}
		}

		public virtual void Adjust(Thickness reference, double amount, Side side)
		{
			edges.SetSideFrom(reference, amount, side);
		}

		public virtual void Trim(Thickness previous, Thickness reference, WritingOrientation orientation, bool blockKept, bool inlineKept)
		{
			// The begin and end sides are reset only when the inline side is not kept: from the
			// reference for star lengths and from the previous edges otherwise, each minus its
			// decoration length. Every side touched here must hold a FixedLength decoration.
			if (!inlineKept)
			{
				FixedLength length = (FixedLength)decorations[orientation.Begin];
				if (length.IsStar)
				{
					edges.SetSideFrom(reference, -length.Length, orientation.Begin);
				}
				else
				{
					edges.SetSideFrom(previous, -length.Length, orientation.Begin);
				}
				length = (FixedLength)decorations[orientation.End];
				if (length.IsStar)
				{
					edges.SetSideFrom(reference, -length.Length, orientation.End);
				}
				else
				{
					edges.SetSideFrom(previous, -length.Length, orientation.End);
				}
			}
			// The over and under sides always restart from the previous edges, whether the length
			// is a star or not.
			if (!blockKept)
			{
				edges.SetSideFrom(previous, -((FixedLength)decorations[orientation.Over]).Length, orientation.Over);
				edges.SetSideFrom(previous, -((FixedLength)decorations[orientation.Under]).Length, orientation.Under);
			}
		}

		/// <summary>
		/// Shared uniform maps that return the empty value for every side.
		/// </summary>
		public static readonly SideMap<Border2> EmptyCorners = new UniformValue<Border2>(Border2.Empty);
		public static readonly SideMap<Border> EmptyBorders = new UniformValue<Border>(Border.Empty);
	}
}
