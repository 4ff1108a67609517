using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Tuvalu. </summary>
    public partial class Tuvalu {
        /// <summary>
        /// Holds the star part of the flag drawing for code in the assembly.
        /// </summary>
        internal GeometryDrawing star;
    }
}
