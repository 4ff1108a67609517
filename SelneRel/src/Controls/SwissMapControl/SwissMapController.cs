/*
 * Serves one shared controller that builds the Swiss map data for a given year, or a plain map
 * with texts in a given culture, by delegating to the base controller's generic builder. The
 * protected overrides supply the base class with its four layers. Each layer is built by
 * GetMapLayer with its own feature type, layer type and fixed FeatureStyle. The municipality and
 * canton layers also read extra properties per feature and are initialized before they are
 * returned.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.WpfControls.CustomControls.SwissMapControl.DataStructure;
using LorroTia.SelneRel.Controls.SwissMapControl.DataModel;
using LorroTia.SelneRel.SwissMap.DataModel;

namespace LorroTia.SelneRel.Controls.SwissMapControl
{
    public class SwissMapController : SwissMap.SwissMapBaseController<SwissMapData>
    {
        /// <summary>
        /// ExecutionAndPublication lets only one thread run the constructor, so concurrent first
        /// reads of Instance all get the same object.
        /// </summary>
        private static readonly Lazy<SwissMapController> LazyInstance = new Lazy<SwissMapController>(() => new SwissMapController(), System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);

        private SwissMapController() : base(null, null) {}

        public static SwissMapController Instance => LazyInstance.Value;

        public override SwissMapData BuildMapDataStructure(int year)
        {
            return BuildMapStructure<SwissMapData>(year);
        }

        /// <summary>
        /// The plain map of the given year, with texts in the given culture.
        /// </summary>
        public override Map BuildMapDataStructure(int year, CultureInfo cultureInfo)
        {
            return BuildMapStructure<Map>(year, cultureInfo);
        }

        protected override SwissMapMunicipalityLayer GetMunicipalityLayer(ICollection<Feature> mapFeaturesMunicipality)
        {
            // Municipalities are filled cornflower blue, turn green-yellow when highlighted and
            // have thin gray borders.
            var retVal= GetMapLayer<SwissMapMunicipalityFeature, SwissMapMunicipalityLayer, FeatureStyle>(mapFeaturesMunicipality, new FeatureStyle {
                                            Background = ColorCornflowerBlue,
                                            HighlightBackground = ColorGreenYellow,
                                            Stroke = ColorGray,
                                            StrokeThickness = 100}, 3, ReadAdditionalMunicipalityProperties);

            // initialize municipalities in order to improve the speed of retrieval
            retVal.InitializeMunicipalities();

            return retVal;
        }

        protected override SwissMapCantonLayer GetCantonLayer(ICollection<Feature> mapFeaturesCanton)
        {
            // With no background, the canton layer adds only its black outlines, which are three
            // times as thick as the municipality borders.
            var retVal= GetMapLayer<SwissMapCantonFeature, SwissMapCantonLayer, FeatureStyle>(mapFeaturesCanton, new FeatureStyle {Background = null,
                                          Stroke = ColorBlack,
                                          StrokeThickness = 300 }, 4, ReadAdditionalCantonProperties);

            retVal.Initialize();
            return retVal;
        }

        protected override IMapLayer GetLakeLayer(ICollection<Feature> mapFeaturesLake)
        {
            return GetMapLayer<MapFeature, SwissMapLayer, FeatureStyle>(mapFeaturesLake, new FeatureStyle {
                                Background = ColorLightSkyBlue,
                                Stroke = ColorDeepSkyBlue,
                                StrokeThickness = 100}, 1);
        }

        protected override IMapLayer GetSwissLayer(ICollection<Feature> mapFeaturesSwitzerland)
        {
            // The country outline gets the thickest stroke (1000, against 300 for cantons and 100
            // for municipalities and lakes) and a transparent fill.
            return GetMapLayer<MapFeature, SwissMapLayer, FeatureStyle>(mapFeaturesSwitzerland,
                                new FeatureStyle {
                                                Background = ColorTransparent,
                                                Stroke = ColorBlack,
                                                StrokeThickness = 1000}, 0);
        }
    }
}
