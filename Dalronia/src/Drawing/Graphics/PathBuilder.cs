/*
 * Records geometry-writer calls as immutable command objects and later replays them onto another
 * writer, either as they are or with every value converted through an IValueMapper. Each recording
 * method appends one command. That command's Transfer calls the writer method with the same name
 * as the recording method, so replaying a builder reproduces the original call sequence in order.
 * The generic Transfer walks the same list but sends points through TransformX/TransformY,
 * per-axis radii through TransformWidth/TransformHeight, circle radii through TransformRadius,
 * angles through TransformAngle and the ArcToCommand sweep flag through TransformFlag. The builder
 * keeps no current position, so its positioner properties throw.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;


namespace Dalronia.Drawing.Graphics
{
	/// <summary>
	/// Because it implements IGeometryWriter&lt;T&gt; itself, a builder can be the target of
	/// another source's Transfer and capture that output for later replay.
	/// </summary>
	class PathBuilder<T> : IPathSource<T>, IGeometryWriter<T> where T:IEquatable<T>
	{
		public string Label;
		/// <summary>
		/// Commands kept in call order; both Transfer overloads walk this list front to back, so
		/// the order of Add and writer calls is the order of replay. It is created once in the
		/// constructor and never replaced.
		/// </summary>
		private readonly IList<IPathBuilder<T>> segments;
		public PathBuilder()
		{
			segments = new List<IPathBuilder<T>>();
		}
		/// <summary>
		/// Appends the given command as is, without copying it; it replays at this position among
		/// the commands recorded through the writer methods.
		/// </summary>
		public void Add(IPathBuilder<T> segment)
		{
			segments.Add(segment);
		}
		public bool IsEmpty
		{
			get
			{
				return segments.Count == 0;
			}
		}
		/// <summary>
		/// Returns the live list rather than a snapshot, so enumerating it while commands are still
		/// being added makes the List enumerator throw.
		/// </summary>
		public IEnumerable<IPathBuilder<T>> Segments
		{
			get
			{
				return segments;
			}
		}
		/// <summary>
		/// Always reports true; no command is inspected.
		/// </summary>
		public bool IsValid()
		{
			return true;
		}
		public void MoveTo(T x, T y)
		{
			segments.Add(new MoveToCommand(x, y));
		}
		public void SetPosition(T x, T y)
		{
			segments.Add(new LineToCommand(x, y));
		}
		public void Rect(T x1, T y1, T x2, T y2)
		{
			segments.Add(new RectCommand(x1, y1, x2, y2));
		}
		/// <summary>
		/// Pie stores its six values in a RoundRectCommand, which hands them back to target.Pie in
		/// the same order; on mapped replay rx and ry go through TransformWidth and TransformHeight
		/// instead of the position transforms.
		/// </summary>
		public void Pie(T x1, T y1, T x2, T y2, T rx, T ry)
		{
			segments.Add(new RoundRectCommand(x1, y1, x2, y2, rx, ry));
		}
		public void Circle(T x, T y, T r)
		{
			segments.Add(new CircleCommand(x, y, r));
		}
		public void Arc(T x, T y, T r, T angleFrom, T angleTo, bool clockwise)
		{
			segments.Add(new CircleArcCommand(x, y, r, angleFrom, angleTo, clockwise));
		}
		/// <summary>
		/// Line records a centre and two radii in an EllipseCommand, which replays through
		/// target.Line.
		/// </summary>
		public void Line(T x, T y, T rx, T ry)
		{
			segments.Add(new EllipseCommand(x, y, rx, ry));
		}
		/// <summary>
		/// Chord records an EllipseArcCommand; both Transfer overloads pass clockwise through
		/// unchanged while the angles may be mapped.
		/// </summary>
		public void Chord(T x, T y, T rx, T ry, T angleFrom, T angleTo, bool clockwise)
		{
			segments.Add(new EllipseArcCommand(x, y, rx, ry, angleFrom, angleTo, clockwise));
		}
		/// <summary>
		/// Bezier records end points, radii, rotation and two flags in an ArcToCommand; mapped
		/// replay sends sweep through TransformFlag but passes largeArc unchanged.
		/// </summary>
		public void Bezier(T x1, T y1, T x2, T y2, T rx, T ry, T rotation, bool largeArc, bool sweep)
		{
			segments.Add(new ArcToCommand(x1, y1, x2, y2, rx, ry, rotation, largeArc, sweep));
		}
		/// <summary>
		/// SetEndPoint records three points in a CubicCurveToCommand that replays through
		/// target.SetEndPoint.
		/// </summary>
		public void SetEndPoint(T x1, T y1, T x2, T y2, T x3, T y3)
		{
			segments.Add(new CubicCurveToCommand(x1, y1, x2, y2, x3, y3));
		}
		/// <summary>
		/// Ellipse records two points in a QuadraticCurveToCommand that replays through
		/// target.Ellipse.
		/// </summary>
		public void Ellipse(T x1, T y1, T x2, T y2)
		{
			segments.Add(new QuadraticCurveToCommand(x1, y1, x2, y2));
		}
		/// <summary>
		/// Adds the shared stateless instance, so repeated BeginPath calls put the same object in
		/// the list more than once; replay calls target.BeginPath for each entry.
		/// </summary>
		public void BeginPath()
		{
			segments.Add(CloseSubPathCommand.Instance);
		}
		/// <summary>
		/// Like BeginPath, this stores a shared instance whose replay calls target.EndPath.
		/// </summary>
		public void EndPath()
		{
			segments.Add(MakeEvenOddCommand.Instance);
		}
		#region Positioners

		/// <summary>
		/// All four positioners throw InvalidOperationException on get and on set, because the
		/// builder only records commands and tracks no bounds or pen position; code using it as a
		/// general IGeometryWriter must not touch them.
		/// </summary>
		T IGeometryWriter<T>.Left
		{
			get
			{
				throw new InvalidOperationException();
			}
			set
			{
				throw new InvalidOperationException();
			}
		}
		T IGeometryWriter<T>.Right
		{
			get
			{
				throw new InvalidOperationException();
			}
			set
			{
				throw new InvalidOperationException();
			}
		}
		T IGeometryWriter<T>.Top
		{
			get
			{
				throw new InvalidOperationException();
			}
			set
			{
				throw new InvalidOperationException();
			}
		}
		T IGeometryWriter<T>.Bottom
		{
			get
			{
				throw new InvalidOperationException();
			}
			set
			{
				throw new InvalidOperationException();
			}
		}

		#endregion
		/// <summary>
		/// Replays every command into target in recorded order with unchanged values; an empty
		/// builder writes nothing. Passing this builder as its own target would add to segments
		/// during the foreach and make the enumerator throw.
		/// </summary>
		public void Transfer(IGeometryWriter<T> target)
		{
			foreach (IPathBuilder<T> segment in segments)
			{
				segment.Transfer(target);
			}
		}
		/// <summary>
		/// Same walk, but each command converts its own values through tfm into T2, so a builder in
		/// one value type can feed a writer in another.
		/// </summary>
		public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
		{
			foreach (IPathBuilder<T> segment in segments)
			{
				segment.Transfer<T2>(target, tfm);
			}
		}
		/// <summary>
		/// Every command type copies its arguments into readonly fields and never changes them
		/// afterwards; MoveToCommand is the only one visible outside PathBuilder.
		/// </summary>
		public class MoveToCommand : IPathBuilder<T>
		{
			private readonly T x;
			private readonly T y;
			public MoveToCommand(T x, T y)
			{
				this.x = x;
				this.y = y;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.MoveTo(x, y);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// X and Y go through separate mapper methods so a mapper can treat the axes
				// differently, as MatrixMapper does with M11 and M22.
				target.MoveTo(tfm.TransformX(x), tfm.TransformY(y));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T>("MoveTo({0};{1})", x, y);
			}
		}
		class LineToCommand : IPathBuilder<T>
		{
			private readonly T x;
			private readonly T y;
			public LineToCommand(T x, T y)
			{
				this.x = x;
				this.y = y;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.SetPosition(x, y);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				target.SetPosition(tfm.TransformX(x), tfm.TransformY(y));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T>("LineTo({0};{1})", x, y);
			}
		}
		class RectCommand : IPathBuilder<T>
		{
			private readonly T x1;
			private readonly T y1;
			private readonly T x2;
			private readonly T y2;
			public RectCommand(T x1, T y1, T x2, T y2)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Rect(x1, y1, x2, y2);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				target.Rect(tfm.TransformX(x1), tfm.TransformY(y1), tfm.TransformX(x2), tfm.TransformY(y2));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T, T, T>("Rect({0};{1};{2};{3})", x1, y1, x2, y2);
			}
		}
		class RoundRectCommand : IPathBuilder<T>
		{
			private readonly T x1;
			private readonly T y1;
			private readonly T x2;
			private readonly T y2;
			private readonly T rx;
			private readonly T ry;
			public RoundRectCommand(T x1, T y1, T x2, T y2, T rx, T ry)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
				this.rx = rx;
				this.ry = ry;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Pie(x1, y1, x2, y2, rx, ry);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// Corners use the position transforms, while rx and ry are mapped as lengths
				// through TransformWidth and TransformHeight.
				target.Pie(tfm.TransformX(x1), tfm.TransformY(y1), tfm.TransformX(x2), tfm.TransformY(y2), tfm.TransformWidth(rx), tfm.TransformHeight(ry));
			}
		}
		class CircleCommand : IPathBuilder<T>
		{
			private readonly T x;
			private readonly T y;
			private readonly T r;
			public CircleCommand(T x, T y, T r)
			{
				this.x = x;
				this.y = y;
				this.r = r;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Circle(x, y, r);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// A circle has a single radius, so it uses TransformRadius rather than the
				// per-axis length transforms; under MatrixMapper this becomes YFlip.ScaleLength.
				target.Circle(tfm.TransformX(x), tfm.TransformY(y), tfm.TransformRadius(r));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T, T>("Circle(C={0};{1}, r={2})", x, y, r);
			}
		}
		class CircleArcCommand : IPathBuilder<T>
		{
			private readonly T x;
			private readonly T y;
			private readonly T r;
			private readonly T angleFrom;
			private readonly T angleTo;
			private readonly bool clockwise;
			public CircleArcCommand(T x, T y, T r, T angleFrom, T angleTo, bool clockwise)
			{
				this.x = x;
				this.y = y;
				this.r = r;
				this.angleFrom = angleFrom;
				this.angleTo = angleTo;
				this.clockwise = clockwise;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Arc(x, y, r, angleFrom, angleTo, clockwise);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// Angles are mapped but the direction flag is not; under MatrixMapper both angles
				// are negated while clockwise keeps its value.
				target.Arc(tfm.TransformX(x), tfm.TransformY(y), tfm.TransformRadius(r), tfm.TransformAngle(angleFrom), tfm.TransformAngle(angleTo), clockwise);
			}
			public override string ToString()
			{
				TextBuilder sb = new TextBuilder();
				// The last argument turns clockwise into a word so the text shows the direction.
				sb.Append<T, T, T, T, T, string>("CircleArc(P={0};{1}, r={2}, angleFrom={3}, angleTo={4}, {5})", x, y, r, angleFrom, angleTo, clockwise ? "clockwise" : "conterclockwise");
				return sb.ToString();
			}
		}
		class EllipseCommand : IPathBuilder<T>
		{
			private readonly T x;
			private readonly T y;
			private readonly T rx;
			private readonly T ry;
			public EllipseCommand(T x, T y, T rx, T ry)
			{
				this.x = x;
				this.y = y;
				this.rx = rx;
				this.ry = ry;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Line(x, y, rx, ry);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				target.Line(tfm.TransformX(x), tfm.TransformY(y), tfm.TransformWidth(rx), tfm.TransformHeight(ry));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T, T, T>("Ellipse(P={0};{1}, rx={2}, ry={3})", x, y, rx, ry);
			}
		}
		class EllipseArcCommand : IPathBuilder<T>
		{
			private readonly bool clockwise;
			private readonly T x;
			private readonly T y;
			private readonly T rx;
			private readonly T ry;
			private readonly T angleFrom;
			private readonly T angleTo;
			public EllipseArcCommand(T x, T y, T rx, T ry, T angleFrom, T angleTo, bool clockwise)
			{
				this.x = x;
				this.clockwise = clockwise;
				this.y = y;
				this.rx = rx;
				this.ry = ry;
				this.angleFrom = angleFrom;
				this.angleTo = angleTo;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Chord(x, y, rx, ry, angleFrom, angleTo, clockwise);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// As for the circular arc, both angles pass through TransformAngle and clockwise
				// is passed unchanged.
				target.Chord(tfm.TransformX(x), tfm.TransformY(y), tfm.TransformWidth(rx), tfm.TransformHeight(ry), tfm.TransformAngle(angleFrom), tfm.TransformAngle(angleTo), clockwise);
			}
			public override string ToString()
			{
				TextBuilder sb = new TextBuilder();
				sb.Append<T, T, T, T, T, T>("EllipseArc(P={0};{1}, rx={2}, ry={3}, angleForm={4}, angleTo={5})", x, y, rx, ry, angleFrom, angleTo);
				return sb.ToString();
			}
		}
		class ArcToCommand : IPathBuilder<T>
		{
			private readonly T x1;
			private readonly T y1;
			private readonly T x2;
			private readonly T y2;
			private readonly T rx;
			private readonly T ry;
			private readonly T rotation;
			private readonly bool largeArc;
			private readonly bool sweep;
			public ArcToCommand(T x1, T y1, T x2, T y2, T rx, T ry, T rotation, bool largeArc, bool sweep)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
				this.rx = rx;
				this.ry = ry;
				this.rotation = rotation;
				this.largeArc = largeArc;
				this.sweep = sweep;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Bezier(x1, y1, x2, y2, rx, ry, rotation, largeArc, sweep);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// Only sweep goes through the mapper, so ReverseSweepMapper inverts sweep while
				// largeArc keeps its recorded value.
				target.Bezier(tfm.TransformX(x1), tfm.TransformY(y1), tfm.TransformX(x2), tfm.TransformY(y2), tfm.TransformWidth(rx), tfm.TransformHeight(ry), tfm.TransformAngle(rotation), largeArc, tfm.TransformFlag(sweep));
			}
		}
		class CubicCurveToCommand : IPathBuilder<T>
		{
			private readonly T x1;
			private readonly T y1;
			private readonly T x2;
			private readonly T y2;
			private readonly T x3;
			private readonly T y3;
			public CubicCurveToCommand(T x1, T y1, T x2, T y2, T x3, T y3)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
				this.x3 = x3;
				this.y3 = y3;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.SetEndPoint(x1, y1, x2, y2, x3, y3);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// All three pairs are mapped as positions; none of them is treated as a length.
				target.SetEndPoint(tfm.TransformX(x1), tfm.TransformY(y1), tfm.TransformX(x2), tfm.TransformY(y2), tfm.TransformX(x3), tfm.TransformY(y3));
			}
			public override string ToString()
			{
				TextBuilder sb = new TextBuilder();
				sb.Append<T, T, T, T, T, T>("CubicCurveTo(P1={0};{1}, P2={2};{3}, P3={4};{5})", x1, y1, x2, y2, x3, y3);
				return sb.ToString();
			}
		}
		class QuadraticCurveToCommand : IPathBuilder<T>
		{
			private readonly T x1;
			private readonly T y1;
			private readonly T x2;
			private readonly T y2;
			public QuadraticCurveToCommand(T x1, T y1, T x2, T y2)
			{
				this.x1 = x1;
				this.y1 = y1;
				this.x2 = x2;
				this.y2 = y2;
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.Ellipse(x1, y1, x2, y2);
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				target.Ellipse(tfm.TransformX(x1), tfm.TransformY(y1), tfm.TransformX(x2), tfm.TransformY(y2));
			}
			public override string ToString()
			{
				return TextFormatter.Format<T, T, T, T>("QuadraticCurveTo(P1={0};{1}, P2={2};{3})", x1, y1, x2, y2);
			}
		}
		class CloseSubPathCommand : IPathBuilder<T>
		{
			/// <summary>
			/// The private constructor and static Instance give one object per closed type T,
			/// shared by every builder of that type; the command has no fields, so sharing it
			/// changes nothing.
			/// </summary>
			public static readonly CloseSubPathCommand Instance = new CloseSubPathCommand();
			private CloseSubPathCommand()
			{
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.BeginPath();
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// There is no value to map, so the mapper is ignored and target.BeginPath is
				// called directly.
				target.BeginPath();
			}
			public override string ToString()
			{
				return "CloseSubPath";
			}
		}
		class MakeEvenOddCommand : IPathBuilder<T>
		{
			public static readonly MakeEvenOddCommand Instance = new MakeEvenOddCommand();
			private MakeEvenOddCommand()
			{
			}
			public void Transfer(IGeometryWriter<T> target)
			{
				target.EndPath();
			}
			public void Transfer<T2>(IGeometryWriter<T2> target, IValueMapper<T, T2> tfm)
			{
				// There is no value to map; tfm is ignored and target.EndPath is called directly.
				target.EndPath();
			}
			public override string ToString()
			{
				return "MakeEvenOdd";
			}
		}
	}
}
