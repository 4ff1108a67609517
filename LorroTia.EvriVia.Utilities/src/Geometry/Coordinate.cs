namespace LorroTia.EvriVia.Utilities.Geometry
{
    /// <summary>
    /// A point of a polygon in map units.
    /// </summary>
    public class Coordinate
    {
        public double X { get; set; }

        public double Y { get; set; }
    }
}
