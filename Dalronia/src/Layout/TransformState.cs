/*
 * Pairs a container's bounds with its accumulated transform; ShapeBase reads both from the top of
 * a stack of these to place a shape inside its container.
 */
using Dalronia.Xml;

namespace Dalronia.Layout
{
    internal class TransformState
    {
       BoundingRect bounds;
        Drawing.AffineMatrix transform;
        public TransformState(BoundingRect bounds, Drawing.AffineMatrix transform)
        {
            this.bounds = bounds;
            this.transform = transform;
        }
        public BoundingRect Bounds
        {
            get { return bounds; }
        }
        public Drawing.AffineMatrix Transform
        {
            get { return transform; }
        }
    }
}
