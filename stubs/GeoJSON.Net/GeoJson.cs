// Stand-in for GeoJSON.Net: FeatureCollection, Feature, the Polygon and MultiPolygon geometries with
// their rings and positions, read by Newtonsoft.Json. Only the members 042's SwissMapGeoJsonExtractor
// uses; other geometry types are read as their type alone.
namespace GeoJSON.Net
{
    /// <summary>The GeoJSON geometry types.</summary>
    public enum GeoJSONObjectType
    {
        Point,
        MultiPoint,
        LineString,
        MultiLineString,
        Polygon,
        MultiPolygon,
        GeometryCollection
    }
}

namespace GeoJSON.Net.Feature
{
    using System.Collections.Generic;
    using GeoJSON.Net.Geometry;
    using Newtonsoft.Json;

    public class FeatureCollection
    {
        [JsonProperty("features")]
        public List<Feature> Features { get; set; }
    }

    public class Feature
    {
        [JsonProperty("geometry")]
        [JsonConverter(typeof(GeometryConverter))]
        public IGeometryObject Geometry { get; set; }

        [JsonProperty("properties")]
        public IDictionary<string, object> Properties { get; set; }
    }
}

namespace GeoJSON.Net.Geometry
{
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;

    public interface IGeometryObject
    {
        GeoJSONObjectType Type { get; }
    }

    public interface IPosition
    {
        double Latitude { get; }

        double Longitude { get; }
    }

    public class Position : IPosition
    {
        public Position(double latitude, double longitude)
        {
            this.Latitude = latitude;
            this.Longitude = longitude;
        }

        public double Latitude { get; private set; }

        public double Longitude { get; private set; }
    }

    /// <summary>One ring of positions.</summary>
    public class LineString : IGeometryObject
    {
        public LineString(JArray positions)
        {
            // GeoJSON writes each position as [x (longitude), y (latitude)].
            this.Coordinates = new ReadOnlyCollection<IPosition>(
                positions.Select(p => (IPosition)new Position((double)p[1], (double)p[0])).ToList());
        }

        public GeoJSONObjectType Type => GeoJSONObjectType.LineString;

        public ReadOnlyCollection<IPosition> Coordinates { get; private set; }
    }

    public class Polygon : IGeometryObject
    {
        /// <summary>
        /// Rings are not checked here. GeoJSON.Net's Polygon throws when a ring is not closed.
        /// </summary>
        public Polygon(JArray rings)
        {
            this.Coordinates = new ReadOnlyCollection<LineString>(rings.Select(r => new LineString((JArray)r)).ToList());
        }

        public GeoJSONObjectType Type => GeoJSONObjectType.Polygon;

        public ReadOnlyCollection<LineString> Coordinates { get; private set; }
    }

    public class MultiPolygon : IGeometryObject
    {
        public MultiPolygon(JArray polygons)
        {
            this.Coordinates = new ReadOnlyCollection<Polygon>(polygons.Select(p => new Polygon((JArray)p)).ToList());
        }

        public GeoJSONObjectType Type => GeoJSONObjectType.MultiPolygon;

        public ReadOnlyCollection<Polygon> Coordinates { get; private set; }
    }

    /// <summary>Reads a geometry object by its "type" member.</summary>
    public class GeometryConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType) => typeof(IGeometryObject).IsAssignableFrom(objectType);

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            JObject geometry = JObject.Load(reader);
            var type = (GeoJSONObjectType)Enum.Parse(typeof(GeoJSONObjectType), (string)geometry["type"]);
            var coordinates = geometry["coordinates"] as JArray;
            switch (type)
            {
                case GeoJSONObjectType.Polygon:
                    return new Polygon(coordinates);
                case GeoJSONObjectType.MultiPolygon:
                    return new MultiPolygon(coordinates);
                default:
                    // Other geometry types keep only their type here, with no coordinates.
                    // GeoJSON.Net reads every type in full.
                    return new OtherGeometry(type);
            }
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }

        private class OtherGeometry : IGeometryObject
        {
            public OtherGeometry(GeoJSONObjectType type)
            {
                this.Type = type;
            }

            public GeoJSONObjectType Type { get; private set; }
        }
    }
}
