using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Trinidat and Tobago. </summary>
    public partial class TrinidatAndTobago {
        /// <summary>
        /// These fields expose the colored parts of the flag drawing to code in the assembly.
        /// </summary>
        internal GeometryDrawing red;
        internal GeometryDrawing white;
        internal GeometryDrawing black;
    }
}
