/*
 * Draws a chart group as rectangles, one per series value, laid out as one group per point index
 * with one bar slot per series inside it. The constructor reads the gap width, the overlap,
 * whether series lines are present and their color. Render derives the bar width from the plot
 * width, then draws clustered, stacked or percent-stacked bars. The stacked forms first compute
 * corner pairs keyed by (series, point), optionally draw series lines through them, and then paint
 * the rectangles; the clustered form paints each bar as it goes. Missing values and points with a
 * label still take their slot, so positions stay aligned.
 */
using System;
using System.Collections.Generic;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher.Output;
using Dalronia.Xml;
using Dalronia.Publishing;

namespace Dalronia.Charting.Layout
{
	/// <summary>
	/// Implements bar chart and column chart form
	/// </summary>
	internal class StackedBarRenderer : SeriesRenderer
	{
		/// <summary>
		/// Black unless the series-line color node is present.
		/// </summary>
		Dalronia.Drawing.Colors.ColorValue seriesLineColor = 
			new Dalronia.Drawing.Colors.ColorValue( SRgbColorSpace.Instance, new Double[]{ 0.0f, 0.0f, 0.0f } );

		/// <summary>
		/// Read as a percent of bar width; the constructor divides it by 200 into a per-side
		/// fraction, so the default 150 becomes 0.75.
		/// </summary>
		Double gapWidth = 150.0;

		Double groupWidth;
		Double barWidth;
		/// <summary>
		/// The fraction of a bar width that neighboring bars share, read as a percent and divided
		/// by 100.
		/// </summary>
		Double overlap;

		Boolean hasSeriesLines;

		public StackedBarRenderer( List<ChartSeries> rows, PlotContext plotArea, Dalronia.Publisher.Output.GraphicsContext output,
			DocumentElement2 element, SeriesOptions seriesOptions ) : base( rows, plotArea, output, element, seriesOptions )
		{
			DocumentElement2 gapNode = element.FindChild( 318769424 );
			DocumentElement2 overlapNode = element.FindChild( 318770971 );
			DocumentElement2 seriesLinesNode = element.FindChild( 318771811 );
			DocumentElement2 seriesLineColorNode = element.SelectSingleNode( 
				new Int32[]{ 318771811, 318772163, 620760123, 620761939 } );

			if( seriesLinesNode != null )
			{
				hasSeriesLines = true;
			}

			if( seriesLineColorNode != null )
			{
				// The color is parsed with the first series' style, so a color node needs at least
				// one series.
				seriesLineColor = rows[ 0 ].Style.ParseColor( seriesLineColorNode );
			}

			// An unparseable value makes TryParse write 0, so the default is restored explicitly.
			if( gapNode != null && !Double.TryParse( gapNode.Attributes[ 5856 ].ToString(), out gapWidth ) )
			{
				gapWidth = 150.0;
			}

			if( overlapNode != null && !Double.TryParse( overlapNode.Attributes[ 5856 ].ToString(), out overlap ) )
			{
				overlap = 0.0;
			}

			overlap /= 100.0;

			gapWidth /= 200.0;
		}

		
		/// <summary>
		/// Sets the fill from the point's ResolveColor result; a null color means no fill.
		/// </summary>
		void ApplyFill( Int32 seriesIndex, Int32 pointIndex, out Boolean fill )
		{
			Dalronia.Drawing.Colors.ColorValue color = rows[ seriesIndex ].ResolveColor( pointIndex );

			if( color != null )
			{
				fill = true;

				output.SetFillColor( color );
			}
			else
				fill = false;
		}

