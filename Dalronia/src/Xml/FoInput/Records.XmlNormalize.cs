/*
 * Accepts SWF input by copying the whole source stream into memory and building a one-page
 * document whose page spans the given bounds. The copied stream goes to the output destination's
 * DrawImageStream inside a BeginElement/Discard pair, and the new page is then added to the
 * document.
 */
using Dalronia.Publisher;

namespace Dalronia.Xml.FoInput
{
    class SwfInput: Dalronia.Publisher.Input.IStreamSource, Dalronia.Publisher.Input.IInputNode
    {
        readonly Dalronia.Publisher.InputFormatRegistry registry;
        readonly string[] extensions = new string[] { ".swf" };
        readonly string[] mediaTypes = new string[] { "application/x-shockwave-flash" };
        public SwfInput([Dalronia.Annotations.Inject]Dalronia.Publisher.InputFormatRegistry registry)
        {
            this.registry = registry;
        }
        public string Name { get { return "SWF"; } }
        public bool IsVisible { get { return true; } }
        /// <summary>
        /// Children returns the media type list, and SupportedTypes returns the extension list.
        /// </summary>
        public string[] Children { get { return mediaTypes; } }
        public string[] SupportedTypes { get { return extensions; } }

        public Dalronia.Publisher.Input.InputDocument Process(Dalronia.IO.InputSource source, Dalronia.Publisher.Output.IOutputContext output, Log log, BoundingRect bounds)
        {
            Dalronia.Publisher.Input.InputDocument document = new Dalronia.Publisher.Input.InputDocument(source);

            source.EnsureSeekable();
            var state = source.SharedState;

            System.IO.Stream stream = null;
            try
            {
                stream = source.GetStream();
                // A missing stream, or any exception while copying, makes Process return null.
                if (stream == null) return null;

                // EnsureSeekable runs first, and stream.Length sizes the initial capacity. Data is
                // then copied in 1024-byte chunks until Read returns 0.
                var memoryStream = new System.IO.MemoryStream((int)stream.Length);
                var buffer = new byte[1024];
                var readed = stream.Read(buffer, 0, 1024);
                while (readed > 0)
                {
                    memoryStream.Write(buffer, 0, readed);
                    readed = stream.Read(buffer, 0, 1024);
                }
                // Rewinds the copy so DrawImageStream reads it from the first byte.
                memoryStream.Position = 0;

                stream = memoryStream;
            }
            catch
            {
                return null;
            }

            Dalronia.Publisher.Input.DrawingContext page = new Dalronia.Publisher.Input.DrawingContext(document, bounds);
            int elementId = output.BeginElement(bounds, page);
            // Drawing happens only when a destination exists, but the page is added to the
            // document either way.
            if(output.Dest!=null)
                output.Dest.DrawImageStream(stream, bounds);
            output.Discard(elementId);

            document.Pages.Add(page);

            return document;
        }
    }
}
