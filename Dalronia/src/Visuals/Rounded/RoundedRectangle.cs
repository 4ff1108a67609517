/*
 * Builds a rectangle path from the renderer's geometry settings, with both corner radius arguments
 * of Pie set to 0. The width tries a Size setting first and uses Width only when Size yields a
 * negative value. The computed left, top, width and height stay in fields that DrawGeometry uses
 * for the bounds, so the bounds follow the latest LoadGeometry.
 */
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Layout.TextPaths;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Visuals.Rounded
{
    /// <summary>
    /// Описывает прямоугольник со скругляемыми углами.
    /// </summary>
    internal class RoundedRectangle : PathShape
    {
        private double left;
        private double top;
        private double width;
        private double height;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public RoundedRectangle(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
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
            return new RoundedRectangle(name, attributes, resolver);
        }

        internal new static RoundedRectangle CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new RoundedRectangle(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();

            left = context.GetLength(context.geometry.Left, 0d) + context.GetLength(context.geometry.MarginLeft, 0d);
            top = context.GetLength(context.geometry.Top, 0d) + context.GetLength(context.geometry.MarginTop, 0d);

            // Passing -1 marks "no usable Size": any negative result falls through to Width, with
            // its own fallback of 55. For example, Size missing and Width 30 give a width of 30.
            width = context.GetLength(context.geometry.Size, -1d);
            if (width < 0d)
            {
                width = context.GetLength(context.geometry.Width, 55d);
            }
            // A zero width, whether from Size or from Width, becomes 55, while a negative Width is
            // kept. Size 0 therefore goes straight to 55 without consulting Width.
            if (width == 0d)
            {
                width = 55d;
            }
            // Height has no Size step and keeps 0 if Height yields 0.
            height = context.GetLength(context.geometry.Height, 55d);

            AttributePair topLeft = new AttributePair(new NumberAttribute(left, AttributeKind.Percent), new NumberAttribute(top, AttributeKind.Percent));
            AttributePair bottomRight = new AttributePair(new NumberAttribute(left + width, AttributeKind.Percent), new NumberAttribute(top + height, AttributeKind.Percent));

            // Both radius arguments are the plain number 0, so no corner gets a radius.
            p.Pie(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y, new NumberAttribute(0d), new NumberAttribute(0d));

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
            // As in the other shapes, SetBounds receives the Bottom, here top + height, followed
            // by width and height.
            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
