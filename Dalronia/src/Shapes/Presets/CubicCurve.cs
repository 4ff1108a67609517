/*
 * Draws one cubic curve segment from a start point to an end point, shaped by two control points;
 * each point is read as a coordinate pair from the element's attributes. LoadGeometry fills the
 * four pair fields, substituting fixed points for missing ones, and builds an open path of a move
 * plus one curve segment. DrawGeometry resolves the same four pairs against the renderer to set
 * the bounds, so it needs LoadGeometry to have filled the fields first.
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
    /// Описывает кубическую кривую.
    /// </summary>
    internal class CubicCurve : PathShape
    {
        private AttributePair start;
        private AttributePair end;
        private AttributePair control1;
        private AttributePair control2;

        /// <summary>
        /// Initialize a new instance of this class.
        /// </summary>
        public CubicCurve(ElementDefinition name, IXmlNode attributes, ParseContext resolver)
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
            return new CubicCurve(name, attributes, resolver);
        }

        internal new static CubicCurve CreateLabeled(ElementDefinition name, IXmlNode attributes, ParseContext resolver, string lenBase, bool inline)
        {
            return new CubicCurve(name, attributes, resolver);
        }

        /// <summary>
        /// Строит геометрию элемента.
        /// </summary>
        protected override void LoadGeometry(ElementRenderer context)
        {
            PathBuilder<LengthAttribute> p = new PathBuilder<LengthAttribute>();

            // Each point falls back on its own when its attribute is missing or not a pair: start
            // (0, 0), first control (10, 10), second control (20, 0), end (30, 20). A partly given
            // curve therefore mixes given and default points.
            this.start = this.Attributes.Get(2294) as AttributePair ?? new AttributePair(new NumberAttribute(0d), new NumberAttribute(0d));
            this.control1 = this.Attributes.Get(1106) as AttributePair ?? new AttributePair(new NumberAttribute(10d), new NumberAttribute(10d));
            this.control2 = this.Attributes.Get(1107) as AttributePair ?? new AttributePair(new NumberAttribute(20d), new NumberAttribute(0d));
            this.end = this.Attributes.Get(5607) as AttributePair ?? new AttributePair(new NumberAttribute(30d), new NumberAttribute(20d));

            p.MoveTo(start.X, start.Y);
            // Both control points and then the end point go into this one call, continuing from
            // the point set by MoveTo.
            p.SetEndPoint(control1.X, control1.Y, control2.X, control2.Y, end.X, end.Y);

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
            // The box covers all four points, control points included. With the defaults it spans
            // x 0 to 30 and y 0 to 20, even though the curve itself need not pass through every
            // point.
            BoundingRect bounds = BoundingRect.CreateInverted();
            bounds.Include(new Vector2D(start.ResolveX(context), start.ResolveY(context)));
            bounds.Include(new Vector2D(control1.ResolveX(context), control1.ResolveY(context)));
            bounds.Include(new Vector2D(control2.ResolveX(context), control2.ResolveY(context)));
            bounds.Include(new Vector2D(end.ResolveX(context), end.ResolveY(context)));
            context.SetBounds(bounds.Left, bounds.Bottom, bounds.Width, bounds.Height);
        }
    }
}
