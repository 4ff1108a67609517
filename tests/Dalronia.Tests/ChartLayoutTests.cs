using System;
using System.Collections.Generic;
using Dalronia.Charting.Layout;
using Dalronia.Documents.Theme;
using Dalronia.Drawing;
using Dalronia.Drawing.Colors;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Charts drawn by the chart builder from a chart part's elements, built here under the element
    /// codes the chart readers look up (the tag tables the Office readers map names to codes with
    /// are not in the checkout), and chart titles, laid out on an output page of the formatter's own
    /// destination.
    /// </summary>
    public class ChartLayoutTests
    {
        private const int ChartNamespace = 19 << 24;
        private const int ValAttribute = 5856;
        private const int IdxAttribute = 2627;

        private static readonly ParseContext Info = new ParseContext(null, new Log(), null);

        private static DocumentElement2 Node(string name, int code, string val, params DocumentElement2[] children)
        {
            var node = new DocumentElement2(new ElementDefinition(new Tag(ChartNamespace, "c"), new Tag(code, name), null), null, Info);
            if (val != null)
                node.Attributes[new AttributeDefinition(null, new Tag(ValAttribute, "val"))] = new StringAttribute(val);
            foreach (DocumentElement2 child in children)
            {
                child.Parent = node;
                node.Children3.Add(child);
            }
            return node;
        }

        private static DocumentElement2 Series(int order, params double[] values)
        {
            var cache = Node("numCache", 3678, null);
            for (int i = 0; i < values.Length; i++)
            {
                var v = Node("v", 5854, null);
                v.Children3.Add(new TextElement(new ElementDefinition(null, new Tag(1, "#text"), null), v, Info, values[i].ToString(System.Globalization.CultureInfo.InvariantCulture), ContentOptions.FontType.Regular));
                var pt = Node("pt", 4212, null, v);
                pt.Attributes[new AttributeDefinition(null, new Tag(IdxAttribute, "idx"))] = new StringAttribute(i.ToString());
                cache.Children3.Add(pt);
                pt.Parent = cache;
            }
            return Node("ser", 4702, null,
                Node("idx", 2627, order.ToString()),
                Node("val", 5856, null, Node("numRef", 3693, null, cache)));
        }

        private static GraphicsContext Page()
        {
            APEngine engine = new APEngine(true);
            APDestination destination = new APDestination(engine, new APConfig());
            OutputContext document = destination.Document;
            return new GraphicsContext(document, new BoundingRect(0, 0, 400, 300), document.CreateGraphicsState());
        }

        private static void Build(DocumentElement2 chartSpace, GraphicsContext output)
        {
            var colors = new Dictionary<string, ColorValue>();
            string[] names = { "accent1", "accent2", "accent3", "accent4", "accent5", "accent6", "dk1", "lt1" };
            for (int i = 0; i < names.Length; i++)
                colors[names[i]] = new ColorValue(SRgbColorSpace.Instance, new double[] { i / 8.0, 0.5, 1 - i / 8.0 });
            var theme = new ThemeColorScheme();
            theme.MinorFont.Text = "Times New Roman";
            ChartBuilder.Build(chartSpace, theme, colors, output);
        }

        [Fact]
        public void APercentStackedColumnChartDrawsWithACategoryWhoseValuesAreAllZero()
        {
            var chart = Node("chartSpace", 1000, null,
                Node("chart", 823, null,
                    Node("plotArea", 4071, null,
                        Node("barChart", 397, null,
                            Node("barDir", 1000, "col"),
                            Node("grouping", 1001, "percentStacked"),
                            Series(0, 30, 0, 10),
                            Series(1, 10, 0, 30),
                            Node("serLines", 4707, null),
                            Node("axId", 355, "2")),
                        Node("valAx", 5858, null,
                            Node("axId", 355, "2"),
                            Node("axPos", 359, "l"),
                            // deleted, so no axis labels are drawn: the bars are what this case draws
                            Node("delete", 1466, "1")))));

            // The middle category's zero values take no room; the series lines run past it.
            Assert.Null(Record.Exception(() => Build(chart, Page())));
        }

        [Fact]
        public void ATitleWithoutAChartNodeIsShownWithTheDefaultText()
        {
            var title = new Title(null, null, Page());

            // The default text "Title", measured and centred near the top of the box.
            Assert.True(title.HasTitle);
            Assert.True(title.Width > 0 && title.Left > 0);
        }
    }
}
