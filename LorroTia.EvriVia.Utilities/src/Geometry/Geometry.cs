/*
 * Wraps a collection of polygons and enumerates it lazily, so changes made to the passed
 * collection after construction show up in later enumerations. A null collection fails only once
 * enumeration starts.
 */
using System.Collections.Generic;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public class Geometry : IEnumerable<IPolygon>
    {
        public ICollection<IPolygon> Polygons { get; }

        public Geometry(ICollection<IPolygon> polygons)
        {
            Polygons = polygons;
        }

        public IEnumerator<IPolygon> GetEnumerator()
        {
            foreach (var polygon in Polygons)
            {
                yield return polygon;
            }
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
