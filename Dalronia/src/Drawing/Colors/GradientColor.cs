/*
 * Turns a gradient definition into a paint fitted to a given shape. The shape is mapped into the
 * gradient's own space through the inverse of its transform. Each gradient end is then pushed
 * outward along the axis until the shape lies between the ends, and the stops are rebuilt over
 * that longer axis, so padding, wrapping and mirroring become plain stops at offsets 0..1. One
 * Apply returns only stops; the other also fills a System.Drawing Blend whose factors map
 * positions on the extended axis to positions in the normalized original stops. Both return a new
 * GradientColor whose gradient uses Pad.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace Dalronia.Drawing.Colors {
    /// <summary>
    /// A ColorValue with no components whose color model is the gradient itself. Each instance
    /// keeps one BlendCalculator, and both Apply overloads reuse it.
    /// </summary>
    internal class GradientColor : ColorValue {
        public delegate ColorValue ColorTransform(ColorValue color);

        /// <summary>
        /// How the gradient continues past its outer stops: Pad holds the end colors, Wrap repeats
        /// the stop run, and Reflect repeats it with every other copy mirrored.
        /// </summary>
        public enum SpreadMode {
            Pad,
            Wrap,
            Reflect
        }

        private readonly GradientColorSpace gradient;
        private readonly BlendCalculator calculator;

        public GradientColor(GradientColorSpace gradient, double alpha)
            : base(alpha, gradient, null) {
            this.gradient = gradient;

            calculator = new BlendCalculator(this.gradient, alpha);
        }

        public override ColorValue Clone() {
            return new GradientColor(gradient, Alpha);
        }

        /// <summary>
        /// Delegate for ConvertColor, in the form Apply takes as its colorConverter argument.
        /// </summary>
        static public ColorTransform Converter {
            get {
                return ConvertColor;
            }
        }

        /// <summary>
        /// Compares the gradients field by field rather than through the color model's reference
        /// equality. It checks start X and Y, whether the end is radial and its radius, end X and
        /// Y, the stop count and the transform, then for each stop in order its position and the
        /// presence, equality and alpha of its in and out colors. Being non-virtual, it hides the
        /// base Equals(ColorValue).
        /// </summary>
        public bool Equals(ColorValue color) {
            if (!(color is GradientColor)) {
                return false;
            }
            var co = (GradientColor)color;
            if (co.gradient.Start.X != gradient.Start.X || co.gradient.Start.Y != gradient.Start.Y) {
                return false;
            }
            if (gradient.End.IsRadial) {
                if (co.gradient.End.IsRadial) {
                    if (gradient.End.R != co.gradient.End.R) {
                        return false;
                    }
                } else {
                    return false;
                }
            } else if (co.gradient.End.IsRadial) {
                return false;
            }

            if (gradient.End.X != co.gradient.End.X || gradient.End.Y != co.gradient.End.Y) {
                return false;
            }
            if (gradient.Stops.Count != co.gradient.Stops.Count) {
                return false;
            }
            if (!gradient.Transform.Equals(co.gradient.Transform)) {
                return false;
            }

            for (int i = 0; i < gradient.Stops.Count; i++) {
                var x = gradient.Stops[i];
                var y = co.gradient.Stops[i];
                if (x.Position != y.Position || ((x.Color == null) ^ (y.Color == null)) || (x.Color != null && y.Color != null && (!x.Color.Equals(y.Color) || x.Color.Alpha != y.Color.Alpha) || ((x.Out == null) ^ (y.Out == null)) || (x.Out != null && y.Out != null && (!x.Out.Equals(y.Out) || x.Out.Alpha != y.Out.Alpha)))) {
                    return false;
                }
            }

            return true;
        }
        public override bool Equals(object obj) {
            // The cast makes overload resolution pick the Equals(ColorValue) declared in this
            // class, not the base one.
            return obj != null && obj is GradientColor && Equals((GradientColor)obj);
        }
        /// <summary>
        /// Combines the hash codes of the start and end point objects.
        /// </summary>
        public override int GetHashCode() {
            return gradient.Start.GetHashCode() ^ gradient.End.GetHashCode();
        }
        /// <summary>
        /// Each call clears and rebuilds the calculator's lists and fields, so the returned
        /// GradientColor is the only lasting result.
        /// </summary>
        public GradientColor Apply(IQuadrilateral shape, ColorTransform colorConverter) {
            return calculator.Apply(shape, colorConverter);
        }
        public GradientColor Apply(BoundingRect shape, ColorTransform colorConverter, out Blend blend) {
            return calculator.Apply(shape, colorConverter, out blend);
        }
        /// <summary>
        /// Working state for one Apply call: the shape in gradient space, its bounding box, the
        /// extended endpoints, how far each end reaches in multiples of the stop range, and the
        /// output lists. The builders append entries in increasing offset order.
        /// </summary>
        private class BlendCalculator {
            private readonly double Alpha;
            private readonly GradientColorSpace gradient;
            private BoundingRect bounds;
            private GradientPoint start, end;
            private double startExtent, endExtent, maxPosition, minPosition, range;
            private IQuadrilateral area;
            private ColorTransform converter;
            private readonly List<float> factors = new List<float>();
            private readonly List<float> positions = new List<float>();

            private readonly List<ColorStop> stops = new List<ColorStop>();
            public BlendCalculator(GradientColorSpace gradient, double alpha) {
                this.gradient = gradient;
                Alpha = alpha;
            }

            /// <summary>
            /// The steps must run in this order, because ComputeRange sets minPosition, maxPosition
            /// and range, which the endpoint search and the stop builders read. A range of 0, such
            /// as a single stop or all stops at one position, takes the single-stop path.
            /// </summary>
            public GradientColor Apply(IQuadrilateral shape, ColorTransform colorConverter) {
                stops.Clear();
                converter = colorConverter;
                area = gradient.Transform.Invert().Transform(shape);
                bounds = area.BBox;
                ComputeRange();

                if (0.0 < range) {
                    BuildStops();
                } else {
                    BuildSingleStops();
                }

                // The constructor keys stops by position through the indexer, so two stops landing
                // on the same offset keep only the later one. With startExtent 1, for example, the
                // first mapped stop at 0 replaces the pad stop added at 0.
                var result = new GradientColorSpace(start, end, SpreadMode.Pad, stops, gradient.Transform);

                return new GradientColor(result, Alpha);
            }

            /// <summary>
            /// range is the spread of the stop positions, so stops at 0.2 and 0.8 give 0.6.
            /// </summary>
            private void ComputeRange() {
                minPosition = double.PositiveInfinity;
                maxPosition = double.NegativeInfinity;
                foreach (var x in gradient.Stops) {
                    minPosition = Math.Min(minPosition, x.Position);
                    maxPosition = Math.Max(maxPosition, x.Position);
                }

                range = maxPosition - minPosition;
            }

            /// <summary>
            /// Used when all stops share one position. The whole Start–End axis is the unit, span
            /// counts the axis lengths covered after extension, and each stop lands at (Position +
            /// startExtent − 1) / span. The pad stops at 0 and 1 carry the first and last colors,
            /// and a missing in or out color falls back to the other one.
            /// </summary>
            private void BuildSingleStops() {
                ComputeEndpoints(0.0, 1.0);
                var span = startExtent + endExtent - 1.0;

                var first = gradient.Stops[0];
                if (first.Color != null) {
                    stops.Add(new ColorStop(0.0, null, converter(first.Color)));
                } else {
                    stops.Add(new ColorStop(0.0, null, converter(first.Out)));
                }

                foreach (var r in gradient.Stops) {
                    stops.Add(new ColorStop((r.Position - 0.0 + (startExtent - 1.0) * 1.0) / span, r.Color == null ? converter(r.Out) : converter(r.Color), r.Out == null ? converter(r.Color) : converter(r.Out)));
                }

                {
                    var r = gradient.Stops[gradient.Stops.Count - 1];
                    if (r.Out != null) {
                        stops.Add(new ColorStop(1.0, converter(r.Out), null));
                    } else {
                        stops.Add(new ColorStop(1.0, converter(r.Color), null));
                    }
                }
            }

            /// <summary>
            /// length is the extended axis in position units. Each extent counts the original
            /// segment once, so startExtent 2, endExtent 3 and range 1 give (2 + 3 − 1) × 1 = 4.
            /// </summary>
            private void BuildStops() {
                ComputeEndpoints(minPosition, maxPosition);
                var length = (startExtent + endExtent - 1.0) * range;
                switch (gradient.Spread) {
                    case SpreadMode.Pad:
                        BuildPadStops(length);
                        break;
                    case SpreadMode.Wrap:
                        BuildRepeatStops(length);
                        break;
                    case SpreadMode.Reflect:
                        BuildReflectStops(length);
                        break;
                }
            }

            /// <summary>
            /// Pushes point away from other in whole axis lengths: factor 1 is point itself and
            /// factor 2 is point + (point − other). The loop stops once Covers reports the shape on
            /// other's side of the point, or at factor 1000. A radius that went negative is then
            /// trimmed, and factor is handed back as the extent the builders use.
            /// </summary>
            private GradientPoint Extend(GradientPoint point, GradientPoint other, out double factor) {
                factor = 1.0;
                var current = point;
                while (!Covers(other, current, area, bounds) && factor < 1000) {
                    factor++;
                    current = GradientColor.Combine(other, point, factor);
                }
                GradientColor.ClampRadius(other, point, ref current, ref factor);

                return current;
            }

            /// <summary>
            /// from and to are the axis points at the lowest and highest stop positions. start is
            /// extended away from to and end away from from, which fills startExtent and endExtent.
            /// </summary>
            private void ComputeEndpoints(double min, double max) {
                var from = Combine(gradient.Start, gradient.End, min);
                var to = Combine(gradient.Start, gradient.End, max);

                start = Extend(from, to, out startExtent);
                end = Extend(to, from, out endExtent);
            }

            /// <summary>
            /// Copy k of the stop run starts at offset ((k + startExtent − 1) × range) / length,
            /// and k = 0 is the original run. Even copies run forward. Odd copies run backwards,
            /// with positions mirrored as maxPosition − Position and in and out colors swapped. In
            /// C# −3 % 2 is −1, so negative odd copies still take the mirrored branch. Because of
            /// the post-increment test, the first pass of the body uses k = floor(1 − startExtent).
            /// </summary>
            private void BuildReflectStops(double length) {
                ColorStop previous = null, current = null;
                double previousOffset = 0.0;

                var k = (int)Math.Floor(1.0 - startExtent) - 1;
                while (k++ <= endExtent) {
                    if (k % 2 == 0) {
                        for (var i = 0; i < gradient.Stops.Count; i++) {
                            var stop = gradient.Stops[i];
                            var offset = ((k + startExtent - 1.0) * range + stop.Position - minPosition) / length;
                            if (0.0 <= offset) {
                                if (offset <= 1.0) {
                                    // This is the first stop inside [0, 1] while none has been
                                    // placed. A stop is inserted at 0, mixing the previous stop's
                                    // out color with this stop's in color, with weight offset /
                                    // (offset − previousOffset) on the previous one;
                                    // previousOffset −0.1 and offset 0.3 give 0.75.
                                    if (stops.Count == 0 && offset != 0.0) {
                                        var mixed = GradientColor.Interpolate(converter(previous.Out), converter(stop.Color), offset / (offset - previousOffset));
                                        current = new ColorStop(0.0, null, mixed);
                                        stops.Add(current);
                                    }
                                    // Where the end of one copy meets the start of the next at the
                                    // same offset, the stops merge by replacing the out color.
                                    if (current != null && current.Position == offset) {
                                        current.Out = converter(stop.Out);
                                    } else {
                                        current = new ColorStop(offset, converter(stop.Color), converter(stop.Out));
                                        stops.Add(current);
                                    }
                                } else if (previousOffset < 1.0) {
                                    var mixed = GradientColor.Interpolate(converter(previous.Out), converter(stop.Color), (offset - 1.0) / (offset - previousOffset));
                                    current = new ColorStop(1.0, mixed, null);
                                    stops.Add(current);
                                    break;
                                }
                            }
                            previous = stop;
                            previousOffset = offset;
                        }
                    } else {
                        for (var i = gradient.Stops.Count - 1; -1 < i; i--) {
                            var stop = gradient.Stops[i];
                            // Mirrored copy: walking the stops backwards meets a stop's out color
                            // before its in color, so the two are swapped throughout this branch.
                            var offset = ((k + startExtent - 1.0) * range + maxPosition - stop.Position) / length;
                            if (0.0 <= offset) {
                                if (offset <= 1.0) {
                                    if (stops.Count == 0 && offset > 0.0) {
                                        var mixed = GradientColor.Interpolate(converter(previous.Color), converter(stop.Out), offset / (offset - previousOffset));
                                        current = new ColorStop(0.0, null, mixed);
                                        stops.Add(current);
                                    }
                                    if (current != null && current.Position == offset) {
                                        current.Out = converter(stop.Color);
                                    } else {
                                        current = new ColorStop(offset, converter(stop.Out), converter(stop.Color));
                                        stops.Add(current);
                                    }
                                } else if (previousOffset < 1.0) {
                                    var mixed = GradientColor.Interpolate(converter(previous.Color), converter(stop.Out), (offset - 1.0) / (offset - previousOffset));
                                    current = new ColorStop(1.0, mixed, null);
                                    stops.Add(current);
                                    break;
                                }
                            }
                            previous = stop;
                            previousOffset = offset;
                        }
                    }
                }

            }

            /// <summary>
            /// Same tiling as the reflect builder, but every copy runs forward. Copy j = 0 is the
            /// original run, so with startExtent 2, range 1 and length 4, copy −1 starts at 0 and
            /// copy 0 at 0.25.
            /// </summary>
            private void BuildRepeatStops(double length) {
                ColorStop previous = null, current = null;
                var j = (int)Math.Floor(1.0 - startExtent);
                double previousOffset = 0.0;
                for (; j <= endExtent; j++) {
                    for (var i = 0; i < gradient.Stops.Count; i++) {
                        var stop = gradient.Stops[i];
                        var offset = ((j + startExtent - 1.0) * range + stop.Position - minPosition) / length;

                        if (0.0 <= offset) {
                            if (offset <= 1.0) {
                                if (stops.Count == 0 && 0.0 < offset) {
                                    current = new ColorStop(0.0, null, GradientColor.Interpolate(converter(previous.Out), converter(stop.Color), offset / (offset - previousOffset)));
                                    stops.Add(current);
                                }
                                // Merges the stop that ends one copy with the stop that starts the
                                // next when both fall on the same offset.
                                if (current != null && current.Position == offset) {
                                    current.Out = converter(stop.Out);
                                } else {
                                    current = new ColorStop(offset, converter(stop.Color), converter(stop.Out));
                                    stops.Add(current);
                                }
                            } else if (previousOffset < 1.0) {
                                current = new ColorStop(1.0, GradientColor.Interpolate(converter(previous.Out), converter(stop.Color), (offset - 1.0) / (offset - previousOffset)), null);
                                stops.Add(current);
                                break;
                            }
                        }
                        previous = stop;
                        previousOffset = offset;
                    }
                }
            }

            /// <summary>
            /// Pad keeps the stop run at its own length, shifted by the start extension. With stops
            /// at 0 and 1, startExtent 2, range 1 and length 4, they land at 0.25 and 0.5. The
            /// added stops at 0 and 1 hold the first and last colors flat over the rest.
            /// </summary>
            private void BuildPadStops(double length) {
                var first = gradient.Stops[0];
                if (first.Color != null) {
                    stops.Add(new ColorStop(0.0, null, converter(first.Color)));
                } else {
                    stops.Add(new ColorStop(0.0, null, converter(first.Out)));
                }

                foreach (var r in gradient.Stops) {
                    stops.Add(new ColorStop((r.Position - minPosition + (startExtent - 1.0) * range) / length, r.Color == null ? converter(r.Out) : converter(r.Color), r.Out == null ? converter(r.Color) : converter(r.Out)));
                }

                {
                    var r = gradient.Stops[gradient.Stops.Count - 1];
                    if (r.Out != null) {
                        stops.Add(new ColorStop(1.0, converter(r.Out), null));
                    } else {
                        stops.Add(new ColorStop(1.0, converter(r.Color), null));
                    }
                }
            }
            /// <summary>
            /// Same preparation as the other Apply, but the returned stops are the original colors
            /// at normalized positions, and the Blend carries the tiling. Blend(n) allocates n
            /// positions and n factors, which are filled from the lists in the order the builders
            /// appended them.
            /// </summary>
            public GradientColor Apply(BoundingRect shape, ColorTransform colorConverter, out Blend blend) {
                stops.Clear();
                factors.Clear();
                positions.Clear();
                converter = colorConverter;
                area = gradient.Transform.Invert().Transform((IQuadrilateral)shape);
                bounds = area.BBox;
                ComputeRange();

                if (0.0 < range) {
                    BuildBlend();
                } else {
                    BuildSingleBlend();
                }

                blend = new Blend(factors.Count);
                positions.CopyTo(blend.Positions);
                factors.CopyTo(blend.Factors);

                var result = new GradientColorSpace(start, end, SpreadMode.Pad, stops, gradient.Transform);

                return new GradientColor(result, Alpha);
            }
            /// <summary>
            /// Single-position case for the Blend path. Only the first and last colors are kept.
            /// The blend stays at factor 0 up to p = (minPosition + startExtent − 1) / span, then
            /// jumps to 1 within 0.0005. One stop at 0.5 with both extents 1 gives span 1 and the
            /// jump at 0.5.
            /// </summary>
            private void BuildSingleBlend() {
                ComputeEndpoints(0.0, 1.0);
                var span = startExtent + endExtent - 1.0;

                var first = gradient.Stops[0];
                if (first.Color != null) {
                    stops.Add(new ColorStop(0.0, null, converter(first.Color)));
                } else {
                    stops.Add(new ColorStop(0.0, null, converter(first.Out)));
                }

                positions.Add(0);
                factors.Add(0);
                positions.Add((float)((minPosition + (startExtent - 1.0) * 1.0) / span));
                factors.Add(0);
                positions.Add((float)((minPosition + (startExtent - 1.0) * 1.0) / span) + 0.0005f);
                factors.Add(1);

                var last = gradient.Stops[gradient.Stops.Count - 1];
                if (last.Out != null) {
                    stops.Add(new ColorStop(1.0, converter(last.Out), null));
                } else {
                    stops.Add(new ColorStop(1.0, converter(last.Color), null));
                }


                positions.Add(1);
                factors.Add(1);
            }

            /// <summary>
            /// Stops are normalized to [0, 1] by (Position − minPosition) / range, so 0.2 and 0.8
            /// become 0 and 1. Unlike the stop path, in and out colors are converted as they are,
            /// with no fallback. Resetting min, max and range afterwards makes the blend builders
            /// work in these normalized units, so length, computed after the reset, equals
            /// startExtent + endExtent − 1.
            /// </summary>
            private void BuildBlend() {
                ComputeEndpoints(minPosition, maxPosition);

                foreach (var r in gradient.Stops) {
                    stops.Add(new ColorStop((r.Position - minPosition) / range, converter(r.Color), converter(r.Out)));
                }

                minPosition = 0.0;
                maxPosition = 1.0;
                range = 1.0;

                var length = (startExtent + endExtent - 1.0) * range;
                switch (gradient.Spread) {
                    case SpreadMode.Pad:
                        BuildPadBlend(length);
                        break;
                    case SpreadMode.Wrap:
                        BuildRepeatBlend(length);
                        break;
                    case SpreadMode.Reflect:
                        BuildReflectBlend(length);
                        break;
                }
            }

            /// <summary>
            /// Factors are the normalized stop positions, so a forward copy climbs from 0 to 1 and
            /// a mirrored copy falls back from 1 to 0. The entries at 0 and 1 interpolate the
            /// factor between the previous and the current stop, with the same weights the reflect
            /// stop builder uses for colors.
            /// </summary>
            private void BuildReflectBlend(double length) {
                ColorStop previous = null;
                double previousOffset = 0.0;

                for (var j = (int)Math.Floor(1.0 - startExtent); j <= endExtent; j++) {
                    if (j % 2 == 0) {
                        for (var i = 0; i < stops.Count; i++) {
                            var stop = stops[i];
                            var offset = ((j + startExtent - 1.0) * range + stop.Position - minPosition) / length;
                            if (0.0 <= offset) {
                                if (offset <= 1.0) {
                                    if (factors.Count == 0 && offset > 0.0) {
                                        positions.Add(0.0f);
                                        factors.Add((float)(previous.Position * (offset / (offset - previousOffset)) + stop.Position * (1.0 - offset / (offset - previousOffset))));
                                    }
                                    positions.Add((float)offset);
                                    factors.Add((float)stop.Position);
                                } else if (previousOffset < 1.0) {
                                    positions.Add((float)(1.0));
                                    factors.Add((float)(previous.Position * (offset - 1.0) / (offset - previousOffset) + stop.Position * (1.0 - (offset - 1.0) / (offset - previousOffset))));
                                    break;
                                }
                            }
                            previous = stop;
                            previousOffset = offset;
                        }
                    } else {
                        for (var i = stops.Count - 1; -1 < i; i--) {
                            var stop = stops[i];
                            var offset = ((j + startExtent - 1.0) * range + maxPosition - stop.Position) / length;
                            if (0.0 <= offset) {
                                if (offset <= 1.0) {
                                    if (factors.Count == 0 && 0.0 < offset) {
                                        positions.Add(0.0f);
                                        factors.Add((float)(previous.Position * (offset / (offset - previousOffset)) + stop.Position * (1.0 - offset / (offset - previousOffset))));
                                    }
                                    positions.Add((float)offset);
                                    factors.Add((float)stop.Position);
                                } else if (previousOffset < 1.0) {
                                    positions.Add((float)(1.0));
                                    factors.Add((float)(previous.Position * (offset - 1.0) / (offset - previousOffset) + stop.Position * (1.0 - (offset - 1.0) / (offset - previousOffset))));
                                    break;
                                }
                            }
                            previous = stop;
                            previousOffset = offset;
                        }
                    }
                }

            }

            /// <summary>
            /// The factor at 0 or 1 is the straight-line value between (previousOffset,
            /// previous.Position) and (offset, stop.Position). For example, previousOffset −0.1
            /// with factor 0.5 and offset 0.3 with factor 1 give (0.5 × 0.3 − 1 × −0.1) / 0.4 =
            /// 0.625. Adjacent copies meet at one offset with factors 1 and 0, so the blend
            /// restarts sharply there.
            /// </summary>
            private void BuildRepeatBlend(double length) {
                ColorStop previous = null;
                double previousOffset = 0.0;

                var j = (int)Math.Floor(1.0 - startExtent) - 1;
                while (j++ <= endExtent) {
                    for (var i = 0; i < stops.Count; i++) {
                        var stop = stops[i];
                        var offset = ((j + startExtent - 1.0) * range + stop.Position - minPosition) / length;
                        if (0.0 <= offset) {
                            if (offset <= 1.0) {
                                if (factors.Count == 0 && offset > 0.0) {
                                    positions.Add(0.0f);
                                    factors.Add((float)((previous.Position * offset - stop.Position * previousOffset) / (offset - previousOffset)));
                                }
                                positions.Add((float)offset);
                                factors.Add((float)stop.Position);
                            } else if (previousOffset < 1.0) {
                                positions.Add((float)(1.0));
                                factors.Add((float)((previous.Position * (offset - 1.0) + stop.Position * (1.0 - previousOffset)) / (offset - previousOffset)));

                                break;
                            }
                        }
                        previous = stop;
                        previousOffset = offset;
                    }
                }
            }

            /// <summary>
            /// Positions follow the pad stop mapping, and factors are the normalized stop
            /// positions. With startExtent 2 and endExtent 3 (length 4) and stops at 0 and 1, this
            /// gives (0, 0), (0.25, 0), (0.5, 1) and (1, 1).
            /// </summary>
            private void BuildPadBlend(double length) {
                positions.Add(0.0f);
                factors.Add(0.0f);
                foreach (var stop in stops) {
                    positions.Add((float)((stop.Position - minPosition + (startExtent - 1.0) * range) / length));
                    factors.Add((float)stop.Position);
                }

                positions.Add(1.0f);
                factors.Add(1.0f);
            }
        }

        /// <summary>
        /// Null values and colors in CalGray, DeviceGray or DeviceCMYK are returned as they are.
        /// Every other color goes through a new ToSRgbConverter.
        /// </summary>
        static private ColorValue ConvertColor(ColorValue color) {
            if (color == null || color.ColorSpace is CalGray || color.ColorSpace is DeviceGray || color.ColorSpace is DeviceCMYK) {
                return color;
            }

            var c = new ToSRgbConverter();

            return c.Convert(color);
        }

        /// <summary>
        /// Returns the point at parameter t on the line from → to; a t outside [0, 1] extrapolates.
        /// When only one end is radial, the other counts as radius 0, so from (0, 0, r 10) and a
        /// plain to (10, 0) at t 0.5 give (5, 0, r 5).
        /// </summary>
        static private GradientPoint Combine(GradientPoint from, GradientPoint to, double t) {
            if (from.IsRadial) {
                if (to.IsRadial) {
                    return new GradientPoint(from.X + t * (to.X - from.X), from.Y + t * (to.Y - from.Y), from.R + t * (to.R - from.R));
                }
                return new GradientPoint(from.X + t * (to.X - from.X), from.Y + t * (to.Y - from.Y), (1 - t) * from.R);
            }

            if (to.IsRadial) {
                return new GradientPoint(from.X + t * (to.X - from.X), from.Y + t * (to.Y - from.Y), t * to.R);
            }

            return new GradientPoint(from.X + t * (to.X - from.X), from.Y + t * (to.Y - from.Y));
        }
        /// <summary>
        /// True when (x, y) lies inside or on the circle.
        /// </summary>
        static private bool Contains(GradientPoint circle, double x, double y) {
            return (x - circle.X) * (x - circle.X) + (y - circle.Y) * (y - circle.Y) <= circle.R * circle.R;
        }
        /// <summary>
        /// Tells whether the extended point 'to' leaves the whole shape on the side of 'from'. For
        /// a plain point, every corner must have a non-negative dot product with the direction to →
        /// from, so none lies past the perpendicular line through 'to'. A circle no larger than
        /// from's passes only once its radius reaches 0 or below. A larger circle must contain all
        /// four corners, or lie wholly past one edge of the bounds while 'from' stays on the inner
        /// side of that edge.
        /// </summary>
        static private bool Covers(GradientPoint from, GradientPoint to, IQuadrilateral area, BoundingRect bounds) {

            var fromRadius = 0.0;
            if (from.IsRadial) {
                fromRadius = from.R;
            }

            if (!to.IsRadial) {
                if ((area.X0 - to.X) * (from.X - to.X) + (area.Y0 - to.Y) * (from.Y - to.Y) < 0) {
                    return false;
                }
                if ((area.X1 - to.X) * (from.X - to.X) + (area.Y1 - to.Y) * (from.Y - to.Y) < 0) {
                    return false;
                }
                if ((area.X2 - to.X) * (from.X - to.X) + (area.Y2 - to.Y) * (from.Y - to.Y) < 0) {
                    return false;
                }
                if ((area.X3 - to.X) * (from.X - to.X) + (area.Y3 - to.Y) * (from.Y - to.Y) < 0) {
                    return false;
                }
                return true;
            }
            if (to.R <= fromRadius) {
                if (to.R <= 0) {
                    return true;
                }
            } else {
                if (Contains(to, area.X0, area.Y0) && Contains(to, area.X1, area.Y1) && Contains(to, area.X2, area.Y2) && Contains(to, area.X3, area.Y3)) {
                    return true;
                }
                if (to.X + to.R <= bounds.Left && from.X - fromRadius >= bounds.Left) {
                    return true;
                }
                if (to.X - to.R >= bounds.Right && from.X + fromRadius <= bounds.Right) {
                    return true;
                }
                if (to.Y + to.R <= bounds.Bottom && from.Y - fromRadius >= bounds.Bottom) {
                    return true;
                }
                if (to.Y - to.R >= bounds.Top && from.Y + fromRadius <= bounds.Top) {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// When extrapolation drove the radius below 0, factor is pulled back to where the radius
        /// reaches 0. With radius 4 at factor − 1 and −2 at factor, 4 / (4 + 2) ≈ 0.667 of the last
        /// step is kept, so factor drops by ≈ 0.333. Non-radial points are left unchanged.
        /// </summary>
        static private void ClampRadius(GradientPoint from, GradientPoint to, ref GradientPoint point, ref double factor) {
            if (!point.IsRadial) {
                return;
            }
            if (point.R < 0) {
                var previous = Combine(from, to, factor - 1);
                factor = factor - (1 - previous.R / (previous.R - point.R));
                point = Combine(from, to, factor);
            }
        }
        /// <summary>
        /// weight applies to the first color and 1 − weight to the second, for alpha and for each
        /// component, so weight 0.75 with 0.2 and 0.6 gives 0.3. Colors whose models are different
        /// instances are both converted with ToSRgbConverter first. The component count and the
        /// model come from the first color.
        /// </summary>
        static private ColorValue Interpolate(ColorValue first, ColorValue second, double weight) {
            var firstColor = first;
            var secondColor = second;
            if (!ReferenceEquals(first.ColorSpace, second.ColorSpace)) {
                var converter = new ToSRgbConverter();
                firstColor = converter.Convert(first);
                secondColor = converter.Convert(second);
            }

            var alpha = firstColor.Alpha * weight + secondColor.Alpha * (1 - weight);
            var components = new double[firstColor.Components.Length];
            for (var i = 0; i < components.Length; i++) {
                components[i] = (firstColor.Components[i] * weight + secondColor.Components[i] * (1 - weight));
            }

            return new ColorValue(alpha, firstColor.ColorSpace, components);
        }
    }
}
