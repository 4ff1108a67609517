/*
 * Extends the base map data with four separately settable layers: municipalities and cantons as
 * their own layer types, and lakes and the country outline as generic map layers.
 */
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl.DataStructure;
using LorroTia.SelneRel.SwissMap.DataModel;

namespace LorroTia.SelneRel.Controls.SwissMapControl.DataModel
{
    public class SwissMapData : MapData, ISwissMapLayer
    {
        public SwissMapMunicipalityLayer Municipalities { get; set; }
        public SwissMapCantonLayer Cantons { get; set; }
        public IMapLayer LakeLayer { get; set; }
        public IMapLayer SwitzerlandLayer { get; set; }
    }
}
