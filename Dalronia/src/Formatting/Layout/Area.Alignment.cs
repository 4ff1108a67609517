/*
 * Lays out and decorates an Area: it closes alignment stages, places line boxes across splits,
 * defers inline alignment, draws leaders, rules and underlines, and builds table border grids.
 * LayoutLines records in the cached SplitOptions the point index where its lines start, and
 * ApplySplitMarks later reads that index to mark which points are suppressed. ArrangeAligned
 * stores a StageState in AlignmentInfo and makes this area the container's ActiveStage. The next
 * ArrangeAligned under the same container first calls AlignContent on that earlier area, which
 * pushes the computed offset up through finalized parent stages. DrawDecorations consumes the
 * StageState and measured owner tracker that ArrangeAligned left behind.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalronia.Fonts;
using Dalronia.Formatting.Contents;
using Dalronia.Formatting.Contents.Positions;
using Dalronia.Annotations;
using Dalronia.Text;

namespace Dalronia.Formatting.Layout
{
	internal partial class Area : SplitStage.IStageOwner
	{
		/// <summary>
		/// Closes the box stage and then this area's stage, and shifts breakable children by the
		/// space left under the content. Example: a span of 100 and a content length of 60 give an
		/// offset of 40; align 1 halves it to 20, and align 2 keeps 40.
		/// </summary>
		public void ApplyAlignment(TableState state)
		{
			// The cursor width is prepended while the box stage is still open, so it is counted
			// before End closes that stage.
			state.Action.Context.current.current.Prepend ( state.Box.Cursor.Width, false ) ;
			state.Action.Context.End ( state.Box ) ;
			state.Action.Context.End ( this ) ;
			int align ;
			// While splitting, align is forced to 0, so no child is shifted and only Advance runs.
			if ( state.IsSplitting )
			{
				align = 0 ;
			}
			else
			{
				align = GetDisplayAlign ( ) ;
			}
			if ( align == 1 || align == 2 )
			{
				var offset = Metrics.edges.GetSpan ( Edges.Under ) - state.Action.Context.RootStage.current[ true, true ].GetLength ( 0d ) ;
				switch ( align )
				{
				case 1:
					offset /= 2.0d ;
					break ;
				case 2:
					break ;
				default:
					offset = 0 ;
					break ;
				}
				// Advance runs on both branches, and here it runs before the shift, so the offset
				// is computed from the lengths taken before advancing.
				state.Action.Context.Advance ( 0 ) ;
				if ( offset != 0d )
				{
					foreach ( Area child in Children )
					{
						if ( child.Definition.breakable )
						{
							child.Shift += offset ;
						}
					}
				}
			}
			else
			{
				state.Action.Context.Advance ( 0 ) ;
			}
		}

		/// <summary>
		/// Allowed only on Frame areas. The options are created once through CreateSplitInfo and
		/// cached in State, so later calls return the same instance.
		/// </summary>
		public SplitOptions SplitInfo { get { if ( Definition.type != ElementKind.Frame ) { throw new InvalidOperationException ( ) ; } return ( ( SplitOptions ) ( State ?? ( State = CreateSplitInfo ( ) ) ) ) ; } }
		protected virtual SplitOptions CreateSplitInfo()
		{
			return new SplitOptions ( ) ;
		}

		/// <summary>
		/// Renders line boxes one after another from start toward end, each on a cloned context.
		/// The loop relies on Render moving start forward, or on one of the flag exits below.
		/// </summary>
		public virtual FormatResult LayoutLines ( [ Inject ] CellState context, [ Inject ] LineContentPosition start, [ Children ] LineContentPosition end )
		{
			SplitOptions options = SplitInfo ;
			// The index of the last point present before any line of this run is added, which
			// ApplySplitMarks later reads as its first index.
			options.Index = context.Context.Points.Count - 1 ;
			context.Text = start.Layout ;
			SetProperty<TextData> ( PropertyKey.TextFormat, start.Layout ) ;
			int lineCount = 0 ;
			if ( start.IsBefore ( end ) )
			{
				do
				{
					var line = Content.Context.ResolveBox ( null, this, context, start, ElementKind.Root2 ) ;
					var lineContext = context.Clone ( false ) ;
					var result = line.Render ( lineContext, start, end ) ;
					if ( ( result & FormatResult.Placed ) != 0 && context.referenceMode == 0 )
					{
						// Lines are kept as child frames only when they are placed and the context
						// is not in a reference mode.
						ChildFrames.Add ( line ) ;
					}
					if ( ( result & FormatResult.Relayout ) != 0 )
					{
						lineCount ++ ;
						// Stops once the count of relayout lines passes TrailingLines +
						// LeadingLines - 2. Example: with 2 leading and 2 trailing lines the limit
						// is 2, so the third such line returns.
						if ( options.TrailingLines + options.LeadingLines - 2 < lineCount || !start.IsBefore ( end ) )
						{
							return result | FormatResult.Placed ;
						}
					}
					if ( ( result & FormatResult.ForcedBreak ) != 0 )
					{
						return result | FormatResult.Placed ;
					}
				}
				while ( start.IsBefore ( end ) ) ;
			}
			else
			{
				// When the range is empty and start holds no elements, start is moved to end so
				// the caller sees the range as consumed.
				if ( start.Elements.Count == 0 )
				{
					start.RetreatTo ( end ) ;
				}
			}
			return FormatResult.Completed | FormatResult.Placed ;
		}

		/// <summary>
		/// Marks the points added after options.Index as suppressed inside the leading and trailing
		/// bands and clears the mark elsewhere. State must already hold the SplitOptions set up by
		/// SplitInfo, as LayoutLines does.
		/// </summary>
		protected bool ApplySplitMarks ( [ Inject ] SplitStage paragraphStage, [ Inject ] CellState context )
		{
			if ( Definition.type != ElementKind.Frame )
			{
				throw new InvalidOperationException ( ) ;
			}
			if ( !ReferenceEquals ( this, paragraphStage.owner ) )
			{
				throw new ArgumentException ( "Wrong split stage.", "paragraphStage" ) ;
			}
			var options = ( SplitOptions ) State ;
			var first = options.Index ;
			var count = context.Context.Points.Count ;
			// Example: first 3, count 10, two leading and two trailing lines. i runs from 4 to 9,
			// i=4 is suppressed (below 5) and i=9 is suppressed (above 8), while 5 to 8 are
			// cleared. The result is 7 > 4, which is true.
			for ( int i = first + 1 ; i < count ; i ++ )
			{
				if ( i < first + options.LeadingLines || i > count - options.TrailingLines )
				{
					context.Context.Points [ i ].sizeMode.IsSuppressed = true ;
				}
				else
				{
					context.Context.Points [ i ].sizeMode.IsSuppressed = false ;
				}
			}
			return count - first > options.LeadingLines + options.TrailingLines ;
		}

		/// <summary>
		/// When no Alignment property is stored, the getter returns default(StageState).
		/// </summary>
		public StageState AlignmentInfo { get { return GetProperty<StageState> ( PropertyKey.Alignment, default(StageState) ) ; } set { SetProperty ( PropertyKey.Alignment, value ) ; } }

		/// <summary>
		/// The base version always throws, so any area that reaches ArrangeAligned must override
		/// it.
		/// </summary>
		protected virtual StageState CreateAlignmentInfo ( CellState context )
		{
			throw new InvalidOperationException ( ) ;
		}

		[Inject]
		public Area GetParent ( ElementKind kind )
		{
			var node = Parent ;
			while ( node != null && ( node.Definition.type != kind ) )
			{
				node = node.Parent ;
			}
			return node ;
		}

		[Inject]
		protected Area GetContainer ()
		{
			return GetParent ( ElementKind.Root2 ) ;
		}

		/// <summary>
		/// Consumes the whole range as one aligned unit. Alignment is deferred: the area that was
		/// active before is aligned first, now that its following content has been measured, and
		/// this area then becomes the container's active one.
		/// </summary>
		protected virtual FormatResult ArrangeAligned ( CellState context, LeafPosition start, LeafPosition end )
		{
			if ( start.IsBefore ( end ) )
			{
				// The container is dereferenced without a null check, so the area must have a
				// Root2 ancestor.
				var container = GetContainer ( ) ;
				if ( container.ActiveStage != null )
				{
					container.ActiveStage.AlignContent ( context ) ;
				}
				var info = AlignmentInfo = CreateAlignmentInfo ( context ) ;
				info.stage = context.Context.current ;
				// Begin prepends Left - Right at once. Inner and End prepend 0 here, and
				// AlignContent adds their real offset later. Trailing prepends Spacing.
				switch ( AlignmentInfo.Alignment )
				{
				case Edge.Begin:
					context.Context.current.current.Prepend ( info.Left - info.Right, false ) ;
					break ;
				case Edge.Inner:
				case Edge.End:
					context.Context.current.current.Prepend ( 0d, false ) ;
					break ;
				case Edge.Trailing:
					context.Context.current.current.Prepend ( info.Spacing, false ) ;
					break ;
				}
				start.RetreatTo ( end ) ;
				// For Middle mode outside a reference mode, the content is laid out again in a
				// separate tracker of unbounded width. DrawDecorations uses that tracker, kept in
				// info.Owner, as the leader step.
				if ( info.Mode == AxisAlignment.Middle && context.referenceMode == 0 )
				{
					var sequence = new SequentialPosition ( Content, ( List<ContentElement> ) ( object ) Content.Children4 ) ;
					var measureContext = context.Clone ( false ) ;
					measureContext.Context = new StageTracker ( double.PositiveInfinity, true ) ;
					measureContext.Context.Begin ( this, Edges.End ) ;
					FlowLayout ( measureContext, sequence, null, true ) ;
					measureContext.Context.End ( this ) ;
					measureContext.Context.Advance ( 0d ) ;
					info.Owner = measureContext.Context ;
				}
				// From here on, the next aligned area under this container will call AlignContent
				// on this one.
				container.ActiveStage = this ;
				// A pending relayout is reported with the Relayout flag instead of plain completion.
				if ( context.Context.NeedsRelayout )
				{
					return FormatResult.Relayout | FormatResult.Placed ;
				}
				return FormatResult.Completed | FormatResult.Placed ;
			}
			else
			{
				// An empty range returns Completed without Placed and leaves ActiveStage
				// unchanged.
				return FormatResult.Completed ;
			}
		}

		/// <summary>
		/// Computes the offset for Inner and End from the length measured since this area's stage
		/// was recorded. It then prepends that offset to the recorded stage and rebuilds the spans
		/// of its ancestors.
		/// </summary>
		protected virtual void AlignContent ( CellState context )
		{
			double offset ;
			switch ( AlignmentInfo.Alignment )
			{
			default:
				return ;
			case Edge.Inner:
				// Example: Left 100, measured total 40 and Right 20 give 100 - 20 - 10 = 70. A
				// negative result is clamped to 0, which the End case does not do.
				offset = AlignmentInfo.Left - context.Context.MeasureTotal ( 0d ) / 2.0d - AlignmentInfo.Right / 2.0d ;
				if ( offset < 0.0d )
				{
					offset = 0.0d ;
				}
				break ;
			case Edge.End:
				offset = AlignmentInfo.Left - context.Context.MeasureTotal ( 0d ) ;
				break ;
			case Edge.Trailing:
				return ;
			}
			var stage = AlignmentInfo.stage ;
			stage.current.Prepend ( offset, false ) ;
			// The walk goes up only while stages are finalized. Each step rebuilds the merged span
			// of the stage, then the leading span of every later sibling as a running sum, and
			// then the parent's current span.
			while ( stage.parent != null && stage.isFinalized )
			{
				stage.mergedValue = new QuadSpan ( stage.current, !( stage.side == stage.parent.side ) ) ;
				stage.mergedValue.Append ( stage.Get ( DockingHelper.Opposite ( stage.parent.side ), false ), true ) ;
				stage.mergedValue.Prepend ( stage.Get ( stage.parent.side, false ), false ) ;
				var total = new QuadSpan ( stage.leadingValue, false ) ;
				total.Prepend ( stage.mergedValue, false ) ;
				for ( int i = stage.parent.children.IndexOf ( stage ) + 1 ; i < stage.parent.children.Count ; i ++ )
				{
					stage.parent.children [ i ].leadingValue = new QuadSpan ( total, false ) ;
					total.Prepend ( stage.parent.children [ i ].mergedValue, false ) ;
				}
				stage.parent.current = total ;
				stage = stage.parent ;
			}
		}

		/// <summary>
		/// Draws the decoration of a Break area: a repeated leader for Middle, a single rule for
		/// Finish, and then a list underline when a style exists. Nothing is drawn on the second
		/// pass.
		/// </summary>
		private void DrawDecorations()
		{
			if ( Definition.type != ElementKind.Break )
			{
				throw new InvalidOperationException ( ) ;
			}
			if ( Context.IsSecondPass )
			{
				return ;
			}
			var info = GetProperty<StageState> ( PropertyKey.Alignment, default(StageState) ) ;
			switch ( info.Mode )
			{
			case AxisAlignment.Middle:
				double position = 0.0d ;
				// The step is the length measured by ArrangeAligned, unless a Baseline value is
				// set.
				var step = info.Owner.RootStage.current[ false, false ].GetLength ( 0d ) ;
				if ( !double.IsNaN ( info.Baseline ) )
				{
					step = info.Baseline ;
				}
				var start = 0.0d ;
				// start is how far the begin edge of the referenced box lies past this area's
				// begin edge. position then grows in whole steps until it reaches start, so
				// repetitions stay on a grid anchored at 0. Example: step 10 and start 23 give
				// position 30.
				if ( info.Box != null )
				{
					start = info.Box.Origin [ Edges.Begin ] + info.Box.Metrics [ Edges.Begin ] - Origin [ Edges.Begin ] - Metrics [ Edges.Begin ] ;
					while ( position < start )
					{
						position += step ;
					}
				}
				// Something is drawn only if at least one whole step fits before the end of the
				// span.
				if ( position + step - start < Metrics.edges.GetSpan ( Edges.End ) )
				{
					// A lone child of type 0 whose leader is a single character is drawn as one
					// shaped string of that character repeated, instead of being rendered again
					// and again.
					if ( ChildFrames.Count == 1 && ChildFrames [ 0 ].Definition.type == 0 && ChildFrames [ 0 ].Leader.ToString ( ).Length == 1 )
					{
						char symbol = ChildFrames [ 0 ].Leader.ToString ( ) [ 0 ] ;
						Vector2D location = Origin + DockingHelper.GetOffset ( Edges.Begin, Metrics [ Edges.Begin ] - ( position - start ) ) ;
						var text = new System.Text.StringBuilder ( ) ;
						for ( ; position + step - start < Metrics.edges.GetSpan ( Edges.End ) ; position += step )
						{
							text.Append ( symbol ) ;
						}
						var shaper = new TextShaper ( ) ;
						var first = shaper.LastNode ;
						shaper.AppendText ( text.ToString ( ), ChildFrames [ 0 ].Content.Style ) ;
						var last = shaper.LastNode ;
						shaper.BuildLayout ( 0, false, Output.Resources.Resources.FontManager ) ;
						Context.Output.Dest.IsRecording = true ;
						ChildFrames [ 0 ].FillBlack ( ) ;
						double width = last.Size * last.Entry.Font.Width ( WritingOrientation.Default ) * last.Position ;
						// Each glyph gets extra spacing of step minus its own width, so every copy
						// fills exactly one step, and the graphic width is step times the number
						// of copies.
						TextCursor.AssignSpacing ( step - width, first, last ) ;
						var graphic = Context.Output.Dest.ShowTextAt ( new TextSpan ( first, last ), location.X, location.Y, Edges.Mode ) ;
						graphic.Width = step * text.Length ;
					}
					else
					{
						// Otherwise the children are shifted to the first grid position and
						// rendered once per step, with their Shift growing by step after each
						// render.
						foreach ( Area child in Children )
						{
							child.Shift += position - start ;
						}
						var axis = WritingOrientation.Create ( 0, Edges.Mode ) ;
						for ( ; position + step - start < Metrics.edges.GetSpan ( Edges.End ) ; position += step )
						{
							foreach ( Area child in Children )
							{
								child.Render ( Origin, axis ) ;
								child.Shift += step ;
							}
						}
					}
				}
				break ;
			case AxisAlignment.Finish:
				// A 1x2 corner grid holds the start and end of the rule. Both corners carry the
				// same segment, so ResolveGrid joins them into one line across the area.
				var rule = new EdgeResolver [ 1, 2 ] ;
				var segment = new BorderDrawing.BorderSegment ( new Border ( info.Height4, info.Color, info.Fill, false ), 0.0d, Edges.Over, Edges, Edges.Over ) ;
				var ruleStart = Origin + DockingHelper.GetOffset ( Edges.Begin, Metrics [ Edges.Begin ] ) ;
				rule [ 0, 0 ] = new EdgeResolver ( ruleStart, SideSet<BorderDrawing.BorderSegment>.FromPairs ( Edges, null, null, null, segment ) ) ;
				var ruleEnd = Origin + DockingHelper.GetOffset ( Edges.End, Metrics [ Edges.End ] ) ;
				rule [ 0, 1 ] = new EdgeResolver ( ruleEnd, SideSet<BorderDrawing.BorderSegment>.FromPairs ( Edges, null, null, segment, null ) ) ;
				EdgeResolver.ResolveGrid ( rule, Edges, Output.Dest ) ;
				break ;
			}
			DecorationStyle style = CreateListStyle ( ) ;
			if ( style != null )
			{
				var container = GetContainer ( ) ;
				var painter = container.Painter ;
				// The offsets run from the container's begin edge to this area's begin edge, and
				// then onward by this area's span.
				var startOffset = container.Metrics [ container.Edges.Begin ] + container.Origin [ container.Edges.Begin ] - Metrics [ container.Edges.Begin ] - Origin [ container.Edges.Begin ] ;
				var endOffset = startOffset + Metrics.edges.GetSpan ( container.Edges.End ) ;
				if ( style.underline )
				{
					double fontSize = Content.FontSize, scale ;
					Font font = null ;
					// With exactly one child element, that element's size and font are used.
					// Otherwise, or when no font is found, the content's own style is used.
					if ( Content.Children4.Count == 1 )
					{
						foreach ( var element in Content.Children4 )
						{
							// Take just first element
							fontSize = element.FontSize ;
							font = Context.Output.Resources.Resources.FontManager.FindFont ( element.Style.FontDescriptor, 9, out scale ) ;
							break ;
						}
					}
					if ( font == null )
					{
						font = Context.Output.Resources.Resources.FontManager.FindFont ( Content.Style.FontDescriptor, 9, out scale ) ;
					}
					// Font metrics are scaled from font units to the font size. Example: a
					// position of -100 with 1000 units per em at size 12 gives -1.2.
					var underlinePosition = ( ( double ) ( font.UnderlinePosition ) / ( double ) ( font.UnitsPerEm ) ) * fontSize ;
					var underlineThickness = ( ( double ) ( font.UnderlineThickness ) / ( double ) ( font.UnitsPerEm ) ) * fontSize ;
					// When the style sets no colour, the current fill colour is used.
					var color = style.underlineColor ?? Output.Dest.GraphicsState.FillColor ;
					painter.AddPrimary ( startOffset, endOffset, underlinePosition, style.underlineStyle, underlineThickness, color, true ) ;
				}
			}
		}

		[Inject]
		protected CellGrid CellGrid { get { return ( ( CellGrid ) ( Children ) ) ; } }

		/// <summary>
		/// Builds a grid of corner resolvers for the rows shown in this fragment of the table,
		/// resolves and draws its borders, and then paints each cell of the head, body and foot
		/// rows.
		/// </summary>
		protected void LayoutGrid ( Vector2D origin, WritingOrientation rowAxis, WritingOrientation columnAxis )
		{
			var table = ( TableCollection ) Content.Children4 ;
			var grid = ( CellGrid ) Children ;
			// The rows shown are all head rows, grid.ColumnCount body rows starting at
			// grid.FirstColumn, and all foot rows. points holds one more corner than there are
			// rows and columns in each direction.
			var rowCount = table.HeadRows + grid.ColumnCount + table.FootRows ;
			var points = new EdgeResolver [ rowCount + 1, table.ColumnCount + 1 ] ;
			var axis = WritingOrientation.Create ( 0, Edges.Mode ) ;
			var topLeft = origin + DockingHelper.GetOffset ( axis.Begin, Metrics.Edges [ Edges.Begin ] ) + DockingHelper.GetOffset ( axis.Over, Metrics.Edges [ Edges.Over ] ) + DockingHelper.GetOffset ( axis.Over, CellGrid.Left ) ;
			var columnCount = table.ColumnCount ;
			// sourceRows maps each shown row to its table row. Example: 1 head row, 10 body rows,
			// 1 foot row, FirstColumn 4 and ColumnCount 3 give [0, 5, 6, 7, 11].
			var sourceRows = new int [ rowCount ] ;
			var headBoundary = - 1 ;
			var footBoundary = - 1 ;
			if ( table.HeadRows > 0 )
			{
				for ( int i = 0 ; i < table.HeadRows ; i ++ )
				{
					sourceRows [ i ] = i ;
				}
				headBoundary = table.HeadRows ;
			}
			var offset = table.HeadRows ;
			for ( int row = 0 ; row < grid.ColumnCount ; row ++ )
			{
				sourceRows [ offset + row ] = offset + grid.FirstColumn + row ;
			}
			offset += grid.ColumnCount ;
			if ( table.FootRows > 0 )
			{
				// footBoundary is the last body row shown and headBoundary is the first one. They
				// are passed to the interpolator as -1 and 1.
				footBoundary = offset - 1 ;
				for ( int row = 0 ; row < table.FootRows ; row ++ )
				{
					sourceRows [ row + offset ] = table.HeadRows + table.BodyRows + row ;
				}
			}
			SegmentInterpolator interpolate ;
			if ( table.FootMode == TableCollection.CellMode.Custom )
			{
				interpolate = new SegmentInterpolator ( BuildSideBorderLayout ) ;
			}
			else
			{
				interpolate = new SegmentInterpolator ( BuildSideBorderLayoutNoOffset ) ;
			}
			// Row heights come from grid.Previous for the head rows, from the grid itself for the
			// body rows, and from grid.Next for the foot rows, in display order.
			var heights = new double [ rowCount ] ;
			var index = 0 ;
			if ( table.HeadRows > 0 )
			{
				for ( int i = 0 ; i < grid.Previous.WidthCount ; i ++ )
				{
					heights [ index ++ ] = grid.Previous.GetWidth ( i ) ;
				}
			}
			for ( int i = 0 ; i < grid.ColumnCount ; i ++ )
			{
				heights [ index ++ ] = grid.GetWidth ( i + grid.FirstColumn ) ;
			}
			if ( table.FootRows > 0 )
			{
				for ( int i = 0 ; i < grid.Next.WidthCount ; i ++ )
				{
					heights [ index ++ ] = grid.Next.GetWidth ( i ) ;
				}
			}
			var rowStart = topLeft ;
			// These moves shift only the top corner row, because the rows below are measured from
			// topLeft through linePoint.
			if ( table.FootMode == TableCollection.CellMode.Default && table.RowSizes [ sourceRows [ 0 ] ].HasMinHeight )
			{
				if ( table.Borders [ Edges.Over ] != null )
				{
					rowStart.Move ( axis.Over, table.Borders [ Edges.Over ].Length / 2.0d ) ;
				}
				if ( sourceRows [ 0 ] == 0 )
				{
					rowStart.Move ( axis.Over, table.RowSizes [ sourceRows [ 0 ] ].MinHeight / 2.0d ) ;
				}
			}
			double leftInset = 0.0d ;
			if ( table.HeadMode == TableCollection.CellMode.Default )
			{
				leftInset = table.pageStyle.Spacing / 2.0d ;
			}
			double rightInset = 0.0d ;
			if ( table.RowSizes [ 0 ].HasMinHeight )
			{
				if ( table.HeadMode == TableCollection.CellMode.Default )
				{
					rightInset = table.pageStyle.Padding / 2.0d ;
					rightInset += table.RowSizes [ 0 ].Height / 2.0d ;
				}
				else
				{
					rightInset += table.RowSizes [ 0 ].Height / 2.0d ;
				}
			}
			var corner = rowStart ;
			corner.Move ( axis.End, leftInset ) ;
			// Corners are filled row by row and left to right. Each corner is built from the End
			// edge of its left neighbour and the Under edge of the corner above, with null on the
			// first row and first column.
			points [ 0, 0 ] = new EdgeResolver ( corner, interpolate ( null, null, table.pageStyle.HorizontalBorders [ sourceRows [ 0 ], 0 ], table.pageStyle.VerticalBorders [ sourceRows [ 0 ], 0 ], 0 ) ) ;
			for ( int column = 1 ; column < columnCount ; column ++ )
			{
				var point = rowStart ;
				point.Move ( axis.End, table.pageStyle.Offsets [ column ] ) ;
				points [ 0, column ] = new EdgeResolver ( point, interpolate ( points [ 0, column - 1 ] [ Edges.End ], null, table.pageStyle.HorizontalBorders [ sourceRows [ 0 ], column ], table.pageStyle.VerticalBorders [ sourceRows [ 0 ], column ], 0 ) ) ;
			}
			var topRight = rowStart ;
			topRight.Move ( axis.End, table.pageStyle.Offsets [ columnCount ] + rightInset ) ;
			// The last column gets no vertical border, since no cell lies past it.
			points [ 0, columnCount ] = new EdgeResolver ( topRight, interpolate ( points [ 0, columnCount - 1 ] [ Edges.End ], null, table.pageStyle.HorizontalBorders [ sourceRows [ 0 ], columnCount ], null, 0 ) ) ;
			var linePoint = topLeft ;
			for ( int row = 1 ; row < rowCount ; row ++ )
			{
				linePoint.Move ( axis.Under, heights [ row - 1 ] ) ;
				int boundary = 0 ;
				if ( row == headBoundary )
				{
					boundary = 1 ;
				}
				else if ( row == footBoundary )
				{
					boundary = - 1 ;
				}
				var rowFirst = linePoint ;
				rowFirst.Move ( axis.End, leftInset ) ;
				points [ row, 0 ] = new EdgeResolver ( rowFirst, interpolate ( null, points [ row - 1, 0 ] [ Edges.Under ], table.pageStyle.HorizontalBorders [ sourceRows [ row ], 0 ], table.pageStyle.VerticalBorders [ sourceRows [ row ], 0 ], boundary ) ) ;
				for ( int column = 1 ; column < columnCount ; column ++ )
				{
					var point = linePoint ;
					point.Move ( axis.End, table.pageStyle.Offsets [ column ] ) ;
					points [ row, column ] = new EdgeResolver ( point, interpolate ( points [ row, column - 1 ] [ Edges.End ], points [ row - 1, column ] [ Edges.Under ], table.pageStyle.HorizontalBorders [ sourceRows [ row ], column ], table.pageStyle.VerticalBorders [ sourceRows [ row ], column ], boundary ) ) ;
				}
				var rowLast = linePoint ;
				rowLast.Move ( axis.End, table.pageStyle.Offsets [ columnCount ] + rightInset ) ;
				points [ row, columnCount ] = new EdgeResolver ( rowLast, interpolate ( points [ row, columnCount - 1 ] [ Edges.End ], points [ row - 1, columnCount ] [ Edges.Under ], table.pageStyle.HorizontalBorders [ sourceRows [ row ], columnCount ], null, boundary ) ) ;
			}
			linePoint.Move ( axis.Under, heights [ heights.Length - 1 ] ) ;
			// The bottom line moves down by half the minimum height when the last shown row is the
			// row just before pageStyle.Index, and by half the bottom table border.
			if ( table.RowSizes [ sourceRows [ sourceRows.Length - 1 ] ].HasMinHeight )
			{
				if ( sourceRows [ sourceRows.Length - 1 ] == table.pageStyle.Index - 1 )
				{
					linePoint.Move ( axis.Under, table.RowSizes [ table.pageStyle.Index - 1 ].MinHeight / 2.0d ) ;
				}
				if ( table.Borders [ Edges.Under ] != null )
				{
					linePoint.Move ( axis.Under, table.Borders [ Edges.Under ].Length / 2.0d ) ;
				}
			}
			var nextRow = sourceRows [ sourceRows.Length - 1 ] + 1 ;
			var bottomLeft = linePoint ;
			bottomLeft.Move ( axis.End, leftInset ) ;
			// The bottom corners take their vertical borders from nextRow, the table row after the
			// last one shown, and get no horizontal border.
			points [ rowCount, 0 ] = new EdgeResolver ( bottomLeft, interpolate ( null, points [ rowCount - 1, 0 ] [ Edges.Under ], null, table.pageStyle.VerticalBorders [ nextRow, 0 ], 0 ) ) ;
			for ( int column = 1 ; column < columnCount ; column ++ )
			{
				var point = linePoint ;
				point.Move ( axis.End, table.pageStyle.Offsets [ column ] ) ;
				points [ rowCount, column ] = new EdgeResolver ( point, interpolate ( points [ rowCount, column - 1 ] [ Edges.End ], points [ rowCount - 1, column ] [ Edges.Under ], null, table.pageStyle.VerticalBorders [ nextRow, column ], 0 ) ) ;
			}
			var bottomRight = linePoint ;
			bottomRight.Move ( axis.End, table.pageStyle.Offsets [ columnCount ] + rightInset ) ;
			points [ rowCount, columnCount ] = new EdgeResolver ( bottomRight, interpolate ( points [ rowCount, columnCount - 1 ] [ Edges.End ], points [ rowCount - 1, columnCount ] [ Edges.Under ], null, null, 0 ) ) ;
			EdgeResolver.ResolveGrid ( points, Edges, Output.Dest ) ;
			ContentPainter paint ;
			if ( table.FootMode == TableCollection.CellMode.Default )
			{
				paint = new ContentPainter ( PaintBordersForColumn ) ;
			}
			else
			{
				paint = new ContentPainter ( PaintBordersWithSpan ) ;
			}
			rowStart = topLeft ;
			if ( table.HeadRows > 0 )
			{
				for ( int row = 0 ; row < table.HeadRows ; row ++ )
				{
					for ( int column = 0 ; column < table.ColumnCount ; column ++ )
					{
						// A cell is painted only from its own origin row and column, so a spanned
						// cell is drawn once. Head cells are fetched with ContentKind2.n5DC5 and
						// foot cells with ContentKind2.n7931.
						TableCollection.TableCell cell = table.GetCell ( row, column, ContentKind2.n5DC5 ) ;
						if ( cell != null && cell.Row == row && cell.Column == column )
						{
							paint ( cell, 0, CellGrid.Previous, rowStart ) ;
						}
					}
					rowStart.Move ( axis.Under, CellGrid.Previous.GetWidth ( row ) ) ;
				}
			}
			int firstRow = table.HeadRows ;
			for ( int row = grid.FirstColumn ; row < grid.FirstColumn + grid.ColumnCount ; row ++ )
			{
				for ( int column = 0 ; column < table.ColumnCount ; column ++ )
				{
					TableCollection.TableCell cell = table [ row, column ] ;
					if ( cell != null && cell.Row == row && cell.Column == column )
					{
						paint ( cell, firstRow, CellGrid, rowStart ) ;
					}
				}
				rowStart.Move ( axis.Under, CellGrid.GetWidth ( row ) ) ;
			}
			// Foot cells are painted with a first row that comes after all body rows, not only
			// after the ones shown.
			firstRow = table.HeadRows + table.BodyRows ;
			if ( table.FootRows > 0 )
			{
				for ( int row = 0 ; row < table.FootRows ; row ++ )
				{
					for ( int column = 0 ; column < table.ColumnCount ; column ++ )
					{
						TableCollection.TableCell cell = table.GetCell ( row, column, ContentKind2.n7931 ) ;
						if ( cell != null && cell.Row == row && cell.Column == column )
						{
							paint ( cell, firstRow, CellGrid.Next, rowStart ) ;
						}
					}
					rowStart.Move ( axis.Under, CellGrid.Next.GetWidth ( row ) ) ;
				}
			}
		}
	}
}
