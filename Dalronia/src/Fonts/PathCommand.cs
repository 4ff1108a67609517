/*
 * Describes one drawing step (point, line, cubic curve, seven-point flex, arc or close) as a kind
 * plus its points; radius and angles are filled only for arcs. It supplies value equality and a
 * matching hash, so commands can be compared or used as keys.
 */
using System;
using System.Drawing;

namespace Dalronia.Fonts
{
	class PathCommand
	{
		PathCommandKind type;
		Point[] points;
		/// <summary>
		/// int.MinValue and NaN mark arc fields that were never set; only the arc constructor
		/// replaces them.
		/// </summary>
		int radius = int.MinValue;
		double startAngle = double.NaN;
		double endAngle = double.NaN;

		public PathCommand(PathCommandKind type, Point[] points)
		{
			this.type = type;
			this.points = points;
		}

		public PathCommand(Point point)
			: this(PathCommandKind.Point, new Point[] { point })
		{
		}

		public PathCommand()
		{
			this.points = new Point[0];
			this.type = PathCommandKind.Close;
		}

		public PathCommand(Point p1, Point p2)
			: this(PathCommandKind.Line, new Point[] { p1, p2 })
		{
		}

		public PathCommand(PathCommandKind type, Point p1, Point p2)
			: this(type, new Point[] { p1, p2 })
		{
		}

		public PathCommand(Point p1, Point p2, Point p3, Point p4)
			: this(PathCommandKind.Curve, new Point[] { p1, p2, p3, p4 })
		{
		}

		public PathCommand(Point p1, Point p2, Point p3, Point p4, Point p5, Point p6, Point p7)
			: this(PathCommandKind.Flex, new Point[] { p1, p2, p3, p4, p5, p6, p7 })
		{
		}

		public PathCommand(Point center, int radius, double startAngle, double endAngle)
			: this(PathCommandKind.Arc, new Point[] { center })
		{
			this.radius = radius;
			this.startAngle = startAngle;
			this.endAngle = endAngle;
		}

		public int Radius
		{
			get { return radius; }
		}

		public double StartAngle
		{
			get { return startAngle; }
		}

		public double EndAngle
		{
			get { return endAngle; }
		}

		public Point this[int index]
		{
			get
			{
				// An index at or past the point count yields Point.Empty rather than throwing.
				if (index < points.Length)
				{
					return points[index];
				}
				else
				{
					return Point.Empty;
				}
			}
		}

		public int Count
		{
			get
			{
				return points.Length;
			}
		}

		public PathCommandKind Type
		{
			get { return type; }
		}

		public bool IsEmpty
		{
			get { return this.Type == PathCommandKind.Empty; }
		}

		static PathCommand empty = new PathCommand(PathCommandKind.Empty, null);

		public static PathCommand Empty
		{
			get { return PathCommand.empty; }
		}

		static double tolerance = 0.00001;

		public bool Equals(PathCommand other)
		{
			if (other.Type != this.Type)
			{
				return false;
			}
			if (this.Count != other.Count)
			{
				return false;
			}
			if (this.Radius != other.Radius)
			{
				return false;
			}
			// For non-arc commands both angles are NaN, and a comparison with NaN is false, so
			// these checks pass; arc angles must match within 0.00001.
			if (Math.Abs(StartAngle - other.StartAngle) > tolerance)
				return false;

			if (Math.Abs(EndAngle - other.EndAngle) > tolerance)
				return false;

			for (int i = 0; i < this.Count; ++i)
			{
				if (this[i] != other[i])
				{
					return false;
				}
			}
			return true;
		}


		public override bool Equals(object obj)
		{
			PathCommand command = obj as PathCommand;
			if (command == null)
				return false;

			return this.Equals(command);
		}

		public override int GetHashCode()
		{
			// Angles are left out because they compare within a tolerance. Type, radius and points
			// must match exactly for Equals, so equal commands hash alike.
			int hash = (int)type ^ radius;
			for (int i = 0; i < this.Count; ++i)
			{
				hash ^= points[i].GetHashCode();
			}
			return hash;
		}
	}
}
