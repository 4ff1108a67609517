using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Togo. </summary>
    public partial class Togo {
        /// <summary>
        /// These fields hold named parts of the flag drawing for code in the assembly.
        /// </summary>
        internal DrawingGroup c;
        internal GeometryDrawing t;
    }
}
