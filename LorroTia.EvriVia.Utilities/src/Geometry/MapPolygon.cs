/*
 * A polygon whose Coordinates list starts empty rather than null, so points can be added right
 * away.
 */
using System.Collections.Generic;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public class MapPolygon : IPolygon
    {
        public IList<Coordinate> Coordinates { get; set; }

        public MapPolygon()
        {
            Coordinates = new List<Coordinate>();
        }
    }
}
