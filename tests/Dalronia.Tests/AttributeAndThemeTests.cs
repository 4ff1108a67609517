using System.Collections.Generic;
using System.Linq;
using Dalronia.Attributes;
using Dalronia.Documents.Theme;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Attribute values of the document markup read through their parsers, and a style's tab stops
    /// read through the style chain.
    /// </summary>
    public class AttributeAndThemeTests
    {
        private static DocumentElement2 Element(Log log)
        {
            return new DocumentElement2(new ElementDefinition(new Tag(1, "main"), new Tag(2, "shape"), null), null, new ParseContext(null, log, null));
        }

        [Fact]
        public void EachConnectorDirectionKeywordIsStoredAsItsOwnDirection()
        {
            ConnectorDirection parser = new ConnectorDirection(new Tag(3, "dir"), new Tag(1, "main"));
            List<int> directions = new List<int>();
            foreach (string keyword in new[] { "l", "u", "r", "d", "lu", "ru", "ld", "rd" })
            {
                DocumentElement2 node = Element(new Log());
                parser.Parse(keyword, node, null, node.Info);
                directions.Add(((IdentifierAttribute)node.Attributes[parser]).Type);
            }

            Assert.Equal(new[] { ConnectorDirection.Left, ConnectorDirection.Up, ConnectorDirection.Right, ConnectorDirection.Down,
                ConnectorDirection.LeftUp, ConnectorDirection.RightUp, ConnectorDirection.LeftDown, ConnectorDirection.RightDown }, directions);
            Assert.Equal(8, directions.Distinct().Count());
        }

        [Fact]
        public void AShapeKeywordIsStoredAsItsNumberAndAnUnknownShapeIsReported()
        {
            ShapeGeometry parser = new ShapeGeometry(new Tag(4, "prst"), new Tag(1, "main"));
            Log log = new Log();
            List<string> warnings = new List<string>();
            log.OnWarning += (type, message, source) => warnings.Add(message);
            DocumentElement2 shape = Element(log), unknown = Element(log);

            parser.Parse("rect", shape, null, shape.Info);
            parser.Parse("rectangle", unknown, null, unknown.Info);

            Assert.Equal(ShapeGeometry.Rect, ((IdentifierAttribute)shape.Attributes[parser]).Type);
            Assert.Null(unknown.Attributes.Get(parser));
            Assert.Equal(new[] { "Unknown attribute value" }, warnings);
        }

        [Fact]
        public void AStylesTabStopsReadTwiceAreTheSameStops()
        {
            Style parent = new Style(), style = new Style { Parent = parent };
            TabStopCollection inherited = new TabStopCollection(1), own = new TabStopCollection(1);
            inherited.PrependTab(720, Spacing.Left);
            inherited[0].IsDefault = true;
            own.PrependTab(360, Spacing.Right);
            parent.Set(Keys.Items, inherited);
            style.Set(Keys.Items, own);

            TabStopCollection first = style.Get(Keys.Items), second = style.Get(Keys.Items);

            Assert.Equal(new[] { 18.0, 36.0 }, Enumerable.Range(0, first.Count).Select(i => first[i].Position));
            Assert.Equal(new[] { 18.0, 36.0 }, Enumerable.Range(0, second.Count).Select(i => second[i].Position));
            // The style's own stops stay its own: read alone, without the parent, they are the one stop.
            style.Parent = null;
            style.Resolve();
            Assert.Equal(1, style.Get(Keys.Items).Count);
        }
    }
}
