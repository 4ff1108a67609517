/*
 * Computes and holds an axis-aligned bounding box for map features. FromFeatures walks every
 * coordinate of every polygon in each feature's geometry and keeps running minima and maxima. The
 * result is immutable and compares by value within a small tolerance.
 */
using System;
using System.Collections.Generic;
using LorroTia.EvriVia.Utilities.Geometry;

namespace LorroTia.EvriVia.Utilities.Geometry
{
    public class Boundary
    {
        public static Boundary FromFeatures(ICollection<IMapFeature> features)
        {
            // The seeds start inverted so that the first coordinate sets all four bounds. With no
            // coordinates at all, MinX stays double.MaxValue and MaxX stays double.MinValue.
            double minX = double.MaxValue;
            double maxX = double.MinValue;
            double minY = double.MaxValue;
            double maxY = double.MinValue;

            foreach (IMapFeature feature in features)
            {
                foreach (IPolygon polygon in feature.Geometry)
                {
                    foreach (Coordinate coordninate in polygon.Coordinates)
                    {
                        minX = Math.Min(coordninate.X, minX);
                        maxX = Math.Max(coordninate.X, maxX);
                        minY = Math.Min(coordninate.Y, minY);
                        maxY = Math.Max(coordninate.Y, maxY);
                    }
                }
            }

            // The constructor order is minX, maxX, minY, maxY, not a min corner followed by a max
            // corner.
            return new Boundary(minX, maxX, minY, maxY);
        }

        public Boundary(double minX, double maxX, double minY, double maxY)
        {
            MinX = minX;
            MaxX = maxX;
            MinY = minY;
            MaxY = maxY;
        }

        public double MinX { get; }

        public double MaxX { get; }

        public double MinY { get; }

        public double MaxY { get; }

        public override bool Equals(object obj)
        {
            var other = obj as Boundary;
            if (other == null)
                return false;

            // Each bound may differ by less than 0.00001, so MinX values of 1.000001 and 1.000004
            // still match.
            return Math.Abs(MinX - other.MinX) < 0.00001 &&
                   Math.Abs(MaxX - other.MaxX) < 0.00001 &&
                   Math.Abs(MinY - other.MinY) < 0.00001 &&
                   Math.Abs(MaxY - other.MaxY) < 0.00001;
        }

        public override int GetHashCode()
        {
            return (((MinX.GetHashCode() * 397) ^ MaxX.GetHashCode()) * 397 ^ MinY.GetHashCode()) * 397 ^ MaxY.GetHashCode();
        }
    }
}
