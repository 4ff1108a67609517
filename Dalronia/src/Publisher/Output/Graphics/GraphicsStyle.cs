/*
 * Holds the current drawing state: shared fill and stroke options, separate transforms, clips and
 * optional content for fill and stroke, and a mask. Fill and stroke are copy-on-write. Graphics
 * elements built from the style keep references to its current FillOptions and StrokeOptions, and
 * each setter that changes one clones it first whenever its Depth shows outside holders, so
 * elements already made keep their look. A setter given the value already held changes nothing.
 */
using System;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.Graphics;
using Dalronia.Drawing.OptionalContent;

namespace Dalronia.Publisher.Output.Graphics
{
    internal class GraphicsStyle : ICloneable<GraphicsStyle>
    {
        /// <summary>
        /// Shared with elements drawn while this instance is current; when Depth is nonzero,
        /// replace it with a clone rather than mutating it.
        /// </summary>
        internal FillOptions Fill;
        internal StrokeOptions Stroke;
        internal AffineMatrix FillTransformField;
        internal AffineMatrix StrokeTransformField;
        internal Dalronia.Drawing.Graphics.PathCollection FillClipField;
        internal Dalronia.Drawing.Graphics.PathCollection StrokeClipField;
        internal Dalronia.Drawing.OptionalContent.IContentVisibility FillContentField;
        internal Dalronia.Drawing.OptionalContent.IContentVisibility StrokeContentField;
        /// <summary>
        /// Backing field of Mask; it stays null until the setter assigns one.
        /// </summary>
        internal GraphicsContext mask;

        internal GraphicsStyle()
        {
            Fill = new FillOptions();
            Stroke = new StrokeOptions();
        }

        internal GraphicsStyle(FillOptions fill, StrokeOptions stroke)
        {
            this.Fill = fill;
            this.Stroke = stroke;
        }

        public GraphicsContext Mask
        {
            get { return mask; }
            set
            {
                if (ReferenceEquals(value, null))
                    throw new ArgumentNullException("value");
                // Assigning the mask already held adds no second reference.
                if (!ReferenceEquals(mask, value))
                    CommonUtilities.AddReference(mask = value);
            }
        }

        public ColorValue FillColor
        {
            get { return Fill.color; }
            set
            {
                if (ReferenceEquals(value, null))
                    throw new ArgumentNullException("value");
                // Copy-on-write example: after a PathGraphic has taken Fill, its Depth is 1, so
                // setting a new colour clones Fill and changes only the copy, and the path keeps
                // its old colour.
                if (!CommonUtilities.Equals(Fill.color, value))
                {
                    if (Fill.Depth != 0)
                        Fill = Fill.Clone();
                    // With Depth 0 no outside holder exists, so the current instance is changed in
                    // place.
                    CommonUtilities.AddReference(Fill.color = value);
                }
            }
        }

        public ColorValue StrokeColor
        {
            get { return Stroke.color; }
            set
            {
                if (ReferenceEquals(value, null))
                    throw new ArgumentNullException("value");
                if (!CommonUtilities.Equals(Stroke.color, value))
                {
                    // Same clone-before-change rule as FillColor, applied to the shared
                    // StrokeOptions.
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    CommonUtilities.AddReference(Stroke.color = value);
                }
            }
        }

        public NumberList DashStyle
        {
            get { return Stroke.DashStyle2; }
            set
            {
                // Compared with CommonUtilities.Equals, so assigning an equal dash list leaves
                // Stroke and its holders untouched.
                if (!CommonUtilities.Equals(Stroke.DashStyle2, value))
                {
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    Stroke.DashStyle2 = value;
                }
            }
        }

        public LineCap2 LineCap
        {
            get { return Stroke.lineCap; }
            set
            {
                // Enum values compare directly, so setting the same cap again causes no clone.
                if (value != Stroke.lineCap)
                {
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    Stroke.lineCap = value;
                }
            }
        }

        public LineJoin2 LineJoin
        {
            get { return Stroke.lineJoin; }
            set
            {
                if (value != Stroke.lineJoin)
                {
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    Stroke.lineJoin = value;
                }
            }
        }

        public double LineWidth
        {
            get { return Stroke.Width3; }
            set
            {
                // The negated test also rejects NaN, which fails every comparison; 0 is accepted.
                if (!(value >= 0))
                    throw new ArgumentOutOfRangeException("value");
                if (value != Stroke.Width3)
                {
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    Stroke.Width3 = value;
                }
            }
        }


        public double MiterLimit
        {
            get { return Stroke.MiterLimit2; }
            set
            {
                // Values outside 1 to 20, and NaN, are ignored without an error, unlike LineWidth;
                // for example, 25 leaves the limit at its previous value.
                if (!(value >= 1 && value <= 20))
                    return;
                if (value != Stroke.MiterLimit2)
                {
                    if (Stroke.Depth != 0)
                        Stroke = Stroke.Clone();
                    Stroke.MiterLimit2 = value;
                }
            }
        }

        public AffineMatrix FillTransform
        {
            get { return FillTransformField; }
        }

        public AffineMatrix StrokeTransform
        {
            get { return StrokeTransformField; }
        }

        public Dalronia.Drawing.Graphics.PathCollection FillClip
        {
            get { return FillClipField; }
        }

        public Dalronia.Drawing.Graphics.PathCollection StrokeClip
        {
            get { return StrokeClipField; }
        }

        public IContentVisibility FillContent
        {
            get { return FillContentField; }
        }

        public IContentVisibility StrokeContent
        {
            get { return StrokeContentField; }
        }

        /// <summary>
        /// Back to identity transforms and empty clips, as a newly swapped-in layer starts; colours,
        /// line settings and optional content stay.
        /// </summary>
        internal void Reset()
        {
            FillTransformField = StrokeTransformField = AffineMatrix.Identity;
            FillClipField = Drawing.Graphics.PathCollection.Empty();
            StrokeClipField = Drawing.Graphics.PathCollection.Empty();
        }

        /// <summary>This state, as the layout code reaches it to set its layer.</summary>
        internal GraphicsStyle Current { get { return this; } }

        /// <summary>The optional content both fill and stroke are drawn in; null draws outside any.</summary>
        internal IContentVisibility Layer
        {
            get { return FillContentField; }
            // Writes both fields, but the getter reads only the fill side.
            set { FillContentField = StrokeContentField = value; }
        }

        public GraphicsStyle Clone()
        {
            // In the copy the fill transform, fill clip and fill content start over as identity,
            // empty and null. The stroke transform, clip and content carry over. Fill and stroke
            // options pass through CommonUtilities.Clone.
            return new GraphicsStyle
            {
                Fill = CommonUtilities.Clone(Fill),
                Stroke = CommonUtilities.Clone(Stroke),
                FillTransformField = AffineMatrix.Identity,
                StrokeTransformField = StrokeTransformField,
                FillClipField = Drawing.Graphics.PathCollection.Empty(),
                StrokeClipField = CommonUtilities.Clone(StrokeClipField),
                FillContentField = null,
                StrokeContentField = StrokeContentField
            };
        }

        object System.ICloneable.Clone()
        {
            return Clone();
        }
    }
}
