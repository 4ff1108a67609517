// Stand-in for Apitron.PDF.Rasterizer's Document, Page, Resolution and render settings: only the
// members 062's PdfPageCounter and PdfPageRenderer and the program's print preview (046) call. Pages are rendered by PDFium through
// Docnet.Core onto a white background; the render settings are kept and not applied.
namespace Apitron.PDF.Rasterizer
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Runtime.InteropServices;
    using Apitron.PDF.Rasterizer.Configuration;
    using Docnet.Core;
    using Docnet.Core.Models;

    /// <summary>Rendering resolution in dots per inch.</summary>
    public class Resolution
    {
        public Resolution(int horizontalDpi, int verticalDpi)
        {
            this.HorizontalDpi = horizontalDpi;
            this.VerticalDpi = verticalDpi;
        }

        public int HorizontalDpi { get; private set; }

        public int VerticalDpi { get; private set; }
    }

    /// <summary>A PDF document read from a stream.</summary>
    public class Document : IDisposable
    {
        public Document(Stream stream)
        {
            using (var buffer = new MemoryStream())
            {
                stream.CopyTo(buffer);
                this.Content = buffer.ToArray();
            }

            using (var reader = DocLib.Instance.GetDocReader(this.Content, new PageDimensions(1.0)))
            {
                var pages = new List<Page>();
                for (int i = 0; i < reader.GetPageCount(); i++)
                {
                    pages.Add(new Page(this, i));
                }
                this.Pages = pages;
            }
        }

        internal byte[] Content { get; private set; }

        public IList<Page> Pages { get; private set; }

        public void Dispose()
        {
        }
    }

    /// <summary>One page of a document.</summary>
    public class Page
    {
        private readonly Document document;
        private readonly int index;

        internal Page(Document document, int index)
        {
            this.document = document;
            this.index = index;
        }

        /// <summary>Renders the page at its own size (72 dpi).</summary>
        public Bitmap Render(RenderingSettings settings, object progress)
        {
            return this.Render(new Resolution(72, 72), settings, progress);
        }

        /// <summary>Renders the page at the given resolution (PDF space is 72 dpi).</summary>
        public Bitmap Render(Resolution resolution, RenderingSettings settings, object progress)
        {
            using (var reader = DocLib.Instance.GetDocReader(this.document.Content, new PageDimensions(resolution.HorizontalDpi / 72.0)))
            using (var pageReader = reader.GetPageReader(this.index))
            {
                int width = pageReader.GetPageWidth();
                int height = pageReader.GetPageHeight();
                byte[] bgra = pageReader.GetImage();
                using (var raw = new Bitmap(width, height, PixelFormat.Format32bppArgb))
                {
                    BitmapData data = raw.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format32bppArgb);
                    for (int y = 0; y < height; y++)
                    {
                        Marshal.Copy(bgra, y * width * 4, data.Scan0 + y * data.Stride, width * 4);
                    }
                    raw.UnlockBits(data);

                    var page = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                    using (Graphics g = Graphics.FromImage(page))
                    {
                        g.Clear(Color.White);
                        g.DrawImage(raw, 0, 0, width, height);
                    }
                    return page;
                }
            }
        }
    }
}

namespace Apitron.PDF.Rasterizer.Configuration
{
    public enum RenderMode
    {
        Shapes
    }

    public enum ScaleMode
    {
        ByMediaBox
    }

    /// <summary>What to draw when rendering a page.</summary>
    public class RenderingSettings
    {
        public bool DrawAnotations { get; set; }

        public bool DrawText { get; set; }

        public bool DrawImages { get; set; }

        public bool PrinterMode { get; set; }

        public RenderMode RenderMode { get; set; }

        public ScaleMode ScaleMode { get; set; }
    }
}
