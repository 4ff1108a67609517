/*
 * Loads Swiss map GeoJSON files (country outline, cantons, lakes, and municipalities per year)
 * from a GeoData folder next to the assembly and converts them into the program's own Feature
 * objects. Each public getter picks a file name, passes a loader lambda to GetValue on that file's
 * weak reference, and hands the resulting FeatureCollection to Map. Map turns every polygon ring
 * into a MapPolygon with negated latitude. The single shared instance owns the weak references, so
 * a parsed collection may be kept between calls until the garbage collector reclaims it. Every
 * call still builds fresh Feature objects.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using LorroTia.EvriVia.UtilitiesStandard.Serialization;
using LorroTia.SelneRel.SwissMap.DataModel;
using LorroTia.SelneRel.SwissMap.Extensions;
using GeoJSON.Net;
using GeoJSON.Net.Feature;
using GeoJSON.Net.Geometry;
using Feature = LorroTia.SelneRel.SwissMap.DataModel.Feature;

namespace LorroTia.SelneRel.SwissMap
{
    using System.Threading;

    public class SwissMapGeoJsonExtractor
    {
        /// <summary>
        /// ExecutionAndPublication makes the constructor run only once, even when several threads
        /// read Instance at the same time; the private constructor leaves Instance as the only way
        /// to get an extractor.
        /// </summary>
        private static readonly Lazy<SwissMapGeoJsonExtractor> LazyInstance = new Lazy<SwissMapGeoJsonExtractor>(() => new SwissMapGeoJsonExtractor(), LazyThreadSafetyMode.ExecutionAndPublication);
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(SwissMapGeoJsonExtractor));

        /// <summary>
        /// Absolute folder holding every GeoJSON file, fixed at construction; GetPath joins file
        /// names onto it.
        /// </summary>
        private readonly string dataLocation;

        /// <summary>
        /// The municipality number and name properties each have two spellings;
        /// MunicipalityNumberKeys and MunicipalityNameKeys expose both spellings as lists.
        /// </summary>
        private const string MUNICIPALITY_GMDNR  = "GMDNR";
        private const string MUNICIPALITY_GDENR  = "GDENR";
        private const string MUNICIPALITY_GMDNAME = "GMDNAME";
        private const string MUNICIPALITY_GDENAME = "GDENAME";

        private const string CANTON_KTNR = "KTNR";

        private const string PATH_GEODATA = "GeoData";
        private const string FILE_SWISS = "switzerland15.geojson";
        private const string FILE_CANTON = "cantonList15.geojson";
        private const string FILE_CANTON23 = "cantonList23.geojson";
        private const string FILE_LAKES = "lakes15.geojson";
        private const string FILE_MUNICIPALITY_15 = "municipalityList15.geojson";
        private const string FILE_MUNICIPALITY_16 = "municipalityList16.geojson";
        private const string FILE_MUNICIPALITY_17 = "municipalityList17.geojson";
        private const string FILE_MUNICIPALITY_18 = "municipalityList18.geojson";
        private const string FILE_MUNICIPALITY_19 = "municipalityList19.geojson";
        private const string FILE_MUNICIPALITY_20 = "municipalityList20.geojson";
        private const string FILE_MUNICIPALITY_21 = "municipalityList21.geojson";
        private const string FILE_MUNICIPALITY_22 = "municipalityList22.geojson";
        private const string FILE_MUNICIPALITY_23 = "municipalityList23.geojson";
        private const string FILE_MUNICIPALITY_24 = "municipalityList24.geojson";
        private const string FILE_MUNICIPALITY_25 = "municipalityList25.geojson";
        private const string FILE_MUNICIPALITY_26 = "municipalityList26.geojson";

        /// <summary>
        /// One weak reference per file, each created with no target. The target is the parsed
        /// FeatureCollection, which the garbage collector may reclaim once nothing else holds it,
        /// so a getter may have to parse its file again.
        /// </summary>
        private readonly WeakReference<FeatureCollection> featuresSwitzerland = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality15 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality16 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality17 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality18 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality19 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality20 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality21 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality22 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality23 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality24 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality25 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresMunicipality26 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresCanton = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresCanton23 = new WeakReference<FeatureCollection>(null);
        private readonly WeakReference<FeatureCollection> featuresLakes = new WeakReference<FeatureCollection>(null);

        private SwissMapGeoJsonExtractor()
        {
            // Files are located relative to the folder this assembly lives in, not the process
            // working directory.
            string currentAssemblyPath = AssemblyHelper.GetAssemblyPath(typeof(SwissMapGeoJsonExtractor).Assembly);
            dataLocation = Path.Combine(currentAssemblyPath, PATH_GEODATA);
            Logger.DebugFormat("Using swiss map data from path '{0}'", dataLocation);
        }

        public static SwissMapGeoJsonExtractor Instance => LazyInstance.Value;

        public ICollection<Feature> GetSwitzerlandFeatures()
        {
            // Map builds a new collection of new Feature objects on every call, even when the
            // underlying FeatureCollection is reused.
            return Map(featuresSwitzerland.GetValue(() => LoadFeaturesFromFile(FILE_SWISS)));
        }

        public ICollection<Feature> GetCantonFeatures(int year)
        {
            // Canton boundaries come in two versions. Any year up to 2022, including years far in
            // the past, uses the 2015 file, and 2023 or later uses the 2023 file; e.g. 2022 loads
            // cantonList15 and 2024 loads cantonList23.
            if (year <= 2022)
            {
                return Map(featuresCanton.GetValue(() => LoadFeaturesFromFile(FILE_CANTON)));
            }
            return Map(featuresCanton23.GetValue(() => LoadFeaturesFromFile(FILE_CANTON23)));
        }

        public ICollection<Feature> GetLakeFeatures()
        {
            return Map(featuresLakes.GetValue(() => LoadFeaturesFromFile(FILE_LAKES)));
        }

        public ICollection<Feature> GetMunicipalityFeatures(int year)
        {
            // Each year from 2015 to 2026 has its own file and weak reference. Years outside that
            // range are clamped to the nearest end, e.g. 2010 loads municipalityList15 and 2030
            // loads municipalityList26, sharing the weak references of those years.
            switch (year)
            {
                case 2015: return Map(featuresMunicipality15.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_15)));
                case 2016: return Map(featuresMunicipality16.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_16)));
                case 2017: return Map(featuresMunicipality17.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_17)));
                case 2018: return Map(featuresMunicipality18.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_18)));
                case 2019: return Map(featuresMunicipality19.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_19)));
                case 2020: return Map(featuresMunicipality20.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_20)));
                case 2021: return Map(featuresMunicipality21.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_21)));
                case 2022: return Map(featuresMunicipality22.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_22)));
                case 2023: return Map(featuresMunicipality23.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_23)));
                case 2024: return Map(featuresMunicipality24.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_24)));
                case 2025: return Map(featuresMunicipality25.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_25)));
                case 2026: return Map(featuresMunicipality26.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_26)));
                default:
                    if (year < 2015)
                    {
                        return Map(featuresMunicipality15.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_15)));
                    }
                    return Map(featuresMunicipality26.GetValue(() => LoadFeaturesFromFile(FILE_MUNICIPALITY_26)));
            }
        }

        /// <summary>
        /// Builds a new list on each read, so changing the returned list does not affect later
        /// reads.
        /// </summary>
        public List<string> MunicipalityNumberKeys => new List<string> { MUNICIPALITY_GMDNR, MUNICIPALITY_GDENR };

        public List<string> MunicipalityNameKeys => new List<string> { MUNICIPALITY_GMDNAME, MUNICIPALITY_GDENAME };

        public string CantonNumberKey => CANTON_KTNR;

        /// <summary>
        /// Reads the whole file into memory and deserializes it in one step. Any failure, such as a
        /// missing file or invalid JSON, is logged with the full path and rethrown with its
        /// original stack trace.
        /// </summary>
        private FeatureCollection LoadFeaturesFromFile(string fileName)
        {
            string filePath = GetPath(fileName);
            Logger.DebugFormat("Loading map features from '{0}'", filePath);
            try
            {
                return JsonSerializer.Deserialize<FeatureCollection>(File.ReadAllText(filePath));
            }
            catch (Exception exc)
            {
                Logger.Error("Cannot load map features from file '" + filePath + "'", exc);
                throw;
            }
        }

        private string GetPath(string fileName)
        {
            return Path.Combine(dataLocation, fileName);
        }

        /// <summary>
        /// Returns null rather than an empty collection when the input or its feature list is null,
        /// so the public getters can return null as well. Each GeoJSON feature yields exactly one
        /// Feature, whose polygon list is empty if the geometry is neither Polygon nor
        /// MultiPolygon.
        /// </summary>
        private Collection<Feature> Map(FeatureCollection featureCollection)
        {
            if (featureCollection == null || featureCollection.Features == null)
            {
                return null;
            }
            var result = new Collection<Feature>();
            foreach (var feature in featureCollection.Features)
            {
                var polygons = new List<IPolygon>();

                // Every ring of every polygon becomes its own MapPolygon, so outer boundaries and
                // holes end up side by side in one flat list; a MultiPolygon of two polygons, one
                // of them with a hole, gives three MapPolygons.
                if (feature.Geometry.Type == GeoJSONObjectType.MultiPolygon)
                {
                    var multiPolygon = feature.Geometry as MultiPolygon;
                    if (multiPolygon != null)
                    {
                        foreach (var pol in multiPolygon.Coordinates)
                        {
                            foreach (var lineString in pol.Coordinates)
                            {
                                var polygon = CreateMapPolygon(lineString);
                                polygons.Add(polygon);
                            }
                        }
                    }
                }
                // A Polygon with an outer ring and one hole yields two MapPolygons, again with no
                // marker telling the hole apart.
                if (feature.Geometry.Type == GeoJSONObjectType.Polygon)
                {
                    var geometry = feature.Geometry as Polygon;
                    if (geometry != null)
                    {
                        foreach (var line in geometry.Coordinates)
                        {
                            var polygon = CreateMapPolygon(line);
                            polygons.Add(polygon);
                        }
                    }
                }
                // The GeoJSON properties are handed to Feature as given; no keys are read here.
                result.Add(new Feature(polygons,feature.Properties));
            }
            return result;
        }

        /// <summary>
        /// Converts one ring into a MapPolygon point by point, keeping the original order; points
        /// that are not Position instances are skipped.
        /// </summary>
        private MapPolygon CreateMapPolygon(LineString lineString)
        {
            var polygon = new MapPolygon();
            foreach (var point in lineString.Coordinates)
            {
                var p = point as Position;
                if (p != null)
                {
                    var coordinate = new Coordinate()
                    {
                        X = p.Longitude,
                        Y = p.Latitude * -1
                    };
        
                    polygon.Coordinates.Add(coordinate);
                }
            }
            return polygon;
        }
    }
}
