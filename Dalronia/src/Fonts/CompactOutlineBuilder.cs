/*
 * Turns a glyph outline into a compact point record. The constructor replays the outline into this
 * builder, and its move, line and curve callbacks add a flag and an offset for each point and note
 * where each subpath ends. Cubic curves are split into quadratics, so each stored point is either
 * on-curve (flag 1) or a quadratic control point (flag 0). BuildOutline closes the last subpath
 * and writes counts, bounding box, end indices, flags and offsets big-endian into a stream passed
 * to GlyphGraphic.Create. A second call would close the subpath again and add another end index.
 */
using System;
using System.Collections.Generic;

using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using Dalronia.Drawing;

namespace Dalronia.Fonts
{
    internal class CompactOutlineBuilder : PathBuilder
    {
        /// <summary>
        /// X and Y hold each point's offset from the previous point, not absolute coordinates;
        /// flags has one entry per point at the same index, so the three lists grow and shrink
        /// together.
        /// </summary>
        private readonly List<int> X = new List<int>();
        private readonly List<int> Y = new List<int>();
        private readonly List<byte> flags = new List<byte>();
        /// <summary>
        /// Index in X of the last point of each finished subpath.
        /// </summary>
        private readonly List<int> subpathEnds = new List<int>();
        private readonly GlyphOutline outline;
        /// <summary>
        /// Counts MoveTo calls so far. BuildOutline undoes the extra increment made by its own
        /// final close.
        /// </summary>
        private int subpathCount;

        private Rectangle bbox;

        public CompactOutlineBuilder(GlyphOutline outline)
        {
            this.outline = outline;
            bbox = outline.BBox;
            // Replay calls back into the overrides below, so all lists are filled once
            // construction returns.
            outline.Replay(this, false, false);
        }

        /// <summary>
        /// Ends the current subpath and returns the point that the next MoveTo offset is measured
        /// from. When the path has returned to its start, the last point repeats the first, so it
        /// is dropped and the base moves back to the point before it. Example: current (100,0) with
        /// a last offset of (0,-50) gives base (100,50).
        /// </summary>
        private Point CloseSubpath()
        {
            Point firstPoint = outline.CurrentPoint;

            // The first MoveTo finds no open subpath, so no end index is recorded for it.
            if (subpathCount != 0)
            {
                if (outline.CurrentPoint == outline.SubpathStart)
                {
                    Point current = outline.CurrentPoint;
                    firstPoint = new Point(current.X - X[X.Count - 1], outline.CurrentPoint.Y - Y[Y.Count - 1]);
                    X.RemoveAt(X.Count - 1);
                    Y.RemoveAt(Y.Count - 1);
                    flags.RemoveAt(flags.Count - 1);
                }
                subpathEnds.Add(X.Count - 1);
            }
            ++subpathCount;

            return firstPoint;
        }

        /// <summary>
        /// Stores one quadratic as two points: control p2 off-curve (flag 0) and end p3 on-curve
        /// (flag 1). p1 is the previous point and is not stored; it only anchors p2's offset.
        /// </summary>
        private void AddQuadratic(Point p1, Point p2, Point p3)
        {
            flags.Add((byte)0);
            flags.Add((byte)1);

            X.Add(p2.X - p1.X);
            X.Add(p3.X - p2.X);
            Y.Add(p2.Y - p1.Y);
            Y.Add(p3.Y - p2.Y);

            PenX = p3.X;
            PenY = p3.Y;
        }

        /// <summary>
        /// sub and points are running maxima the caller keeps across glyphs; each call raises them
        /// to this glyph's subpath and point counts. A glyph with no MoveTo returns an empty
        /// SimpleGlyph and leaves both unchanged.
        /// </summary>
        public GlyphGraphic BuildOutline(ref int sub, ref int points)
        {
            if (subpathCount == 0)
            {
                return new SimpleGlyph();
            }

            // Records the last subpath's end. CloseSubpath also increments the count and the
            // decrement undoes it, so two MoveTo calls give subpathCount 2 and two end indices.
            CloseSubpath();
            --subpathCount;

            MemoryStream ms = new MemoryStream();

            BigEndianWriter.WriteInt16(ms, subpathCount);// To write Subpaths.count
            BigEndianWriter.WriteInt16(ms, bbox.Left);
            BigEndianWriter.WriteInt16(ms, bbox.Top);
            BigEndianWriter.WriteInt16(ms, bbox.Right);
            BigEndianWriter.WriteInt16(ms, bbox.Bottom);             

            int count = X.Count;
            sub = Math.Max(sub, subpathCount);
            points = Math.Max(points, count);

            for (int i = 0; i < subpathCount; i++)
            {
                BigEndianWriter.WriteUInt16(ms, (uint)subpathEnds[i]);
            }

            // A zero 16-bit value sits between the end indices and the per-point flags.
            BigEndianWriter.WriteUInt16(ms, 0);

            // Flags are written one byte per point, then all X offsets, then all Y offsets, as
            // signed 16-bit values.
            for (int i = 0; i < count; i++)
            {
                ms.WriteByte(flags[i]);
            }
            for (int i = 0; i < count; i++)
            {
                BigEndianWriter.WriteInt16(ms, X[i]);
            }

            for (int i = 0; i < count; i++)
            {
                BigEndianWriter.WriteInt16(ms, Y[i]);
            }
            // Rewinds so GlyphGraphic.Create reads the record from its first byte.
            ms.Seek(0, SeekOrigin.Begin);

            return GlyphGraphic.Create(ms, null);           
        }

        /// <summary>
        /// Measures the new subpath's first offset from the base CloseSubpath returns, so a dropped
        /// closing point does not shift it. Coordinates are truncated, e.g. 10.7 becomes 10.
        /// </summary>
        public override void MoveTo(double x, double y)
        {
            Point firstPoint = CloseSubpath();

            X.Add((int)x - firstPoint.X);
            Y.Add((int)y - firstPoint.Y);
            flags.Add((byte)1);

            OriginX = PenX = x;
            OriginY = PenY = y;
        }

        /// <summary>
        /// A line adds one on-curve point whose offset is measured from the outline's current
        /// point.
        /// </summary>
        public override void SetPosition(double x, double y)
        {
            flags.Add((byte)1);
            X.Add((int)x - outline.CurrentPoint.X);
            Y.Add((int)y - outline.CurrentPoint.Y);
            PenX = x;
            PenY = y;
        }

        /// <summary>
        /// Approximates the cubic with quadratics starting at the pen; every coordinate is
        /// truncated to an integer before splitting.
        /// </summary>
        public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            List<CurveSegment> quadratics = BezierMath.SplitCubic(
                (int)(PenX),
                (int)(PenY),
                (int)(x1),
                (int)(y1),
                (int)(x2),
                (int)(y2),
                (int)(x3),
                (int)(y3));

            foreach (CurveSegment segment in quadratics)
            {
                AddQuadratic(segment[0], segment[1], segment[2]);
            }

        }

        /// <summary>
        /// Handled as one quadratic from the pen through control (x1,y1) to end (x2,y2).
        /// </summary>
        public override void Ellipse(double x1, double y1, double x2, double y2)
        {
            AddQuadratic(
                new Point((int)PenX, (int)PenY),
                new Point((int)x1, (int)y1),
                new Point((int)x2, (int)y2));
        }
    }
}
