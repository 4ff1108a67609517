/*
 * Reads one band of a region from the parser's stream: a count, a top and a bottom, count/2 pairs
 * of x values, then a trailing count. Draw fills one rectangle per pair, spanning from top to
 * bottom.
 */
using System.Collections.Generic;

namespace Dalronia.Drawing.WMF.Options
{
    internal class RectangleSet {
        private int count;

        private double top;

        private double bottom;

        private List<Vector2D> spans;

        private int trailingCount;

        private int byteLength;

        public int ByteLength {
            get { return byteLength; }
        }

        public RectangleSet(WmfParser reader) {
            count = reader.Reader.ReadInt16();
            byteLength += 2;
            spans = new List<Vector2D>(count / 2);
            top = reader.ToY(reader.Reader.ReadInt16());
            bottom = reader.ToY(reader.Reader.ReadInt16());
            byteLength += 4;
            
            for (int i = 0; i < count/2; i++) {
                spans.Add(new Vector2D(reader.ToX(reader.Reader.ReadInt16()),reader.ToX(reader.Reader.ReadInt16())));
            }
            trailingCount = reader.Reader.ReadInt16();
            // For a count of 4 this is 2 + 4 for the header, 2 pairs × 4 = 8, and 2 for the
            // trailing value, 16 bytes in all. An odd count drops its last half, so a count of 5
            // reads 2 pairs.
            byteLength += ((count / 2) * 4) + 2;
        }

        public void Draw(Dalronia.Publisher.Output.GraphicsContext context) {
            for (int i = 0; i < count / 2; i++) {
                context.Rect(new BoundingRect(spans[i].X, top, spans[i].Y, bottom));
                context.FillPath();
            }
        }
    }
}
