/*
 * Builds a path centred in a box given by an origin pair and a size pair, plus a four-value
 * ExtraPath inset horizontally within that box. Each pair is taken whole from its own attribute
 * when present; otherwise it is assembled from the element's separate left, top, width and height
 * attributes, with fixed fallbacks. The values stay as length attributes while the path is built.
 * DrawGeometry resolves them against the renderer to set the bounds, so it needs the stored origin
 * and size from LoadGeometry.
 */
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Layout.TextPaths;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Shapes.Presets
{
    /// <summary>
    /// Описывает эллипс.
    /// </summary>
    internal class Ellipse : PathShape
    {
        private AttributePair origin;
        private AttributePair size;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public Ellipse(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
            : base(name, attributes, resolver)
        {
        }

        /// <summary>
        /// Создает экземпляр элемента.
        /// </summary>
        /// <returns>
        /// Возвращает созданный экземлпяр элемента.
        /// </returns>
        public static DocumentElement2 Create(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
        {
            return new Ellipse(name, attributes, resolver);
        }

        internal new static Ellipse CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new Ellipse(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();

            this.origin = this.Attributes.Get(4086) as AttributePair;
            if (this.origin == null)
            {
                // Unlike the rectangle shapes, this fallback reads Left and Top as attributes of
                // this element rather than through context.GetLength. Each coordinate that is
                // missing or not a length becomes the plain number 0.
                this.origin = new AttributePair(
                    this.Attributes.Get(context.geometry.Left) as LengthAttribute ?? new NumberAttribute(0d),
                    this.Attributes.Get(context.geometry.Top) as LengthAttribute ?? new NumberAttribute(0d));
            }

            this.size = this.Attributes.Get(4897) as AttributePair;
            if (this.size == null)
            {
                // Width and height default to 100 of the Percent kind, whereas the origin defaults
                // are plain numbers without a kind.
                this.size = new AttributePair(
                    this.Attributes.Get(context.geometry.Width) as LengthAttribute ?? new NumberAttribute(100d, AttributeKind.Percent),
                    this.Attributes.Get(context.geometry.Height) as LengthAttribute ?? new NumberAttribute(100d, AttributeKind.Percent));
            }

            // Operators on the pair coordinates build the values passed here: first the centre,
            // which is origin plus half the size, then half the size on each axis. Origin (0, 0)
            // with size (100, 100) gives 50, 50, 50, 50.
            p.Line(origin.X + 0.5 * size.X, origin.Y + 0.5 * size.Y, 0.5 * size.X, 0.5 * size.Y);
            path = new MultipleAttribute(new IAttributeValue[] { new VmlPathAttribute(p, LineOptions.NoPaint) });

            // ExtraPath lists x at 0.145 of the width in from the left, the top y, x at 0.145 of
            // the width in from the right, and the bottom y. For origin (0, 0) and size (100, 100)
            // that is 14.5, 0, 85.5, 100.
            double k = 0.145;
            ExtraPath = new MultipleAttribute(new IAttributeValue[]
            {
                origin.X + k * size.X,
                origin.Y + 0d * size.Y,
                origin.X + (1d - k) * size.X,
                origin.Y + 1d * size.Y
            });
        }

        /// <summary>
        /// Определяет охватывающий элемент прямоугольник.
        /// </summary>
        /// <remarks>
        /// Элемент должен быть предварительно измерен.
        /// </remarks>
        protected override void DrawGeometry(ElementRenderer context)
        {
            // Origin and size are resolved as percent-kind lengths against the renderer on the R
            // axis, the same call ShapeStyle.ReadDouble uses. Origin (10, 20) with size (40, 30)
            // gives the box from (10, 20) to (50, 50).
            double l = this.origin.X.GetLength(AttributeKind.Percent, context, LengthConverter.ShapeAxis.R),
                   t = this.origin.Y.GetLength(AttributeKind.Percent, context, LengthConverter.ShapeAxis.R);

            BoundingRect bounds = new BoundingRect(
                l, t,
                l + size.X.GetLength(AttributeKind.Percent, context, LengthConverter.ShapeAxis.R),
                t + size.Y.GetLength(AttributeKind.Percent, context, LengthConverter.ShapeAxis.R));
            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
