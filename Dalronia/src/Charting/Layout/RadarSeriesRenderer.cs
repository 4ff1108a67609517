/*
 * Draws radar series around the plot centre. Render first turns each non-NaN value into a position
 * keyed by series and point. For each series it then optionally fills the polygon and strokes the
 * outline, and when the anchor setting is not Filled it draws point markers last. Each radius
 * comes from ScaleRadius against the value axis, and the angle steps evenly through the category
 * count. Output state is saved at the start and restored at the end.
 */
namespace Dalronia.Charting.Layout
{
    using System;
    using System.Collections.Generic;
    using Dalronia.Drawing.Colors;
    using Dalronia.Publisher.Output;
    using Dalronia.Publishing;

    internal class RadarSeriesRenderer : SeriesRenderer
    {
        /// <summary>
        /// Taken from the options' Anchor. TextMode.Filled selects filled polygons, line width 1
        /// and no markers; any other value gives width 2 and markers.
        /// </summary>
        private TextMode mode;

        public RadarSeriesRenderer( List<ChartSeries> rows, PlotContext plotArea, GraphicsContext output, DocumentElement2 element, SeriesOptions settings )
            : base( rows, plotArea, output, element, settings )
        {
            mode = settings.Anchor;
        }

        /// <summary>
        /// ScaleMin maps to the centre and ScaleMax to half the plot height. For example, with min
        /// 0, max 100 and height 300, the value 50 gives 50 / 100 * 300 / 2 = 75. Values below the
        /// minimum give a negative radius, which puts the point on the opposite side.
        /// </summary>
        private double ScaleRadius( double value )
        {
            return ( value - ValueAxis.ScaleMin ) / Math.Abs( ValueAxis.ScaleMin - ValueAxis.ScaleMax ) * plotArea.Height / 2;
        }

        /// <summary>
        /// Sets the stroke colour only when ResolveFill returns one and reports that through found.
        /// When it returns null, the previous stroke colour stays in place.
        /// </summary>
        private void SetPointStroke( int series, int point, out bool found )
        {
            ColorValue color = rows[series].ResolveFill( point );

            if( color != null )
            {
                found = true;
                output.SetStrokeColor( color );
            }
            else
            {
                found = false;
            }
        }

        /// <summary>
        /// found reports whether ResolveColor returned a colour for the point. The fill colour left
        /// set on return is the series' Color when non-null, and otherwise the style's varied
        /// colour for the series order.
        /// </summary>
        private void ApplyFillColor( int series, int point, out bool found )
        {
            ColorValue color = rows[series].ResolveColor( point );

            if( color != null )
            {
                found = true;
                output.SetFillColor( color );
            }
            else
            {
                found = false;
            }
            output.SetFillColor( rows[series].Style.GetVariedColor( rows[series].SeriesOrder, rowCount ) );

            if( rows[series].Color != null )
                output.SetFillColor( rows[series].Color );
        }

        public override void Render()
        {
            int state = output.Save();
            // Each category gets an equal share of the circle; with 5 categories the step is 72
            // degrees.
            double step = 2 * Math.PI / columnCount;
            double angle = 0;
            double centerX = plotArea.Width / 2, centerY = plotArea.Height / 2;
            output.SetLineWidth( mode == TextMode.Filled ? 1 : 2 );

            // Keyed by (series, point). A NaN value gets no entry, and both drawing passes treat a
            // missing key as a gap.
            Dictionary<KeyValuePair<int, int>, Vector2D> points = new Dictionary<KeyValuePair<int, int>, Vector2D>();
            for( int series = 0; series < rowCount; series++ )
            {
                // Starting at -π puts point 0 at (centerX, centerY + radius), the spot that the
                // outline's closing segment targets. The angle decreases by one step per category.
                angle = -Math.PI;
                for( int point = 0; point < columnCount; point++ )
                {
                    // The angle still advances past a NaN value, so later points keep their own
                    // category's direction.
                    if( double.IsNaN( rows[series][point] ) )
                    {
                        angle -= step;
                        continue;
                    }
                    double radius = ScaleRadius( rows[series][point] );
                    double x = radius * Math.Sin( angle );
                    double y = -radius * Math.Cos( angle );
                    x += centerX;
                    y += centerY;
                    Vector2D position = new Vector2D( x, y );
                    points[new KeyValuePair<int, int>( series, point )] = position;
                    angle -= step;
                }
            }

            // The previousPresent flag is not reset per series, so a gap at the end of one series
            // carries over to the next.
            for( int series = 0; series < rowCount; series++ )
            {
                bool lineStart = true, previousPresent = true;
                if( mode == TextMode.Filled )
                {
                    bool filled;
                    // The fill colour is decided once per series, from point 0.
                    ApplyFillColor( series, 0, out filled );
                    // Missing points are skipped, so the polygon joins the neighbours on either
                    // side of a gap.
                    for( int point = 0; point < columnCount; point++ )
                    {
                        Vector2D position;

                        if( points.TryGetValue( new KeyValuePair<int, int>(  series, point ), out position ) )
                        {
                            if( lineStart == true )
                            {
                                output.MoveTo( position );
                                lineStart = false;
                            }
                            else
                            {
                                output.LineTo( position );
                            }
                        }
                    }
                    // The polygon is filled only when point 0 resolved its own colour.
                    if( filled == true )
                        output.FillPath();
                }
                // The previousPresent flag carries over from the fill pass. The lineStart flag is
                // reset here, so the outline's first point always gets MoveTo.
                lineStart = true;
                // Series with an overlay get no outline here.
                if( rows[series].HasOverlay == false )
                {
                    for( int point = 0; point < columnCount; point++ )
                    {
                        Vector2D position;

                        KeyValuePair<int, int> pair = new KeyValuePair<int, int>( series, point );
                        bool stroked;
                        // The stroke colour is refreshed at every point, so each stroked segment
                        // takes the colour of the point it ends at.
                        SetPointStroke( series, point, out stroked );
                        if( points.TryGetValue( pair, out position ) )
                        {
                            // A new subpath begins at the first placed point, after a gap, or at a
                            // point with its own marker.
                            if( lineStart == true || previousPresent == false || rows[series].HasPointMarker( point ) )
                            {
                                output.MoveTo( position );
                                lineStart = false;
                            }
                            else if( stroked == true )
                            {
                                // Each segment is stroked on its own and the pen moved back to its
                                // end, so the next segment can use a different colour.
                                output.LineTo( position );
                                output.StrokePath();
                                output.MoveTo( position );
                            }
                            previousPresent = true;
                        }
                        else
                        {
                            previousPresent = false;
                        }
                    }
                    // Closes the outline from the last position back to point 0's spot, in point
                    // 0's colour, but only when point 0 has a value and resolves a colour.
                    if( double.IsNaN( rows[series][0] ) == false )
                    {
                        bool closing;
                        SetPointStroke( series, 0, out closing );
                        if( closing == true )
                        {
                            output.SetPosition( centerX, ScaleRadius( rows[series][0] ) + centerY );
                            output.StrokePath();
                        }
                    }
                }
            }
            // Markers come after all outlines, so they sit on top of every series' lines.
            if( mode != TextMode.Filled )
            {
                for( int series = 0; series < rowCount; series++ )
                {
                    for( int point = 0; point < columnCount; point++ )
                    {
                        Vector2D position;
                        if( points.TryGetValue( new KeyValuePair<int, int>( series, point ), out position ) )
                            rows[series].PointFormats.Draw( position.X, position.Y, point, series, output, rowCount );
                    }
                }
            }
            output.RestoreTo( state );
        }
    }
}
