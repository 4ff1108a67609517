using System.IO;
using System.Linq;
using System.Text;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// SVG shapes and markers, and HTML, formatted to PDF through FoToPdfTests' steps.
    /// </summary>
    public class HtmlAndSvgTests
    {
        private static Page Format(string input, string format)
        {
            MemoryStream pdf = new MemoryStream();
            FoToPdfTests.Save(Encoding.UTF8.GetBytes(input), format, pdf);
            return PdfDocument.Open(pdf.ToArray()).GetPage(1);
        }

        // 30 mm square, one user unit a millimetre.
        private static Page Svg(string content)
        {
            return Format(@"<svg xmlns=""http://www.w3.org/2000/svg"" width=""30mm"" height=""30mm"" viewBox=""0 0 30 30"">" + content + "</svg>", "SVG");
        }

        [Fact]
        public void APolygonIsStrokedClosedAndAPolylineOpen()
        {
            Page page = Svg(@"<polygon points=""2,22 10,22 10,28"" fill=""none"" stroke=""red""/><polyline points=""2,2 20,2 20,20"" fill=""none"" stroke=""black""/>");

            var strokes = page.ExperimentalAccess.Paths.Where(path => path.IsStroked).ToArray();
            Assert.Equal(2, strokes.Length);
            Assert.True(strokes[0].Single().IsClosed());
            Assert.False(strokes[1].Single().IsClosed());
        }

        // A bar 8 units long along the marker's x axis, turned with the path.
        private const string Marker = @"<defs><marker id=""m"" orient=""auto"" markerUnits=""userSpaceOnUse"" markerWidth=""10"" markerHeight=""10""><rect width=""8"" height=""0.2"" fill=""red""/></marker></defs>";

        private static PdfRectangle MarkerBox(Page page)
        {
            return page.ExperimentalAccess.Paths.Single(path => path.IsFilled).GetBoundingRectangle().Value;
        }

        [Fact]
        public void AMarkerIsDrawnAtThePathsEnd()
        {
            PdfRectangle bar = MarkerBox(Svg(Marker + @"<path d=""M5,15 L25,15"" fill=""none"" stroke=""black"" marker-end=""url(#m)""/>"));

            // From the end (25,15) onwards, to the right.
            Assert.Equal(25 / 25.4 * 72, bar.Left, 1);
            Assert.Equal(33 / 25.4 * 72, bar.Right, 1);
        }

        [Fact]
        public void AMiddleMarkerOnAPathRunningUpAndLeftPointsAlongIt()
        {
            PdfRectangle bar = MarkerBox(Svg(Marker + @"<path d=""M25,25 L15,15 L5,5"" fill=""none"" stroke=""black"" marker-mid=""url(#m)""/>"));

            // From the vertex (15,15) towards (5,5): left of it, and above it on the page.
            Assert.True(bar.Right <= 15.5 / 25.4 * 72, "marker right " + bar.Right);
            Assert.True(bar.Bottom >= 14.5 / 25.4 * 72, "marker bottom " + bar.Bottom);
        }

        [Fact]
        public void AnElementNamedWithAPrefixInHtmlIsSetAsTheOneWithout()
        {
            Page page = Format(@"<html><body><p>Sum <m:math xmlns:m=""http://www.w3.org/1998/Math/MathML""><m:mi>xq</m:mi></m:math> <math xmlns=""http://www.w3.org/1998/Math/MathML""><mi>yq</mi></math></p></body></html>", "HTML");

            // The prefixed formula is a formula too, not plain text: its x sits where the other's y does.
            Assert.Equal(page.Letters.Single(l => l.Value == "y").GlyphRectangle.Bottom, page.Letters.Single(l => l.Value == "x").GlyphRectangle.Bottom, 1);
        }
    }
}
