using System;
using System.IO;
using System.Collections.Generic;

namespace Dalronia.Fonts {
    internal sealed class FontTableFactory {
        private FontTableFactory() {
        }
        public static IFontWriter CreateTable(CffOperator name, Stream stream) {
            switch (name) {
                case CffOperator.Subset:
                    return new SubsetTable(stream);
                case CffOperator.Cmap:
                    return new CmapTable(stream);
                case CffOperator.Int16Array:
                    return new Int16ArrayTable(stream);
                case CffOperator.DigitalSignature:
                    return new DigitalSignatureTable(stream);
                case CffOperator.Cff:
                    return new CffTable(stream);
                case CffOperator.Range:
                    return new RangeTable(stream);
                case CffOperator.Layout:
                    return new LayoutTable(stream);
                case CffOperator.Head:
                    return new HeadTable(stream);
                case CffOperator.HorizontalHeader:
                    return new HorizontalHeader(stream);
                case CffOperator.Metrics2:
                    return new MetricsTable2(stream);
                case CffOperator.Kerning:
                    return new KerningTable(stream);
                case CffOperator.LinearThreshold:
                    return new LinearThresholdTable(stream);
                case CffOperator.MaxProfile:
                    return new MaxProfileTable(stream);
                case CffOperator.Resource:
                    return new ResourceTable(stream);
                case CffOperator.Name:
                    return new NameTable2(stream);
                case CffOperator.FontHeader:
                    return new FontHeader(stream);
                case CffOperator.Pfm:
                    return new PfmHeader(stream);
                case CffOperator.Post:
                    return new PostTable(stream);
                case CffOperator.CffFont:
                    return new CffFontTable(stream);
                case CffOperator.Kerning2:
                    return new KerningTable2(stream);
                case CffOperator.VerticalHeader:
                    return new VerticalHeader(stream);
                default:
                    return new RawFontTable(stream);
            }
        }
        public static MetricsTableBase CreateTableWithRange(CffOperator name, Stream stream, int metricsCount, int glyphCount) {
            switch (name) {
                case CffOperator.Metrics:
                    return new MetricsTable(stream, metricsCount, glyphCount);
                case CffOperator.Glyph2:
                    return new GlyphTable2(stream, metricsCount, glyphCount);
            }
            throw new Exception("Unknown font table type");
        }
        public static HdmxTable CreateSizedTable(CffOperator name, Stream stream, int glyphCount) {
            if (name == CffOperator.Hdmx) {
                return new HdmxTable(stream, glyphCount);
            }
            throw new Exception("Unknown font table type");
        }
        public static LocationTable CreateBasicTable(CffOperator name, Stream stream, int glyphCount, int indexFormat) {
            if (name == CffOperator.Location) {
                return new LocationTable(stream, glyphCount, indexFormat);
            }
            throw new Exception("Unknown font table type");
        }
        public static GlyphTable CreateGlyphTable(CffOperator name, Stream stream, List<int> offsets) {
            if (name == CffOperator.Glyph) {
                return new GlyphTable(stream, offsets);
            }
            throw new Exception("Unknown font table type");
        }
    }
}
