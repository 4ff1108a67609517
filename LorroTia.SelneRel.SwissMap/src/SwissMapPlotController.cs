using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.SelneRel.SwissMap.DataModel;

namespace LorroTia.SelneRel.SwissMap
{
    /// <summary>
    /// Singleton that builds the Swiss map for drawing into SVG reports, with the layers and styles of
    /// the program's map.
    /// </summary>
    public class SwissMapPlotController : SwissMapBaseController<Map>
    {
        /// <summary>
        /// ExecutionAndPublication lets only one thread run the constructor, and the other threads
        /// wait for its result.
        /// </summary>
        private static readonly Lazy<SwissMapPlotController> LazyInstance = new Lazy<SwissMapPlotController>(() => new SwissMapPlotController(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private SwissMapPlotController() : base(null, null) {}

        public static SwissMapPlotController Instance => LazyInstance.Value;

        public override Map BuildMapDataStructure(int year)
        {
            return BuildMapStructure<Map>(year);
        }

        public override Map BuildMapDataStructure(int year, CultureInfo cultureInfo)
        {
            return BuildMapStructure<Map>(year, cultureInfo);
        }

        protected override SwissMapMunicipalityLayer GetMunicipalityLayer(ICollection<Feature> mapFeaturesMunicipality)
        {
            // Stroke thicknesses are in map units. GetMapSvg writes them into the polygon style,
            // and the viewBox scales them along with the map.
            var layer = GetMapLayer<SwissMapMunicipalityFeature, SwissMapMunicipalityLayer, MapFeatureStyle>(mapFeaturesMunicipality, new MapFeatureStyle {
                Background = ColorCornflowerBlue,
                HighlightBackground = ColorGreenYellow,
                Stroke = ColorGray,
                StrokeThickness = 100}, 3, ReadAdditionalMunicipalityProperties);
            // Builds the BFS index once the layer has its features. Without it, GetByBfs searches
            // them one by one.
            layer.InitializeMunicipalities();
            return layer;
        }

        protected override SwissMapCantonLayer GetCantonLayer(ICollection<Feature> mapFeaturesCanton)
        {
            // A null background becomes fill "none", so only the canton borders are drawn over the
            // layers below.
            var layer = GetMapLayer<SwissMapCantonFeature, SwissMapCantonLayer, MapFeatureStyle>(mapFeaturesCanton, new MapFeatureStyle {
                Background = null,
                Stroke = ColorBlack,
                StrokeThickness = 300}, 4, ReadAdditionalCantonProperties);
            layer.Initialize();
            return layer;
        }

        protected override IMapLayer GetLakeLayer(ICollection<Feature> mapFeaturesLake)
        {
            return GetMapLayer<MapFeature, SwissMapLayer, MapFeatureStyle>(mapFeaturesLake, new MapFeatureStyle {
                Background = ColorLightSkyBlue,
                Stroke = ColorDeepSkyBlue,
                StrokeThickness = 100}, 1);
        }

        protected override IMapLayer GetSwissLayer(ICollection<Feature> mapFeaturesSwitzerland)
        {
            // Whether a fill-opacity is written depends on the alpha of ColorTransparent, through
            // GetBackgroundOpacity.
            return GetMapLayer<MapFeature, SwissMapLayer, MapFeatureStyle>(mapFeaturesSwitzerland, new MapFeatureStyle {
                Background = ColorTransparent,
                Stroke = ColorBlack,
                StrokeThickness = 1000}, 0);
        }
    }
}
