/*
 * Lays out a shape's sub-paths as equal items along a circular arc and joins each pair of
 * neighbouring items with a connector shape, then closes the ring back to the first item. Apply
 * first derives an item radius r from the destination box and the path count. It then derives the
 * ring radius R from the sweep given to each item. Finally it draws every path and connector under
 * one translation, which is pushed with Save and undone with RestoreTo at the end.
 */
using System;

namespace Dalronia.Diagrams.Import {
    internal class ArcRenderer : ShapeOperation {
        private double startOffset;
        private double sweepAngle;

        /// <summary>
        /// Indexed directly by PathCount, so the three tables cover counts up to 10; larger counts
        /// take the formula branch in Apply instead.
        /// </summary>
        public static double[] EqualFactors = { 0, 1, 0.396, 0.396, 0.316, 0.286, 0.246, 0.226, 0.196, 0.180,
                                         0.164 };

        public static double[] WideFactors = { 0, 1, 0.396, 0.396, 0.316, 0.286, 0.272, 0.226, 0.196, 0.180,
                                         0.172 };

        public static double[] TallFactors = { 0, 1, 0.432, 0.432, 0.316, 0.292, 0.246, 0.226, 0.196, 0.184,
                                         0.160 };

        public ArcRenderer(double offSetFirst, double offSetAngle) {
            startOffset = offSetFirst;
            sweepAngle = offSetAngle;
        }

        public override void Apply(ShapeConverter context, ShapeDefinition bounder) {
            // Box sizes are divided by AngleUnitScale here and multiplied back when the
            // translation is built, so all the arc math runs in the reduced units.
            double w = context.Destination.BBox.Width / PresetShapeInput.AngleUnitScale;
            double h = context.Destination.BBox.Height / PresetShapeInput.AngleUnitScale;

            double mr;
            double k;
            // Above ten paths the divisor grows linearly with the count: for 12 paths k is 7, so r
            // becomes one seventh of half the smaller side.
            if (bounder.PathCount > 10) {
                mr = Math.Min(w / 2, h / 2);
                k = (bounder.PathCount + 2) / 2.0;
            } else {
                if (w == h) {
                    mr = w / 2;
                    k = 1.0 / EqualFactors[bounder.PathCount];
                } else {
                    if (w < h) {
                        mr = w / 2;
                        k = 1.0 / WideFactors[bounder.PathCount];
                    } else {
                        mr = h / 2;
                        k = 1.0 / TallFactors[bounder.PathCount];
                    }
                }
            }

            double r = mr / k;
            double angle = sweepAngle / bounder.PathCount;
            // Neighbouring centres on a circle of radius R, angle apart, lie 2R·sin(angle/2)
            // apart, so this makes every such gap exactly 3r and leaves a clear distance of r
            // between two items of radius r.
            double R = 3 * r / 2 / Math.Sin(angle / 2);

            double ty = w > h ? 2 * mr - (R + r) : h / 2 + mr - (R + r);

            // mr never exceeds w / 2 in any branch above, so the horizontal offset is always half
            // the box width.
            Dalronia.Drawing.AffineMatrix currentMatrix = new Dalronia.Drawing.AffineMatrix(1, 0, 0, 1,
                Math.Max(mr, w / 2) * PresetShapeInput.AngleUnitScale, ty * PresetShapeInput.AngleUnitScale);

            int state = context.Destination.Save();
            context.Destination.ConcatMatrix(currentMatrix);

            // The first item sits at angle -startOffset, and each later item sits one further step
            // of angle in the negative direction.
            double curAngle = -startOffset;
            double preX, preY;
            bounder.GetPath(0).Draw(preX = R * Math.Cos(curAngle), preY = R * Math.Sin(curAngle), 2 * r, 2 * r, context);
            curAngle -= angle;

            double x, y, d;
            int i;
            // After the loop i equals PathCount, and the closing connector below uses that value
            // as its index.
            for (i = 1; i < bounder.PathCount; i++) {
                bounder.GetPath(i).Draw(x = R * Math.Cos(curAngle), y = R * Math.Sin(curAngle), 2 * r, 2 * r, context);
                curAngle -= angle;

                d = Math.Sqrt((x - preX) * (x - preX) + (y - preY) * (y - preY));

                // Connector i-1 joins item i-1 to item i. It starts r past the previous position
                // along the line between them and ends r short of the current one, so with d = 3r
                // the connector is r long. Missing connectors just leave gaps.
                if (bounder.ConnectorCount >= i) {
                    bounder.GetConnector(i - 1).Render(x - (d - r) / d * (x - preX), y - (d - r) / d * (y - preY),
                        x - r / d * (x - preX), y - r / d * (y - preY), context);
                }

                preX = x;
                preY = y;
            }

            // Cosine is even and sine is odd, so this is exactly the first item's position. The
            // final connector therefore closes the ring, and it is drawn only when there are as
            // many connectors as paths.
            x = R * Math.Cos(startOffset);
            y = R * Math.Sin(-startOffset);

            d = Math.Sqrt((x - preX) * (x - preX) + (y - preY) * (y - preY));

            if (bounder.ConnectorCount >= i) {
                bounder.GetConnector(i - 1).Render(x - (d - r) / d * (x - preX), y - (d - r) / d * (y - preY),
                    x - r / d * (x - preX), y - r / d * (y - preY), context);
            }

            // Undoes the translation so that later drawing on the destination is not shifted.
            context.Destination.RestoreTo(state);
        }
    }
}
