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
    /// Описывает прямоугольник, заданный двумя углами.
    /// </summary>
    internal class BoundedRectangle : PathShape
    {
        private double left;
        private double top;
        private double width;
        private double height;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public BoundedRectangle(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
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
            return new BoundedRectangle(name, attributes, resolver);
        }

        internal new static BoundedRectangle CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new BoundedRectangle(name, attributes, resolver);
        }

        /// <summary>
        /// These edges hold values only after LoadGeometry has run. Before that they all read 0.
        /// </summary>
        public double Left
        {
            get { return left; }
        }

        public double Top
        {
            get { return top; }
        }

        public double Right
        {
            get { return left + width; }
        }

        public double Bottom
        {
            get { return top + height; }
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();
            AttributePair from = this.Attributes.Get(2294) as AttributePair;
            AttributePair to = this.Attributes.Get(5607) as AttributePair;

            // When either corner is missing, the geometry attributes take precedence and a corner
            // that is present only supplies the fallback. For example, from (10,20) with no Left
            // attribute gives a left edge of 10 plus the left margin.
            if (from == null || to == null)
            {
                left = context.GetLength(context.geometry.Left, from != null ? from.ResolveX(context) : 0d) + context.GetLength(context.geometry.MarginLeft, 0d);
                top = context.GetLength(context.geometry.Top, from != null ? from.ResolveY(context) : 0d) + context.GetLength(context.geometry.MarginTop, 0d);
                // The fallback width is the end corner's resolved X minus left. With no end
                // corner, the width falls back to 0.
                width = context.GetLength(context.geometry.Width, to != null ? to.ResolveX(context) - left : 0d);
                height = context.GetLength(context.geometry.Height, to != null ? to.ResolveY(context) - top : 0d);
            }
            else
            {
                // When both corners are given, the geometry and margin attributes are ignored.
                // Width and height come out negative if the end corner lies to the left of or
                // above the start corner.
                left = from.ResolveX(context);
                top = from.ResolveY(context);
                width = to.ResolveX(context) - left;
                height = to.ResolveY(context) - top;
            }

            // The path is a single landanor line from one corner to the other, not a closed
            // outline.
            p.MoveTo(new NumberAttribute(left, AttributeKind.Percent), new NumberAttribute(top, AttributeKind.Percent));
            p.SetPosition(new NumberAttribute(left + width, AttributeKind.Percent), new NumberAttribute(top + height, AttributeKind.Percent));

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
