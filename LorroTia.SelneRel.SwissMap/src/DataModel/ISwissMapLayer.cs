using LorroTia.EvriVia.Utilities.Geometry;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// The four layers of the Swiss map, each also kept in the map's layer list.
    /// </summary>
    public interface ISwissMapLayer
    {
        SwissMapMunicipalityLayer Municipalities { get; set; }

        SwissMapCantonLayer Cantons { get; set; }

        IMapLayer LakeLayer { get; set; }

        IMapLayer SwitzerlandLayer { get; set; }
    }
}
