using System;
using System.Collections;
using System.IO;
using System.Reflection;
using System.Text;
using Dalronia.IO;
using Dalronia.PDF;
using Dalronia.Publisher;
using Dalronia.Publisher.Output;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// A PDF page taken in as input is written back as one form XObject.
    /// </summary>
    public class ImportedPdfPageTests
    {
        private const string Fo = @"<fo:root xmlns:fo=""http://www.w3.org/1999/XSL/Format"">
  <fo:layout-master-set>
    <fo:simple-page-master master-name=""A5"" page-width=""148mm"" page-height=""210mm"" margin=""20mm""><fo:region-body/></fo:simple-page-master>
  </fo:layout-master-set>
  <fo:page-sequence master-reference=""A5""><fo:flow flow-name=""xsl-region-body""><fo:block>Imported</fo:block></fo:flow></fo:page-sequence></fo:root>";

        private static PdfDocumentWriter Save(byte[] input, string format, MemoryStream pdf)
        {
            APEngine engine = new APEngine(true);
            InputChainBuilder.RegisterInputs(engine, 0x2 | 0x4);
            APConfig config = new APConfig();
            config.PdfOutput.UseStdType1 = config.PdfOutput.UseStdType1Only = true;
            APDestination destination = new APDestination(engine, config);
            destination.ApplyFontPolicy();
            OutputContext document = destination.Document;
            Log log = new Log();
            document.Append(engine.OpenSourceStream(new MemoryStream(input), AppDomain.CurrentDomain.BaseDirectory, true), format, log, 1.0, null);
            PdfDocumentWriter writer = new PdfDocumentWriter(document);
            writer.Save(pdf, log, 1.0);
            return writer;
        }

        [Fact]
        public void WritingAnImportedPageLeavesNoGraphicsStateBehind()
        {
            MemoryStream first = new MemoryStream();
            Save(Encoding.UTF8.GetBytes(Fo), "XSL-FO", first);

            PdfDocumentWriter writer = Save(first.ToArray(), "PDF", new MemoryStream());

            // Only the document's base state is left once every group has been written.
            FieldInfo stack = typeof(PdfDocumentWriter).GetField("graphicStacks", BindingFlags.NonPublic | BindingFlags.Instance);
            Assert.Equal(1, ((ICollection)stack.GetValue(writer)).Count);
        }
    }
}
