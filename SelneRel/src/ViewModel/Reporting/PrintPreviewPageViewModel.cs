/*
 * Turns a System.Drawing image of one report page into a WPF BitmapImage when Image is first read,
 * and keeps that result for later reads.
 */
#region UsingDirectives

using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Media.Imaging;

using LorroTia.EvriVia.WpfControls.ViewModel;

#endregion

namespace LorroTia.SelneRel.ViewModel.Reporting
{
    /// <summary>
    /// A ViewModel representing one page of a report. The images are generated and cached lazily if needed.
    /// </summary>
    public class PrintPreviewPageViewModel : ViewModelBase
    {
        private readonly Image rawImage;
        private BitmapImage image;

        public PrintPreviewPageViewModel(Image image)
        {
            this.rawImage = image;
        }

        public BitmapImage Image
        {
            get { return this.image ?? (this.image = this.GetImage()); }
        }

        private BitmapImage GetImage()
        {
            using (var fileStream = new MemoryStream())
            {
                // The page is re-encoded as JPEG into memory so that WPF can decode it.
                this.rawImage.Save(fileStream, ImageFormat.Jpeg);

                // Save leaves the stream at its end, and BitmapImage reads from the current
                // position, so the stream must be rewound first.
                fileStream.Position = 0;

                var imageSource = new BitmapImage();
                imageSource.BeginInit();
                imageSource.StreamSource = fileStream;
                // OnLoad makes the decoder read all the data during EndInit, so the bitmap stays
                // valid after the using block disposes the stream.
                imageSource.CacheOption = BitmapCacheOption.OnLoad;
                imageSource.EndInit();
                // Freezing makes the bitmap read-only, so it can be used from threads other than
                // the one that built it.
                imageSource.Freeze();

                return imageSource;
            }
        }
    }
}
