using System;
using System.IO;
using System.Linq;
using System.Text;
using Dalronia;
using Dalronia.IO;
using Dalronia.PDF;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// A table-of-contents line (a title, a dotted leader and a page number) formatted from XSL-FO to PDF.
    /// </summary>
    public class TocLeaderLineTests
    {
        private const string Head = @"<fo:root xmlns:fo=""http://www.w3.org/1999/XSL/Format"">
  <fo:layout-master-set>
    <fo:simple-page-master master-name=""A5"" page-width=""148mm"" page-height=""210mm"" margin=""20mm""><fo:region-body/></fo:simple-page-master>
  </fo:layout-master-set>
  <fo:page-sequence master-reference=""A5""><fo:flow flow-name=""xsl-region-body"" font-size=""11pt"">";
        private const string Tail = "</fo:flow></fo:page-sequence></fo:root>";

        private static Page Format(string flow)
        {
            APEngine engine = new APEngine(true);
            InputChainBuilder.RegisterInputs(engine, 0x2);
            APConfig config = new APConfig();
            config.PdfOutput.UseStdType1 = config.PdfOutput.UseStdType1Only = true;
            APDestination destination = new APDestination(engine, config);
            destination.ApplyFontPolicy();
            OutputContext document = destination.Document;
            Log log = new Log();
            InputSource source = engine.OpenSourceStream(new MemoryStream(Encoding.UTF8.GetBytes(Head + flow + Tail)), AppDomain.CurrentDomain.BaseDirectory, true);
            document.Append(source, "XSL-FO", log, 1.0, null);
            MemoryStream pdf = new MemoryStream();
            new PdfDocumentWriter(document).Save(pdf, log, 1.0);
            return PdfDocument.Open(pdf.ToArray()).GetPage(1);
        }

        [Fact]
        public void ALeaderBeforeAFixedWidthPageNumberFillsTheLineUpToIt()
        {
            Page page = Format(@"<fo:block font-family=""Helvetica"" text-align-last=""justify"">Chapter one<fo:leader leader-pattern=""dots""/><fo:inline inline-progression-dimension=""30mm"">5</fo:inline></fo:block>");

            Letter[] dots = page.Letters.Where(l => l.Value == ".").ToArray();
            Letter number = page.Letters.Single(l => l.Value == "5");
            Assert.Equal("Chapter one" + new string('.', dots.Length) + "5", string.Concat(page.Letters.Select(l => l.Value)));
            // The dots run from the title up to the number, which starts within two dot steps of the last dot.
            double step = dots[1].GlyphRectangle.Left - dots[0].GlyphRectangle.Left;
            Assert.InRange(number.GlyphRectangle.Left - dots.Last().GlyphRectangle.Left, step, 2 * step);
            Assert.Equal(dots.Last().StartBaseLine.Y, number.StartBaseLine.Y, 1);
        }
    }
}
