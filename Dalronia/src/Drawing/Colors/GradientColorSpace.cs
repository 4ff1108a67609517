/*
 * Describes a gradient as a color model with no channels: start and end points, a spread mode, an
 * affine transform, and color stops kept sorted by position. Each stop has an in color and an out
 * color; the two-color constructor sets only the out color at 0 and only the in color at 1.
 * GradientColor reads the points, stops and transform to build a copy fitted to a shape.
 */
using System.Collections.Generic;

namespace Dalronia.Drawing.Colors {
    internal class GradientColorSpace : ColorModel {
        private readonly GradientPoint end;
        private readonly GradientColor.SpreadMode spread;
        private readonly SortedList<double, ColorStop> stops;
        private GradientPoint start;
        private AffineMatrix transform;

        /// <summary>
        /// Two-color form: a stop at 0 with only an out color and a stop at 1 with only an in
        /// color. A null transform becomes a new default AffineMatrix.
        /// </summary>
        public GradientColorSpace(GradientPoint start, ColorValue startColor, GradientPoint end, ColorValue endColor, GradientColor.SpreadMode spread, AffineMatrix transform)
            : base(new double[0]) {
            this.start = start;
            this.end = end;
            this.transform = transform ?? new AffineMatrix();
            this.spread = spread;
            stops = new SortedList<double, ColorStop>();
            AddStop(0.0, null, startColor);
            AddStop(1.0, endColor, null);
        }

        /// <summary>
        /// Stops are stored through the indexer, so a later stop at a position already used
        /// replaces the earlier one. Unlike the two-color form, a null transform is kept as null,
        /// and a null stop list leaves the gradient with no stops.
        /// </summary>
        public GradientColorSpace(GradientPoint start, GradientPoint end, GradientColor.SpreadMode spread, IEnumerable<ColorStop> stops, AffineMatrix transform)
            : base(new double[0]) {
            this.start = start;
            this.end = end;
            this.spread = spread;
            this.stops = new SortedList<double, ColorStop>();
            if (stops != null) {
                foreach (var x in stops) {
                    this.stops[x.Position] = x;
                }
            }
            this.transform = transform;
        }

        public AffineMatrix Transform {
            get {
                return transform;
            }
            set {
                transform = value;
            }
        }

        public GradientColor.SpreadMode Spread {
            get {
                return spread;
            }
        }

        /// <summary>
        /// The sorted list's values, in ascending position order.
        /// </summary>
        public IList<ColorStop> Stops {
            get {
                return stops.Values;
            }
        }

        public GradientPoint Start {
            get {
                return start;
            }
            set {
                start = value;
            }
        }

        public GradientPoint End {
            get {
                return end;
            }
        }

        public bool IsRadial {
            get {
                return Start.IsRadial || End.IsRadial;
            }
        }
        public override ColorSpaceKind Type {
            get {
                return ColorSpaceKind.Pattern;
            }
        }

        public override bool IsEmpty {
            get {
                throw new System.NotImplementedException("IsAdditive");
            }
        }

        public override int ChannelCount {
            get {
                return 0;
            }
        }

        public override ColorValue ToRgb(ColorValue color) {
            throw new System.NotImplementedException();
        }

        public override ColorValue FromRgb(ColorValue color) {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// SortedList.Add throws ArgumentException when a stop already sits at this position.
        /// </summary>
        public void AddStop(double position, ColorValue inColor, ColorValue outColor) {
            var x = new ColorStop(position, inColor, outColor);
            stops.Add(x.Position, x);
        }

        public void AddStop(double position, ColorValue color) {
            var x = new ColorStop(position, color, color);
            stops.Add(x.Position, x);
        }
        /// <summary>
        /// Builds new stops, merging each run of consecutive stops whose positions lie within
        /// 0.0001 of the run's first stop; the merged stop keeps the first in color and the last
        /// out color. The final stop's position is then forced to 1. The stored stops are not
        /// modified, and a gradient with no stops gives an empty list.
        /// </summary>
        public IList<ColorStop> MergeStops() {
            var list = new List<ColorStop>();
            ColorStop current = null;
            foreach (var x in stops.Values) {
                if (current == null) {
                    current = new ColorStop(x.Position, x.Color, x.Out);
                } else if (System.Math.Abs(current.Position - x.Position) < 0.0001) {
                    current.Out = x.Out;
                } else {
                    list.Add(current);
                    current = new ColorStop(x.Position, x.Color, x.Out);
                }
            }
            if (current != null) {
                current.Position = 1;
                list.Add(current);
            }
            return list;
        }

        /// <summary>
        /// Combines the spread mode with the stop list object's own hash code.
        /// </summary>
        public override int GetHashCode() {
            return spread.GetHashCode() + stops.GetHashCode();
        }

        /// <summary>
        /// Two gradient models are equal only when they are the same instance.
        /// </summary>
        public override bool Equals(ColorModel other) {
            return ReferenceEquals(this, other);
        }

    }
}
