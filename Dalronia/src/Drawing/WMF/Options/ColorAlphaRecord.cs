/*
 * Turns a brush object into the canvas fill color when it is selected through the parser's object
 * table. SolidBrush makes the color fully opaque and NullBrush makes it fully transparent.
 */
using Dalronia.Drawing.WMF.Units;

namespace Dalronia.Drawing.WMF.Options {
    internal class ColorAlphaRecord : WmfRecord {
        public WmfRecordKind style;
        public int color;
        public int hatch;
        private WmfParser parser;

        public ColorAlphaRecord(int style, int color, int hatch, WmfParser parser) {
            this.style = (WmfRecordKind)style;
            this.color = color;
            this.hatch = hatch;
            this.parser = parser;
        }

        public override void Apply() {
            // Select brush
            Colors.ColorValue tmpColor = UnitConverter.ToColor(color);
            // Any other style keeps the alpha that UnitConverter.ToColor gave, so the color still
            // reaches SetFillColor below.
            switch (style) {
                case WmfRecordKind.SolidBrush: {
                        tmpColor.Alpha = 1.0;
                        break;
                    }
                case WmfRecordKind.NullBrush: {
                        tmpColor.Alpha = 0.0;
                        break;
                    }
            }

            parser.Canvas.SetFillColor(tmpColor);
        }
    }
}
