using System.Windows.Controls;
using System.Windows.Media;

namespace LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl
{
    /// <summary>
    /// Host of the map content (template part PART_ZoomViewer of SwissMapControl) that scales its
    /// content in steps. Reset returns to the unscaled view.
    /// </summary>
    public class PanAndZoomViewer : ContentControl
    {
        /// <summary>
        /// Each zoom step scales by this factor, in or out.
        /// </summary>
        private const double ZOOM_STEP = 1.2;

        private readonly ScaleTransform scaleTransform = new ScaleTransform();

        public PanAndZoomViewer()
        {
            RenderTransform = scaleTransform;
            RenderTransformOrigin = new System.Windows.Point(0.5, 0.5);
        }

        public void Zoom(bool zoomIn)
        {
            var factor = zoomIn ? ZOOM_STEP : 1 / ZOOM_STEP;
            scaleTransform.ScaleX *= factor;
            scaleTransform.ScaleY *= factor;
        }

        public void Reset()
        {
            scaleTransform.ScaleX = 1;
            scaleTransform.ScaleY = 1;
        }
    }
}
