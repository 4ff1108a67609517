using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents United Arab Emirates. </summary>
    public partial class UnitedArabEmirates {
        /// <summary>
        /// These fields expose the colored parts of the flag drawing to code in the assembly.
        /// </summary>
        internal GeometryDrawing green;
        internal GeometryDrawing red;
    }
}
