// Formats a small XSL-FO document (a title, a paragraph, a table and an SVG image) to PDF through the
// formatter's own classes (045, Dalronia), and reads the PDF's text back with PdfPig.
//
// The engine's public path (APEngine.Load, then a destination whose Append checks that the source format
// is licensed) stays behind the licence check, and the licence host grants nothing: the example shows that
// refusal first. It then starts behind the check, as the engine does once a licence allows FO input: it
// registers the FO and SVG readers (InputChainBuilder, feature bits 0x2 and 0x4), formats the document into
// a destination's output context and writes it with the PDF document writer. The configuration asks for the
// 14 standard PDF fonts only (use-std-type1, use-std-type1-only; the destination's font policy applies them),
// so the text is set in the requested Helvetica whatever fonts this machine has.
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

internal static class Program
{
    private const string Fo = @"<?xml version=""1.0"" encoding=""utf-8""?>
<fo:root xmlns:fo=""http://www.w3.org/1999/XSL/Format"" xmlns:svg=""http://www.w3.org/2000/svg"">
  <fo:layout-master-set>
    <fo:simple-page-master master-name=""A4"" page-width=""210mm"" page-height=""297mm"" margin=""20mm"">
      <fo:region-body/>
    </fo:simple-page-master>
  </fo:layout-master-set>
  <fo:page-sequence master-reference=""A4"">
    <fo:flow flow-name=""xsl-region-body"" font-family=""Helvetica"" font-size=""11pt"">
      <fo:block font-size=""18pt"" font-weight=""bold"" space-after=""6pt"">Tax summary 2024</fo:block>
      <fo:block space-after=""6pt"">Income and assets of a single taxpayer in Ennetdorf, canton NW.</fo:block>
      <fo:table border=""0.5pt solid black"" space-after=""6pt"">
        <fo:table-column column-width=""60mm""/>
        <fo:table-column column-width=""40mm""/>
        <fo:table-body>
          <fo:table-row>
            <fo:table-cell border=""0.5pt solid black"" padding=""2pt""><fo:block>Taxable income</fo:block></fo:table-cell>
            <fo:table-cell border=""0.5pt solid black"" padding=""2pt""><fo:block text-align=""end"">85000.00</fo:block></fo:table-cell>
          </fo:table-row>
          <fo:table-row>
            <fo:table-cell border=""0.5pt solid black"" padding=""2pt""><fo:block>Total tax</fo:block></fo:table-cell>
            <fo:table-cell border=""0.5pt solid black"" padding=""2pt""><fo:block text-align=""end"">8380.00</fo:block></fo:table-cell>
          </fo:table-row>
        </fo:table-body>
      </fo:table>
      <fo:block>
        <fo:instream-foreign-object>
          <svg:svg width=""60mm"" height=""20mm"" viewBox=""0 0 60 20"">
            <svg:rect x=""0"" y=""0"" width=""40"" height=""20"" fill=""#3366cc""/>
            <svg:rect x=""40"" y=""8"" width=""20"" height=""12"" fill=""#cc3333""/>
          </svg:svg>
        </fo:instream-foreign-object>
      </fo:block>
    </fo:flow>
  </fo:page-sequence>
</fo:root>";

    private static int Main(string[] args)
    {
        string output = Path.GetFullPath(args.Length > 0 ? args[0] : "DalroniaFoToPdf.pdf");
        APEngine engine = new APEngine(true);

        // 1. The public path refuses: no licence key is accepted, and no input format is licensed.
        try
        {
            engine.Load();
            Console.WriteLine("APEngine.Load(): loaded");
        }
        catch (Exception e)
        {
            Console.WriteLine("APEngine.Load(): refused: " + e.Message);
        }
        try
        {
            engine.EnsureSourceFormatAvailable(APSourceFormat.FO);
            Console.WriteLine("FO input: available");
        }
        catch (InvalidOperationException e)
        {
            Console.WriteLine("FO input: refused: " + e.Message);
        }

        // 2. Behind the licence check: the FO and SVG readers, one output context in the standard fonts, the PDF writer.
        InputChainBuilder.RegisterInputs(engine, 0x2 | 0x4);
        APConfig config = new APConfig();
        config.PdfOutput.UseStdType1 = config.PdfOutput.UseStdType1Only = true;
        APDestination destination = new APDestination(engine, config);
        destination.ApplyFontPolicy();
        OutputContext document = destination.Document;
        Log log = new Log();
        InputSource source = engine.OpenSourceStream(new MemoryStream(Encoding.UTF8.GetBytes(Fo)), AppDomain.CurrentDomain.BaseDirectory, true);
        document.Append(source, "XSL-FO", log, 1.0, null);
        using (FileStream stream = File.Create(output))
            new PdfDocumentWriter(document).Save(stream, log, 1.0);
        Console.WriteLine("Formatted {0} page(s) to {1} ({2} bytes)", document.Pages.Count, output, new FileInfo(output).Length);

        // 3. The PDF's text, read back.
        using (PdfDocument pdf = PdfDocument.Open(output))
        {
            foreach (var page in pdf.GetPages())
                Console.WriteLine("Page {0} text: {1}", page.Number, string.Join(" ", page.GetWords().Select(w => w.Text)));
        }
        return 0;
    }
}
