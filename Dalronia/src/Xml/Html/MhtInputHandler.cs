/*
 * Input handler for MHT archives, matched by the .mht extension and the multipart/related content
 * type. Process pulls one part out with an MhtmlReader and routes it: HTML goes to the HTML
 * resolver, and anything else goes back to the format registry. One reader instance is created in
 * the constructor and reused for every call.
 */
namespace Dalronia.Xml.Html
{
    using Dalronia.IO;
    using Dalronia.Publisher;
    using Dalronia.Publisher.Input;
    using Dalronia.Publisher.Output;

    internal class MhtInputHandler : IStreamSource, IInputNode
    {
        private readonly string[] extensions = new[] { ".mht" };
        private readonly string[] contentTypes = new[] { "multipart/related" };
        private readonly Resolver htmlInput;
        private readonly InputFormatRegistry registry;
        private readonly MhtmlReader mhtReader;

        public MhtInputHandler(InputFormatRegistry registry, Resolver htmlInput)
        {
            this.htmlInput = htmlInput;
            this.mhtReader = new MhtmlReader();
            this.registry = registry;
        }

        public string[] SupportedTypes
        {
            get { return this.extensions; }
        }

        public string[] Children
        {
            get { return this.contentTypes; }
        }

        public InputDocument Process(InputSource source, IOutputContext context, Log log, BoundingRect area)
        {
            // When ReadPart returns null, the whole result is null.
            var source2 = this.mhtReader.ReadPart(source);
            if (source2 == null) return null;
            // The content-type test is an exact, case-sensitive string comparison, so any value
            // other than text/html goes through registry.Append.
            return source2.ContentType != "text/html" ? registry.Append(source2, context, log, area) : htmlInput.Process(source2, context, log, area);
        }

        public string Name
        {
            get { return "MHT"; }
        }

        public bool IsVisible
        {
            get { return false; }
        }
    }
}
