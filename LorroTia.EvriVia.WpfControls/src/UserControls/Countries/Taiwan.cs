using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Taiwan. </summary>
    public partial class Taiwan {
        /// <summary>
        /// Holds a named part of the flag drawing for use inside the assembly.
        /// </summary>
        internal GeometryDrawing four_rays;
    }
}
