/*
 * Paints and places layout areas on the output and runs their formatting passes. PaintBackground
 * fills a style's colour and then draws each image layer, either once or as a tiled pattern.
 * Render resolves an area's origin and applies rotation, template-layer and clip state to the
 * output. It then draws table header, body and footer rows, the children or the kind-specific
 * content, and finally the decorations, restoring saved states in reverse order. FlowLayout and
 * GridLayout walk content positions while formatting, creating child areas and consuming space,
 * and SplitAt moves trailing children into a clone. Several members keep data in the area's
 * property bag, so the ColumnSet that RenderImage reads must first be created by CreateSizer.
 */
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.IO;
using Dalronia.Annotations;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Logs;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Xml.Css;
using Dalronia.Xml.Attributes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalronia.Formatting.Layout
{
	internal partial class Area: SplitStage.IStageOwner
	{
		/// <summary>
		/// The colour fill is a rect around Origin built from the edges for style.Border, while the
		/// image layers below are placed around position. A null colour or one with alpha 0 skips
		/// the fill.
		/// </summary>
		protected void PaintBackground(Vector2D position, Dalronia.Xml.Css.ComputedStyle style) {
			if (style.Color != null && style.Color.Alpha != 0) {
				Output.Dest.SetFillColor(style.Color);
				Output.Dest.Rect(Metrics.GetEdges(style.Border).InflateRect(Origin, Edges));
				Output.Dest.FillPath();
			}
			// With no layers nothing more is drawn, and the resolver for layer image references is
			// only read when there is at least one layer.
			if (style.ChildCount == 0) return;
			Dalronia.IO.UriResolver baseDir = Context.PublisherSettings.Streams;

			for (int i = 0; i < style.ChildCount; i++) {
				// system is the default-edges rect around position; Round repetition divides it
				// into a whole number of tiles.
				BoundingRect system = Metrics.DefaultEdges.InflateRect(position, Edges);

				Dalronia.Xml.Css.StyleRule layer = style[i];

				// A layer draws from an image reference string or an inline node. When both are
				// present the string is used, and when CreateOrLog yields null the node is used if
				// there is one, otherwise the layer is skipped.
				if (!string.IsNullOrEmpty(layer.Image) || layer.ImageNode != null) {
					InputSource url = null;
					if (!string.IsNullOrEmpty(layer.Image)) {
						url = InputSource.CreateOrLog(layer.Image, string.Empty, Context.Source, string.Empty, baseDir, Context.Output.Log);
					}
					if (url != null || layer.ImageNode != null) {
						InputDocument document;
						if(url != null)
							document = Output.Resources.Resources.LoadDocument(url, Output.Log, null);
						else
							document = Output.Resources.Resources.LoadXmlElement(layer.ImageNode, layer.ImageNode.Info.TextState, Output.Log, null, (InputDocument)Context);
						// When PagesLoaded is true the layer is skipped; otherwise the first page
						// is the image that gets drawn.
						if (document.PagesLoaded) continue;
						DrawingContext page = document.Pages[0];

						// A graphics state is saved only when the clip mode needs a clip: Border
						// clips to the border edges, Padding to the default edges, and any other
						// mode draws unclipped. The saved state is restored after the layer is
						// drawn.
						System.Nullable<int> savedState = null;
						switch (layer.Clip) {
							case BorderMode.Border:
								savedState = Output.Dest.Save();
								Output.Dest.Rect(Metrics.BorderEdges.InflateRect(position, Edges));
								Output.Dest.IntersectClip();
								break;
							case BorderMode.Padding:
								savedState = Output.Dest.Save();
								Output.Dest.Rect(Metrics.DefaultEdges.InflateRect(position, Edges));
								Output.Dest.IntersectClip();
								break;
						}
						// left starts as the positioning box for the layer's LineStyle edges, and
						// mb is that box around Origin, whose width and height resolve percentage
						// sizes.
						Thickness left = Metrics.GetEdges(layer.LineStyle).Duplicate();
						BoundingRect mb = left.InflateRect(Origin, Edges);

						// A missing size gives NaN, which the next block replaces from the image's
						// own bounding box.
						double width = layer.SizeX == null ? double.NaN : ((Dalronia.Xml.Attributes.LengthAttribute) layer.SizeX).GetLength(AttributeKind.Percent, null, mb.Width);
						double height = layer.SizeY == null ? double.NaN : ((Dalronia.Xml.Attributes.LengthAttribute) layer.SizeY).GetLength(AttributeKind.Percent, null, mb.Height);
						// With no size given, the page's natural BBox size is used. With only one
						// size given, the other is scaled to keep the aspect ratio: a 200 by 100
						// page with height 50 gives scale 0.5 and width 100. When a width is
						// given, height is always derived from it, even if a height was also set.
						if (double.IsNaN(width) && double.IsNaN(height)) {
							width = page.BBox.Width;
							height = page.BBox.Height;
						} else if (double.IsNaN(width)) { //scale by height
							double scale = height / page.BBox.Height;
							width = scale * page.BBox.Width;
						} else { //scale by width
							double scale = width / page.BBox.Width;
							height = scale * page.BBox.Height;
						}

						// With KeepRatio and Round, the tile is shrunk so a whole number of tiles
						// fills system. For example, width 250 and a tile of 100 give count 2; 200
						// < 250, so count becomes 3 and the tile width becomes 83.33. An exact fit
						// leaves the width unchanged.
						if (layer.KeepRatio && layer.RepeatX == FillStyle.Round) {
							int count;
							count = (int)(system.Width / width);
							if ((count * width) < system.Width) {
								count++;
								width = system.Width / count;
							}
						}

						// Same whole-tile rounding on the vertical axis, using system.Height.
						if (layer.KeepRatio && layer.RepeatY == FillStyle.Round) {
							int count;
							count = (int)(system.Height / height);
							if ((count * height) < system.Height) {
								count++;
								height = system.Height / count;
							}
						}

						// right becomes the tile rect: it keeps left's Left and Top, and its Right
						// and Bottom are set so that each axis spans exactly the tile width and
						// height.
						Thickness right = left.Duplicate();
						right[Edges.Right] = width - right[Edges.Left];
						right[Edges.Bottom] = height - right[Edges.Top];

						// Position percentages resolve against the free space, which is the box
						// span minus the tile size. With a span of 300 and a tile of 100, 50%
						// gives an offset of 100 and 100% puts the tile flush with the far edge.
						// Missing positions become 0.
						double offsetX = layer.PositionX == null ? double.NaN : ((Dalronia.Xml.Attributes.LengthAttribute) layer.PositionX).GetLength(AttributeKind.Percent, null, left.GetSpan(Edges.Left) - width);
						double offsetY = layer.PositionY == null ? double.NaN : ((Dalronia.Xml.Attributes.LengthAttribute) layer.PositionY).GetLength(AttributeKind.Percent, null, left.GetSpan(Edges.Top) - height);
						if (double.IsNaN(offsetX)) offsetX = 0;
						if (double.IsNaN(offsetY)) offsetY = 0;

						// The inner assignment first moves the tile's Left or Top edge by the
						// offset, and the outer one then recomputes Right or Bottom so the span
						// stays equal to the tile size.
						right[Edges.Right] = width - (right[Edges.Left] = (right[Edges.Left] - offsetX));
						right[Edges.Bottom] = (height - (right[Edges.Top] = (right[Edges.Top] - offsetY)));

						// The image is drawn once, into the tile rect, when both axes are NoRepeat
						// or both are left at their default value. Any other combination paints a
						// repeating pattern instead.
						if ((layer.RepeatX == FillStyle.NoRepeat && layer.RepeatY == FillStyle.NoRepeat) || (layer.RepeatX == default(FillStyle) && layer.RepeatY == default(FillStyle))) {
							Output.Dest.AppendContext(page.Dest, right.InflateRect(position, Edges));
						} else {
							// AlignAxis trims the painted rect left against the tile rect per axis
							// before the pattern fill, so NoRepeat or Space on one axis limits the
							// tiling there.
							AlignAxis(layer.RepeatX, left, right, Edges.Left);
							AlignAxis(layer.RepeatY, left, right, Edges.Top);

							// result3 is the image page's bounding box. The mapping puts that box
							// onto the tile rect, and the pattern repeats that tile across the
							// painted rect left.
							BoundingRect result3 = new BoundingRect(page.Dest.BBox.Left, page.Dest.BBox.Top, page.Dest.BBox.Right, page.Dest.BBox.Bottom);
							AffineMatrix system2 = AffineMatrix.CreateRectMapping(result3, right.InflateRect(position, Edges));
							PatternColorSpace colorSpace = new PatternColorSpace(page.Dest, right.InflateRect(position, Edges), PatternColorSpace.PatternPaintType.Tile, system2);
							Output.Dest.SetFillColor(new ColorValue(colorSpace));
							Output.Dest.Rect(left.InflateRect(position, Edges));
							Output.Dest.FillPath();
						}
						if (savedState != null) {
							Output.Dest.RestoreTo(savedState.Value);
						}
					}
				}
			}
		}

		/// <summary>
		/// Adjusts the painted rect first along one axis to suit the tile rect second. NoRepeat
		/// clamps each edge of first to the matching tile edge. Space recomputes the far edge when
		/// at least one tile fits: a painted span of 250 and a tile of 100 give scale 2.5, and 100
		/// * (2.5 / 2) = 125 becomes the new extent. Round changes nothing here, because the tile
		/// size was already rounded earlier.
		/// </summary>
		private void AlignAxis(FillStyle position, Thickness first, Thickness second, Side side) {
			Side otherPoints = DockingHelper.Opposite(side);
			switch (position) {
				case FillStyle.NoRepeat:
					first[side] = Math.Min(second[side], first[side]);
					first[otherPoints] = Math.Min(second[otherPoints], first[otherPoints]);
					break;
				case FillStyle.Space:
					double scale = first.GetSpan(side) / second.GetSpan(side);
					if (scale >= 1) {
						double newBBoxWidth = second.GetSpan(side) * (scale / (int)(scale));
						first[side] = first[side];
						first[otherPoints] = newBBoxWidth - second[otherPoints];
					} else {
						double backupOuterBBoxLeft = second.GetSpan(Edges.Left);
						first[side] = (backupOuterBBoxLeft + (first[side] - first[otherPoints])) / 2;
						first[otherPoints] = backupOuterBBoxLeft - second[side];
						first[side] = Math.Min(second[side], first[side]);
						first[otherPoints] = Math.Min(second[otherPoints], first[otherPoints]);
					}
					break;
				case FillStyle.Round:
					break;
			}
		}

		/// <summary>
		/// When set, Render replaces the origin it has just resolved with the value this callback
		/// returns.
		/// </summary>
		public Area.PositionDelegate PositionCallback
		{
			get; set;
		}

		/// <summary>
		/// Yields a reference offset only for the Over side of this area's orientation; any other
		/// side gives NaN. A Root2 area returns its own metric. Other areas take the first
		/// breakable child whose own ComputeEdge is not NaN and convert it into this area's
		/// coordinates by adding the child's Shift and ExtraSpace and subtracting its Over metric.
		/// Children that are not an ItemList give NaN.
		/// </summary>
		protected double ComputeEdge(Side side)
		{
			if (Edges.Over != side)
				return double.NaN;

			if (Definition.type == ElementKind.Root2)
				return this.Metrics[side];

			ItemList items = Children as ItemList;
			if (null != items) {
				if (this.Edges.Over == side) {
					for (int i = 0; i < items.Count; i++) {
						if (items[i].Definition.breakable) {
							double loc=items[i].ComputeEdge(side);
							if (!(double.IsNaN(loc)))
								return loc + items[i].Shift + items[i].ExtraSpace - items[i].Metrics[Edges.Over];
						}
					}
				} else { //take from bottom
					for (int i = items.Count - 1; i >= 0; i--) {
						if (items[i].Definition.breakable) {
							double loc = items[i].ComputeEdge(side);
							if (!(double.IsNaN(loc)))
								return loc + Metrics.edges.GetSpan(Edges.Under) - items[i].Shift - items[i].ExtraSpace - items[i].Metrics[Edges.Under];
						}
					}
				}
				return double.NaN;
			}
			return double.NaN;
		}
		/// <summary>
		/// The base returns null, so Render does no layer swap; subclasses can return a LayerPath
		/// to render into.
		/// </summary>
		protected virtual LayerPath GetTemplate() {
			return null;
		}

		public virtual void Render(Vector2D position, WritingOrientation current)
		{
			// On the first pass with a template, output state is swapped to the template layer and
			// graphics state is reset. old keeps the previous state so it can be swapped back at
			// the end of Render.
			LayerPath old = GetTemplate();
			if (!Context.IsSecondPass && old != null) {
				old = Context.Output.Dest.SwapState(old);
				Context.Output.Dest.GraphicsState.Reset();
				Context.Output.Dest.GraphicsState.Current.Layer = null;
			}
			bool isVisible = this.IsVisible;

			// The parent's orientation, or the default orientation for a root, is the reference
			// for both rotation and origin resolution.
			WritingOrientation custom = Parent == null ? WritingOrientation.Default : Parent.Edges;
			// Nested areas arrange their content instead of deriving Origin from position; the
			// callback below can still override the result.
			if (Definition.Nested)
				ArrangeContent(null);
			else
				Origin = ResolveOrigin(position, current, custom);

			if (PositionCallback != null) Origin = PositionCallback(this, position, current);

			int? rotationSave=null;
			if (!Context.IsSecondPass)
			{
				// Rotation is taken relative to the parent: a parent at 90 and this area at 90
				// give 0, so no transform is applied. A non-zero angle rotates about Origin by the
				// negative angle in radians, so 90 becomes -π/2, after the state is saved for
				// restoring later.
				WritingOrientation angle = WritingOrientation.Create(Edges.Angle - custom.Angle, Edges.Mode);
				if (angle.Angle != 0)
				{
					if (rotationSave == null) rotationSave = Context.Output.Dest.Save();
					// translate to  point, rotate by negative angle, translate back to original point
					var matrix = AffineMatrix.CreateRotation(-Math.PI * angle.Angle / 180, Origin.X, Origin.Y);
					Context.Output.Dest.ConcatMatrix(matrix);
				}
			}

			if (!Context.IsSecondPass) {
				Context.EnsureBuilder();
				// Render2 runs at the resolved origin with angle 0, except for areas whose parent
				// is a Row.
				if (Parent == null || Parent.Definition.type != ElementKind.Row) {
					Render2(Origin, WritingOrientation.Create(0, Edges.Mode));
				}
			}
			int? clipSave = null;
			PathCollection g = null;
			if (!Context.IsSecondPass)
			{
				// When CreateGraphic returns paths, the state is saved once and every path is
				// intersected into the clip, so drawing is limited to their common area.
				g = CreateGraphic(Origin);
				if (null != g)
				{
					if (clipSave == null) clipSave = Context.Output.Dest.Save();
					foreach (PathBuilder<double> geometry in g.Paths)
						Context.Output.Dest.IntersectClip(geometry);
				}
			}

			TablePosition table;
			// Row areas draw header rows, then body children, then footer rows. A TablePosition is
			// only built when the table has head or foot rows.
			if(Definition.type  == ElementKind.Row)
			{
				TableCollection tableContent = (TableCollection)Content.Children4;
				table=null;
				if (tableContent.HeadRows > 0 || tableContent.FootRows > 0)
				{
					table = new Dalronia.Formatting.Contents.Positions.TablePosition(Content);
				}
				if(tableContent.HeadRows > 0)
				{
					// When the flag is set the header is laid out again, and each new header cell
					// takes the Over and Under edges and the Shift of the cell at the same
					// position in the previous grid, keeping the earlier geometry.
					if(IsFlagSet(this))
					{
						CellGrid oldFlc = CellGrid.Previous;
						CellGrid.Previous = LayoutPart(ContentKind2.Header, table, CellGrid.Layout, out double delta);
						var oldEnumerator = oldFlc.GetEnumerator();
						var newEnumerator = CellGrid.Previous.GetEnumerator();
						oldEnumerator.MoveNext();
						while (newEnumerator.MoveNext())
						{
							newEnumerator.Current.Metrics.edges[Edges.Over] = oldEnumerator.Current.Metrics.edges[Edges.Over];
							newEnumerator.Current.Metrics.edges[Edges.Under] = oldEnumerator.Current.Metrics.edges[Edges.Under];
							newEnumerator.Current.Shift = oldEnumerator.Current.Shift;
							oldEnumerator.MoveNext();
						}
					}
					foreach (Area floatingCol in CellGrid.Previous)
						floatingCol.Render(Origin, WritingOrientation.Create(0, Edges.Mode));
				}

				// Body rows are rendered between the header and the footer, which fixes the
				// drawing order.
				foreach (Area col in Children)
					col.Render(Origin, WritingOrientation.Create(0, Edges.Mode));

				if(tableContent.FootRows > 0)
				{
					// Same re-layout as for the header, using CellGrid.Next and the footer rows.
					if (IsFlagSet(this))
					{
						CellGrid oldFlc = CellGrid.Next;
						CellGrid.Next = LayoutPart(ContentKind2.Footer, table, CellGrid.Layout, out double delta);
						var oldEnumerator = oldFlc.GetEnumerator();
						var newEnumerator = CellGrid.Next.GetEnumerator();
						oldEnumerator.MoveNext();
						while (newEnumerator.MoveNext())
						{
							newEnumerator.Current.Metrics.edges[Edges.Over] = oldEnumerator.Current.Metrics.edges[Edges.Over];
							newEnumerator.Current.Metrics.edges[Edges.Under] = oldEnumerator.Current.Metrics.edges[Edges.Under];
							newEnumerator.Current.Shift = oldEnumerator.Current.Shift;
							oldEnumerator.MoveNext();
						}
					}
					foreach (Area footerRow in CellGrid.Next)
						footerRow.Render(Origin, WritingOrientation.Create(0, Edges.Mode));
				}
			}

			// Kind-specific rendering. For a Marker with a scale in Content.UserData, the matrix
			// scales by that factor and translates using the left and top edges. For example,
			// scale 2 at (10, 5) gives a translation of (10, -5). The state is saved first so the
			// scale is undone at the end.
			int? markerState = null;
			switch (Definition.type) {
				case ElementKind.Root2:
					EmitOutput();
					break;
				case ElementKind.Marker:
					if (Content != null && Content.UserData != null) {
						double scale = ((double?)Content.UserData).Value;
						double x1 = Metrics.edges[Edges.Left];
						double y1 = Metrics.edges[Edges.Top];
						markerState = Context.Output.Dest.Save();
						this.Context.Output.Dest.ConcatMatrix(new AffineMatrix(scale, 0, 0, scale, x1 * scale - x1, y1 - y1 * scale));
					}
					FinishState();
					break;
				case ElementKind.Frame:
				case ElementKind.Body:
				case ElementKind.Group:
				case ElementKind.Section:
				case ElementKind.Page:
				case ElementKind.Field2:
				case ElementKind.FieldEnd:
					foreach (Area area in Children)
						area.Render(Origin, WritingOrientation.Create(0, Edges.Mode));
					break;
				case ElementKind.Row:
					break;
				case ElementKind.Image:
					RenderImage();
					break;
				case ElementKind.Text:
					AdjustSpacing(isVisible);
					break;
				case ElementKind.Break:
					DrawDecorations();
					break;
			}

			// Decorations are drawn after the content, and only on the first pass.
			if (!Context.IsSecondPass)
			{
				RenderDecoration(Origin, isVisible, current, custom);
			}
			// Restores run in the reverse order of the saves: marker scale, then clip, then
			// rotation, then the template layer swap.
			if(markerState != null) {
				Context.Output.Dest.RestoreTo(markerState.Value);
			}

			if(clipSave != null) {
				Context.Output.Dest.RestoreTo(clipSave.Value);
			}
			if (rotationSave != null) {
				Context.Output.Dest.RestoreTo(rotationSave.Value);
			}
			if(old != null && !Context.IsSecondPass)
				old = Context.Output.Dest.SwapState(old);
		}

		/// <summary>
		/// Visible areas whose metrics are not yet rendered draw their borders and stop there,
		/// unless their parent is a Row. Visible Row areas that reach the second check lay out
		/// their grid instead.
		/// </summary>
		protected virtual void RenderDecoration(Vector2D position, bool isVisible, WritingOrientation current, WritingOrientation parentEdges)
		{
			if (isVisible)
			{
				if (!Metrics.IsRendered)
				{
					if (Parent == null || Parent.Definition.type != ElementKind.Row)
					{
						DrawBorders(position);
						return;
					}
				}
			}
			if (isVisible && Definition.type == ElementKind.Row)
			{
				LayoutGrid(position, current, parentEdges);
			}
		}

		/// <summary>
		/// When true, the End and Under border segments are built with the opposite side in place
		/// of their own side; the base class keeps every side's own.
		/// </summary>
		protected virtual bool UsesEdgeCenters
		{
			get { return false; }
		}

		protected void DrawBorders(Vector2D position)
		{
			// Only sides with a non-empty border get a segment, so missing borders stay unset in
			// the set.
			SideSet<BorderDrawing.BorderSegment> borders = new SideSet<BorderDrawing.BorderSegment>();
			foreach (Side side in DockingHelper.ClockwiseSides) {
				if (!Border.IsNullOrEmpty(Metrics.GetBorder(side))) {
					if (side == Edges.End || side == Edges.Under)
						borders[side] = new BorderDrawing.BorderSegment(Metrics.GetBorder(side), 0, UsesEdgeCenters ? DockingHelper.Opposite(side) : side, Edges, side);
					else
						borders[side] = new BorderDrawing.BorderSegment(Metrics.GetBorder(side), 0, side, Edges, side);
				}
			}

			// Each corner lies where side c1 meets the next side c2. It sits at each side's base
			// edge plus half its offset, which is the middle of the border band.
			var second = (ShiftedRect)Metrics.BorderEdges;

			EdgeResolver[,] resolvers = new EdgeResolver[2, 2];

			foreach (Side c1 in DockingHelper.ClockwiseSides) {
				Side c2 = Edges.NextSide(c1);
				Vector2D ps = position
				           + DockingHelper.GetOffset(c1, second.baseEdges[c1] + 0.5 * second.offsets[c1])
				           + DockingHelper.GetOffset(c2, second.baseEdges[c2] + 0.5 * second.offsets[c2]);
				SideSet<BorderDrawing.BorderSegment> ds = new SideSet<BorderDrawing.BorderSegment>();
				// The two borders meeting at a corner are stored under the sides opposite to the
				// pair, as the corner resolver expects.
				ds[DockingHelper.Opposite(c1)] = borders[c2];
				ds[DockingHelper.Opposite(c2)] = borders[c1];

				// Corners fill a 2 by 2 grid keyed by c1; a side outside End, Over, Begin and
				// Under throws.
				if (c1 == Edges.End) {
					resolvers[0, 1] = new EdgeResolver(ps, ds);
				} else if (c1 == Edges.Over) {
					resolvers[0, 0] = new EdgeResolver(ps, ds);
				} else if (c1 == Edges.Begin) {
					resolvers[1, 0] = new EdgeResolver(ps, ds);
				} else if (c1 == Edges.Under) {
					resolvers[1, 1] = new EdgeResolver(ps, ds);
				} else {
					throw new InvalidOperationException();
				}
			}

			// ResolveGrid draws the borders from the four corner resolvers together.
			EdgeResolver.ResolveGrid(resolvers, Edges, Output.Dest);
		}

		/// <summary>
		/// Collapsible areas move along End by Shift plus ExtraSpace minus the parent's Begin
		/// metric, plus any current layout offset along Over. Transparent areas take the anchor
		/// box's origin, replacing what was computed so far, and breakable transparent ones also
		/// set Shift from the anchor extent. Breakable areas then move along Under: Shift 20,
		/// ExtraSpace 5 and a parent Over of 10 give 15.
		/// </summary>
		public virtual Vector2D ResolveOrigin(Vector2D position, WritingOrientation current, WritingOrientation parentEdges)
		{
			Vector2D result = position;
			if (Definition.collapsible)
			{
				result += DockingHelper.GetOffset(current.End, Shift + ExtraSpace - Parent.Metrics[parentEdges.Begin]);
				var lw = CurrentLayout;
				if (lw != null) {
					result += DockingHelper.GetOffset(current.Over, lw.Offset);
				}
			}
			if (Definition.Transparent) {
				if (Definition.breakable) {
					this.Shift = Anchor.Extent + Metrics[Anchor.Box.Edges.Over];
				}
				result = Anchor.Box.Origin;
			}
			if (Definition.breakable)
			{
				result += DockingHelper.GetOffset(current.Under, this.Shift + ExtraSpace - Parent.Metrics[parentEdges.Over]);
			}
			return result;
		}

		/// <summary>
		/// Throws unless the given area's content needs a wrapper. A Root2 area returns itself when
		/// its Indexes property lists the content Id. Row areas return null without searching.
		/// Other areas search children depth-first and return the first match.
		/// </summary>
		public Area FindAreaFor(Area area) {
			if (!area.Context.NeedsWrapper(area.Content)) {
				throw new InvalidOperationException();
			}
			if (Definition.type == ElementKind.Root2) {
				List<int> indexes = this.GetProperty<List<int>>(PropertyKey.Indexes, null);
				return !(indexes != null && indexes.Contains(area.Content.Id)) ? null : this;
			} else if (Definition.type == ElementKind.Row) {
				return null;
			}
			foreach (Area child in ChildFrames) {
				Area rv2 = child.FindAreaFor(area);
				if(rv2 != null) {
					return rv2;
				}
			}
			return null;
		}

		public override string ToString()
		{
			if (Content != null)
				return string.Format("Area: {0}", Content);
			return string.Format("Area: @{0}", Definition.Type);
		}

		/// <summary>
		/// Casts Children, so a non-ItemList child collection throws InvalidCastException.
		/// </summary>
		[Inject]
		internal ItemList ChildFrames
		{
			get
			{
				return (ItemList)Children;
			}
		}

		/// <summary>
		/// Formats content from start up to end, one child per step, and stops when no next
		/// position is returned. Body and Marker areas let children use the current state as
		/// reference. In Standard mode with no Body ancestor, the child state also shares Current.
		/// </summary>
		public virtual FormatResult FlowLayout([Inject] CellState state, [Inject] SequentialPosition start, [Children] SequentialPosition end, bool inline) {
			while (start.IsBefore(end)) {
				state.Span = Edges;
				Dalronia.Formatting.Contents.Positions.ContentPosition resume = null;
				Dalronia.Formatting.Contents.Positions.ContentPosition next = start.Next(end, out resume, state);
				if (next == null) {
					break;
				}
				bool useCurrentAsReference = false;
				switch (Definition.type) {
					case ElementKind.Body:
					case ElementKind.Marker:
						useCurrentAsReference = true;
						break;
				}
				CellState childState = state.Clone(useCurrentAsReference);
				if (state.referenceMode == FormatOption.Standard && useCurrentAsReference && GetParent(ElementKind.Body) == null) {
					childState.Current = state.Current;
				}
				Area child = next.ApplyFormat(this, childState);
				// && binds tighter than ||, so inline flows reject breakable children and block
				// flows reject collapsible ones.
				if (inline && child.Definition.breakable || !inline && child.Definition.collapsible)
					throw new InvalidOperationException();
				FormatResult rv;
				// Dispatch order matters: transparent block children are detached, nested children
				// are clipped, inline children are formatted, and the rest use the Render overload
				// that takes a state.
				rv = !inline && child.Definition.Transparent ? child.FormatDetached(childState, next, resume) :
					child.Definition.Nested ? child.ClipToBounds(childState, next, resume) :
					inline ? child.Format(childState, next, resume) :
					child.Render(childState, next, resume);

				// Placed children join ChildFrames only in Default reference mode, and an
				// interruption returns at once with Placed added.
				if ((rv & FormatResult.Placed) != 0 && state.referenceMode == FormatOption.Default) {
					ChildFrames.Add(child);
				}
				if ((rv & FormatResult.Interrupted) != 0) {
					return rv | FormatResult.Placed;
				}
			}
			// If start holds no elements, it is moved to end before reporting completion.
			if (start.Elements.Count == 0) {
				start.RetreatTo(end);
			}
			return FormatResult.Completed | FormatResult.Placed;
		}

		/// <summary>
		/// Only adds this area to the new parent; taking it out of the old list is left to the
		/// caller, as SplitAt does.
		/// </summary>
		private void AttachTo(Area parent) {
			( (ItemList)parent.ChildFrames ).Add(this);
			this.Parent = parent;
		}

		/// <summary>
		/// Children after the range start move to a clone. For [A, B, C, D] with start B and end C,
		/// C and D move and this area keeps [A, B]. If the end owner is not the item right after
		/// the start, it is attached to the clone first. Throws when the start owner is not a
		/// child.
		/// </summary>
		protected internal virtual Area SplitAt(CellRange range) {
			Area result = Clone();

			result.IsCloned = false;
			this.HasTrailingSpace = false;
			ItemList frames = this.ChildFrames;
			int index = frames.items.IndexOf((Area)range.start.owner);
			if (index == -1)
				throw new InvalidOperationException();
			if (index == frames.items.Count - 1 || (object)frames.items[index + 1] != (object)range.end.owner)
			{
				if (range.end.owner is Area)
					((Area)range.end.owner).AttachTo(result);
			}
			for (int i = index + 1; i < frames.items.Count; i++)
				frames[i].AttachTo(result);
			if (index + 1 < frames.items.Count)
				frames.items.RemoveRange(index + 1, frames.items.Count - index - 1);
			return result;
		}

		/// <summary>
		/// Each axis is combined with min/max sizes divided by the column size. A fixed set takes
		/// the smaller resolved length on both axes, which keeps the proportions.
		/// </summary>
		/// <summary>
		/// The column sizer of a grid area, made once and kept on the area; the grid formatters
		/// override it to fill in their columns.
		/// </summary>
		protected virtual ColumnSet CreateSizer(SideMap<FuzzyNumber> sizes)
		{
			// The ColumnSet is cached under the Decoration key, so repeated calls return the same
			// object. RenderImage reads it from that same key.
			ColumnSet result = GetProperty<ColumnSet>(PropertyKey.Decoration, null);
			if (result == null)
				SetProperty<ColumnSet>(PropertyKey.Decoration, result = new ColumnSet());
			return result;
		}

		/// <summary>
		/// Min and max sizes are divided by each column's Size, so lengths are in units of that
		/// size. If fixed, a left length of 0.5 and a top length of 0.8 both become 0.5, and sizes
		/// of 200 and 100 give offsets spanning 100 by 50.
		/// </summary>
		protected virtual void ComputeSizes(ColumnSet columns, SideMap<FuzzyNumber> sizes)
		{
			columns.Columns[Edges.Left].Length.Combine(sizes[Edges.Left].min / columns.Columns[Edges.Left].Size, sizes[Edges.Left].max / columns.Columns[Edges.Left].Size);
			columns.Columns[Edges.Top].Length.Combine(sizes[Edges.Top].min / columns.Columns[Edges.Top].Size, sizes[Edges.Top].max / columns.Columns[Edges.Top].Size);
			if (columns.IsFixed)
				columns.Columns[Edges.Left].Length.Combine(columns.Columns[Edges.Top].Length);
			double leftLength = columns.Columns[Edges.Left].ResolveLength();
			double topLength = columns.Columns[Edges.Top].ResolveLength();
			if (columns.IsFixed)
				topLength = leftLength = Math.Min(topLength, leftLength);
			columns.Offsets = Thickness.CreateOuter(Edges, 0, 0, leftLength * columns.Columns[Edges.Left].Size, topLength * columns.Columns[Edges.Top].Size);
		}

		/// <summary>
		/// For a non-empty range, the grid size sets the metrics: collapsible areas take Over and
		/// Under from the offsets, and others take the full span below with a Begin adjustment.
		/// Space is consumed in Default mode or for collapsible areas. An exhausted context in
		/// Default mode reports Overflow, and an empty range returns Completed without Placed.
		/// </summary>
		public virtual FormatResult GridLayout([Inject] CellState state, [Inject] LeafPosition start, [Children] LeafPosition end)
		{
			if (start.IsBefore(end))
			{
				SideMap<FuzzyNumber> sizes = BorderLines;

				ColumnSet renderFragment = CreateSizer(sizes);
				ComputeSizes(renderFragment, sizes);
				if (Definition.collapsible)
				{
					this.Metrics[Edges.Over] = renderFragment.Offsets[Edges.Over];
					this.Metrics[Edges.Under] = renderFragment.Offsets[Edges.Under];
				}
				else
				{
					this.Metrics[Edges.Over] = 0;
					this.Metrics[Edges.Under] = renderFragment.Offsets.GetSpan(Edges.Under);
					this.ApplyAdjustment(state, renderFragment.Offsets.GetSpan(Edges.Begin));
				}
				if (state.referenceMode == FormatOption.Default || Definition.collapsible)
					state.Context.Current.Consume(renderFragment.Offsets.GetSpan(state.Context.current.side));
				start.RetreatTo(end);
				return (state.referenceMode == FormatOption.Default && state.Context.IsExhausted) ? FormatResult.Overflow | FormatResult.Placed : FormatResult.Completed | FormatResult.Placed;
			}
			return FormatResult.Completed;
		}

		/// <summary>
		/// Throws unless the parent is collapsible or a Root2. At each level it walks up to the
		/// nearest earlier collapsible sibling and places this area after that sibling's End edge.
		/// With none found, it goes up until a Root2, whose Begin edge is used instead. The
		/// container's Over metric is added in both cases.
		/// </summary>
		protected Vector2D ComputeAbsoluteOrigin() {
			if (!Parent.Definition.collapsible && Parent.Definition.type != ElementKind.Root2) {
				throw new InvalidOperationException();
			}
			Area area = this;
			Area container = GetContainer();
			while (area.Definition.type != ElementKind.Root2) {
				ItemList siblings = area.Parent.ChildFrames;
				int index = siblings.items.IndexOf(area) - 1;
				while (index >= 0 && !siblings.items[index].Definition.collapsible)
					index--;
				if (index >= 0) {
					Area previous = siblings.items[index];
					return previous.Origin + DockingHelper.GetOffset(previous.Edges.End, previous.Metrics[previous.Edges.End]) + DockingHelper.GetOffset(container.Edges.Over, container.Metrics[container.Edges.Over]);
				}
				area = area.Parent;
			}
			return area.Origin + DockingHelper.GetOffset(area.Edges.Begin, area.Metrics[area.Edges.Begin]) + DockingHelper.GetOffset(container.Edges.Over, container.Metrics[container.Edges.Over]);
		}

		/// <summary>
		/// Only nested areas are handled: the sizer is computed with unbounded NaN sizes to get
		/// natural offsets, which fill any NaN middle size. Because the sizer is cached, this
		/// overwrites its Offsets.
		/// </summary>
		private void EnsureGridBounds(SideMap<FuzzyNumber> sizes, CellState state) {
			if (Definition.Nested) {
				SideMap<FuzzyNumber> bounds = new SideSet<FuzzyNumber>(new FuzzyNumber(double.NaN), new FuzzyNumber(double.NaN));
				var pos = CreateSizer(bounds);
				ComputeSizes(pos, bounds);
				if (double.IsNaN(sizes[Edges.Left].Middle)) {
					sizes[Edges.Left].Middle = pos.Offsets.GetSpan(Edges.Left);
				}
				if (double.IsNaN(sizes[Edges.Top].Middle)) {
					sizes[Edges.Top].Middle = pos.Offsets.GetSpan(Edges.Top);
				}
			}
		}

		/// <summary>
		/// Runs only on the first pass and needs the ColumnSet cached by CreateSizer. X offsets are
		/// added and Y offsets subtracted. The image's render bounds are mapped onto the offsets
		/// rect at that point. A NaN mapping means zero width or height and only logs, and an
		/// infinite rect is skipped.
		/// </summary>
		protected virtual void RenderImage() {
			if (Context.IsSecondPass)
				return;
			var unitPos = this.GetProperty<ColumnSet>(PropertyKey.Decoration, null);
			var renderFragment = unitPos.Offsets;
			Vector2D xy = Origin;
			xy.X += unitPos.Columns[Edges.Left].ComputeOffset(renderFragment, Metrics.edges, Edges.Left);
			xy.Y -= unitPos.Columns[Edges.Top].ComputeOffset(renderFragment, Metrics.edges, Edges.Top);
			var transformMatrix = AffineMatrix.CreateRectMapping(unitPos.Input.RenderBounds, renderFragment.InflateRect(xy, Edges));
			if (AffineMatrix.IsNaN(transformMatrix))
			{
				Output.Log.Warning(APLogWarningType.ImageNotFound, "Image has zero width or height and will be ignored.", Content);
			}
			else
			{
				BoundingRect rect = transformMatrix.Transform((IQuadrilateral)unitPos.Input.BBox).BBox;
				if (!BoundingRect.IsInfinite(rect))
				{
					Output.Dest.AppendContext(unitPos.Input.Dest, rect);
				}
			}
		}

		/// <summary>
		/// Same cast of Children as ChildFrames.
		/// </summary>
		[Inject]
		protected ItemList ChildAreas
		{
			get { return (ItemList)Children; }
		}

		/// <summary>
		/// Kept in the property bag under the Tooltip key rather than in a field; SizeRule below
		/// uses the Frame key the same way.
		/// </summary>
		[Children]
		protected SizeSpec? ForcedPosition
		{
			get { return this.GetNullableProperty<SizeSpec>(PropertyKey.Tooltip); }
			set { this.SetNullableProperty<SizeSpec>(PropertyKey.Tooltip, value); }
		}

		protected InlineBox SizeRule
		{
			get { return this.GetProperty<InlineBox>(PropertyKey.Frame, null); }
			set { this.SetProperty<InlineBox>(PropertyKey.Frame, value); }
		}

		/// <summary>
		/// On a first call it stores 1.147 times the parent's font size on the parent, so 10 gives
		/// 11.47. Later calls from any child of that parent read the stored value.
		/// </summary>
		protected virtual FuzzyValue ScaleFactor
		{
			get
			{
				FuzzyValue result = Parent.GetProperty<FuzzyValue>(PropertyKey.Corner, null);
				if (result == null)
				{
					Parent.SetProperty<FuzzyValue>(PropertyKey.Corner, FuzzyValue.Create(1.147 * Parent.Content.FontSize, FuzzyValue.ForcePriority, false));
				}
				return result;
			}
		}
	}
}
