/*
 * Captures a visual as a PNG: its width and height in device-independent units are scaled by its
 * presentation source's device transform, rendered into a bitmap of that pixel size and encoded
 * into the caller's stream.
 */
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace LorroTia.EvriVia.WpfControls.Helper
{
    public class ScreenshotHelper
    {
        private const int BASE_DPI = 96;

        public static void SaveScreenshotToStream(Visual visual, Stream stream)
        {
            // Bestimmen Sie die Device-Independent Pixels-pro-Zoll-Dichte.
            PresentationSource source = PresentationSource.FromVisual(visual);

            // With no presentation source or composition target, as for a visual not connected to
            // a window, the scale stays 1; only M11 and M22 are read below.
            Matrix m = new Matrix(1, 1, 1, 1, 0, 0);  // Standardmäßig 100 %
            CompositionTarget compositionTarget = null;

            if (source != null)
            {
                compositionTarget = source.CompositionTarget;
            }

            if (compositionTarget != null)
            {
                m = compositionTarget.TransformToDevice;
            }

            var width = (int)((double)visual.GetValue(FrameworkElement.ActualWidthProperty) * m.M11);
            var height = (int)((double)visual.GetValue(FrameworkElement.ActualHeightProperty) * m.M22);
            // At 150% scaling M11 is 1.5, so a 200-unit-wide visual gives 300 pixels at 144 DPI;
            // the int cast drops fractions.
            var renderTarget = new RenderTargetBitmap(width, height, BASE_DPI * m.M11, BASE_DPI * m.M22, PixelFormats.Pbgra32);
            renderTarget.Render(visual);

            // Erstellen Sie den PNG-Encoder.
            var screenCapture = new PngBitmapEncoder();
            screenCapture.Frames.Add(BitmapFrame.Create(renderTarget));
            screenCapture.Save(stream);
        }
    }
}
