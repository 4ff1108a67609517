using System;
using System.IO;
using System.Linq;
using System.Text;
using Dalronia;
using Dalronia.IO;
using Dalronia.Publisher;
using Dalronia.Publisher.Input;
using Dalronia.Publisher.Output;
using UglyToad.PdfPig.Content;
using Xunit;

namespace Dalronia.Tests
{
    /// <summary>
    /// Content drawn into forms and laid onto pages: an FO document taken in as an image, and a background
    /// through the page-range output that APDestination.AddBackground builds.
    /// </summary>
    public class BackgroundAndLayerTests
    {
        private static string Layer(int zIndex, string top, string text)
        {
            return @"<fo:block-container absolute-position=""absolute"" top=""" + top + @""" z-index=""" + zIndex + @"""><fo:block>" + text + "</fo:block></fo:block-container>";
        }

        [Fact]
        public void TheLayersOfAnFoImageStackByTheirOwnZIndexBetweenThePagesLayers()
        {
            string image = FoToPdfTests.Head + Layer(1, "0mm", "One") + Layer(3, "10mm", "Three") + FoToPdfTests.Tail;
            string src = "data:application/xml;base64," + Convert.ToBase64String(Encoding.UTF8.GetBytes(image));

            Page page = FoToPdfTests.Format(Layer(2, "50mm", "Two") + @"<fo:block><fo:external-graphic src=""url('" + src + @"')""/></fo:block>").GetPage(1);

            // The image's layer 3 is painted after the page's layer 2, its layer 1 before it.
            Assert.Equal("OneTwoThree", string.Concat(page.Letters.Select(l => l.Value)));
        }

        [Fact]
        public void AVectorMetafileBackgroundOverTheNoPagesOfAnEmptyDocumentIsReadWithoutDrawing()
        {
            APEngine engine = new APEngine(true);
            InputChainBuilder.RegisterInputs(engine, 0x2 | 0x4);
            APConfig config = new APConfig();
            config.GeneralInput.RasterWMF = false;
            OutputContext document = new APDestination(engine, config).Document;
            Log log = new Log();
            MemoryStream wmf = new MemoryStream();
            BinaryWriter w = new BinaryWriter(wmf);
            // The header, then the end record.
            w.Write((ushort)1); w.Write((ushort)9); w.Write((ushort)0x300); w.Write(12); w.Write((ushort)0); w.Write(3); w.Write((ushort)0);
            w.Write(3); w.Write((ushort)0);
            InputSource source = engine.OpenSourceStream(new MemoryStream(wmf.ToArray()), AppDomain.CurrentDomain.BaseDirectory, true);
            // All pages of the document, as AddBackground is asked for them: none, so there is no form to draw into.
            PageRangeOutput background = new PageRangeOutput(null, document, log, 0, document.Pages.Count - 1, false, 0);

            InputDocument read = engine.renderContext.Append(source, "WMF", background, log, null);

            Assert.Single(read.Pages);
            Assert.Equal(0, document.Pages.Count);
        }
    }
}
