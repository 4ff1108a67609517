/*
 * Lays out a rectangle from the renderer's geometry settings and renders an external input
 * document into the same area. LoadGeometry stores left, top, width and height in fields and turns
 * them into a rectangle path. DrawGeometry and Draw read those fields back, so they reflect the
 * latest LoadGeometry. Draw runs a fixed sequence between Begin and End: load, set bounds, apply
 * transforms and clips, draw the path, then draw the external page.
 */
using Dalronia.Documents.Formatting.Attributes;
using Dalronia.Drawing;
using Dalronia.Drawing.Graphics;
using Dalronia.Layout.TextPaths;
using Dalronia.Publisher.Input;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Publishing;

namespace Dalronia.Shapes.Presets
{
    /// <summary>
    /// Описывает прямоугольную область, в которую выводится внешняя страница.
    /// </summary>
    internal class Box : PathShape
    {
        private double left;
        private double top;
        private double width;
        private double height;
        /// <summary>
        /// Passed by ref to DrawExternalPage, so that call can store a document here that later
        /// Draw calls hand back to it.
        /// </summary>
        private InputDocument document;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public Box(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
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
            return new Box(name, attributes, resolver);
        }

        internal new static Box CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new Box(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            // Left and top add the margin to the position. GetLength gets 0 as its second argument
            // here and 55 for width and height. For example, 10 for Left and 5 for MarginLeft give
            // left 15; with width 55 the right edge is 70.
            left = context.GetLength(context.geometry.Left, 0d) + context.GetLength(context.geometry.MarginLeft, 0d);
            top = context.GetLength(context.geometry.Top, 0d) + context.GetLength(context.geometry.MarginTop, 0d);
            width = context.GetLength(context.geometry.Width, 55d);
            height = context.GetLength(context.geometry.Height, 55d);

            AttributePair topLeft = new AttributePair(new NumberAttribute(left, AttributeKind.Percent), new NumberAttribute(top, AttributeKind.Percent));
            AttributePair bottomRight = new AttributePair(new NumberAttribute(left + width, AttributeKind.Percent), new NumberAttribute(top + height, AttributeKind.Percent));

            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();
            // The rectangle is passed as its two corners, (left, top) and (left + width, top +
            // height), so the stored width and height are added back to the position.
            p.Rect(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);

            path = new MultipleAttribute(new IAttributeValue[] { new VmlPathAttribute(p, LineOptions.NoPaint) });
        }

        /// <summary>
        /// Выводит элемент вместе с внешней страницей.
        /// </summary>
        public override void Draw(ElementRenderer context)
        {
            context.Begin(this);
            Load(context);
            DrawGeometry(context);
            // A Bounds value that is already assigned is kept; only a null Bounds is set from the
            // stored rectangle.
            Bounds = Bounds ?? new BoundingRect(left, top, left + width, top + height);
            context.ScaleToViewport();
            context.ApplyTransformAttributes();
            context.ApplyFillClip();
            context.ApplyStrokeClip();
            context.DrawPath();
            // The page gets the same rectangle as the path and is drawn after it, just before End
            // closes the element.
            context.DrawExternalPage(ref document, new BoundingRect(left, top, left + width, top + height));
            context.End(this);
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
            // SetBounds receives the rectangle's Bottom, built from top + height, rather than its
            // Top, followed by width and height.
            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
