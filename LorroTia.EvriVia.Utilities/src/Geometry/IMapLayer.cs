using System.Collections.Generic;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    /// <summary>
    /// Features drawn together; layers with a higher ZIndex are drawn on top.
    /// </summary>
    public interface IMapLayer
    {
        int ZIndex { get; set; }

        ICollection<IMapFeature> Features { get; }

        object ToolTipControl { get; }
    }
}
