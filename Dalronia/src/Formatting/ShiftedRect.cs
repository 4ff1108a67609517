/*
 * Presents a set of base edges shifted by a Thickness of offsets, summing the two per side and
 * using the sums to build corner points, spans and a rectangle around an origin.
 */
namespace Dalronia.Formatting
{
	using Dalronia;

	internal class ShiftedRect : BoundsBase, IIndexedValue<double>
	{
		internal BoundsBase baseEdges;
		internal Thickness offsets;

		public ShiftedRect(BoundsBase baseEdges, Thickness offsets)
		{
			this.baseEdges = baseEdges;
			this.offsets = offsets;
		}

		/// <summary>
		/// Returns a corner point: the given side and its clockwise neighbour each add their base
		/// value plus a scaled offset. Factors of 0 give the unshifted corner and factors of 1 the
		/// fully shifted one.
		/// </summary>
		public Vector2D this[Side side, double factor, double otherFactor]
		{
			get
			{
				Side other = DockingHelper.RotateClockwise(side);
				return DockingHelper.GetOffset(side, this.baseEdges[side] + factor * this.offsets[side]) +
					DockingHelper.GetOffset(other, this.baseEdges[other] + otherFactor * this.offsets[other]);
			}
		}
		/// <summary>Наборы отступов</summary>
		public BoundsBase BaseEdges
		{
			get
			{
				return baseEdges;
			}
		}
		/// <summary>Смещение отступов</summary>
		public Thickness Offsets
		{
			get
			{
				return offsets;
			}
		}

		public double this[Side side]
		{
			get
			{
				return baseEdges[side] + offsets[side];
			}
		}

		public double GetSpan(Side side)
		{
			return this.baseEdges.GetSpan(side) + this.offsets.GetSpan(side);
		}

		public BoundingRect InflateRect(Vector2D origin, WritingOrientation flow)
		{
			// Example: origin (10, 20) with summed left 3, bottom 2, right 4 and top 5 gives the
			// rectangle from (7, 18) to (14, 25).
			return new BoundingRect(
				origin.X - this.baseEdges[flow.Left] - this.offsets[flow.Left],
				origin.Y - this.baseEdges[flow.Bottom] - this.offsets[flow.Bottom],
				origin.X + this.baseEdges[flow.Right] + this.offsets[flow.Right],
				origin.Y + this.baseEdges[flow.Top] + this.offsets[flow.Top]);
		}

		public Thickness Duplicate()
		{
			// Copies the summed per-side values into a new Thickness as plain numbers, so later
			// changes to the base edges or offsets do not reach it.
			Thickness result = new Thickness();
			foreach (Side side in DockingHelper.ClockwiseSides) result[side] = this[side];
			return result;
		}

	}
}
