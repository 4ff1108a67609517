/*
 * Draws an open polyline through the vertex pairs of one list attribute. When that attribute is
 * missing or not a list, the line runs through the two points (0, 0) and (10, 10). LoadGeometry
 * stores the list in a field and builds the path from it. DrawGeometry walks the same stored list
 * to set the bounds, so it depends on LoadGeometry having run.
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
    /// Описывает ломаную линию.
    /// </summary>
    internal class Polyline : PathShape
    {
        private ListAttribute vertices;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public Polyline(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
            : base(name, attributes, resolver)
        {
        }

        internal new static Polyline CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new Polyline(name, attributes, resolver);
        }

        /// <summary>
        /// Создает экземпляр элемента.
        /// </summary>
        /// <returns>
        /// Возвращает созданный экземлпяр элемента.
        /// </returns>
        public static DocumentElement2 Create(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
        {
            return new Polyline(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();
            vertices = this.Attributes.Get(4077) as ListAttribute;

            if (vertices == null)
            {
                vertices = new ListAttribute();
                vertices.Children.Add(new AttributePair(0d, 0d));
                vertices.Children.Add(new AttributePair(10d, 10d));
            }

            // Each child is cast to AttributePair, so a child of any other type throws
            // InvalidCastException. The first vertex only starts the path.
            AttributePair vertex = (AttributePair)vertices.Children[0];
            p.MoveTo(vertex.X, vertex.Y);

            // Each later vertex is added in list order with SetPosition. With a single vertex the
            // loop does not run and the path is just the start point; no closing segment back to
            // the first vertex is added.
            for (int i = 1; i < vertices.Children.Count; i++)
            {
                vertex = (AttributePair)vertices.Children[i];
                p.SetPosition(vertex.X, vertex.Y);
            }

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
            BoundingRect bounds = BoundingRect.CreateInverted();

            // The bounds cover every vertex resolved against the renderer; for the default list
            // they run from (0, 0) to (10, 10).
            foreach (AttributePair vertex in vertices.Children)
            {
                bounds.Include(new Vector2D(vertex.ResolveX(context), vertex.ResolveY(context)));
            }

            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
