using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using Dalronia;
using Dalronia.IO;
using Dalronia.PDF;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Content;
using Xunit;

// The formatter builds its shared font folders and metrics without locking, as one document at a time
// needs, so its tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Dalronia.Tests
{
    /// <summary>
    /// The formatter's one job: an XSL-FO document formatted to PDF through its own classes, behind the
    /// licence check (the FO, SVG, HTML and MathML readers registered as the engine does for a licence that grants them),
    /// in the 14 standard PDF fonts only, as examples/DalroniaFoToPdf does; and such a PDF taken in again.
    /// </summary>
    public class FoToPdfTests
    {
        internal const string Head = @"<fo:root xmlns:fo=""http://www.w3.org/1999/XSL/Format"" xmlns:svg=""http://www.w3.org/2000/svg"">
  <fo:layout-master-set>
    <fo:simple-page-master master-name=""A5"" page-width=""148mm"" page-height=""210mm"" margin=""20mm""><fo:region-body/></fo:simple-page-master>
  </fo:layout-master-set>
  <fo:page-sequence master-reference=""A5""><fo:flow flow-name=""xsl-region-body"" font-size=""11pt"">";
        internal const string Tail = "</fo:flow></fo:page-sequence></fo:root>";

        internal static PdfDocument Format(string flow)
        {
            return PdfDocument.Open(Write(flow));
        }

        private static byte[] Write(string flow)
        {
            MemoryStream pdf = new MemoryStream();
            Save(Encoding.UTF8.GetBytes(Head + flow + Tail), "XSL-FO", pdf);
            return pdf.ToArray();
        }

        internal static PdfDocumentWriter Save(byte[] input, string format, MemoryStream pdf)
        {
            APEngine engine = new APEngine(true);
            InputChainBuilder.RegisterInputs(engine, 0x2 | 0x4 | 0x8 | 0x8000);
            APConfig config = new APConfig();
            config.PdfOutput.UseStdType1 = config.PdfOutput.UseStdType1Only = true;
            APDestination destination = new APDestination(engine, config);
            destination.ApplyFontPolicy();
            OutputContext document = destination.Document;
            Log log = new Log();
            InputSource source = engine.OpenSourceStream(new MemoryStream(input), AppDomain.CurrentDomain.BaseDirectory, true);
            document.Append(source, format, log, 1.0, null);
            PdfDocumentWriter writer = new PdfDocumentWriter(document);
            writer.Save(pdf, log, 1.0);
            return writer;
        }

        [Fact]
        public void TheRgbColourSpaceCarriesTheSrgbProfileItsLengthNames()
        {
            string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(Write("<fo:block color=\"#3366cc\">Blue</fo:block>"));
            var stream = System.Text.RegularExpressions.Regex.Match(pdf, @"/N 3\s*/Length (\d+)>>\s*stream\r?\n");

            Assert.True(stream.Success);
            Assert.Equal("acsp", pdf.Substring(stream.Index + stream.Length + 36, 4));
            Assert.StartsWith("endstream", pdf.Substring(stream.Index + stream.Length + int.Parse(stream.Groups[1].Value)).TrimStart());
        }

        [Fact]
        public void AnSvgMaskOverAGroupHoldingOneGroupIsWrittenAsASoftMask()
        {
            string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(Write(@"<fo:block><fo:instream-foreign-object><svg:svg width=""30mm"" height=""30mm"" viewBox=""0 0 30 30"">
<svg:defs><svg:mask id=""m""><svg:rect width=""15"" height=""30"" fill=""white""/></svg:mask></svg:defs>
<svg:g mask=""url(#m)""><svg:g transform=""translate(1,1)""><svg:rect width=""20"" height=""20"" fill=""#cc3333""/></svg:g></svg:g></svg:svg></fo:instream-foreign-object></fo:block>"));

            // The masked group folds its only child in, and the mask goes with it.
            Assert.Contains("/SMask", pdf);
        }

        [Fact]
        public void EveryObjectOfAPlainPdfsCrossReferenceTableIsWritten()
        {
            string pdf = Encoding.GetEncoding("ISO-8859-1").GetString(Write("<fo:block>Plain</fo:block>"));
            var entries = System.Text.RegularExpressions.Regex.Matches(pdf.Substring(pdf.LastIndexOf("xref", pdf.LastIndexOf("startxref"))), @"(-?\d+) \d{5} n");

            Assert.NotEmpty(entries);
            for (int i = 0; i < entries.Count; i++)
            {
                int offset = int.Parse(entries[i].Groups[1].Value);
                Assert.True(offset >= 0 && pdf.Substring(offset).StartsWith((i + 1) + " 0 obj"), "object " + (i + 1) + " at " + offset);
            }
        }

        [Fact]
        public void TitleParagraphTableAndImageFormatToAPdfWhoseTextReadsBack()
        {
            Page page = Format(@"
<fo:block font-size=""18pt"" font-weight=""bold"">Tax summary 2024</fo:block>
<fo:block>Income and assets of a single taxpayer.</fo:block>
<fo:table border=""0.5pt solid black"">
  <fo:table-column column-width=""50mm""/><fo:table-column column-width=""30mm""/>
  <fo:table-body>
    <fo:table-row><fo:table-cell padding=""2pt""><fo:block>Taxable income</fo:block></fo:table-cell><fo:table-cell padding=""2pt""><fo:block text-align=""end"">85000.00</fo:block></fo:table-cell></fo:table-row>
    <fo:table-row><fo:table-cell padding=""2pt""><fo:block>Total tax</fo:block></fo:table-cell><fo:table-cell padding=""2pt""><fo:block text-align=""end"">8380.00</fo:block></fo:table-cell></fo:table-row>
  </fo:table-body>
</fo:table>
<fo:block><fo:instream-foreign-object alignment-baseline=""middle""><svg:svg width=""30mm"" height=""10mm"" viewBox=""0 0 30 10""><svg:rect width=""20"" height=""10"" fill=""#3366cc""/></svg:svg></fo:instream-foreign-object></fo:block>
<fo:block>Signed <fo:instream-foreign-object><svg:svg width=""5mm"" height=""5mm"" viewBox=""0 0 5 5""><svg:rect width=""5"" height=""5"" fill=""#cc3333""/></svg:svg></fo:instream-foreign-object></fo:block>").GetPage(1);

            string[] words = page.GetWords().Select(w => w.Text).ToArray();
            Assert.Equal("Tax summary 2024 Income and assets of a single taxpayer. Taxable income 85000.00 Total tax 8380.00 Signed", string.Join(" ", words));

            // Inside the 20 mm page margin; the amounts end at the second column's end, in the row of their label.
            Word title = page.GetWords().First(), amount = page.GetWords().Single(w => w.Text == "85000.00");
            Word label = page.GetWords().Single(w => w.Text == "Taxable");
            Assert.Equal(20 / 25.4 * 72, title.BoundingBox.Left, 1);
            Assert.Equal(label.BoundingBox.Bottom, amount.BoundingBox.Bottom, 1);
            Assert.InRange(amount.BoundingBox.Right, (20 + 80) / 25.4 * 72 - 4, (20 + 80) / 25.4 * 72);

            // The table's border is stroked; the image's rectangle is filled, 20 of the viewBox's 30 units of 30 mm wide.
            var table = page.ExperimentalAccess.Paths.Where(path => path.IsStroked).Select(path => path.GetBoundingRectangle().Value).ToArray();
            Assert.NotEmpty(table);
            var images = page.ExperimentalAccess.Paths.Where(path => path.IsFilled).Select(path => path.GetBoundingRectangle().Value).ToArray();
            var image = images[0];
            Assert.Equal(20 / 25.4 * 72, image.Width, 1);
            // The image's line is as tall as the image, so the image lies below the table, not over it.
            Assert.True(image.Top <= table.Min(border => border.Bottom) + 0.1, "image top " + image.Top + ", table bottom " + table.Min(border => border.Bottom));
            // The image, centred on its line's middle baseline, lies within its line: the block after it begins below it.
            Word after = page.GetWords().Last();
            Assert.True(image.Bottom >= after.BoundingBox.Top, "image bottom " + image.Bottom + ", next block's top " + after.BoundingBox.Top);
            // An image beside text stands on the text's (alphabetic) baseline.
            Assert.Equal(after.BoundingBox.Bottom, images[1].Bottom, 1);
        }

        [Fact]
        public void FontFamilySizeAndTheFontShorthandChooseTheStandardFontsAndTheLinePitch()
        {
            Page page = Format(@"<fo:block font-family=""Times"">Named family</fo:block><fo:block font-family=""'Unknown', serif"">Generic family</fo:block>
<fo:block font=""bold 14pt Courier"">Bold text</fo:block><fo:block font-size=""9pt"">Small text</fo:block>").GetPage(1);

            Letter[] letters = page.GetWords().Select(w => w.Letters[0]).ToArray();
            Assert.Equal(new[] { "Times-Roman", "Times-Roman", "Times-Roman", "Times-Roman", "Courier-Bold", "Courier-Bold", "Helvetica", "Helvetica" }, letters.Select(l => l.FontName));
            Assert.Equal(new[] { 11.0, 11, 11, 11, 14, 14, 9, 9 }, letters.Select(l => Math.Round(l.PointSize, 1)));
            // Lines of one size lie a line height apart: the 11pt size, times line-height normal's 1.0.
            Assert.Equal(11, letters[0].Location.Y - letters[2].Location.Y, 1);
        }

        [Fact]
        public void AParagraphWiderThanTheBodyWrapsBetweenWordsWithinTheMargins()
        {
            const string text = "Contributions to the third pillar, professional expenses, insurance premiums and "
                + "interest on debts are deducted from the income before the cantonal and federal tax rates apply.";
            Page page = Format("<fo:block>" + text + "</fo:block>").GetPage(1);

            Word[] words = page.GetWords().ToArray();
            Assert.Equal(text.Split(' '), words.Select(w => w.Text));
            double right = (148 - 20) / 25.4 * 72;
            Assert.All(words, w => Assert.True(w.BoundingBox.Right <= right + 0.5, w.Text + " ends at " + w.BoundingBox.Right));
            var lines = words.GroupBy(w => Math.Round(w.BoundingBox.Bottom)).ToList();
            Assert.InRange(lines.Count, 3, 5);
            // Each line but the last is full: its next word would not have fitted.
            for (int i = 0; i + 1 < lines.Count; i++)
            {
                Word next = lines[i + 1].First();
                Assert.True(lines[i].Last().BoundingBox.Right + 3 + next.BoundingBox.Width > right, "line " + (i + 1) + " had room for " + next.Text);
            }
        }

        [Fact]
        public void ABlockContainerSetsItsContentInItsWidth()
        {
            Page page = Format(@"<fo:block-container width=""40mm""><fo:block>Contributions to the third pillar are deducted from the income.</fo:block></fo:block-container>").GetPage(1);

            Word[] words = page.GetWords().ToArray();
            Assert.InRange(words.GroupBy(w => Math.Round(w.BoundingBox.Bottom)).Count(), 3, 4);
            Assert.All(words, w => Assert.True(w.BoundingBox.Right <= (20 + 40) / 25.4 * 72 + 0.5, w.Text + " ends at " + w.BoundingBox.Right));
        }

        [Fact]
        public void ARightToLeftBlockContainerSetsItsTextAgainstTheRightMargin()
        {
            Page page = Format(@"<fo:block-container writing-mode=""rl-tb""><fo:block>Right to left</fo:block></fo:block-container>").GetPage(1);

            Word[] words = page.GetWords().ToArray();
            Assert.Equal(new[] { "Right", "to", "left" }, words.Select(w => w.Text));
            Assert.Equal((148 - 20) / 25.4 * 72, words.Last().BoundingBox.Right, 0);
        }

        [Fact]
        public void AFlowLongerThanAPageContinuesOnTheNextPagesWithinTheMargins()
        {
            var blocks = Enumerable.Range(1, 60).Select(i => "<fo:block>Line " + i + " of the assessment.</fo:block>");
            using (PdfDocument pdf = Format(string.Concat(blocks)))
            {
                Assert.InRange(pdf.NumberOfPages, 2, 3);
                Word[] words = pdf.GetPages().SelectMany(page => page.GetWords()).ToArray();
                Assert.Equal(Enumerable.Range(1, 60).Select(i => i.ToString()), words.Where(w => w.Text != "Line" && char.IsDigit(w.Text[0])).Select(w => w.Text));
                // Every line lies between the page's top and bottom margins.
                Assert.All(words, w => Assert.InRange(w.BoundingBox.Bottom, 20 / 25.4 * 72, (210 - 20) / 25.4 * 72));
            }
        }

        [Fact]
        public void ALeaderBeforeAFixedWidthPageNumberFillsTheLineUpToIt()
        {
            Page page = Format(@"<fo:block font-family=""Helvetica"" text-align-last=""justify"">Chapter one<fo:leader leader-pattern=""dots""/><fo:inline inline-progression-dimension=""30mm"">5</fo:inline></fo:block>").GetPage(1);

            Letter[] dots = page.Letters.Where(l => l.Value == ".").ToArray();
            Letter number = page.Letters.Single(l => l.Value == "5");
            Assert.Equal("Chapter one" + new string('.', dots.Length) + "5", string.Concat(page.Letters.Select(l => l.Value)));
            // The dots run from the title up to the number, which starts within two dot steps of the last dot.
            double step = dots[1].GlyphRectangle.Left - dots[0].GlyphRectangle.Left;
            Assert.InRange(number.GlyphRectangle.Left - dots.Last().GlyphRectangle.Left, step, 2 * step);
            Assert.Equal(dots.Last().StartBaseLine.Y, number.StartBaseLine.Y, 1);
        }

        [Fact]
        public void WritingAnImportedPageLeavesNoGraphicsStateBehind()
        {
            PdfDocumentWriter writer = Save(Write("<fo:block>Imported</fo:block>"), "PDF", new MemoryStream());

            // Only the document's base state is left once every group has been written.
            FieldInfo stack = typeof(PdfDocumentWriter).GetField("graphicStacks", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(1, ((ICollection)stack.GetValue(writer)).Count);
        }
    }
}
