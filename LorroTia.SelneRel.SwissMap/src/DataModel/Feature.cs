using System.Collections.Generic;
using LorroTia.EvriVia.Utilities.Geometry;

namespace LorroTia.SelneRel.SwissMap.DataModel
{
    /// <summary>
    /// One shape read from a GeoJSON file: its polygons and the properties stored with it.
    /// </summary>
    public class Feature
    {
        public Feature(ICollection<IPolygon> polygons, IDictionary<string, object> properties)
        {
            Polygons = polygons;
            Properties = properties;
        }

        public ICollection<IPolygon> Polygons { get; }

        public IDictionary<string, object> Properties { get; }
    }
}
