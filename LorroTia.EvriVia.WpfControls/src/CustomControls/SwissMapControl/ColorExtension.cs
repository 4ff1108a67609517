/*
 * Extension methods that convert between the geometry Color type and WPF's
 * System.Windows.Media.Color, and wrap a geometry Color in a SolidColorBrush; the alpha, red,
 * green and blue channels are copied one by one.
 */
using LorroTia.EvriVia.Utilities.Geometry;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl
{
    public static class ColorExtension
    {
        public static SolidColorBrush ToBrush(this LorroTia.EvriVia.Utilities.Geometry.Color color)
        {
            // Each channel is cast to byte, so it keeps its value only if it already lies between
            // 0 and 255. The same holds for the plain colour conversion below.
            return new SolidColorBrush(System.Windows.Media.Color.FromArgb((byte)color.A, (byte)color.R, (byte)color.G, (byte)color.B));
        }

        public static LorroTia.EvriVia.Utilities.Geometry.Color ToColor(this System.Windows.Media.Color mediaColor)
        {
            return new LorroTia.EvriVia.Utilities.Geometry.Color(mediaColor.A, mediaColor.R, mediaColor.G, mediaColor.B);
        }

        public static System.Windows.Media.Color ToColor(this LorroTia.EvriVia.Utilities.Geometry.Color color)
        {
            return System.Windows.Media.Color.FromArgb((byte)color.A, (byte)color.R, (byte)color.G, (byte)color.B);
        }
    }
}
