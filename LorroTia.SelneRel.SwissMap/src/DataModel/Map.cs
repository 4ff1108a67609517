using System.Collections.ObjectModel;
using LorroTia.EvriVia.Utilities.Geometry;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// The Swiss map without a user interface, as drawn into SVG.
    /// </summary>
    public class Map : IMapData, ISwissMapLayer
    {
        public Collection<IMapLayer> Layers { get; } = new Collection<IMapLayer>();

        public string Copyright { get; set; }

        public SwissMapMunicipalityLayer Municipalities { get; set; }

        public SwissMapCantonLayer Cantons { get; set; }

        public IMapLayer LakeLayer { get; set; }

        public IMapLayer SwitzerlandLayer { get; set; }
    }
}
