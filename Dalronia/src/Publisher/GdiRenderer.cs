// Stand-in for the GDI+ page renderer, whose code is not in the checkout. It lets the engine's
// image output and print paths run: each page is drawn as a blank white sheet of the page's size;
// the page content itself is not drawn.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dalronia.Publisher.Output;

namespace Dalronia.Publisher
{
    internal class GdiRenderer
    {
        private const double Dpi = 96.0;
        private readonly OutputContext document;

        public GdiRenderer(OutputContext document)
        {
            this.document = document;
        }

        /// <summary>Saves the first page as an image of the given format.</summary>
        public void Save(Stream stream, ImageFormat format, Log log, double weight)
        {
            int stage = log.StartStage("GDI+ output", weight);
            BoundingRect page = document.Pages.Count > 0 ? document.Pages[0].BBox : new BoundingRect(0, 0, 612, 792);
            int width = Math.Max(1, (int)Math.Round(page.Width * Dpi / 72.0));
            int height = Math.Max(1, (int)Math.Round(page.Height * Dpi / 72.0));
            using (Bitmap bitmap = new Bitmap(width, height))
            {
                bitmap.SetResolution((float)Dpi, (float)Dpi);
                using (Graphics graphics = Graphics.FromImage(bitmap))
                    DrawPage(graphics, new RectangleF(0, 0, width, height), 0);
                bitmap.Save(stream, format);
            }
            log.EndStage(stage);
        }

        /// <summary>Draws page pageNumber (from 0) into the box.</summary>
        public void DrawPage(Graphics graphics, RectangleF boundingBox, int pageNumber)
        {
            graphics.FillRectangle(Brushes.White, boundingBox);
        }
    }
}
