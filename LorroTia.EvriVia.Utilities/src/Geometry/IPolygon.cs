using System.Collections.Generic;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public interface IPolygon
    {
        /// <summary>
        /// The coordinates in order; the list is get-only and changed in place.
        /// </summary>
        IList<Coordinate> Coordinates { get; }
    }
}
