/*
 * Draws line-type series in two stages. Render first draws each point's marker through the series'
 * PointFormats. DrawLines then strokes the connecting lines, followed by any per-point border
 * segments. Each axis maps a raw value to a drawing coordinate, and NaN marks a point with no
 * position. Output state is saved and restored around each stage, so colours set here do not carry
 * over to later drawing.
 */
namespace Dalronia.Charting.Layout
{
    using System.Collections.Generic;
    using Dalronia.Drawing.Colors;
    using Dalronia.Publisher.Output;
    using Dalronia.Publishing;

    internal class LineSeriesRenderer : SeriesRenderer
    {
        /// <summary>
        /// Maps first values to x through ToWidth.
        /// </summary>
        private RadarAxis horizontalAxis;

        /// <summary>
        /// Maps second values to y through ToHeight.
        /// </summary>
        private RadarAxis verticalAxis;

        public LineSeriesRenderer( List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions settings )
            : base( rows, plotArea, output, element, settings )
        {
            // Drawing dereferences both fields without checks, so both base components must be
            // RadarAxis instances; the as casts give null for any other type.
            horizontalAxis = FirstComponent as RadarAxis;
            verticalAxis = SecondComponent as RadarAxis;
        }

        /// <summary>
        /// A series gets its line only if it has an explicit line colour or has no markers. Border
        /// segments are drawn afterwards, so they sit over the plain lines.
        /// </summary>
        private void DrawLines()
        {
            int state = output.Save();
            for( int series = 0; series < rowCount; series++ )
            {
                // A series that has markers but no line colour gets no connecting line in this
                // pass.
                if( rows[series].LineColor != null || !rows[series].HasMarkers )
                {
                    // Without a line colour, the first series' style gives a shade varied by this
                    // series' index and the series count, so uncoloured series differ from each
                    // other.
                    output.SetStrokeColor( rows[series].LineColor ?? rows[0].Style.GetVariedColor( series, rowCount ) );
                    double x, y;
                    for( int point = 0; point < columnCount; point++ )
                    {
                        x = horizontalAxis.ToWidth( rows[series].GetFirstValue( point ) );
                        y = verticalAxis.ToHeight( rows[series].GetSecondValue( point ) );
                        // A point with either coordinate NaN adds nothing to the path, which
                        // leaves a gap.
                        if( !double.IsNaN( x ) && !double.IsNaN( y ) )
                        {
                            double previousX = double.NaN;
                            double previousY = double.NaN;
                            if( point > 0 )
                            {
                                previousX = horizontalAxis.ToWidth( rows[series].GetFirstValue( point - 1 ) );
                                previousY = verticalAxis.ToHeight( rows[series].GetSecondValue( point - 1 ) );
                            }
                            // A new subpath starts at the first point, at a point with its own
                            // marker, or after a point with no position, so gaps split the line
                            // instead of being bridged. For example, with values at points 0, 1
                            // and 3 and NaN at 2, point 3 finds a NaN previous x and starts afresh
                            // with MoveTo.
                            if( point == 0 || rows[series].HasPointMarker( point ) || double.IsNaN( previousX ) || double.IsNaN( previousY ) )
                            {
                                output.MoveTo( x, y );
                            }
                            else
                            {
                                // Otherwise the point continues the current subpath from the
                                // previous point.
                                output.SetPosition( x, y );
                            }
                        }
                    }
                    // One stroke per series paints all of its subpaths in the colour set above.
                    output.StrokePath();
                }
            }
            // Second pass: each segment whose end point has a border colour is drawn again, from
            // that point back to the previous one, in the border colour.
            for( int series = 0; series < rowCount; series++ )
            {
                // The loop starts at 1 because every segment needs a previous point.
                for( int point = 1; point < columnCount; point++ )
                {
                    if( rows[series].GetPointBorder( point ) != null )
                    {
                        output.SetStrokeColor( rows[series].GetPointBorder( point ) );
                        double x1 = horizontalAxis.ToWidth( rows[series].GetFirstValue( point ) );
                        double x0 = horizontalAxis.ToWidth( rows[series].GetFirstValue( point - 1 ) );
                        double y1 = verticalAxis.ToHeight( rows[series].GetSecondValue( point ) );
                        double y0 = verticalAxis.ToHeight( rows[series].GetSecondValue( point - 1 ) );
                        if( !double.IsNaN( x1 ) && !double.IsNaN( x0 )
                            && !double.IsNaN( y1 ) && !double.IsNaN( y0 ) )
                        {
                            output.MoveTo( x1, y1 );
                            output.SetPosition( x0, y0 );
                            output.StrokePath();
                        }
                    }
                }
            }
            // Restores the state saved at the start of DrawLines, dropping the stroke colours set
            // by both passes.
            output.RestoreTo( state );
        }

        /// <summary>
        /// Markers are drawn first and lines second, so the lines are painted on top of the
        /// markers.
        /// </summary>
        public override void Render()
        {
            int state = output.Save();
            for( int series = 0; series < rowCount; series++ )
            {
                for( int point = 0; point < columnCount; point++ )
                {
                    double x = horizontalAxis.ToWidth( rows[series].GetFirstValue( point ) );
                    double y = verticalAxis.ToHeight( rows[series].GetSecondValue( point ) );
                    if( !double.IsNaN( x ) && !double.IsNaN( y ) )
                    {
                        // Points without a position get no marker.
                        rows[series].PointFormats.Draw( x, y, point, series, output, rowCount );
                    }
                }
            }
            // DrawLines saves and restores its own state inside the state saved here.
            DrawLines();
            output.RestoreTo( state );
        }
    }
}
