using System.Collections.Generic;
using System.Collections.ObjectModel;
using LorroTia.EvriVia.Utilities.Geometry;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// A layer of map features; its tool tip control, when set, shows the hovered feature's tool tip.
    /// </summary>
    public class SwissMapLayer : IMapLayer
    {
        public int ZIndex { get; set; }

        public ICollection<IMapFeature> Features { get; } = new Collection<IMapFeature>();

        public object ToolTipControl { get; set; }
    }
}
