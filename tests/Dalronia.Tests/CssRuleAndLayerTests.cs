using System.IO;
using System.Linq;
using System.Text;
using Dalronia.Publisher;
using Dalronia.Publishing;
using Dalronia.Xml;
using Dalronia.Xml.Attributes;
using Dalronia.Xml.Css;
using UglyToad.PdfPig.Content;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Style sheet rules read by the CSS parser and the styles and layers they give, formatted through FoToPdfTests' FO-to-PDF steps.
    /// </summary>
    public class CssRuleAndLayerTests
    {
        [Fact]
        public void AnNthChildRuleFillsEveryOtherShape()
        {
            Page page = FoToPdfTests.Format(@"<fo:block><fo:instream-foreign-object><svg:svg width=""30mm"" height=""10mm"" viewBox=""0 0 30 10"">
<svg:style>rect { fill: #3366cc } rect:nth-child(2n+1) { fill: #cc3333 }</svg:style><svg:g><svg:rect width=""10"" height=""10""/><svg:rect x=""10"" width=""10"" height=""10""/><svg:rect x=""20"" width=""10"" height=""10""/></svg:g></svg:svg></fo:instream-foreign-object></fo:block>").GetPage(1);

            var fills = page.ExperimentalAccess.Paths.Where(path => path.IsFilled).OrderBy(path => path.GetBoundingRectangle().Value.Left).Select(path => path.FillColor.ToRGBValues()).ToArray();
            Assert.Equal(new[] { 0.8, 0.2, 0.8 }, fills.Select(c => System.Math.Round(c.r, 1)));
        }

        [Fact]
        public void EachZIndexLayerKeepsItsOwnVisibility()
        {
            MemoryStream pdf = new MemoryStream();
            FoToPdfTests.Save(Encoding.UTF8.GetBytes(@"<fo:root xmlns:fo=""http://www.w3.org/1999/XSL/Format"" xmlns:alt=""" + Dalronia.Publisher.Input.Elements.AltDocumentReader.AltNamespace + @""">
  <fo:layout-master-set><fo:simple-page-master master-name=""A5"" page-width=""148mm"" page-height=""210mm"" margin=""20mm""><fo:region-body/></fo:simple-page-master></fo:layout-master-set>
  <fo:declarations><alt:z-index-to-layer-assignment z-index-level=""1"" level-name=""Shown"" show-state=""true""/><alt:z-index-to-layer-assignment z-index-level=""2"" level-name=""Hidden"" show-state=""false""/></fo:declarations>
  <fo:page-sequence master-reference=""A5""><fo:flow flow-name=""xsl-region-body""><fo:block z-index=""1"">Shown</fo:block><fo:block z-index=""2"">Hidden</fo:block></fo:flow></fo:page-sequence></fo:root>"), "XSL-FO", pdf);
            string text = Encoding.GetEncoding("ISO-8859-1").GetString(pdf.ToArray());
            // The document shows its layers but the one whose show-state is false.
            var groups = System.Text.RegularExpressions.Regex.Match(text, @"/OCGs \[(\d+) 0 R\s+(\d+) 0 R\s*\]");
            Assert.True(groups.Success);
            Assert.DoesNotContain("/BaseState /OFF", text);
            Assert.Matches(@"/OFF \[" + groups.Groups[2].Value + @" 0 R\s*\]", text);
        }

        [Fact]
        public void AListOfValuesKeepsOnlyTheTextOfItsGoodItems()
        {
            var attachment = new APEngine(true).renderContext.XmlIndex.BackgroundAttachment;
            DocumentElement2 node = new DocumentElement2(new ElementDefinition(null, new Tag(1, "div"), null), null, new ParseContext(null, new Log(), null));

            attachment.Parse("scroll, fixed, bogus", node, null, node.Info);

            MultipleAttribute value = (MultipleAttribute)node.Attributes[attachment];
            Assert.Equal(2, value.Children.Count);
            Assert.Equal("scroll, fixed", value.Text);
        }

        [Fact]
        public void TwoStylesWithTheirBackgroundImagesSwappedKeepTheirOwnOrder()
        {
            // As the style builder reads a list of background images: one layer for each.
            ComputedStyle.StyleBuilder builder = new ComputedStyle.StyleBuilder(null, null, null, null);
            builder[0].SetImage("red.svg", 0);
            builder[1].SetImage("blue.svg", 0);
            ComputedStyle first = builder.Create();
            builder[0].SetImage("blue.svg", 0);
            builder[1].SetImage("red.svg", 0);
            ComputedStyle second = builder.Create();

            Assert.Equal(new[] { "red.svg", "blue.svg" }, new[] { first[0].Image, first[1].Image });
            Assert.Equal(new[] { "blue.svg", "red.svg" }, new[] { second[0].Image, second[1].Image });
        }
    }
}
