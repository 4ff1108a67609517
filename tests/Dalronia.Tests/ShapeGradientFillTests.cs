using Dalronia.Drawing.Colors;
using Dalronia.Layout.TextPaths;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Shape gradients drawn through the shape renderer, as the shape input draws a group of shapes.
    /// </summary>
    public class ShapeGradientFillTests
    {
        private static readonly Tag Vml = new Tag(7 << 24, "vml");

        private static void Set(DocumentElement2 element, int code, string name, IAttributeValue value)
        {
            element.Attributes[new AttributeDefinition(null, new Tag(code, name))] = value;
        }

        [Fact]
        public void TwoShapesOfOneGradientShapeTypeLeaveItsColourStopsAsRead()
        {
            APEngine engine = new APEngine(true);
            OutputContext document = new APDestination(engine, new APConfig()).Document;
            BoundingRect bounds = new BoundingRect(0, 0, 100, 50);
            ParseContext info = new ParseContext(null, new Log(), null);
            info.Extensions.Add(NodeKind.PropertyTable, engine.renderContext.XmlIndex);

            // <v:group><v:shapetype id="t"><v:fill type="gradient" colors="50% #00ff00"/></v:shapetype>
            // <v:shape type="#t" fillcolor="red"/><v:shape type="#t" fillcolor="blue"/></v:group>
            BoundedShape group = new BoundedShape(new ElementDefinition(Vml, new Tag(2384, "group"), null), null, info);
            ShapeElement type = new ShapeElement(new ElementDefinition(Vml, new Tag(4623, "shapetype"), null), group, info);
            DocumentElement2 fill = new DocumentElement2(new ElementDefinition(Vml, new Tag(2029, "fill"), null), type, info);
            MultipleAttribute colors = new MultipleAttribute(new NumberAttribute(0.5), new ColorAttribute(new ColorValue(SRgbColorSpace.Instance, new double[] { 0, 1, 0 }), null));
            Set(fill, 5695, "type", new IdentifierAttribute(1, "gradient"));
            Set(fill, 956, "colors", colors);
            type.Children3.Add(fill);
            group.Children3.Add(type);
            info.NodesByName.Add("t", type);
            foreach (double[] rgb in new[] { new double[] { 1, 0, 0 }, new double[] { 0, 0, 1 } })
            {
                UseElement shape = new UseElement(new ElementDefinition(Vml, new Tag(4622, "shape"), null), group, info);
                Set(shape, 5695, "type", new StringAttribute("#t"));
                Set(shape, 2031, "fillcolor", new ColorAttribute(new ColorValue(SRgbColorSpace.Instance, rgb), null));
                group.Children3.Add(shape);
            }
            ElementRenderer renderer = new ElementRenderer(info, bounds, null, null, document.Configuration, new Log());
            renderer.Output = new GraphicsContext(document, bounds, document.CreateGraphicsState());
            renderer.SetInput(new DrawingContext(new InputDocument(null), bounds));

            group.Draw(renderer);

            Assert.Equal(2, colors.Children.Count);
        }
    }
}
