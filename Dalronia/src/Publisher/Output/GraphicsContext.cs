/*
 * Records drawing into depth-keyed layers and keeps a stack of graphics styles for transforms,
 * clips and optional content. Path, image, text and form calls go to the active PathRecorder,
 * which SwapState and MultiplyState pick from the layer collection by LayerPath key. Style setters
 * change the current GraphicsStyle in place. Save always pushes a cloned style, while
 * ConcatMatrix, IntersectClip and BeginOptionalContent push only under the conditions noted on
 * them. Restore pops one level and tells every layer to pop too, and Dispose unwinds all levels
 * before disposing each layer's active state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Dalronia.Drawing;
using Dalronia.Drawing.Links;
using Dalronia.Drawing.OptionalContent;
using Dalronia.Publisher.Output.Graphics;
using Dalronia.Text;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Publisher.Output;
using Dalronia.Publisher.Output.Collections;

namespace Dalronia.Publisher.Output
{
	/// <summary>
	/// Acts as a PathBuilder by forwarding its path overrides and bounds properties to
	/// activeTarget, so every path call lands in whichever layer is current.
	/// </summary>
	internal class GraphicsContext: PathBuilder 
	{
		private readonly OutputContext context;
		private BoundingRect bbox;
		private Dalronia.Publisher.Output.Collections.LayerCollection stateCache;
		private Dalronia.Publisher.Output.Graphics.GraphicsStyle graphicsState;
		private PathRecorder activeTarget;
		public bool IsRecording;
		/// <summary>
		/// Kinds of change made at the current save level since the last push. ConcatMatrix and
		/// IntersectClip read it to decide whether to push, and each SavedState keeps a copy for
		/// Restore.
		/// </summary>
		internal StateFlags pendingChanges;
		private bool disposed;

		private readonly List<IPlacedContent> paths = new List<IPlacedContent>();
		/// <summary>
		/// Starts at -1 and is only stored and returned by Tolerance here.
		/// </summary>
		private double tolerance = -1d;
		/// <summary>
		/// Stack of earlier styles, with the last element being the most recent push. Its Count is
		/// the depth that Save, BeginOptionalContent and the restore methods work with.
		/// </summary>
		internal List<SavedState> savedStates = new List<SavedState>();

		/// <summary>
		/// Drawing starts in the layer keyed by LayerPath.Empty. The layer collection is built with
		/// a reference to this context.
		/// </summary>
		internal GraphicsContext(OutputContext context, BoundingRect bbox, Dalronia.Publisher.Output.Graphics.GraphicsStyle style)
		{
			this.context = context;
			this.bbox = bbox;
			graphicsState = style;
			stateCache = new Dalronia.Publisher.Output.Collections.LayerCollection(this);
			activeTarget = stateCache[LayerPath.Empty];
		}

		/// <summary>
		/// Leaves bbox, style, layers and active target null. Path, style and state calls
		/// dereference them, so they have to be assigned through the setters before use.
		/// </summary>
		public GraphicsContext(OutputContext context)
		{
			this.context = context;
			bbox = null;
			graphicsState = null;
			stateCache = null;
			activeTarget = null;
		}

		public OutputContext Document
		{
			get { return context; }
		}

		public virtual InputSession Resources
		{
			get { return context.resourceManager; }
		}

		public BoundingRect BBox
		{
			get { return bbox; }
			set { bbox = value; }
		}

		public List<IPlacedContent> Paths
		{
			get { return paths; }
		}

		public Dalronia.Publisher.Output.Graphics.GraphicsStyle GraphicsState
		{
			get { return graphicsState; }
			internal set { graphicsState = value; }
		}

		public Dalronia.Publisher.Output.Collections.ColorPalette Colors
		{
			get { return context.Colors; }
		}

		public Dalronia.Publisher.Output.Collections.LayerCollection StateCache
		{
			get { return stateCache; }
			internal set { stateCache = value; }
		}

		/// <summary>
		/// Records nothing into a layer. The point is mapped through the stroke transform and the
		/// weight scaled by StrokeTransformField, and the result only widens bbox as a stroke with
		/// no direction (Vector2D.Undefined).
		/// </summary>
		public void DrawMarker(Vector2D point, double weight)
		{
			var transformed = graphicsState.StrokeTransform.Transform(point);
			var scaledWeight = graphicsState.StrokeTransformField.ScaleLength(weight);
			bbox.IncludeStroke(transformed, Vector2D.Undefined, scaledWeight);
		}

		public void DrawMarkerAt(double x, double y, double weight)
		{
			var transformed = graphicsState.StrokeTransform.Transform(x, y);
			var scaledWeight = graphicsState.StrokeTransformField.ScaleLength(weight);
			bbox.IncludeStroke(transformed, Vector2D.Undefined, scaledWeight);
		}

		public double Tolerance
		{
			get { return tolerance; }
			set { tolerance = value; }
		}
		
		public PathRecorder ActiveTarget
		{
			get { return activeTarget; }
			internal set { activeTarget = value; }
		}

		/// <summary>
		/// Returns the key of the layer that was active, so the caller can pass it back later to
		/// return there. A null key throws before anything changes.
		/// </summary>
		public virtual LayerPath SwapState(LayerPath zIndex)
		{
			if (ReferenceEquals(zIndex, null)) { throw new ArgumentNullException(); }
			var retVal = activeTarget.DepthKey;
			activeTarget = stateCache[zIndex];
			return retVal;
		}

		public LayerPath SwapState(double zIndex)
		{
			return SwapState(LayerPath.Create(zIndex));
		}

		/// <summary>
		/// Nests rather than replaces: with current key K, MultiplyState(2) selects the layer keyed
		/// LayerPath.Create(K, LayerPath.Create(2)). Still returns K for a later SwapState.
		/// </summary>
		public virtual LayerPath MultiplyState(LayerPath zIndex)
		{
			if (ReferenceEquals(zIndex, null)) { throw new ArgumentNullException(); }
			var retVal = activeTarget.DepthKey;
			activeTarget = stateCache[LayerPath.Create(retVal, zIndex)];
			return retVal;
		}

		public LayerPath MultiplyState(double zIndex)
		{
			return MultiplyState(LayerPath.Create(zIndex));
		}

		public override void Pie(double x1, double y1, double x2, double y2, double rx, double ry)
		{
			activeTarget.Pie(x1, y1, x2, y2, rx, ry);
		}

		public override void Bezier(double x1, double y1, double x2, double y2, double rx, double ry, double rotation, bool largeArc, bool sweep)
		{
			activeTarget.Bezier(x1, y1, x2, y2, rx, ry, rotation, largeArc, sweep);
		}

		public override void MoveTo(double x, double y)
		{
			activeTarget.MoveTo(x, y);
		}

		public void MoveTo(Vector2D point)
		{
			MoveTo(point.X, point.Y);
		}

		public override void SetPosition(double x, double y)
		{
			activeTarget.SetPosition(x, y);
		}

		public void LineTo(Vector2D point)
		{
			SetPosition(point.X, point.Y);
		}

		public void AppendPath(IPathBuilder<double> path)
		{
			activeTarget.ApplyMatrix(path);
		}

		public override void Rect(double x1, double y1, double x2, double y2)
		{
			activeTarget.Rect(x1, y1, x2, y2);
		}

		public void Rect(BoundingRect box)
		{
			Rect(box.Left, box.Bottom, box.Right, box.Top);
		}

		public override void Circle(double x, double y, double r)
		{
			activeTarget.Circle(x, y, r);
		}

		public void Circle(Vector2D center, double r)
		{
			Circle(center.X, center.Y, r);
		}

		public override void Arc(double x, double y, double r, double startAngle, double endAngle, bool clockwise)
		{
			activeTarget.Arc(x, y, r, startAngle, endAngle, clockwise);
		}

		public override void Line(double x, double y, double rx, double ry)
		{
			activeTarget.Line(x, y, rx, ry);
		}

		public override void Chord(double x, double y, double rx, double ry, double startAngle, double endAngle, bool clockwise)
		{
			activeTarget.Chord(x, y, rx, ry, startAngle, endAngle, clockwise);
		}

		public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
		{
			activeTarget.SetEndPoint(x1, y1, x2, y2, x3, y3);
		}

		public void CubicTo(Vector2D p1, Vector2D p2, Vector2D p3)
		{
			SetEndPoint(p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
		}

		public override void Ellipse(double x1, double y1, double x2, double y2)
		{
			activeTarget.Ellipse(x1, y1, x2, y2);
		}

		public void QuadTo(Vector2D p1, Vector2D p2)
		{
			Ellipse(p1.X, p1.Y, p2.X, p2.Y);
		}

		public override void BeginPath()
		{
			activeTarget.BeginPath();
		}

		public override void EndPath()
		{
			activeTarget.EndPath();
		}

		/// <summary>
		/// When a stroke is set and the line width is at or below 1e-6, bit value 1 is cleared from
		/// options before the active layer flushes the path.
		/// </summary>
		public virtual void PaintPath(LineOptions options)
		{
			if (GraphicsState.Stroke != null && GraphicsState.LineWidth <= 1e-6) { options &= (LineOptions)~1; }
			activeTarget.FlushPath(options);
		}

		public void FillPath()
		{
			PaintPath(LineOptions.FillFlag);
		}

		public void StrokePath()
		{
			PaintPath(LineOptions.StrokeFlag);
		}

		public void ClosePathFill()
		{
			PaintPath(LineOptions.NoPaint);
		}

		public override double Left
		{
			get { return activeTarget.Left; }
			set { activeTarget.Left = value; }
		}

		public override double Right
		{
			get { return activeTarget.Right; }
			set { activeTarget.Right = value; }
		}

		public override double Top
		{
			get { return activeTarget.Top; }
			set { activeTarget.Top = value; }
		}

		public override double Bottom
		{
			get { return activeTarget.Bottom; }
			set { activeTarget.Bottom = value; }
		}

		public virtual void DrawImage(IRasterImage image, BoundingRect bounds)
		{
			activeTarget.DrawImage(image, bounds);
		}

		public virtual void DrawImageStream(Stream stream, BoundingRect bounds)
		{
			activeTarget.DrawStreamContent(stream, bounds);
		}

		public virtual void DrawForm(PathRecorder form, BoundingRect bounds)
		{
			activeTarget.DrawChildGraphics(form, bounds);
		}

		/// <summary>
		/// Each layer of the other context is drawn into a layer keyed by combining the current
		/// depth key with that layer's key. The current key is saved first, combined on every pass
		/// and restored at the end, because SwapState moves the active target on every pass.
		/// </summary>
		public virtual void AppendContext(GraphicsContext other, BoundingRect bounds)
		{
			var saved = activeTarget.DepthKey;
			foreach (var e1 in other.stateCache)
			{
				SwapState(LayerPath.Create(saved, e1.DepthKey));
				activeTarget.DrawChildGraphics(e1, bounds);
			}
			SwapState(saved);
		}

		public virtual void ShowText(TextSpan text, AffineMatrix matrix, TextAlignment alignment, LineOptions options)
		{
			activeTarget.DrawText(text, matrix, alignment, options);
		}

		public virtual TextGraphic ShowTextAt(TextSpan text, double x, double y, TextAlignment alignment)
		{
			return activeTarget.DrawText(text, x, y, alignment);
		}

		/// <summary>
		/// Style setters write into the current GraphicsStyle without pushing, so a change lasts
		/// until the enclosing save level is restored.
		/// </summary>
		public virtual void SetFillColor(ColorValue color)
		{
			graphicsState.FillColor = color;
		}

		/// <summary>
		/// Enum colors resolve through the document palette (the Colors property) at call time.
		/// </summary>
		public virtual void SetFillColor(Dalronia.Drawing.Colors.Colors color)
		{
			graphicsState.FillColor = Colors[color];
		}

		public virtual void SetStrokeColor(ColorValue color)
		{
			graphicsState.StrokeColor = color;
		}

		public virtual void SetStrokeColor(Dalronia.Drawing.Colors.Colors color)
		{
			graphicsState.StrokeColor = Colors[color];
		}

		public virtual void SetLineWidth(double width)
		{
			graphicsState.LineWidth = width;
		}

		/// <summary>
		/// The values are wrapped in a NumberList and routed through the virtual overload, so an
		/// override of that overload sees both forms.
		/// </summary>
		public virtual void SetDashPattern(params double[] dashes)
		{
			SetDashPattern(new NumberList(dashes));
		}

		public virtual void SetDashPattern(NumberList dashStyle)
		{
			graphicsState.DashStyle = dashStyle;
		}

		public virtual void SetCapStyle(LineJoin2 lineJoin)
		{
			graphicsState.LineJoin = lineJoin;
		}

		public virtual void SetJoinStyle(LineCap2 lineCap)
		{
			graphicsState.LineCap = lineCap;
		}

		public virtual void SetMiterLimit(double miterLimit)
		{
			graphicsState.MiterLimit = miterLimit;
		}

		/// <summary>
		/// A null or identity matrix changes nothing, not even pendingChanges. If this level
		/// already holds a Path or Clip change, a new level is pushed with only Transform pending;
		/// otherwise the transform joins the current level. For example, two calls after Save share
		/// one level, but a call after IntersectClip pushes, so one Restore undoes the transform
		/// and keeps the clip. A null transform field simply takes the matrix.
		/// </summary>
		public virtual void ConcatMatrix(AffineMatrix matrix)
		{
			if (!AffineMatrix.IsNullOrIdentity(matrix))
			{
				if ((pendingChanges & (StateFlags.Path | StateFlags.Clip)) != 0)
				{
					PushState();
					pendingChanges = StateFlags.Transform;
				}
				else
				{
					pendingChanges |= StateFlags.Transform;
				}
				graphicsState.StrokeTransformField = graphicsState.StrokeTransformField != null ? graphicsState.StrokeTransformField.Multiply(matrix) : matrix;
				graphicsState.FillTransformField = graphicsState.FillTransformField != null ? graphicsState.FillTransformField.Multiply(matrix) : matrix;
			}
		}

		/// <summary>
		/// Returns the index of the pushed entry, which equals the depth before the push. For
		/// example, with two saved states Save returns 2, and RestoreTo(2) pops back to two
		/// entries, undoing that Save and anything pushed after it.
		/// </summary>
		public virtual int Save()
		{
			PushState();
			pendingChanges = StateFlags.None;
			return savedStates.Count - 1;
		}

		/// <summary>
		/// Pops until Count equals depth; a depth at or above Count pops nothing.
		/// </summary>
		public virtual void RestoreTo(int depth)
		{
			while (savedStates.Count > depth)
			{
				Restore();
			}
		}

		/// <summary>
		/// An empty current path has no effect. Otherwise the path is taken from the active layer
		/// and replaced with a fresh empty builder, so it becomes the clip and is no longer pending
		/// in that layer.
		/// </summary>
		public virtual void IntersectClip()
		{
			if (!activeTarget.currentPath.IsEmpty)
			{
				var clip = activeTarget.currentPath;
				activeTarget.currentPath = new PathBuilder<double>();
				IntersectClip(clip);
			}
		}

		/// <summary>
		/// Uses the same push rule as ConcatMatrix, with Clip in place of Transform, and an empty
		/// path changes nothing. The path is appended to both the stroke and fill clip fields.
		/// </summary>
		public virtual void IntersectClip(PathBuilder<double> clipPath)
		{
			if (ReferenceEquals(clipPath, null)) { throw new ArgumentNullException("clipPath"); }
			if (!clipPath.IsEmpty)
			{
				if ((pendingChanges & (StateFlags.Path | StateFlags.Clip)) != 0)
				{
					PushState();
					pendingChanges = StateFlags.Clip;
				}
				else
				{
					pendingChanges |= StateFlags.Clip;
				}
				PathCollection.Append(ref graphicsState.StrokeClipField, clipPath);
				PathCollection.Append(ref graphicsState.FillClipField, clipPath);
			}
		}

		/// <summary>
		/// With content, pushes a level whose stroke and fill visibility combine the previous
		/// visibility with content through MixedOf, and returns that level's index. With null it
		/// pushes nothing and returns Count, so RestoreToDepth with that value pops nothing.
		/// </summary>
		public virtual int BeginOptionalContent(IContentVisibility content)
		{
			if (content != null)
			{
				PushState();
				pendingChanges = StateFlags.None; 
				graphicsState.StrokeContentField = context.OptionalContent.MixedOf(new IContentVisibility[] { graphicsState.StrokeContentField, content }); 
				graphicsState.FillContentField = context.OptionalContent.MixedOf(new IContentVisibility[] { graphicsState.FillContentField, content }); 
				return savedStates.Count - 1;
			}
			else
			{
				return savedStates.Count;
			}
		}

		/// <summary>
		/// Runs the same loop as RestoreTo and pairs with the value BeginOptionalContent returns.
		/// </summary>
		public virtual void RestoreToDepth(int depth)
		{
			while (savedStates.Count > depth)
			{
				Restore();
			}
		}

		public int SavedStateCount
		{
			get { return savedStates.Count; }
		}

		/// <summary>
		/// The saved entry keeps the current style object itself and the clone becomes current, so
		/// later setters modify only the copy. pendingChanges is saved as it stands, and callers
		/// reset it afterwards.
		/// </summary>
		private void PushState()
		{
			var value = graphicsState.Clone();
			savedStates.Add(new SavedState(graphicsState, pendingChanges));
			graphicsState = value;
		}

		/// <summary>
		/// Index 0 is the oldest saved style and index Count is the current style; an index above
		/// Count throws.
		/// </summary>
		internal GraphicsStyle GetStateAt(int index)
		{
			if (index < savedStates.Count)
			{
				return savedStates[index].State;
			}
			else if (index == savedStates.Count)
			{
				return graphicsState;
			}
			throw new ArgumentOutOfRangeException("index");
		}

		/// <summary>
		/// Needs at least one saved state, since an empty list is indexed at -1 and throws. The
		/// current style's fill and stroke go to ReleaseIfUnshared before the style is dropped. The
		/// saved style and its flags then come back, and every layer pops its own state so the
		/// layers stay in step with this stack.
		/// </summary>
		public void Restore()
		{
			CommonUtilities.ReleaseIfUnshared(graphicsState.Fill);
			CommonUtilities.ReleaseIfUnshared(graphicsState.Stroke);
			var save = savedStates[savedStates.Count - 1];
			savedStates.RemoveAt(savedStates.Count - 1);
			graphicsState = save.State;
			pendingChanges = save.Changes;
			foreach (var e1 in stateCache)
			{
				e1.PopStates();
			}
		}

		/// <summary>
		/// Does its work only once, because disposed is set first. It pops all saved levels, which
		/// makes each layer pop too, then disposes each layer's active state and clears activeState
		/// and currentState.
		/// </summary>
		public void Dispose()
		{
			if (!disposed)
			{
				disposed = true;
				while (savedStates.Count > 0)
				{
					Restore();
				}
				foreach (var e1 in stateCache)
				{
					e1.activeState.Dispose();
					e1.activeState = null;
					e1.currentState = null;
				}
			}
		}

		/// <summary>
		/// Kinds of change at a save level; ConcatMatrix and IntersectClip test Path and Clip
		/// together.
		/// </summary>
		[Flags]
		internal enum StateFlags
		{
			None = 0,
			Path = 1,
			Transform = 8,
			Clip = 16,
		}

		/// <summary>
		/// Restoring an entry brings back both the style and the flags from before the push, so the
		/// push rule in ConcatMatrix and IntersectClip behaves as it did at that level.
		/// </summary>
		internal struct SavedState
		{
			internal GraphicsStyle State;
			internal StateFlags Changes;

			public SavedState(GraphicsStyle state, StateFlags changes)
			{
				this.State = state;
				this.Changes = changes;
			}
		}
	}
}
