// Stand-in for the engine's TIFF page renderer, whose code is not in the checkout. Like the GDI+
// renderer stand-in (GdiRenderer) it draws each page as a blank white sheet of the page's size; it
// writes one TIFF frame per page through GDI+'s TIFF encoder.
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using Dalronia.Publisher.Output;

namespace Dalronia.Publisher
{
    internal class TiffRenderer
    {
        /// <summary>
        /// Pages are measured in points, 72 per inch, and scaled to pixels at 96 dpi, so a 612 x
        /// 792 page becomes 816 x 1056 pixels.
        /// </summary>
        private const double Dpi = 96.0;
        private readonly OutputContext document;

        public TiffRenderer(OutputContext document)
        {
            this.document = document;
        }

        public void Save(Stream stream, Log log, double weight)
        {
            int stage = log.StartStage("TIFF output", weight);
            GdiRenderer renderer = new GdiRenderer(document);
            ImageCodecInfo codec = Array.Find(ImageCodecInfo.GetImageEncoders(), c => c.FormatID == ImageFormat.Tiff.Guid);
            Bitmap first = null;
            // An empty document still yields one frame, sized as a 612 x 792 point page.
            int count = Math.Max(1, document.Pages.Count);
            try
            {
                for (int i = 0; i < count; i++)
                {
                    BoundingRect page = i < document.Pages.Count ? document.Pages[i].BBox : new BoundingRect(0, 0, 612, 792);
                    // Math.Max keeps each dimension at least 1 pixel, because Bitmap rejects a
                    // zero width or height.
                    Bitmap bitmap = new Bitmap(Math.Max(1, (int)Math.Round(page.Width * Dpi / 72.0)), Math.Max(1, (int)Math.Round(page.Height * Dpi / 72.0)));
                    bitmap.SetResolution((float)Dpi, (float)Dpi);
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                        renderer.DrawPage(graphics, new RectangleF(0, 0, bitmap.Width, bitmap.Height), i);
                    EncoderParameters parameters = new EncoderParameters(1);
                    // The first bitmap opens the file and stays alive until the end, since later
                    // frames are appended through it. A single page is saved as the last frame at
                    // once.
                    if (first == null)
                    {
                        first = bitmap;
                        parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)(count > 1 ? EncoderValue.MultiFrame : EncoderValue.LastFrame));
                        first.Save(stream, codec, parameters);
                        continue;
                    }
                    parameters.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.FrameDimensionPage);
                    first.SaveAdd(bitmap, parameters);
                    bitmap.Dispose();
                }
                // Only a multi-frame file needs this final Flush to complete it.
                if (count > 1)
                {
                    EncoderParameters flush = new EncoderParameters(1);
                    flush.Param[0] = new EncoderParameter(Encoder.SaveFlag, (long)EncoderValue.Flush);
                    first.SaveAdd(flush);
                }
            }
            finally
            {
                if (first != null)
                    first.Dispose();
            }
            log.EndStage(stage);
        }
    }
}
