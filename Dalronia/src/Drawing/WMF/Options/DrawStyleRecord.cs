/*
 * Turns a pen object into canvas stroke settings when it is selected. Apply sets the line width
 * from Index, then sets the stroke color with alpha 1 for Solid and 0 for Hollow.
 */
using System;
using Dalronia.Drawing.WMF.Units;

namespace Dalronia.Drawing.WMF.Options {
    internal class DrawStyleRecord : WmfRecord {
        public WmfFlags style;
        public int color;
        public int Index;
        private WmfParser parser;

        public DrawStyleRecord(int style, int index, int color, WmfParser parser) {
            this.style = (WmfFlags)style;
            this.color = color;
            this.Index = index;
            this.parser = parser;
        }

        public override void Apply() {
            // Select pen
            parser.Canvas.SetLineWidth(UnitConverter.ToPoints(Index, parser.LogicalInch));
            Colors.ColorValue tmpColor = UnitConverter.ToColor(color);
            // Other styles keep ToColor's alpha; width and color both go to parser.Canvas, which
            // must already be assigned.
            switch (style) {
                case WmfFlags.Solid: {
                        tmpColor.Alpha = 1.0;
                        break;
                    }
                case WmfFlags.Hollow: {
                        tmpColor.Alpha = 0.0;
                        break;
                    }
            }

            parser.Canvas.SetStrokeColor(tmpColor);
        }
    }
}
