/*
 * Maps a table identifier to the class that parses that table from a stream. CreateTable handles
 * tables that parse from their own bytes alone, and keeps any unlisted identifier as raw bytes
 * through RawFontTable. Each of the other four factories accepts only its own identifiers and
 * throws for any other. They need counts or offsets from elsewhere, such as a glyph count or the
 * glyph offset list, so those tables can only be parsed once those values are known.
 */
using System;
using System.IO;
using System.Collections.Generic;

namespace Dalronia.Fonts {
    internal sealed class FontTableFactory {
        /// <summary>
        /// All members are static; the private constructor prevents creating instances.
        /// </summary>
        private FontTableFactory() {
        }
        public static IFontWriter CreateTable(CffOperator name, Stream stream) {
            switch (name) {
                case CffOperator.CFF:
                    return new SubsetTable(stream);
                case CffOperator.Cmap:
                    return new CmapTable(stream);
                case CffOperator.Cvt:
                    return new Int16ArrayTable(stream);
                case CffOperator.DSIG:
                    return new DigitalSignatureTable(stream);
                case CffOperator.Fpgm:
                    return new CffTable(stream);
                case CffOperator.Gasp:
                    return new RangeTable(stream);
                case CffOperator.GSUB:
                    return new LayoutTable(stream);
                case CffOperator.Head:
                    return new HeadTable(stream);
                case CffOperator.HHEA:
                    return new HorizontalHeader(stream);
                case CffOperator.Fmtx:
                    return new MetricsTable2(stream);
                case CffOperator.Kern:
                    return new KerningTable(stream);
                case CffOperator.LTSH:
                    return new LinearThresholdTable(stream);
                case CffOperator.Maxp:
                    return new MaxProfileTable(stream);
                case CffOperator.Bdat:
                    return new ResourceTable(stream);
                case CffOperator.Name:
                    return new NamingTable(stream);
                case CffOperator.Os_2:
                    return new FontHeader(stream);
                case CffOperator.PCLT:
                    return new PfmHeader(stream);
                case CffOperator.Post:
                    return new PostTable(stream);
                case CffOperator.Prep:
                    return new CffFontTable(stream);
                case CffOperator.VDMX:
                    return new VerticalDeviceMetricsTable(stream);
                case CffOperator.VHEA:
                    return new VerticalHeader(stream);
                default:
                    // Unrecognised identifiers are not rejected: their bytes are kept unparsed,
                    // and RawFontTable.Save copies them back unchanged.
                    return new RawFontTable(stream);
            }
        }
        /// <summary>
        /// HMTX and VMTX are the only identifiers accepted; metricsCount and glyphCount are passed
        /// through to the metrics table constructor.
        /// </summary>
        public static MetricsTableBase CreateTableWithRange(CffOperator name, Stream stream, int metricsCount, int glyphCount) {
            switch (name) {
                case CffOperator.HMTX:
                    return new MetricsTable(stream, metricsCount, glyphCount);
                case CffOperator.VMTX:
                    return new VerticalMetricsTable(stream, metricsCount, glyphCount);
            }
            throw new Exception("Unknown font table type");
        }
        public static HdmxTable CreateSizedTable(CffOperator name, Stream stream, int glyphCount) {
            if (name == CffOperator.HDMX) {
                return new HdmxTable(stream, glyphCount);
            }
            throw new Exception("Unknown font table type");
        }
        /// <summary>
        /// The glyph count and indexFormat are both passed to LocationTable; only Loca is accepted.
        /// </summary>
        public static LocationTable CreateBasicTable(CffOperator name, Stream stream, int glyphCount, int indexFormat) {
            if (name == CffOperator.Loca) {
                return new LocationTable(stream, glyphCount, indexFormat);
            }
            throw new Exception("Unknown font table type");
        }
        /// <summary>
        /// The offsets give each glyph's start in the stream plus one final end offset, so
        /// GlyphTable holds one glyph slot fewer than offsets has entries.
        /// </summary>
        public static GlyphTable CreateGlyphTable(CffOperator name, Stream stream, List<int> offsets) {
            if (name == CffOperator.Glyf) {
                return new GlyphTable(stream, offsets);
            }
            throw new Exception("Unknown font table type");
        }
    }
}
