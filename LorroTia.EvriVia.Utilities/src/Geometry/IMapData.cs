using System.Collections.ObjectModel;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public interface IMapData
    {
        /// <summary>
        /// The Layers collection is get-only, so layers are added and removed in place.
        /// </summary>
        Collection<IMapLayer> Layers { get; }

        string Copyright { get; set; }
    }
}
