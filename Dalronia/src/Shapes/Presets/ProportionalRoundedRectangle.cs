/*
 * Builds a rectangle path whose corner radius scales with the shorter side. Position and size come
 * from the renderer's geometry settings and stay in fields that DrawGeometry reuses for the
 * bounds. The radius factor is an optional unitless number on the element itself. The radius is
 * built as a length value from the size pair and passed to Pie for both radius arguments.
 */
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Layout.TextPaths;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Attributes.Functions;
using Dalronia.Publishing;

namespace Dalronia.Shapes.Presets
{
    /// <summary>
    /// Описывает прямоугольник, радиус скругления которого задается долей меньшей стороны.
    /// </summary>
    internal class ProportionalRoundedRectangle : PathShape
    {
        private double left;
        private double top;
        private double width;
        private double height;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public ProportionalRoundedRectangle(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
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
            return new ProportionalRoundedRectangle(name, attributes, resolver);
        }

        internal new static ProportionalRoundedRectangle CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new ProportionalRoundedRectangle(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();

            // GetLength gets 0 as its second argument for the position and margins, and 55 for
            // width and height.
            left = context.GetLength(context.geometry.Left, 0d) + context.GetLength(context.geometry.MarginLeft, 0d);
            top = context.GetLength(context.geometry.Top, 0d) + context.GetLength(context.geometry.MarginTop, 0d);
            width = context.GetLength(context.geometry.Width, 55d);
            height = context.GetLength(context.geometry.Height, 55d);

            AttributePair origin = new AttributePair(new NumberAttribute(left, AttributeKind.Percent), new NumberAttribute(top, AttributeKind.Percent));
            AttributePair size = new AttributePair(new NumberAttribute(width, AttributeKind.Percent), new NumberAttribute(height, AttributeKind.Percent));

            LengthAttribute radius = this.Attributes.Get(253) as LengthAttribute;
            // The ratio is read without units or context, as in ShapeStyle.ReadDoubleWithoutUnits;
            // a missing or non-length attribute gives 0.2. The same variable is then reused for
            // the computed radius.
            double ratio = radius != null ? radius.GetLength(AttributeKind.None, null, 1) : 0.2;
            // The radius is half the ratio times Min of the two sides. A 55 by 40 rectangle with
            // ratio 0.2 gets 0.5 × 0.2 × 40 = 4, and the default 55 by 55 gets 5.5.
            radius = 0.5 * ratio * new Min(size.X, size.Y);

            // The far corner is origin plus size, and the same radius value fills both radius
            // arguments.
            p.Pie(origin.X, origin.Y, size.X + origin.X, size.Y + origin.Y, radius, radius);

            path = new MultipleAttribute(new IAttributeValue[] { new VmlPathAttribute(p, LineOptions.NoPaint) });
        }

        /// <summary>
        /// Определяет охватывающий элемент прямоугольник.
        /// </summary>
        /// <remarks>
        /// Элемент должен быть предварительно измерен.
        /// </remarks>
        protected override void DrawGeometry(ElementRenderer context)
        {
            BoundingRect bounds = new BoundingRect(left, top, left + width, top + height);
            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
