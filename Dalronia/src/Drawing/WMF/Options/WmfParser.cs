/*
 * Reads a Windows Metafile from a stream and replays its records onto a GraphicsContext. Parse
 * reads the optional placeable header and the fixed header, then loops over records; it looks each
 * function code up in handlers and calls a parameterless handler that reads fields through the
 * shared Reader. Whatever a handler leaves unread is skipped up to recordEnd. Brush, pen, font,
 * region and placeholder objects are stored in an ObjectTable, where SelectObject applies them,
 * DeleteObject removes them and FillRegion uses them. Coordinates go through ToX and ToY, which
 * convert with LogicalInch and may mirror against Canvas.BBox, so window records that change BBox
 * affect all later drawing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Dalronia.Drawing.Colors;
using Dalronia.Drawing.WMF.Units;
using Dalronia.Drawing.Graphics;
using Dalronia.Publisher.Output;
using Dalronia.Text;

namespace Dalronia.Drawing.WMF.Options {
    internal class WmfParser {

        /// <summary>
        /// Handlers take no arguments: they read their fields through Reader and rely on recordSize
        /// and recordEnd, which Parse sets before each call.
        /// </summary>
        protected delegate void RecordHandler();
        #region Fields

        private const uint PlaceableKey = 0x9AC6CDD7;
        private const int TextAlignLeft = 0;
        private const int TextAlignTop = 0;
        private const int PolyFillAlternate = 1;
        private const int Rop2CopyPen = 13;
        private const int StretchBltWhiteOnBlack = 2;

        /// <summary>
        /// Maps a record function code to its handler; the constructor fills it once, and Parse
        /// only reads it.
        /// </summary>
        private Dictionary<int, RecordHandler> handlers = new Dictionary<int, RecordHandler>();

        private GraphicsContext canvas;

        private TextStyle typeface;

        private PositionReader reader;
        /// <summary>
        /// Current record size in 16-bit words, header included, as read by Parse;
        /// OnCreateFontIndirect uses it to work out how many trailing bytes to read.
        /// </summary>
        private int recordSize;
        /// <summary>
        /// Stream position just past the current record; variable-length handlers read up to it,
        /// and Parse skips forward to it after each handler.
        /// </summary>
        private int recordEnd;
        /// <summary>
        /// Recreated on every Parse call, sized by the object count in the file header.
        /// </summary>
        private ObjectTable objects;

        /// <summary>
        /// Logical units per inch for every unit conversion; it stays 1440 unless a placeable
        /// header replaces it, and DrawStyleRecord reads it for pen widths.
        /// </summary>
        public int LogicalInch = 1440;
        private double windowExtX = 1;
        private double windowExtY = 1;
        /// <summary>
        /// With flipY true, ToY mirrors every Y value against Canvas.BBox; OnSetWindowExt turns it
        /// off for a negative Y extent and turns flipX on for a negative X extent.
        /// </summary>
        private bool flipY = true;
        private int textAlign = TextAlignLeft | TextAlignTop;
        private double windowOrgX;
        private double windowOrgY;
        private bool flipX;
        /// <summary>
        /// Raw 32-bit color from OnSetTextColor; both text handlers turn it into the fill color
        /// when they draw.
        /// </summary>
        private int textColor;
        private int polyFillMode = PolyFillAlternate;
        private int rop2Mode = Rop2CopyPen;
        private int textCharExtra;
        private int stretchBltMode = StretchBltWhiteOnBlack;
        #endregion

        public WmfParser() {
            RegisterHandlers();
        }

        #region RegisterHandlers
        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each function code may appear only once
        /// here. Codes that are not listed reach the unknown branch in Parse and are skipped.
        /// </summary>
        private void RegisterHandlers() {
            int animatePalette = 0x436; handlers.Add(animatePalette, OnAnimatePalette);
            int arc = 0x817; handlers.Add(arc, OnArc);
            int bitBlt = 0x922; handlers.Add(bitBlt, OnBitBlt);
            int chord = 0x830; handlers.Add(chord, OnChord);
            int createBrushIndirect = 0x2fc; handlers.Add(createBrushIndirect, OnCreateBrushIndirect);
            int createFontIndirect = 0x2fb; handlers.Add(createFontIndirect, OnCreateFontIndirect);
            int createPalette = 0xf7; handlers.Add(createPalette, OnCreatePalette);
            int createPatternBrush = 0x1f9; handlers.Add(createPatternBrush, OnCreatePatternBrush);
            int createPenIndirect = 0x2fa; handlers.Add(createPenIndirect, OnCreatePenIndirect);
            int setLayout = 0x149; handlers.Add(setLayout, OnSetLayout);
            int createRegion = 0x6ff; handlers.Add(createRegion, OnCreateRegion);
            int deleteObject = 0x1f0; handlers.Add(deleteObject, OnDeleteObject);
            int dibBitBlt = 0x940; handlers.Add(dibBitBlt, OnDibBitBlt);
            int dibCreatePatternBrush = 0x142; handlers.Add(dibCreatePatternBrush, OnDibCreatePatternBrush);
            int dibStretchBlt = 0xb41; handlers.Add(dibStretchBlt, OnDibStretchBlt);
            int ellipse = 0x418; handlers.Add(ellipse, OnEllipse);
            int escape = 0x626; handlers.Add(escape, OnEscape);
            int excludeClipRect = 0x415; handlers.Add(excludeClipRect, OnExcludeClipRect);
            int extFloodFill = 0x548; handlers.Add(extFloodFill, OnExtFloodFill);
            int extTextOut = 0xa32; handlers.Add(extTextOut, OnExtTextOut);
            int fillRegion = 0x228; handlers.Add(fillRegion, OnFillRegion);
            int floodFill = 0x419; handlers.Add(floodFill, OnFloodFill);
            int frameRegion = 0x429; handlers.Add(frameRegion, OnFrameRegion);
            int intersectClipRect = 0x416; handlers.Add(intersectClipRect, OnIntersectClipRect);
            int invertRegion = 0x12a; handlers.Add(invertRegion, OnInvertRegion);
            int lineTo = 0x213; handlers.Add(lineTo, OnLineTo);
            int moveTo = 0x214; handlers.Add(moveTo, OnMoveTo);
            int offsetClipRgn = 0x220; handlers.Add(offsetClipRgn, OnOffsetClipRgn);
            int offsetViewportOrg = 0x211; handlers.Add(offsetViewportOrg, OnOffsetViewportOrg);
            int offsetWindowOrg = 0x20f; handlers.Add(offsetWindowOrg, OnOffsetWindowOrg);
            int paintRegion = 0x12b; handlers.Add(paintRegion, OnPaintRegion);
            int patBlt = 0x61d; handlers.Add(patBlt, OnPatBlt);
            int pie = 0x81a; handlers.Add(pie, OnPie);
            int polygon = 0x324; handlers.Add(polygon, OnPolygon);
            int polyline = 0x325; handlers.Add(polyline, OnPolyline);
            int polyPolygon = 0x538; handlers.Add(polyPolygon, OnPolyPolygon);
            int realizePalette = 0x35; handlers.Add(realizePalette, OnRealizePalette);
            int rectangle = 0x41b; handlers.Add(rectangle, OnRectangle);
            int resizePalette = 0x139; handlers.Add(resizePalette, OnResizePalette);
            int restoreDc = 0x127; handlers.Add(restoreDc, OnRestoreDc);
            int roundRect = 0x61c; handlers.Add(roundRect, OnRoundRect);
            int saveDc = 0x1e; handlers.Add(saveDc, OnSaveDc);
            int scaleViewportExt = 0x412; handlers.Add(scaleViewportExt, OnScaleViewportExt);
            int scaleWindowExt = 0x410; handlers.Add(scaleWindowExt, OnScaleWindowExt);
            int selectClipRegion = 0x12c; handlers.Add(selectClipRegion, OnSelectClipRegion);
            int selectObject = 0x12d; handlers.Add(selectObject, OnSelectObject);
            int selectPalette = 0x234; handlers.Add(selectPalette, OnSelectPalette);
            int setBkColor = 0x201; handlers.Add(setBkColor, OnSetBkColor);
            int setBkMode = 0x102; handlers.Add(setBkMode, OnSetBkMode);
            int setDibToDev = 0xd33; handlers.Add(setDibToDev, OnSetDibToDev);
            int setMapMode = 0x103; handlers.Add(setMapMode, OnSetMapMode);
            int setMapperFlags = 0x231; handlers.Add(setMapperFlags, OnSetMapperFlags);
            int setPalEntries = 0x37; handlers.Add(setPalEntries, OnSetPalEntries);
            int setPixel = 0x41f; handlers.Add(setPixel, OnSetPixel);
            int setPolyFillMode = 0x106; handlers.Add(setPolyFillMode, OnSetPolyFillMode);
            int setRop2 = 0x104; handlers.Add(setRop2, OnSetRop2);
            int setStretchBltMode = 0x107; handlers.Add(setStretchBltMode, OnSetStretchBltMode);
            int setTextAlign = 0x12e; handlers.Add(setTextAlign, OnSetTextAlign);
            int setTextCharExtra = 0x108; handlers.Add(setTextCharExtra, OnSetTextCharExtra);
            int setTextColor = 0x209; handlers.Add(setTextColor, OnSetTextColor);
            int setTextJustification = 0x20a; handlers.Add(setTextJustification, OnSetTextJustification);
            int setViewportExt = 0x20e; handlers.Add(setViewportExt, OnSetViewportExt);
            int setViewportOrg = 0x20d; handlers.Add(setViewportOrg, OnSetViewportOrg);
            int setWindowExt = 0x20c; handlers.Add(setWindowExt, OnSetWindowExt);
            int setWindowOrg = 0x20b; handlers.Add(setWindowOrg, OnSetWindowOrg);
            int stretchBlt = 0xb23; handlers.Add(stretchBlt, OnStretchBlt);
            int stretchDib = 0xf43; handlers.Add(stretchDib, OnStretchDib);
            int textOut = 0x521; handlers.Add(textOut, OnTextOut);
        }
        #endregion

        #region Public Methods

        public GraphicsContext Canvas {
            get { return canvas; }
            set { canvas = value; }
        }

        public TextStyle CurrentTypeface {
            get { return typeface; }
            set { typeface = value; }
        }
        public PositionReader Reader {
            get { return reader; }
            set { reader = value; }
        }

        /// <summary>
        /// FileMode.Open requires an existing file, and the using block disposes the stream even
        /// when parsing throws.
        /// </summary>
        public void Parse(String path, GraphicsContext canvas) {
            using (FileStream fs = new FileStream(path, FileMode.Open)) {
                Parse(fs, canvas);
            }
        }

        public void Parse(Stream stream, GraphicsContext canvas) {
            // Canvas is assigned before the signature is read because ReadPlaceableHeader writes
            // Canvas.BBox.
            Reader = new PositionReader(stream);
            this.Canvas = canvas;
            int key, type, reservedCount;
            long signature = Reader.ReadUInt32();
            // With a placeable header, the type and header-size words follow that header; without
            // one, the 32 bits just read already hold both.
            if (signature == PlaceableKey) {
                ReadPlaceableHeader();
                type = Reader.ReadUInt16();
                reservedCount = Reader.ReadUInt16();
            } else {
                // Low 16 bits give the type and high 16 bits give reservedCount; if ReadUInt32
                // returned 0x00090001, type is 1 and reservedCount is 9, which passes the check
                // below.
                type = (int)(signature & 0xffff);
                reservedCount = (int)((signature & 0xffff0000) >> 16);
            }
            // These header fields are read only to advance the stream; the 16-bit value between
            // them is the only one kept.
            Reader.ReadUInt16();
            Reader.ReadUInt32();
            int objectSize = Reader.ReadUInt16();
            objects = new ObjectTable(objectSize);
            Reader.ReadUInt32();
            Reader.ReadUInt16();

            // The check runs after the whole header is consumed, so any other type or header
            // length stops parsing with an exception.
            if (type != 1 || reservedCount != 9)
                throw new Exception(@"WMF parse error");

            int failedKeys = 0;
            while (true) {
                // Record size counts 16-bit words, including the 4-byte size field and the 2-byte
                // function code.
                long size = Reader.ReadUInt32();
                // Position is already 4 bytes past the record start, so for a record starting at
                // 100 with size 5: Position is 104 and end = 104 + 10 - 4 = 110.
                long end = Reader.Position + size * 2 - 4;
                key = Reader.ReadUInt16();
                // A zero function code ends the loop before the size checks run, so the
                // terminating record is never validated or dispatched.
                if (key == 0) break;
                // Three words is the smallest record (size plus function code), and end must not
                // pass the stream length, so the handlers can trust recordEnd.
                if (size < 3 || end > Reader.BaseStream.Length)
                    throw new Exception(@"WMF parse error");
                recordSize = (int)size;
                recordEnd = (int)end;
                if (handlers.ContainsKey(key)) {
                    handlers[key]();
                } else {
                    failedKeys++;
                }
                // Skips whatever the handler did not read, including whole records with no
                // handler, so the next iteration starts at a record boundary.
                int c = ((int)recordEnd) - (int)Reader.Position;
                Reader.ReadBytes(c);
            }
            // BBox is rebuilt from its own Left, Bottom, Right and Top values once all records
            // have been handled.
            this.Canvas.BBox = new BoundingRect(this.Canvas.BBox.Left, this.Canvas.BBox.Bottom,
                                    this.Canvas.BBox.Right, this.Canvas.BBox.Top);
        }

        #endregion

        #region ReadPlaceableHeader
        /// <summary>
        /// Reads the placeable header that follows the signature: a 16-bit value, four bounding-box
        /// values, the units per inch, then a 32-bit and a 16-bit field that are skipped.
        /// </summary>
        private void ReadPlaceableHeader() {
            int hwmf = Reader.ReadInt16();
            int BBox_Left = Reader.ReadInt16();
            int BBox_Bottom = Reader.ReadInt16();
            int BBox_Right = Reader.ReadInt16();
            int BBox_Top = Reader.ReadInt16();
            // LogicalInch is set before ToPoint runs, so the bounding box below is converted with
            // the file's own units per inch.
            LogicalInch = Reader.ReadUInt16();
            Reader.ReadUInt32();
            Reader.ReadUInt16();

            // ToPoint converts without mirroring, since BBox is what ToX and ToY later mirror
            // against.
            Vector2D tmp = ToPoint(BBox_Left, BBox_Bottom);
            Vector2D tmp1 = ToPoint(BBox_Right, BBox_Top);
            Canvas.BBox = new BoundingRect(tmp.X, tmp.Y, tmp1.X, tmp1.Y);
        }
        #endregion

        #region OnAnimatePalette
        private void OnAnimatePalette() {
            // Animate palette
        }
        #endregion

        #region OnArc
        /// <summary>
        /// Reads the eight parameter words and draws nothing.
        /// </summary>
        private void OnArc() {
            // Arc
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnBitBlt
        /// <summary>
        /// Reads the fixed fields, then consumes the rest of the record as bitmap data without
        /// drawing it.
        /// </summary>
        private void OnBitBlt() {
            // Bit blt
            Reader.ReadUInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
        }
        #endregion

        #region OnChord
        /// <summary>
        /// Reads the eight parameter words and draws nothing.
        /// </summary>
        private void OnChord() {
            // Chord
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnCreateBrushIndirect
        /// <summary>
        /// Reads style, a 32-bit color and hatch, and stores them as a ColorAlphaRecord, which
        /// takes effect only when selected.
        /// </summary>
        private void OnCreateBrushIndirect() {
            // Create brush indirect
            int style = Reader.ReadUInt16();
            int color = Reader.ReadInt32();
            int hatch = Reader.ReadUInt16();
            objects.Add(new ColorAlphaRecord(style, color, hatch, this));
        }
        #endregion

        #region OnCreateFontIndirect
        /// <summary>
        /// Reads five words, three flag bytes and five more bytes: 9 words that, with the 3 header
        /// words, make 12. The 2 * (recordSize - 12) bytes read after them cover the rest of the
        /// record; for recordSize 28, that is 32 bytes.
        /// </summary>
        private void OnCreateFontIndirect() {
            // Create font indirect
            int bs = Reader.ReadInt16();
            int color = Reader.ReadInt16();
            int backgroundColorExtension = Reader.ReadInt16();
            int hatch = Reader.ReadInt16();
            int unknown = Reader.ReadInt16();
            bool softhatch = Reader.ReadByte() == 0x01;
            bool unknown2 = Reader.ReadByte() == 0x01;
            bool unknown3 = Reader.ReadByte() == 0x01;
            int unknown4 = Reader.ReadByte();
            int unknown5 = Reader.ReadByte();
            int unknown6 = Reader.ReadByte();
            int unknown7 = Reader.ReadByte();
            int unknown8 = Reader.ReadByte();
            byte[] unknownBytes = Reader.ReadBytes(2 * (recordSize - 12));
            WmfRecord tmp = new FontRecord(bs, color, backgroundColorExtension, hatch, 
                                unknown, softhatch, unknown2, unknown3, unknown4, unknown5, 
                                unknown6, unknown7, unknown8, unknownBytes, this);
            objects.Add(tmp);
        }
        #endregion

        #region OnCreatePalette
        /// <summary>
        /// A WmfRecord placeholder takes an object slot; its Apply is empty, so selecting it later
        /// changes nothing.
        /// </summary>
        private void OnCreatePalette() {
            // Create palette
            objects.Add(new WmfRecord());
        }
        #endregion

        #region OnCreatePatternBrush
        /// <summary>
        /// Same empty placeholder as OnCreatePalette, so the object still occupies a slot in
        /// objects.
        /// </summary>
        private void OnCreatePatternBrush() {
            // Create pattern brush
            objects.Add(new WmfRecord());
        }
        #endregion

        #region OnCreatePenIndirect
        /// <summary>
        /// The first word becomes the DrawStyleRecord style, the second its width value and the
        /// 32-bit value its color; the third word is read and dropped.
        /// </summary>
        private void OnCreatePenIndirect() {
            // Create pen indirect
            int count = Reader.ReadUInt16();
            int DIBStartOffset = Reader.ReadInt16();
            Reader.ReadInt16();
            int ColorMatchingContext = Reader.ReadInt32();
            objects.Add(new DrawStyleRecord(count, DIBStartOffset, ColorMatchingContext, this));
        }
        #endregion

        #region OnSetLayout
        /// <summary>
        /// Reads two words and changes nothing.
        /// </summary>
        private void OnSetLayout() {
            // Set layout
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnCreateRegion
        /// <summary>
        /// No fields are read in this method; the RegionRecord gets the parser, and Parse skips
        /// whatever the record still holds.
        /// </summary>
        private void OnCreateRegion() {
            // Create region
            objects.Add(new RegionRecord(this));
        }
        #endregion

        #region OnDeleteObject
        /// <summary>
        /// The 16-bit index names the slot in objects to remove.
        /// </summary>
        private void OnDeleteObject() {
            // Delete object
            int index = Reader.ReadUInt16();
            objects.RemoveAt(index);
        }
        #endregion

        #region OnDibBitBlt
        /// <summary>
        /// Reads the fixed fields, with one extra word when the count field is zero.
        /// </summary>
        private void OnDibBitBlt() {
            // Dib bit blt
            bool simpliest_format = false;
            Reader.ReadUInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            int count = Reader.ReadInt16();
            if (count == 0) {
                count = Reader.ReadInt16();
                simpliest_format = true;
            }
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            // In the zero-count form this returns without skipping ahead; the loop in Parse
            // consumes any remaining bytes.
            if (simpliest_format)
                return;
            Reader.ReadBytes((int)(recordEnd - Reader.Position));

        }
        #endregion

        #region OnDibCreatePatternBrush
        /// <summary>
        /// Consumes the pattern bitmap, then stores an empty placeholder so the brush still takes
        /// an object slot.
        /// </summary>
        private void OnDibCreatePatternBrush() {
            // Dib create pattern brush
            Reader.ReadInt32();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
            objects.Add(new WmfRecord());
        }
        #endregion

        #region OnDibStretchBlt
        /// <summary>
        /// Reads the fixed fields and consumes the bitmap bytes up to recordEnd without drawing.
        /// </summary>
        private void OnDibStretchBlt() {
            // Dib stretch blt
            Reader.ReadUInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
        }
        #endregion

        #region OnEllipse
        /// <summary>
        /// Coordinates arrive bottom, right, top, left. Canvas.Line receives the converted center
        /// and half-extents; with left 0 and right 201, the X center is 100 and the half-width is
        /// 100, because integer division happens before conversion.
        /// </summary>
        private void OnEllipse() {
            // Ellipse
            int bottom = Reader.ReadInt16();
            int right = Reader.ReadInt16();
            int top = Reader.ReadInt16();
            int left = Reader.ReadInt16();
            Canvas.Line((ToX((left + right) / 2)),
                       ToY((top + bottom) / 2),
                       ToLength(Math.Abs(left - right) / 2),
                       ToLength(Math.Abs(top - bottom) / 2));
            Canvas.ClosePathFill();
        }
        #endregion

        #region OnEscape
        /// <summary>
        /// Nothing is read here; Parse skips the whole record.
        /// </summary>
        private void OnEscape() {
            // Escape
        }
        #endregion

        #region OnExcludeClipRect
        /// <summary>
        /// Reads the rectangle and leaves the clip unchanged.
        /// </summary>
        private void OnExcludeClipRect() {
            // Exclude cliprect
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnExtFloodFill
        /// <summary>
        /// Reads the fill parameters and paints nothing.
        /// </summary>
        private void OnExtFloodFill() {
            // Ext flood fill
            Reader.ReadUInt16();
            Reader.ReadInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnExtTextOut
        /// <summary>
        /// Reads Y before X, then the string length and an options word.
        /// </summary>
        private void OnExtTextOut() {
            // Ext text out
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            int length = Reader.ReadInt16();
            int options = Reader.ReadUInt16();
            // When either option bit in mask 6 is set, a four-word rectangle comes before the
            // text; it is read and ignored.
            if ((options & 6) > 0) {
                Reader.ReadInt16();
                Reader.ReadInt16();
                Reader.ReadInt16();
                Reader.ReadInt16();
            }
            byte[] text = Reader.ReadBytes(length);
            // An odd-length string is padded with one byte so the words that follow stay 2-byte
            // aligned.
            if (length % 2 == 1)
                Reader.ReadByte();
            int[] widthVector = null;
            // Any words left before recordEnd are read as a width vector; 6 remaining bytes give 3
            // entries.
            if (recordEnd > Reader.Position) {
                widthVector = new int[(recordEnd - Reader.Position) / 2];
                for (int i = 0; i < widthVector.Length; i++) {
                    widthVector[i] = Reader.ReadInt16();
                }
            }

            // Canvas.Save and Canvas.RestoreTo bracket the fill change that uses textColor.
            int tm = Canvas.Save();
            Canvas.SetFillColor((UnitConverter.ToColor(textColor)));
            typeface = CurrentTypeface;
            TextShaper t = new TextShaper();
            // LastNode is taken before and after AppendText so the TextSpan covers exactly the
            // appended text.
            TextCursor tk = t.LastNode;
            // The bytes are decoded as ASCII, which in .NET turns any byte above 127 into '?'.
            t.AppendText(System.Text.Encoding.ASCII.GetString(text), typeface);
            TextCursor tk2 = t.LastNode;
            t.BuildLayout(0, false, Canvas.Document.Resources.FontManager);
            // The baseline Y is shifted down by the current font size, so CurrentTypeface must be
            // set before any text record arrives.
            Canvas.ShowTextAt(new TextSpan(tk, tk2), ToX(x), ToY(y) - CurrentTypeface.FontSize, TextAlignment.n03CF);
            Canvas.RestoreTo(tm);
        }
        #endregion

        #region OnFillRegion
        /// <summary>
        /// Both indices are read as words and looked up in objects; the brush slot is passed to
        /// RegionRecord.Draw as a ColorAlphaRecord.
        /// </summary>
        private void OnFillRegion() {
            // Fill region
            int regionIndex = Reader.ReadInt16(); // Value of some element of heap.
            int brushIndex = Reader.ReadInt16();
            (objects[regionIndex] as RegionRecord).Draw((objects[brushIndex] as ColorAlphaRecord), Canvas);
        }
        #endregion

        #region OnFloodFill
        /// <summary>
        /// Reads the color and the point and paints nothing.
        /// </summary>
        private void OnFloodFill() {
            // Flood fill
            Reader.ReadInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnFrameRegion
        /// <summary>
        /// Nothing is read; Parse skips the record.
        /// </summary>
        private void OnFrameRegion() {
            // Frame region
        }
        #endregion

        #region OnIntersectClipRect
        /// <summary>
        /// Fields arrive as y1, x1, y2, x2; both corners go through ToX and ToY, so the clip
        /// rectangle is mirrored the same way as drawn shapes.
        /// </summary>
        private void OnIntersectClipRect() {
            // Intersect cliprect
            int y1 = Reader.ReadInt16();
            int x1 = Reader.ReadInt16();
            int y2 = Reader.ReadInt16();
            int x2 = Reader.ReadInt16();
            PathBuilder<double> tmpPath = new PathBuilder<double>();
            tmpPath.Rect(ToX(x1), ToY(y1), ToX(x2), ToY(y2));
            Canvas.IntersectClip(tmpPath);
        }
        #endregion

        #region OnInvertRegion
        private void OnInvertRegion() {
            // Invert region
        }
        #endregion

        #region OnLineTo
        /// <summary>
        /// Strokes from the canvas's current point to the given point.
        /// </summary>
        private void OnLineTo() {
            // Line to
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            Canvas.LineTo(ToPointFFromWords(x, y));
            Canvas.StrokePath();
            // Moves back to the end point after stroking, so consecutive LineTo records continue
            // from the last position.
            Canvas.MoveTo(ToX(x), ToY(y));
        }
        #endregion

        #region OnMoveTo
        /// <summary>
        /// Sets only the current point; nothing is drawn until a LineTo follows.
        /// </summary>
        private void OnMoveTo() {
            // Move to
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            Canvas.MoveTo(ToX(x), ToY(y));
        }
        #endregion

        #region OnOffsetClipRgn
        /// <summary>
        /// Reads the offset and leaves the clip unchanged.
        /// </summary>
        private void OnOffsetClipRgn() {
            // Offset clip rgn
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnOffsetViewportOrg
        /// <summary>
        /// Reads the offset and ignores it.
        /// </summary>
        private void OnOffsetViewportOrg() {
            // Offset viewport org
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnOffsetWindowOrg
        /// <summary>
        /// Reads the offset; windowOrgX and windowOrgY stay unchanged.
        /// </summary>
        private void OnOffsetWindowOrg() {
            // Offset window org

            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnPaintRegion
        /// <summary>
        /// Nothing is read; Parse skips the record.
        /// </summary>
        private void OnPaintRegion() {
            // Paint region
        }
        #endregion

        #region OnPatBlt
        /// <summary>
        /// Nothing is read; Parse skips the record.
        /// </summary>
        private void OnPatBlt() {
            // Pat blt
        }
        #endregion

        #region OnPie
        /// <summary>
        /// Reads the eight parameter words and draws nothing.
        /// </summary>
        private void OnPie() {
            // Pie
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnPolygon
        /// <summary>
        /// Reads a point count, then that many X,Y word pairs, and fills the resulting path; a
        /// count below 1 throws.
        /// </summary>
        private void OnPolygon() {
            // Polygon
            int count = Reader.ReadInt16();
            if (count < 1)
                throw new Exception(@"WMF parse error");
            // Each point takes two 16-bit words, so 3 points need 12 bytes left before recordEnd,
            // or EnsureInRecord throws.
            EnsureInRecord(count * 4L);
            Vector2D[] points = new Vector2D[count];
            for (int j = 0; j < count; j++) {
                // C# evaluates arguments left to right, so the first word read becomes X and the
                // second becomes Y.
                points[j] = ToPointFFromWords(Reader.ReadInt16(), Reader.ReadInt16());
            }
            Canvas.MoveTo(points[0]);
            for (int i = 1; i < count; i++) {
                Canvas.LineTo(points[i]);
            }
            Canvas.BeginPath();
            Canvas.ClosePathFill();
        }
        #endregion

        #region OnPolyline
        /// <summary>
        /// Reads points the same way as OnPolygon, but strokes the open path instead of filling it.
        /// </summary>
        private void OnPolyline() {
            // Polyline
            int count = Reader.ReadInt16();
            if (count < 1)
                throw new Exception(@"WMF parse error");
            EnsureInRecord(count * 4L);
            Vector2D[] points = new Vector2D[count];
            for (int j = 0; j < count; j++) {
                points[j] = ToPointFFromWords(Reader.ReadInt16(), Reader.ReadInt16());
            }
            Canvas.MoveTo(points[0]);
            for (int i = 1; i < count; i++) {
                Canvas.LineTo(points[i]);
            }
            Canvas.StrokePath();
        }
        #endregion

        #region OnPolyPolygon

        /// <summary>
        /// Reads a polygon count, one point count per polygon, then all points in order, and fills
        /// them as one path between Canvas.Save and Canvas.RestoreTo.
        /// </summary>
        private void OnPolyPolygon() {
            // PolyPolygon
            int polygonCount = Reader.ReadInt16(); // Polygons count
            // A negative polygonCount makes the byte count negative, so EnsureInRecord throws
            // before any array is allocated.
            EnsureInRecord(polygonCount * 2L);
            int[] counts = new int[polygonCount];
            long totalPoints = 0;
            for (int i = 0; i < counts.Length; i++) {
                counts[i] = Reader.ReadInt16();
                // Point counts are summed as a long, and each count must be zero or more.
                if (counts[i] < 0)
                    throw new Exception(@"WMF parse error");
                totalPoints += counts[i];
            }
            // For counts {3, 4}, 7 points need 28 bytes left in the record.
            EnsureInRecord(totalPoints * 4);
            Vector2D[][] points = new Vector2D[polygonCount][];
            for (int i = 0; i < points.Length; i++) {
                points[i] = new Vector2D[counts[i]];
            }
            for (int i = 0; i < points.Length; i++) {
                for (int j = 0; j < points[i].Length; j++) {
                    points[i][j] = ToPointFFromWords(Reader.ReadInt16(), Reader.ReadInt16());
                }
            }
            // Every subpath is added before the single EndPath and ClosePathFill, so all polygons
            // are filled together.
            int tm = Canvas.Save();
            for (int i = 0; i < points.Length; i++) {
                Canvas.MoveTo(points[i][0]);
                for (int j = 1; j < points[i].Length; j++) {
                    Canvas.LineTo(points[i][j]);
                }
                Canvas.BeginPath();
            }
            Canvas.EndPath();
            Canvas.ClosePathFill();
            Canvas.RestoreTo(tm);
        }
        #endregion

        #region OnRealizePalette
        private void OnRealizePalette() {
            // Realize palette
        }
        #endregion

        #region OnRectangle
        /// <summary>
        /// Fields arrive as y, x, bottom, right; the rectangle is filled with the current fill
        /// color.
        /// </summary>
        private void OnRectangle() {
            // Rectangle

            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            int bottom = Reader.ReadInt16();
            int right = Reader.ReadInt16();
            Canvas.Rect(ToX(x), ToY(y), ToX(right), ToY(bottom));
            Canvas.ClosePathFill();
        }
        #endregion

        #region OnResizePalette

        /// <summary>
        /// Reads the new size and leaves the palette unchanged.
        /// </summary>
        private void OnResizePalette() {
            // Resize palette
            Reader.ReadUInt16();
        }
        #endregion

        #region OnRestoreDc
        /// <summary>
        /// Nothing is read, and no canvas state is restored.
        /// </summary>
        private void OnRestoreDc() {
            // RestoreDC
        }
        #endregion

        #region OnRoundRect
        /// <summary>
        /// Reads the six parameter words and draws nothing.
        /// </summary>
        private void OnRoundRect() {
            // RoundRect
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSaveDc
        /// <summary>
        /// Nothing is read, and no canvas state is saved.
        /// </summary>
        private void OnSaveDc() {
            // SaveDC
        }
        #endregion

        #region OnScaleViewportExt
        /// <summary>
        /// Reads the four scale words and ignores them.
        /// </summary>
        private void OnScaleViewportExt() {
            // ScaleViewportExt
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnScaleWindowExt
        /// <summary>
        /// Reads the four scale words and ignores them.
        /// </summary>
        private void OnScaleWindowExt() {
            // ScaleWindowExt
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSelectClipRegion
        /// <summary>
        /// Reads the region index and leaves the clip unchanged.
        /// </summary>
        private void OnSelectClipRegion() {
            // SelectClipRegion
            Reader.ReadUInt16();
        }
        #endregion

        #region OnSelectObject
        /// <summary>
        /// The index picks a slot in objects, and Apply dispatches to that entry's override: fill
        /// color for a brush, stroke settings for a pen, nothing for a placeholder.
        /// </summary>
        private void OnSelectObject() {
            // SelectObject
            int index = Reader.ReadUInt16(); // Value of some element of heap.
            (objects[index] as WmfRecord).Apply();
        }
        #endregion

        #region OnSelectPalette
        /// <summary>
        /// Reads one word; a second word is read only when twice recordSize exceeds the whole
        /// stream length.
        /// </summary>
        private void OnSelectPalette() {
            // SelectPalette
            Reader.ReadInt16();

            if(recordSize * 2 - Reader.BaseStream.Length > 0) {
                Reader.ReadUInt16();
            }
        }
        #endregion

        #region OnSetBkColor
        /// <summary>
        /// Reads the 32-bit color and ignores it.
        /// </summary>
        private void OnSetBkColor() {
            // SetBkColor
             Reader.ReadInt32();
        }
        #endregion

        #region OnSetBkMode
        /// <summary>
        /// Reads the mode and ignores it.
        /// </summary>
        private void OnSetBkMode() {
        // Set bkmode
            Reader.ReadInt16();
        }
        #endregion

        #region OnSetDibToDev
        /// <summary>
        /// Reads the fixed fields and consumes the bitmap bytes up to recordEnd.
        /// </summary>
        private void OnSetDibToDev() {
            // SetDibsToDev
            Reader.ReadUInt16();
            Reader.ReadUInt16();
            Reader.ReadUInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
        }
        #endregion

        #region OnSetMapMode
        /// <summary>
        /// The map mode is read but does not change any conversion; LogicalInch alone sets the
        /// scale.
        /// </summary>
        private void OnSetMapMode() {
            // SetMapMode
            Reader.ReadInt16(); // Map mode
        }
        #endregion

        #region OnSetMapperFlags
        /// <summary>
        /// Reads the flags and ignores them.
        /// </summary>
        private void OnSetMapperFlags() {
            // SetMapperFlags
            Reader.ReadUInt32();
        }
        #endregion

        #region OnSetPalEntries
        /// <summary>
        /// Nothing is read; Parse skips the record.
        /// </summary>
        private void OnSetPalEntries() {
            // SetPalEntries
        }
        #endregion

        #region OnSetPixel
        /// <summary>
        /// Reads the color and the point and draws nothing.
        /// </summary>
        private void OnSetPixel() {
            // SetPixel
            Reader.ReadInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSetPolyFillMode
        /// <summary>
        /// Stores the mode in polyFillMode; the fill calls in this class do not pass it to the
        /// canvas.
        /// </summary>
        private void OnSetPolyFillMode() {
            // SetPolyFillMode
            int mode = Reader.ReadInt16();
            polyFillMode = mode;
        }
        #endregion

        #region OnSetRop2
        /// <summary>
        /// Stores the value in rop2Mode.
        /// </summary>
        private void OnSetRop2() {
            // SetROP2
            int extra = Reader.ReadInt16();
            rop2Mode = extra;
        }
        #endregion

        #region OnSetStretchBltMode
        /// <summary>
        /// Stores the value in stretchBltMode.
        /// </summary>
        private void OnSetStretchBltMode() {
            // SetStretchBltMode
            int color = Reader.ReadInt16();
            stretchBltMode = color;
        }
        #endregion

        #region OnSetTextAlign
        /// <summary>
        /// Stores the mode in textAlign; the text handlers use fixed alignment values instead.
        /// </summary>
        private void OnSetTextAlign() {
            // SetTextAlign
            int align = Reader.ReadInt16(); // Text alignment mode
            textAlign = align;
        }
        #endregion

        #region OnSetTextCharExtra
        /// <summary>
        /// Stores the extra character spacing in textCharExtra.
        /// </summary>
        private void OnSetTextCharExtra() {
            // SetTextCharacterExtra
            int extra = Reader.ReadInt16(); // Extra space to be added
            textCharExtra = extra;
        }
        #endregion

        #region OnSetTextColor

        /// <summary>
        /// Keeps the raw color for the next OnTextOut or OnExtTextOut call.
        /// </summary>
        private void OnSetTextColor() {
            // SetTextColor
            int color = Reader.ReadInt32();
            textColor = color;
        }
        #endregion

        #region OnSetTextJustification
        /// <summary>
        /// Reads two words and ignores them.
        /// </summary>
        private void OnSetTextJustification() {
            // SetTextJustification
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSetViewportExt
        /// <summary>
        /// Reads the extent and ignores it; only window records change BBox.
        /// </summary>
        private void OnSetViewportExt() {
            // SetViewportExt
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSetViewportOrg
        /// <summary>
        /// Reads the origin and ignores it.
        /// </summary>
        private void OnSetViewportOrg() {
            // SetViewportOrg
            Reader.ReadInt16();
            Reader.ReadInt16();
        }
        #endregion

        #region OnSetWindowExt
        /// <summary>
        /// Y arrives before X. The converted extents resize BBox from its current Left and Bottom:
        /// with both at 0 and extents of 200 and 100 points, BBox becomes (0, 0, 200, 100).
        /// </summary>
        private void OnSetWindowExt() {
            // SetWindowExt
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            windowExtX = ToLength(x);
            windowExtY = ToLength(y);
            Canvas.BBox = new BoundingRect(Canvas.BBox.Left, Canvas.BBox.Bottom, windowExtX + Canvas.BBox.Left,
                                    windowExtY + Canvas.BBox.Bottom);
            // A negative Y extent turns off Y mirroring, and a negative X extent turns on X
            // mirroring; both affect every later ToX or ToY call.
            if (y < 0)
                flipY = false;
            else
                flipY = true;
            if (x < 0)
                flipX = true;
            else
                flipX = false;
        }
        #endregion

        #region OnSetWindowOrg
        /// <summary>
        /// Moves BBox so it starts at the new origin and keeps its current width and height.
        /// </summary>
        private void OnSetWindowOrg() {
            // SetWindowOrg
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            windowOrgX = ToLength(x);
            windowOrgY = ToLength(y);
            Canvas.BBox = new BoundingRect(windowOrgX, windowOrgY, Canvas.BBox.Width + windowOrgX,
                                    Canvas.BBox.Height + windowOrgY);
        }
        #endregion

        #region OnStretchBlt
        /// <summary>
        /// Reads the fixed fields and consumes the bitmap bytes up to recordEnd without drawing.
        /// </summary>
        private void OnStretchBlt() {
            // StretchBlt
            Reader.ReadUInt32();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
        }
        #endregion

        #region OnStretchDib
        /// <summary>
        /// Reads the fixed fields and consumes the DIB bytes up to recordEnd without drawing.
        /// </summary>
        private void OnStretchDib() {
            // StretchDIB
            Reader.ReadUInt32();
            Reader.ReadUInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadInt16();
            Reader.ReadBytes((int)(recordEnd - Reader.Position));
        }
        #endregion

        #region OnTextOut
        /// <summary>
        /// Unlike OnExtTextOut, the length and text come first and the position follows, Y before
        /// X.
        /// </summary>
        private void OnTextOut() {
            // TextOut
            int length = Reader.ReadInt16();
            byte[] text = Reader.ReadBytes(length);
            // The pad byte keeps the following Y and X words aligned.
            if (length % 2 == 1)
                Reader.ReadByte(); // Aligned
            int y = Reader.ReadInt16();
            int x = Reader.ReadInt16();
            int tm = Canvas.Save();
            Canvas.SetFillColor((UnitConverter.ToColor(textColor)));
            typeface = CurrentTypeface;
            TextShaper t = new TextShaper();
            TextCursor tk = t.LastNode;
            t.AppendText(System.Text.Encoding.ASCII.GetString(text), typeface);
            TextCursor tk2 = t.LastNode;
            t.BuildLayout(0, false, Canvas.Document.Resources.FontManager);
            // Drawn the same way as in OnExtTextOut, shifted down by the font size, but with a
            // different TextAlignment value.
            Canvas.ShowTextAt(new TextSpan(tk, tk2), ToX(x), ToY(y) - CurrentTypeface.FontSize, TextAlignment.n0428);
            Canvas.RestoreTo(tm);
        }
        #endregion
        #region Coordinates
        /// <summary>
        /// Converts logical units to the canvas's units with UnitConverter.ToPoints and the current
        /// LogicalInch, without mirroring; extents and sizes use this.
        /// </summary>
        public double ToLength(int value) {
            double tmp = UnitConverter.ToPoints(value, LogicalInch);
            
            return tmp;
        }

        /// <summary>
        /// With flipX set, the value is mirrored inside BBox: Left 0, Right 100 and a converted 30
        /// give 70.
        /// </summary>
        public double ToX(int value) {
            double tmp = ToLength(value);
            if (flipX)
                tmp = Canvas.BBox.Left + Canvas.BBox.Right - tmp;
            return tmp;
        }

        /// <summary>
        /// With flipY set (the default), Y is mirrored inside BBox: Bottom 0, Top 100 and a
        /// converted 30 give 70.
        /// </summary>
        public double ToY(int value) {
            double tmp = ToLength(value);
            if (flipY)
                tmp = Canvas.BBox.Bottom - tmp + Canvas.BBox.Top;
            return tmp;
        }
        #endregion

        #region ToPoint
        /// <summary>
        /// Converts both values with LogicalInch and no mirroring; the placeable header uses it
        /// before any window record has changed BBox.
        /// </summary>
        private Vector2D ToPoint(int x, int y) {
            return new Vector2D(UnitConverter.ToPoints(x, LogicalInch), UnitConverter.ToPoints(y, LogicalInch));
        }
        #endregion

        #region ToPointFFromWords
        /// <summary>
        /// The first argument is treated as X and the second as Y, each going through ToX or ToY.
        /// </summary>
        public Vector2D ToPointFFromWords(int a, int b) {
            return new Vector2D(ToX(a), ToY(b));
        }
        #endregion

        #region EnsureInRecord
        /// <summary>
        /// Throws when the count is negative or when reading it would pass recordEnd; at Position
        /// 100 with recordEnd 110, 12 bytes throws and 10 bytes passes.
        /// </summary>
        private void EnsureInRecord(long byteCount) {
            if (byteCount < 0 || Reader.Position + byteCount > recordEnd)
                throw new Exception(@"WMF parse error");
        }
        #endregion
    }
}
