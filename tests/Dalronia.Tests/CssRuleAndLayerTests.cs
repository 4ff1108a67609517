using System.Linq;
using System.Text;
using UglyToad.PdfPig;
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
            Page page;
            using (PdfDocument pdf = PdfDocument.Open(FoToPdfTests.Write(@"<fo:block><fo:instream-foreign-object><svg:svg width=""30mm"" height=""10mm"" viewBox=""0 0 30 10"">
<svg:style>rect { fill: #3366cc } rect:nth-child(2n+1) { fill: #cc3333 }</svg:style><svg:g><svg:rect width=""10"" height=""10""/><svg:rect x=""10"" width=""10"" height=""10""/><svg:rect x=""20"" width=""10"" height=""10""/></svg:g></svg:svg></fo:instream-foreign-object></fo:block>")))
            {
                page = pdf.GetPage(1);
                var fills = page.ExperimentalAccess.Paths.Where(path => path.IsFilled).OrderBy(path => path.GetBoundingRectangle().Value.Left).Select(path => path.FillColor.ToRGBValues()).ToArray();
                Assert.Equal(new[] { 0.8, 0.2, 0.8 }, fills.Select(c => System.Math.Round(c.r, 1)));
            }
        }
    }
}
