using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tajikistan. </summary>
    public partial class Tajikistan {
        /// <summary>
        /// These fields hold named parts of the drawing; single-letter names are kept as they
        /// stand.
        /// </summary>
        internal GeometryDrawing w;
        internal GeometryDrawing r;
        internal GeometryDrawing s;
        internal DrawingGroup h;
    }
}
