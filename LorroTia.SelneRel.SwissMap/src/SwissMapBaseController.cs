/*
 * Builds Swiss map structures from GeoJSON features and colors their layers; subclasses decide how
 * each layer is built. BuildMapStructure fetches the Switzerland, lake, canton and municipality
 * features from the SwissMapGeoJsonExtractor singleton, passes each collection to the matching
 * abstract Get...Layer method, and stacks the results on a new TS. GetMapLayer turns a feature
 * collection into a styled layer. The ReadAdditional...Properties methods match its delegate
 * parameter and copy BFS numbers, names and canton numbers out of feature properties. All coloring
 * goes through one SwissMapGradientColorHelper created in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.SelneRel.BusinessObjects;
using LorroTia.SelneRel.SwissMap.DataModel;
using LorroTia.SelneRel.SwissMap.Properties;

namespace LorroTia.SelneRel.SwissMap
{
     /// <summary>
     /// T is the layer type returned by the year-only BuildMapDataStructure overload; the culture
     /// overload returns a Map instead.
     /// </summary>
     public abstract class SwissMapBaseController<T> where T : ISwissMapLayer
    {
        /// <summary>
        /// The color getters, SetMapColorGradients and SetColorPalette all use this single
        /// instance, so the palette state lives in the helper rather than in the controller.
        /// </summary>
        private readonly SwissMapGradientColorHelper swissMapGradientColorHelper;
        /// <summary>
        /// The first year of the newest map data; HasDifferentMapData treats this year and every
        /// later year as sharing one data set.
        /// </summary>
        private const int LAST_MAP_DATA_YEAR = 2026;

        public abstract T BuildMapDataStructure(int year);

        public abstract Map BuildMapDataStructure(int year, CultureInfo cultureInfo);

        protected abstract SwissMapMunicipalityLayer GetMunicipalityLayer(ICollection<Feature> mapFeaturesMunicipality);
        protected abstract SwissMapCantonLayer GetCantonLayer(ICollection<Feature> mapFeaturesCanton);
        protected abstract IMapLayer GetLakeLayer(ICollection<Feature> mapFeaturesLake);
        protected abstract IMapLayer GetSwissLayer(ICollection<Feature> mapFeaturesSwitzerland);


        /// <summary>
        /// Null palettes are passed on to the helper unchanged; the helper decides what a missing
        /// palette means.
        /// </summary>
        protected SwissMapBaseController(MapColorPalette? defaultColorPalette = null,
            MapColorPalette? alternativeColorPalette = null)
        {
            this.swissMapGradientColorHelper =
                new SwissMapGradientColorHelper(defaultColorPalette, alternativeColorPalette);
        }

        #region color properties

        public Color MapMoreTaxColor => swissMapGradientColorHelper.MapMoreTaxColor;

        public Color MapLessTaxColor => swissMapGradientColorHelper.MapLessTaxColor;

        public Color MapNeutralTaxColor => swissMapGradientColorHelper.MapNeutralTaxColor;

        public Color MapReferenceColor => swissMapGradientColorHelper.MapReferenceColor;
        public Color MapInactiveColor => swissMapGradientColorHelper.MapInactiveColor;

        #endregion

        /// <summary>
        /// Fill the gradient colors on the given map layer
        /// </summary>
        public void SetMapColorGradients(ISwissMapLayer swissMapLayer, HashSet<IMapFeature> usedFeatures, decimal minTax,
            decimal maxTax, decimal referenceTotalTax, int referenceMunicipalityBfs, IEnumerable<Tuple<int, decimal>> results)
        {
            // Pass-through: the min, max and reference values and the BFS/value pairs go to the
            // helper unchanged.
            swissMapGradientColorHelper.SetMapColorGradients(swissMapLayer, usedFeatures, minTax, maxTax, referenceTotalTax,
                referenceMunicipalityBfs, results);
        }

        public void SetColorPalette(bool alternativeColorPalette)
        {
            swissMapGradientColorHelper.SetColors(alternativeColorPalette);
        }



        /// <summary>
        /// Gets the boundary for cantons.
        /// </summary>
        public Boundary GetBoundaryForCantons(ISwissMapLayer swissMapLayer, ICollection<CantonType> visibleCantons)
        {
            // Cantons with no feature on the layer are skipped, so the boundary covers only
            // cantons that were found.
            List<IMapFeature> mapFeatures = new List<IMapFeature>();
            foreach (CantonType canton in visibleCantons)
            {
                var mapFeature = swissMapLayer.Cantons.GetByCanton(canton);
                if (mapFeature != null)
                    mapFeatures.Add(mapFeature);
            }

            return Boundary.FromFeatures(mapFeatures);
        }

        /// <summary>
        /// Check whether the used map data differs between the given years
        /// </summary>
        public bool HasDifferentMapData(int year, int newYear)
        {
            //map specific implementation
            if (year <= 2015 && newYear <= 2015) return false; //same map data for years 2015 and before
            // Examples: (2012, 2015) gives false and (2026, 2030) gives false, because both years
            // fall in one shared range. (2015, 2016) gives true. (2020, 2020) gives false. (2016,
            // 2017) gives true.
            if (year >= LAST_MAP_DATA_YEAR && newYear >= LAST_MAP_DATA_YEAR) return false; //same map data for years from LAST_MAP_DATA_YEAR on
            return year != newYear; //otherwise compare the years
        }

        #region internal methods

        protected TS BuildMapStructure<TS>(int year) where TS : IMapData, ISwissMapLayer, new()
        {
            return BuildMapStructure<TS>(year, null);
        }
        protected TS BuildMapStructure<TS>(int year, CultureInfo? cultureInfo) where TS : IMapData, ISwissMapLayer, new()
        {
            //get switzerland
            var mapFeaturesSwitzerland = SwissMapGeoJsonExtractor.Instance.GetSwitzerlandFeatures();
            // Only the canton and municipality features depend on the year; the Switzerland and
            // lake features are fetched the same way for every year.
            var swissLayer = this.GetSwissLayer(mapFeaturesSwitzerland);

            //get lakes
            var mapFeaturesLake = SwissMapGeoJsonExtractor.Instance.GetLakeFeatures();
            var lakeLayer = this.GetLakeLayer(mapFeaturesLake);


            //get cantons
            var mapFeaturesCanton = SwissMapGeoJsonExtractor.Instance.GetCantonFeatures(year);
            var cantonLayer = this.GetCantonLayer(mapFeaturesCanton);

            //get municipalities
            var mapFeaturesMunicipality = SwissMapGeoJsonExtractor.Instance.GetMunicipalityFeatures(year);
            var municipalityLayer = this.GetMunicipalityLayer(mapFeaturesMunicipality);

            //create swiss map structure
            var mapData = new TS();
            // Layers are added in the order country, lakes, cantons, municipalities. Each layer is
            // also assigned to its named property, so the list entry and the property refer to the
            // same layer object.
            mapData.Layers.Add(swissLayer);
            mapData.SwitzerlandLayer = swissLayer;
            mapData.Layers.Add(lakeLayer);
            mapData.LakeLayer = lakeLayer;
            mapData.Layers.Add(cantonLayer);
            mapData.Cantons = cantonLayer;
            mapData.Layers.Add(municipalityLayer);
            mapData.Municipalities = municipalityLayer;
            // With a culture, the resource key is taken from the MapDataCopyright property name
            // and looked up for that culture. Without one, the generated property uses its own
            // culture setting.
            mapData.Copyright = cultureInfo != null
                ? Resources.ResourceManager.GetString(PropertyHelper<Resources>.GetPropertyName(() => Resources.MapDataCopyright), cultureInfo)
                : Resources.MapDataCopyright;
            return mapData;
        }

        /// <summary>
        /// featureS is only a template. Every feature gets its own TFeatureStyle copying the
        /// template's background, stroke, stroke thickness and highlight background, and zIndex is
        /// set on the layer rather than on the features.
        /// </summary>
        protected TMapLayer GetMapLayer<TMapFeature, TMapLayer, TFeatureStyle>(
            ICollection<Feature> featureCollection, IFeatureStyle featureS, int zIndex,
            Action<Feature, TMapFeature>? readAdditionalPropertiesDelegate = null)
            where TMapFeature : IMapFeature, new()
            where TMapLayer : IMapLayer, new()
            where TFeatureStyle : IFeatureStyle, new()
        {
            //create map layer
            TMapLayer mapLayer = new TMapLayer() { ZIndex = zIndex };

            foreach (var feature in featureCollection)
            {
                //create map feature with its style
                TMapFeature mapFeature = new TMapFeature();
                // A fresh style per feature means that recoloring one feature later does not
                // change its neighbours or the template.
                var mapStyle = new TFeatureStyle();
                mapFeature.FeatureStyle = mapStyle;
                mapStyle.Background = featureS.Background;
                mapStyle.Stroke = featureS.Stroke;
                mapStyle.StrokeThickness = featureS.StrokeThickness;
                mapStyle.HighlightBackground = featureS.HighlightBackground;

                //add geometry
                mapFeature.Geometry = new Geometry(feature.Polygons);

                //read additional properties with specific delegate
                readAdditionalPropertiesDelegate?.Invoke(feature, mapFeature);

                //add feature to layer
                mapLayer.Features.Add(mapFeature);
            }

            return mapLayer;
        }

        protected void ReadAdditionalMunicipalityProperties(Feature feature, SwissMapMunicipalityFeature municipality)
        {
            // The BFS number comes from the first MunicipalityNumberKeys entry with a non-blank
            // value. A missing or non-numeric value stores 0. For example, "261" stores 261, while
            // "261.5" fails the parse and stores 0.
            if (!int.TryParse(GetValueFromMultiplePossibleKeyNames(feature, SwissMapGeoJsonExtractor.Instance.MunicipalityNumberKeys), out int municipalityBfsId))
                municipalityBfsId = 0; //it can be a lake or rhine
            municipality.Bfs = municipalityBfsId;

            string municipalityName = GetValueFromMultiplePossibleKeyNames(feature, SwissMapGeoJsonExtractor.Instance.MunicipalityNameKeys);
            // A blank name leaves the feature's Municipality value unchanged instead of
            // overwriting it.
            if (!string.IsNullOrWhiteSpace(municipalityName))
                municipality.Municipality = municipalityName;
        }

        protected void ReadAdditionalCantonProperties(Feature feature, SwissMapCantonFeature canton)
        {
            // The single canton key is wrapped in a list so it can reuse the multi-key lookup. If
            // the parse fails, Canton keeps its previous value.
            List<string> cantonNumberKey = new List<string>() { SwissMapGeoJsonExtractor.Instance.CantonNumberKey };
            if (int.TryParse(GetValueFromMultiplePossibleKeyNames(feature, cantonNumberKey), out int cantonNumber))
                canton.Canton = CantonNrToCantonConverter.ToCanton(cantonNumber);
        }

        protected Color ColorTransparent => new Color(255, 255, 255, 255);
        protected Color ColorBlack => new Color(255, 0, 0, 0);
        protected Color ColorLightSkyBlue => new Color(255, 135, 206, 250);
        protected Color ColorDeepSkyBlue => new Color(255, 0, 191, 255);
        protected Color ColorCornflowerBlue => new Color(255, 100, 149, 237);
        protected Color ColorGreenYellow => new Color(255, 173, 255, 47);
        protected Color ColorGray => new Color(255, 128, 128, 128);

        /// <summary>
        /// Tries the keys in order against the feature's properties, ignoring case, and returns the
        /// first non-blank value trimmed. Returns an empty string when the feature, its properties
        /// or the keys are null, or when no key matches.
        /// </summary>
        private string GetValueFromMultiplePossibleKeyNames(Feature? feature, IEnumerable<string>? keys)
        {
            if (feature?.Properties == null || keys == null)
                return string.Empty;

            // A case-insensitive copy of the properties. If both "BFS" and "bfs" exist, the first
            // one in enumeration order is kept and the other is ignored.
            Dictionary<string, object?> propertiesByKeyName = new Dictionary<string, object?>(StringComparer.OrdinalIgnoreCase);
            foreach (var kvp in feature.Properties)
            {
                if (!propertiesByKeyName.ContainsKey(kvp.Key))
                    propertiesByKeyName.Add(kvp.Key, kvp.Value);
            }

            foreach (string key in keys)
            {
                // Blank keys are skipped, and so are keys whose value turns out to be whitespace.
                // For example, keys ["A", "B"] with A = "  " and B = " 12 " return "12".
                if (!string.IsNullOrWhiteSpace(key) && propertiesByKeyName.TryGetValue(key, out var rawValue))
                {
                    // A key that is present with a null value ends the search at once with an
                    // empty result, even if a later key holds a value.
                    if (rawValue == null)
                        return string.Empty;

                    // Non-string values are formatted with the invariant culture, so a double
                    // 261.0 becomes "261" and a decimal separator is always a dot, whatever the
                    // current culture.
                    string value = (rawValue as string) ?? Convert.ToString(rawValue, CultureInfo.InvariantCulture) ?? string.Empty;
                    if (!string.IsNullOrWhiteSpace(value))
                        return value.Trim();
                }
            }

            return string.Empty;
        }

        #endregion
    }
}
