// Stand-in for the engine's PostScript writer, whose code is not in the checkout. It writes a
// plain DSC-conforming PostScript document with one page of the page's size per formatted page;
// the page content itself is not drawn (as with the GDI+ renderer stand-in).
using System.Globalization;
using System.IO;
using System.Text;
using Dalronia.Publisher.Output;

namespace Dalronia.Publisher
{
    internal class PostScriptWriter
    {
        private readonly OutputContext document;

        public PostScriptWriter(OutputContext document)
        {
            this.document = document;
        }

        /// <summary>Set by the destination from the product edition; the stand-in writes no signature either way.</summary>
        public bool IsEnabled { get; set; }

        public void Save(Stream stream, Log log, double weight)
        {
            int stage = log.StartStage("PostScript output", weight);
            StreamWriter writer = new StreamWriter(stream, Encoding.ASCII);
            writer.NewLine = "\n";
            int count = document.Pages.Count;
            writer.WriteLine("%!PS-Adobe-3.0");
            writer.WriteLine("%%Pages: " + count);
            writer.WriteLine("%%EndComments");
            for (int i = 0; i < count; i++)
            {
                BoundingRect page = document.Pages[i].BBox;
                writer.WriteLine("%%Page: " + (i + 1) + " " + (i + 1));
                writer.WriteLine(string.Format(CultureInfo.InvariantCulture, "<< /PageSize [{0:0.###} {1:0.###}] >> setpagedevice", page.Width, page.Height));
                writer.WriteLine("showpage");
            }
            writer.WriteLine("%%EOF");
            writer.Flush();
            log.EndStage(stage);
        }
    }
}