		/// <summary>
		/// Sets the stroke from the point's ResolveFill result; a null color means no stroke.
		/// </summary>
		void ApplyStroke( Int32 seriesIndex, Int32 pointIndex, out Boolean stroke )
		{
			Dalronia.Drawing.Colors.ColorValue color = rows[ seriesIndex ].ResolveFill( pointIndex );

			if( color != null )
			{
				stroke = true;

				output.SetStrokeColor( color );
			}
			else
				stroke = false;
		}
		/// <summary>
		/// Paints the stacked rectangles from stored corners; a point with no corners stored (a
		/// missing value, a skipped point or an all-zero percent group) is not painted.
		/// </summary>
		void drawRectAndConnect( Dictionary<KeyValuePair<Int32, Int32>, Vector2D> lowerCorners, 
			Dictionary<KeyValuePair<Int32, Int32>, Vector2D> upperCorners )
		{
			for( Int32 column = 0; column < columnCount; column++ )
			{
				for( Int32 row = 0; row < rowCount; row++ )
				{
					// Lower and upper corners are always stored together, so a key present here is
					// also present in upperCorners.
					if( lowerCorners.ContainsKey( new KeyValuePair<Int32, Int32>( row, column ) ) )
					{
						//column is gap id, row id of element in the gap

						Boolean fill = false;
						Boolean stroke = false;

						ApplyFill( row, column, out fill );

						ApplyStroke( row, column, out stroke );

						KeyValuePair<Int32, Int32> cords = new KeyValuePair<int, int>( row, column );

						if( fill || stroke )
						{
							// Passes the two opposite corners of the segment.
							output.Rect(
								lowerCorners[ cords ].X,
								lowerCorners[ cords ].Y,
								upperCorners[ cords ].X, 
								upperCorners[ cords ].Y );
						}

						Fill_Stroke( fill, stroke );
					}
				}
			}
		}
		/// <summary>
		/// Connects the consecutive drawn segments of one series across groups in the series-line
		/// color, and puts the previous stroke color back afterwards. Groups with no segment for
		/// the series are bridged, because previous keeps the last segment found.
		/// </summary>
		void DrawSeriesLines( Dictionary<KeyValuePair<Int32, Int32>, Vector2D> lowerCorners, 
			Dictionary<KeyValuePair<Int32, Int32>, Vector2D> upperCorners )
		{
			Dalronia.Drawing.Colors.ColorValue previousColor = output.GraphicsState.StrokeColor; // Save color to return at the end
			output.SetStrokeColor( seriesLineColor );

			for( int row = 0; row < rowCount; row++ )
			{
				var previous = new KeyValuePair<int,int>( -1, -1 );

				for( Int32 column = 0; 
					column >= 0 && column < columnCount;
					column++ )
				{
					if( lowerCorners.ContainsKey( new KeyValuePair<int, int>( row, column ) ) )
					{
						var cords = new KeyValuePair<int, int>( row, column ); //current cords

						if( previous.Key != -1 )
						{
							// The line runs from the right edge of the earlier segment to the left
							// edge of the current one, at the outer end of each: the lower Y for a
							// negative value, the upper Y otherwise.
							Double startX = upperCorners[ previous ].X;
							Double endX = lowerCorners[ cords ].X;
							Double startY = rows[ previous.Key ][ previous.Value ] < 0.0 ?
								 lowerCorners[ previous ].Y : upperCorners[ previous ].Y;
							Double endY = rows[ cords.Key ][ cords.Value ] < 0.0 ?
								lowerCorners[ cords ].Y : upperCorners[ cords ].Y;

							output.MoveTo( startX, startY );
							output.SetPosition( endX, endY );
						}

						output.StrokePath();

						previous = cords;
					}
				}
			}

			output.SetStrokeColor( previousColor );
		}
		void DrawClustered()
		{
			Double position = 0.0;

			// The baseline is where value 0 maps, clamped into the range 0 to plotArea.Height.
			Double baseline = ValueAxis.MapY( 0.0 );

			baseline = Math.Min( baseline, plotArea.Height );
			baseline = Math.Max( baseline, 0.0 );

			for( Int32 column = 0; column < columnCount; column++ )
			{
				position += barWidth * gapWidth;

				for( Int32 row = 0; row < rowCount; row++ )
				{
					Double value = rows[ row ][ column ];

					// A NaN value or a point with a label draws nothing, but the position below
					// still advances, which keeps later bars in their slots.
					if( !Double.IsNaN( value ) && !rows[ row ].HasPointLabel( column ) )
					{
						//column is column number
						//row is bar number inside column

						Boolean fill = false;
						Boolean stroke = false;

						ApplyFill( row, column, out fill );

						ApplyStroke( row, column, out stroke );

						Double top = ValueAxis.MapY( value );

						Double left = Math.Min( position + barWidth, position );
						Double right = Math.Max( position, position + barWidth );
						
						if( fill || stroke )
						{
							// Each bar spans from the baseline to the mapped value, so a negative
							// value gives a bar below the baseline.
							output.Rect( left, baseline, right, top );
						}

						Fill_Stroke( fill, stroke );
					}

					// Each series slot moves the position by the bar width less the shared
					// overlap.
					position += ( 1.0 - overlap ) * barWidth;
				}

				position += barWidth * ( gapWidth + overlap );
			}
		}
		void DrawStacked()
		{
			Double position = 0.0;
			var lowerCorners = new Dictionary<KeyValuePair<Int32, Int32>, Vector2D>();
			var upperCorners = new Dictionary<KeyValuePair<Int32, Int32>, Vector2D>();

			Double baseline = ValueAxis.MapY( 0.0 );
			baseline = Math.Min( baseline, plotArea.Height );
			baseline = Math.Max( baseline, 0.0 );
			
			for( Int32 column = 0; column < columnCount; column++ )
			{
				// Positive and negative values stack separately from the baseline, each with its
				// own running top.
				Double negativeTop = baseline;
				Double positiveTop = baseline;
				position += barWidth * gapWidth;

				for( Int32 row = 0; row < rowCount; row++ )
				{
					Double value = rows[ row ][ column ];

					if( !Double.IsNaN( value ) && !rows[ row ].HasPointLabel( column ) )
					{
						KeyValuePair<Int32, Int32> cords = 
							new KeyValuePair<int, int>( row, column );

						Double top = ValueAxis.MapY( value );

						Double left = Math.Min( position + barWidth, position );
						Double right = Math.Max( position, position + barWidth );

						Vector2D lower;
						Vector2D upper;

						// Example: with a baseline of 100, a value mapping to 130 makes a segment
						// from 100 to 130 and raises positiveTop to 130, and a next value mapping
						// to 120 stacks from 130 to 150. A negative value mapping to 80 makes a
						// segment from 80 to 100 and lowers negativeTop to 80.
						if( value < 0.0 )
						{
							lower = new Vector2D( left, negativeTop - ( baseline - top ) );
							upper = new Vector2D( right, negativeTop );
							negativeTop -= ( baseline - top );
						}

						else
						{
							lower = new Vector2D( left, positiveTop );
							upper = new Vector2D( right, positiveTop + ( top - baseline ) );
							positiveTop += ( top - baseline );
						}

						lowerCorners[ cords ] = lower;
						upperCorners[ cords ] = upper;
					}

					position += ( 1.0 - overlap ) * barWidth;
				}

				position += barWidth * ( gapWidth + overlap );
			}

			// Series lines are drawn before the rectangles, so the rectangles paint over them.
			if( hasSeriesLines )
			{
				DrawSeriesLines( lowerCorners, upperCorners );
			}

			drawRectAndConnect( lowerCorners, upperCorners );
		}
		void DrawPercentStacked()
		{
			Double position = 0.0;
			var lowerCorners = new Dictionary<KeyValuePair<Int32, Int32>, Vector2D>();
			var upperCorners = new Dictionary<KeyValuePair<Int32, Int32>, Vector2D>();

			Double baseline = ValueAxis.MapY( 0.0 );

			baseline = Math.Min( baseline, plotArea.Height );
			baseline = Math.Max( baseline, 0.0 );

			Double maxHeight = plotArea.Height;

			for( Int32 column = 0; column < columnCount; column++ )
			{
				Double positiveTop = baseline;
				Double negativeTop = baseline;
				position += barWidth * gapWidth;

				// The first pass sums the absolute values of the drawable points in this group.
				Double total = 0.0;

				for( Int32 row = 0; row < rowCount; row++ )
				{
					Double value = rows[ row ][ column ];

					if( !Double.IsNaN( value ) && !rows[ row ].HasPointLabel( column ) )
					{
						total += Math.Abs( value );
					}
				}

				// An empty or all-zero group is skipped, and the position advances by the rest of
				// the group's width so later groups stay aligned.
				if( total == 0.0 )
				{
					position += ( 1.0 - overlap ) * barWidth * rowCount + barWidth * ( gapWidth + overlap );
					continue;
				}

				// The height the axis gives to 100, split among the points by their share of the
				// total. Example: values 30, -10 and 60 give a total of 100; with a fullHeight of
				// 200 they take 60 up, 20 down and 120 up.
				Double fullHeight = ValueAxis.MapY( 100.0 ) - ValueAxis.MapY( 0.0 );

				for( Int32 row = 0; row < rowCount; row++ )
				{
					Double value = rows[ row ][ column ];

					if( !Double.IsNaN( value ) && !rows[ row ].HasPointLabel( column ) )
					{
						Double share = Math.Abs( value ) / total;
						Double left = Math.Min( position + barWidth, position );
						Double right = Math.Max( position, position + barWidth );

						KeyValuePair<Int32, Int32> cords = new KeyValuePair<int, int>( row, column );

						Vector2D lower;
						Vector2D upper;

						Double segmentHeight = fullHeight * share;

						// Zero goes to the negative branch with zero height. Upward segments are
						// clipped at the plot height and downward ones at 0.
						if( value > 0.0 )
						{
							lower = new Vector2D( left, Math.Min( positiveTop, maxHeight ) );
							upper = new Vector2D( right, Math.Min( segmentHeight + positiveTop, maxHeight ) );
							positiveTop += segmentHeight;
						}

						else
						{
							lower = new Vector2D( left, Math.Max( 0.0, negativeTop - segmentHeight ) );
							upper = new Vector2D( right, Math.Max( 0.0, negativeTop ) );
							negativeTop -= segmentHeight;
						}

						lowerCorners[ cords ] = lower;
						upperCorners[ cords ] = upper;
					}

					position += ( 1.0 - overlap ) * barWidth;
				}

				position += barWidth * ( gapWidth + overlap );
			}

			if( hasSeriesLines )
			{
				DrawSeriesLines( lowerCorners, upperCorners );
			}

			drawRectAndConnect( lowerCorners, upperCorners );
		}
		public override void Render()
		{
			// The graphics state is saved here and restored after drawing, around all the per-bar
			// color changes.
			Int32 state = output.Save();

			// Example: a width of 600 with 3 groups gives a groupWidth of 200. With gap 0.75, no
			// overlap and 2 series the divisor is 1.5 + 2 = 3.5, so barWidth is about 57.14. Per
			// group, the gap before, the series slots and the gap after add back up to groupWidth:
			// 42.86 + 114.29 + 42.86 = 200.
			groupWidth = plotArea.Width / columnCount;

			barWidth = groupWidth /
				  ( 2.0 * gapWidth + ( 1.0 - overlap ) * rowCount + overlap );

			// Layouts not listed here draw nothing.
			switch( options.Layout )
			{
				case ValueMode.Default:
				case ValueMode.Clustered:
				case ValueMode.Line:
					DrawClustered();
					break;

				case ValueMode.Percent:
					DrawPercentStacked();
					break;

				case ValueMode.Stacked:
					DrawStacked();
					break;
			}

			output.RestoreTo( state );
		}
	}
}
