/*
 * Pairs a Geometry with its IFeatureStyle; both start null.
 */
namespace LorroTia.EvriVia.Utilities.Geometry
{
    public class MapFeature : IMapFeature
    {
        public Geometry Geometry { get; set; }
        public IFeatureStyle FeatureStyle { get; set; }
    }
}
