using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkish Republic Northern Cyprus. </summary>
    public partial class TurkishRepublicNorthernCyprus {
        /// <summary>
        /// These fields hold named parts of the flag drawing for code in the assembly.
        /// </summary>
        internal DrawingGroup c;
        internal GeometryDrawing t;
    }
}
