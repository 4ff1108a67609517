/*
 * Reads WMF input in one of two ways. When the RasterWMF general input setting is on, Process
 * hands the whole job to the raster GDI image format. Otherwise it builds a one-page
 * InputDocument, opens an output element, parses the stream as vector drawing into output.Dest
 * when a destination exists, copies that destination's box to the page, and discards the element.
 */
namespace Dalronia.Publisher.Input.WMF
{
    using Dalronia.Publisher.Configuration;
    using Dalronia.Publisher.Input;
    using Dalronia.Publisher.Output;
    using System.Drawing.Imaging;

    internal class WmfInput : IStreamSource, IInputNode
    {
        private GdiImageFormat rasterFormat;
        protected string[] ExtensionList = new string[] { ".wmf" };
        protected string[] MimeTypeList = new string[] { "image/wmf", "image/x-wmf" };

        public WmfInput(GdiImageFormat rasterFormat)
        {
            this.rasterFormat = rasterFormat;
        }

        /// <summary>
        /// SupportedTypes returns the file extensions, while Children returns the MIME types.
        /// </summary>
        public string[] SupportedTypes
        {
            get
            {
                return this.ExtensionList;
            }
        }

        public string[] Children
        {
            get
            {
                return this.MimeTypeList;
            }
        }

        public InputDocument Process(Dalronia.IO.InputSource source, IOutputContext output, Log log, BoundingRect options)
        {
            if (((GeneralInputSettings)output.Resources.config[Dalronia.Configuration.SettingsSection.GeneralInputSettings]).RasterWMF)
            {
                return this.rasterFormat.Process(source, output, log, options);
            }
            InputDocument document = new InputDocument(source);
            // The page starts as a zero box at the origin. With no output.Dest it keeps that box,
            // because only the parse branch sets BBox.
            DrawingContext page = new DrawingContext(document, new BoundingRect(0d, 0d, 0d, 0d));
            int element = output.BeginElement(options, page);
            if (output.Dest != null)
            {
                Dalronia.Drawing.WMF.Options.WmfParser parser = new Dalronia.Drawing.WMF.Options.WmfParser();
                parser.Parse(source.GetStream(), output.Dest);
                page.BBox = output.Dest.BBox;
            }
            document.Pages.Add(page);
            // The element is discarded after parsing whether or not a destination existed. The
            // page has already been added to the document.
            output.Discard(element);
            return document;
        }

        public string Name
        {
            get
            {
                return "WMF";
            }
        }

        public bool IsVisible
        {
            get
            {
                return true;
            }
        }
    }
}
