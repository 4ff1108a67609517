using System.Windows.Media;
#pragma warning disable IDE1006

namespace LorroTia.EvriVia.WpfControls.UserControls.Countries {
    /// <summary> A control that represents Turkmenistan. </summary>
    public partial class Turkmenistan {
        internal GeometryDrawing crescent;
        internal GeometryDrawing star;
        /// <summary>
        /// A DrawingGroup can hold further drawings; like every field here, it is null until
        /// assigned.
        /// </summary>
        internal DrawingGroup carpets;
        internal DrawingGroup ornm5;
        internal DrawingGroup ornm;
        internal GeometryDrawing branch;
        internal DrawingGroup carp1;
        internal DrawingGroup carp1h;
        internal DrawingGroup carp1q;
        internal DrawingGroup carp2;
        internal DrawingGroup carp2h;
        internal DrawingGroup carp2q;
        internal DrawingGroup carp3;
        internal DrawingGroup carp4;
        internal DrawingGroup carp4y;
        internal DrawingGroup carp4r;
        internal DrawingGroup carp5;
    }
}
