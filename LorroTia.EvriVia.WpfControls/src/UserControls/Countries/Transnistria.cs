using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Transnistria. </summary>
    public partial class Transnistria {
        /// <summary>
        /// These fields expose named parts of the flag drawing, from the stripes to the emblem
        /// pieces, to code in the assembly.
        /// </summary>
        internal GeometryDrawing red;
        internal GeometryDrawing green;
        internal GeometryDrawing star;
        internal DrawingGroup g3019;
        internal GeometryDrawing hammer_head;
        internal DrawingGroup g3852;
        internal GeometryDrawing sickle_handle;
    }
}
