/*
 * Supplies the PDF filter named /FlateDecode as one shared instance. Encode wraps an output stream
 * in a Zlib Flate encoder with OwnsStream set to false, and Apply writes the token null.
 */
using System.IO;
using Dalronia.Compression2;

namespace Dalronia.PDF
{
    internal class FlateFilter : IPdfFilter
    {
        public static readonly FlateFilter Instance = new FlateFilter();

        public Stream Encode(Stream output)
        {
            var a = new Zlib.FlateEncodeStream(output, new CompressionSettings(2, false)) { OwnsStream = false, };
            return a;
        }

        public string Name
        {
            get { return "/FlateDecode"; }
        }

        public void Apply(PdfContentWriter writer)
        {
            writer.Write("null ");
        }

        public bool IsReversible
        {
            get { return false; }
        }
    }
}
