namespace LorroTia.SelneRel.ViewModel.Intro
{
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows;
    using System.Windows.Media.Imaging;

    using static LorroTia.EvriVia.UtilitiesStandard.Reflection.PropertyHelper<IntroImageItemViewModel>;

    /// <summary>Represents an item for images in the intro.</summary>
    public class IntroImageItemViewModel
        : IntroItemViewModelBase
    {
        /// <summary>Defines the dependency property for the <see cref="Image"/> property.</summary>
        public static readonly DependencyProperty ImageProperty =
            DependencyProperty.Register(
                GetPropertyName(p => p.Image),
                typeof(BitmapImage),
                typeof(IntroImageItemViewModel),
                new PropertyMetadata(null));

        /// <summary>
        /// Initializes a new instance of the <see cref="IntroImageItemViewModel"/> class.</summary>
        /// <param name="image">The image to show.</param>
        public IntroImageItemViewModel(Image image)
        {
            // A null image leaves Image null; the item is still created.
            if (image != null)
            {
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    // Re-encoding to PNG in memory converts the GDI+ image into something WPF's
                    // BitmapImage can decode.
                    image.Save(memoryStream, ImageFormat.Png);
                    // The stream must be rewound after Save, or the decoder would start reading at
                    // the end and find no data.
                    memoryStream.Position = 0;

                    BitmapImage bmi = new BitmapImage();
                    bmi.BeginInit();
                    bmi.StreamSource = memoryStream;
                    // OnLoad decodes the whole image during EndInit, so the stream can be disposed
                    // when the using block ends without breaking the bitmap.
                    bmi.CacheOption = BitmapCacheOption.OnLoad;
                    bmi.EndInit();
                    this.Image = bmi;
                }
            }
        }

        /// <summary>Gets the image to show.</summary>
        public BitmapImage Image
        {
            get => (BitmapImage)GetValue(ImageProperty);

            set => SetValue(ImageProperty, value);
        }
    }
}
