/*
 * Reads a region from the parser's stream: a fixed header, a bounding box, then scanCount bands
 * read with RectangleSet, adding each field's size to ByteLength. Draw saves the graphics state,
 * applies the brush, fills each band and then restores the saved state.
 */
using System.Collections.Generic;

namespace Dalronia.Drawing.WMF.Options
{
    internal class RegionRecord{
        private int nextInChain;

        private int objectType;

        private int objectCount;

        private int regionSize;

        private int scanCount;

        private int maxScan;

        private BoundingRect bounds;

        private List<RectangleSet> scans;

        private int byteLength;

        public RegionRecord(WmfParser reader) {
            nextInChain = reader.Reader.ReadInt16();
            objectType = reader.Reader.ReadInt16();
            objectCount = reader.Reader.ReadInt32();
            regionSize = reader.Reader.ReadInt16();
            scanCount = reader.Reader.ReadInt16();
            // The header fields take 2 + 2 + 4 + 2 + 2 = 12 bytes; the next group adds 2 for
            // maxScan and 8 for the four box values.
            byteLength += 12;
 
            scans = new List<RectangleSet>(scanCount);
            maxScan = reader.Reader.ReadInt16();
            // The box values go into BoundingRect as read, whereas band coordinates pass through
            // ToX and ToY.
            bounds = new BoundingRect(reader.Reader.ReadInt16(), reader.Reader.ReadInt16(), reader.Reader.ReadInt16(), reader.Reader.ReadInt16());
            byteLength += 10;
            
            for (int i = 0; i < scanCount; i++) {
                RectangleSet scan = new RectangleSet(reader);
                scans.Add(scan);
                byteLength += scan.ByteLength;
            }
        }

        public int ByteLength {
            get { return byteLength; }
        }

        public void Draw(ColorAlphaRecord brush, Dalronia.Publisher.Output.GraphicsContext context) {
            int state = context.Save();
            brush.Apply();
            for (int i = 0; i < scanCount; i++) {
                scans[i].Draw(context);
            }
            context.RestoreTo(state);
        }
    }
}
