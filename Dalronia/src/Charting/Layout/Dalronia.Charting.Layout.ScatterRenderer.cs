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
	/// Implements bubble chart form
	/// </summary>
	class ScatterRenderer : SeriesRenderer
	{
		/// <summary>
		/// Model along x axis
		/// </summary>
		RadarAxis xAxis;

		/// <summary>
		/// Model along y axis
		/// </summary>
		RadarAxis yAxis;

		/// <summary>
		/// The first linked axis maps x and the second maps y; both must be RadarAxis for Render to
		/// work.
		/// </summary>
		public ScatterRenderer( List<ChartSeries> rows, PlotContext plotArea, Dalronia.Publisher.Output.GraphicsContext output, 
			DocumentElement2 element, SeriesOptions options ) : base( rows, plotArea, output, element, options )
		{
			// Get models along axis
			xAxis = firstComponent as RadarAxis;
			yAxis = secondComponent as RadarAxis;
		}

		/// <summary>
		/// Chooses stroke color for point
		/// </summary>
		/// <param name="seriesIndex">series index</param>
		/// <param name="pointIndex">point index</param>
		/// <param name="stroke">set to true if it's legal to stroke same element</param>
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
		/// Chooses fill color for point
		/// </summary>
		/// <param name="seriesIndex">series index</param>
		/// <param name="pointIndex">point index</param>
		/// <param name="fill">set to true if it's legal to fill same element</param>
		public void ApplyFill( Int32 seriesIndex, Int32 pointIndex, out Boolean fill )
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

		public override void Render()
		{
			Int32 state = output.Save(); // Save previousState of graphics state

			// Enumerate chart blocks (charts)
			for( Int32 series = 0; series < rowCount; ++series )
			{
				// Enumerate chart points
				for( Int32 point = 0; 
					point < columnCount; ++point )
				{
					// Transform models to draw circle (x, y, r)
					Double x = xAxis.MapX( rows[ series ].GetFirstValue( point ) );
					Double y = yAxis.MapY( rows[ series ].GetSecondValue( point ) );
					Double radius = rows[ series ].GetThirdValue( point );

					// A point missing any of the three values is not drawn.
					if( !Double.IsNaN( x ) && !Double.IsNaN( y ) && !Double.IsNaN( radius ) )
					{
						Boolean fill;
						Boolean stroke;

						// Determine whether to stroke or fill this region
						ApplyFill( series, point, out fill );
						ApplyStroke( series, point, out stroke );

						// Draw region
						if( fill || stroke )
						{
							output.Circle( x, y, radius );
						}

						// Stroke or fill path
						if( fill && stroke )
						{
							// With both fill and stroke the path is closed before painting, as in
							// the base class helper.
							output.ClosePathFill();
						}
						else if( fill )
						{
							output.FillPath();
						}
						else if( stroke )
						{
							output.StrokePath();
						}
					}
				}
			}

			output.RestoreTo( state ); // Restore graphics state
		}
	}
}
