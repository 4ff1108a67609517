/*
 * Builds GDI+ gradient brushes from a gradient colour. The constructor optionally fits the
 * gradient to bounds, which for axial gradients also yields a Blend, and keeps the resulting
 * colour space, alpha and transform. CreateBrush composes those transforms with the Graphics and
 * page matrices and makes a PathGradientBrush for radial gradients or a LinearGradientBrush
 * otherwise. BuildBlend turns the merged colour stops into a ColorBlend of sRGB colours that all
 * share this paint's alpha.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing.Drawing2D;
using System.Drawing;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using StopList = System.Collections.Generic.IList<Dalronia.Drawing.Colors.ColorStop>;
using System.Collections;

namespace Dalronia.Drawing.Gdi
{
    class ShadingPaint
    {
        /// <summary>
        /// Set only by the axial branch of the constructor when bounds are given; null otherwise.
        /// </summary>
        readonly Blend blend;
        readonly GradientColorSpace colorSpace;
        readonly double alpha;
        readonly AffineMatrix transform;
        readonly ToSRgbConverter converter = new ToSRgbConverter();

        public ShadingPaint(GradientColor color, AffineMatrix matrix, BoundingRect bounds)
        {
            if (bounds != null)
            {
                // Radial gradients are fitted through the bounds viewed as a quadrilateral; axial
                // ones also produce the Blend used later in CreateBrush.
                if (((GradientColorSpace)color.ColorSpace).End.IsRadial)
                    color = color.Apply((IQuadrilateral)bounds, GradientColor.Converter);
                else
                    color = color.Apply(bounds, GradientColor.Converter, out blend);
            }

            colorSpace = (GradientColorSpace)color.ColorSpace;
            alpha = color.Alpha;
            transform = matrix;
        }

        /// <summary>
        /// Walks the stops in order, or from last to first with positions mirrored as 1 - position
        /// when reverse is set. Each colour is converted to sRGB and given alpha 255 times this
        /// paint's alpha, e.g. 0.5 gives 127. A stop whose two colours differ and that is not the
        /// final one in walking order emits both, the second 0.0005 further on, giving a near-hard
        /// step.
        /// </summary>
        ColorBlend BuildBlend(StopList stops, bool reverse)
        {
            var positions = new ArrayList();
            var colors = new ArrayList();

            if (reverse)
            {
                ColorStop previous = null;
                for (var index = stops.Count - 1; index > -1; index--)
                {
                    var stop = stops[index];

                    if (previous != null)
                    {
                        // When this stop sits on the previous one and the last two positions
                        // already lie within 0.001, the last colour is overwritten, with Color in
                        // this reverse walk and Out in the forward one, instead of adding a third
                        // point at the same place.
                        if (Math.Abs(previous.Position - stop.Position) < .001 && positions.Count > 1 && Math.Abs((float)(positions[positions.Count - 1]) - (float)(positions[positions.Count - 2])) < .001)
                            colors[colors.Count - 1] = Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color));
                        else
                        {
                            // Mirroring puts stop 0 at position 1, which GDI+ path gradients paint
                            // at the centre point, here the transformed start point.
                            positions.Add((float)(1 - stop.Position));
                            if (stop.Color != null && stop.Out != null && !stop.Color.Equals(stop.Out) && index > 0)
                            {
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out)));
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color)));
                            positions.Add((float)(1 - stop.Position + .0005));
                            }
                            else if (stop.Color == null)
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out)));
                            else
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color)));
                        }
                    }
                    else
                    {
                        // The first stop walked contributes one colour, the one facing into the
                        // gradient: Color here, Out in the forward walk.
                        colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color)));
                        positions.Add((float)(1 - stop.Position));
                    }
                    previous = stop;
                }
            }
            else
            {
                ColorStop previous = null;
                for (var index = 0; index < stops.Count; index++)
                {
                    var stop = stops[index];

                    if (previous != null)
                    {
                        if (Math.Abs(previous.Position - stop.Position) < .001 && positions.Count > 1 && Math.Abs((float)(positions[positions.Count - 1]) - (float)(positions[positions.Count - 2])) < .001)
                            colors[colors.Count - 1] = Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out));
                        else
                        {
                            positions.Add((float)stop.Position);
                            // Forward order emits Color at the position and Out just after, e.g. a
                            // red-in, blue-out stop at 0.4 gives red at 0.4 and blue at 0.4005.
                            if (stop.Color != null && stop.Out != null && !stop.Color.Equals(stop.Out) && index < stops.Count - 1)
                            {
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color)));
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out)));
                            positions.Add((float)stop.Position + .0005f);
                            }
                            else if (stop.Out == null)
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Color)));
                            else
                                colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out)));
                        }
                    }
                    else
                    {
                        colors.Add(Color.FromArgb((int)(255.0 * alpha), converter.ToColor(stop.Out)));
                        positions.Add((float)stop.Position);
                    }
                    previous = stop;
                }
            }

            // Drops the middle of any three equal neighbouring colours and steps back to recheck;
            // colours A, A, A, B at 0, 0.3, 0.6, 1 become A, A, B at 0, 0.6, 1.
            for (int i = 0; i < positions.Count - 2; i++)
                if (((Color)colors[i]).Equals(colors[i + 1]))
                    if (((Color)colors[i]).Equals(colors[i + 2]))
                    {
                        colors.RemoveAt(i + 1);
                        positions.RemoveAt(i + 1);
                            i--;
                    }

            var result = new ColorBlend(positions.Count);
            positions.CopyTo(result.Positions);
            colors.CopyTo(result.Colors);
            return result;
        }

        public System.Drawing.Brush CreateBrush(System.Drawing.Graphics graphics, AffineMatrix pageMatrix)
        {
            var matrix = AffineMatrix.Identity;
            var elements = graphics.Transform.Elements;

            var deviceMatrix = new AffineMatrix(elements[0], elements[1], elements[2], elements[3], elements[4], elements[5]);

            // The chain starts from the inverse of the Graphics world transform, which GDI+
            // applies again when painting, then adds the page matrix, this paint's transform and
            // the gradient space's own transform.
            matrix = matrix.Multiply(deviceMatrix.Invert());
            matrix = matrix.Multiply(pageMatrix);
            matrix = matrix.Multiply(transform);
            matrix = matrix.Multiply(colorSpace.Transform);

            if (colorSpace.End.IsRadial)
            {
                var end = colorSpace.End;
                var stops = colorSpace.MergeStops();

                // Each point of the end circle's ellipse is mapped through the composed matrix one
                // by one, so any affine transform carries over to the path; the brush centre is
                // the mapped start point.
                var path = new GraphicsPath();
                var center = new Vector2D(end.X, end.Y);
                var focus = matrix.Transform(new Vector2D(colorSpace.Start.X, colorSpace.Start.Y));

                path.AddEllipse((float)(center.X - end.R), (float)(center.Y - end.R), (float)(2.0 * end.R), (float)(2.0 * end.R));
                path.CloseFigure();

                // PathData returns copies of the points and types; the mapped points are written
                // into that copy and a new path is built from them.
                var pathData = path.PathData;
                for (var i = 0; i < path.PathPoints.Length; i++)
                {
                    var point = new Vector2D(pathData.Points[i].X, pathData.Points[i].Y);

                    point = matrix.Transform(point);

                    pathData.Points[i] = new PointF((float)point.X, (float)point.Y);
                }

                return new PathGradientBrush(new GraphicsPath(pathData.Points, pathData.Types))
                {
                    CenterPoint = new PointF((float)focus.X, (float)focus.Y),
                    InterpolationColors = BuildBlend(stops, true)
                };
            }

            {
                var startPoint = matrix.Transform(new Vector2D(colorSpace.Start.X, colorSpace.Start.Y));
                var endPoint = matrix.Transform(new Vector2D(colorSpace.End.X, colorSpace.End.Y));

                // The first and last blend colours become the linear brush's two end colours.
                var colorBlend = BuildBlend(colorSpace.MergeStops(), false);

                {
                    var brush = new LinearGradientBrush(new PointF((float)startPoint.X, (float)startPoint.Y),
                                                    new PointF((float)endPoint.X, (float)endPoint.Y),
                                                     colorBlend.Colors[0], colorBlend.Colors[colorBlend.Colors.Length - 1]);

                    // With a Blend and more than two colours, the colour ramp is resampled at each
                    // Blend factor: a factor equal to a ramp position copies that colour, one
                    // below it interpolates each channel linearly from the previous position, and
                    // the result is placed at the Blend's own position. Factors past the last ramp
                    // position add nothing, so count can end up smaller than the Blend.
                    if (colorBlend.Colors.Length > 2 && blend != null)
                    {
                        var interpolated = new Color[blend.Factors.Length];
                        var count = 0;
                        var blendPositions = new float[blend.Factors.Length];

                        for (int i = 0; i < blend.Factors.Length; i++)
                        {
                            var factor = blend.Factors[i];
                            for (int j = 0; j < colorBlend.Positions.Length; j++)
                            {
                                if (factor == colorBlend.Positions[j])
                                {
                                    blendPositions[count] = blend.Positions[i];
                                    interpolated[count++] = colorBlend.Colors[j];
                                    break;
                                }
                                else if (factor < colorBlend.Positions[j])
                                {
                                    blendPositions[count] = blend.Positions[i];
                                    // E.g. factor 0.25 between positions 0 and 0.5 with red
                                    // channels 255 and 0 gives 0.25*0/0.5 + 0.25*255/0.5 = 127.5,
                                    // truncated to 127.
                                    var a = (factor - colorBlend.Positions[j - 1]) * colorBlend.Colors[j].A / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]) +
                                        (colorBlend.Positions[j] - factor) * colorBlend.Colors[j - 1].A / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]);

                                    var r = (factor - colorBlend.Positions[j - 1]) * colorBlend.Colors[j].R / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]) +
                                        (colorBlend.Positions[j] - factor) * colorBlend.Colors[j - 1].R / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]);

                                    var g = (factor - colorBlend.Positions[j - 1]) * colorBlend.Colors[j].G / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]) +
                                        (colorBlend.Positions[j] - factor) * colorBlend.Colors[j - 1].G / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]);

                                    var b = (factor - colorBlend.Positions[j - 1]) * colorBlend.Colors[j].B / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]) +
                                        (colorBlend.Positions[j] - factor) * colorBlend.Colors[j - 1].B / (colorBlend.Positions[j] - colorBlend.Positions[j - 1]);

                                    interpolated[count++] = Color.FromArgb((int)a, (int)r, (int)g, (int)b);
                                    break;
                                }
                            }
                        }

                        // Only the filled entries are copied, so the new ColorBlend has exactly
                        // count points.
                        colorBlend = new ColorBlend(count);
                        Array.Copy(interpolated, colorBlend.Colors, count);
                        Array.Copy(blendPositions, colorBlend.Positions, count);
                        brush.InterpolationColors = colorBlend;
                    }
                    else if (blend != null)
                        brush.Blend = blend;
                    return brush;
                }
            }
        }
    }
}
