using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Syria. </summary>
    public partial class Syria {
        /// <summary>
        /// These fields hold named parts of the flag drawing so host code in the assembly can reach
        /// them.
        /// </summary>
        internal DrawingGroup s;
        internal DrawingGroup f;
        internal DrawingGroup t;
        internal GeometryDrawing o;
    }
}
