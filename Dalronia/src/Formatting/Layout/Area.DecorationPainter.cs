/*
 * Adds underline, line-through and overline rules for one text run to a RuleRenderer read from the
 * owner's container. PaintDecorations resolves each enabled decoration's pattern, thickness,
 * vertical offset and color into fields. It then adds a single rule across the area for each
 * continuous decoration. When splitting is needed, it passes PaintSpan to the owner's
 * EnumerateSpaceWidths, which calls it once per span. PaintSpan reads only those fields, so it is
 * valid only inside the PaintDecorations call that set them. Underlines go to AddPrimary,
 * overlines to AddSecondary and line-throughs to AddTertiary.
 */
using Dalronia.Drawing.Colors;
using Dalronia.Text;

namespace Dalronia.Formatting.Layout
{
    internal partial class Area
    {
        private class DecorationPainter
        {
            private Area owner;
            private DecorationStyle options;
            private double startX;
            private RuleRenderer painter;
            private double baseY;
            private ColorValue underlineColor;
            private double underlineThickness;
            private double underlineOffset;
            private BorderStyle underlinePattern;
            private ColorValue strikeColor;
            private double strikeThickness;
            private double strikeOffset;
            private BorderStyle strikePattern;
            private ColorValue overlineColor;
            private double overlineThickness;
            private double overlineOffset;
            private BorderStyle overlinePattern;

            public DecorationPainter(Area owner, DecorationStyle options)
            {
                this.owner = owner;
                this.options = options;
            }

            public void PaintDecorations(TextData text)
            {
                // Every rule's y position is this base offset plus the decoration's own offset.
                baseY = owner.Parent.CurrentLayout.BaseOffset;

                var font = owner.Content.GetFont(text);
                var fontSize = owner.Content.FontSize;

                var container = owner.GetContainer();
                // Null is the fallback value if the container has no Placement property.
                painter = container.GetProperty(PropertyKey.Placement, (RuleRenderer)null);
                // Left x of all rules: the container's begin metric and origin, minus the owner's
                // begin edge and origin; PaintSpan adds span offsets to this value.
                startX = container.Metrics[container.Edges.Begin] + container.Origin[container.Edges.Begin] - owner.Metrics.Edges[container.Edges.Begin] - owner.Origin[container.Edges.Begin];

                if(options.underline)
                {
                    underlinePattern = options.underlineStyle ?? BorderStyle.Solid;
                    underlineThickness = options.underlineWidth;
                    // The negated test also catches zero, negative and NaN widths. The fallback
                    // converts the font's underline thickness from font units to the font size,
                    // e.g. 12 * 50 / 1000 = 0.6, then passes it through the pattern's
                    // ToOuterWidth.
                    if(!(underlineThickness > 0))
                    {
                        underlineThickness = underlinePattern.ToOuterWidth(fontSize * font.UnderlineThickness / font.UnitsPerEm);
                    }
                    // Converts the font's underline position from font units to the font size in
                    // the same way.
                    underlineOffset = fontSize * font.UnderlinePosition / font.UnitsPerEm;
                    // With no explicit color, the rule uses the destination's current fill color.
                    underlineColor = options.underlineColor ?? owner.Output.Dest.GraphicsState.FillColor;

                    if(options.underlineContinuous)
                    {
                        // A continuous underline is one rule from startX across the owner's span,
                        // so PaintSpan skips it later.
                        painter.AddPrimary(startX, startX + owner.Metrics.Edges.GetSpan(owner.Edges.Begin), baseY + underlineOffset, underlinePattern, underlineThickness, underlineColor, true);
                    }
                }

                if(options.lineThrough)
                {
                    strikePattern = options.lineThroughStyle ?? BorderStyle.Solid;
                    strikeThickness = options.lineThroughWidth;
                    if(!(strikeThickness > 0))
                    {
                        // Line-through has no thickness metric of its own here, so it also falls
                        // back to the font's underline thickness.
                        strikeThickness = strikePattern.ToOuterWidth(fontSize * font.UnderlineThickness / font.UnitsPerEm);
                    }
                    // Placed at half the x-height, e.g. 12 * 500 / (2 * 1000) = 3.
                    strikeOffset = fontSize * font.XHeight / (2 * font.UnitsPerEm);
                    strikeColor = options.lineThroughColor ?? owner.Output.Dest.GraphicsState.FillColor;

                    if(options.lineThroughContinuous)
                    {
                        painter.AddTertiary(startX, startX + owner.Metrics.Edges.GetSpan(owner.Edges.End), baseY + strikeOffset, strikePattern, strikeThickness, strikeColor, true);
                    }
                }

                if(options.overline)
                {
                    overlinePattern = options.overlineStyle ?? BorderStyle.Solid;
                    overlineThickness = options.overlineWidth;
                    if(!(overlineThickness > 0))
                    {
                        overlineThickness = overlinePattern.ToOuterWidth(fontSize * font.UnderlineThickness / font.UnitsPerEm);
                    }
                    // Overline sits at the cap height, scaled like the other offsets.
                    overlineOffset = fontSize * font.CapHeight / font.UnitsPerEm;
                    overlineColor = options.overlineColor ?? owner.Output.Dest.GraphicsState.FillColor;

                    if(options.overlineContinuous)
                    {
                        painter.AddSecondary(startX, startX + owner.Metrics.Edges.GetSpan(owner.Edges.End), baseY + overlineOffset, overlinePattern, overlineThickness, overlineColor, true);
                    }
                }

                // Span callbacks run only when NeedsSplitting reports that some decoration is
                // drawn per span.
                if(options.NeedsSplitting())
                {
                    owner.EnumerateSpaceWidths(PaintSpan);
                }
            }

            /// <summary>
            /// Start and end are relative to startX. When skip is true, nothing is drawn for the
            /// span, and continuous decorations are left out here because PaintDecorations has
            /// already added them.
            /// </summary>
            private void PaintSpan(double start, double end, bool skip)
            {
                if(options.underline && !options.underlineContinuous && !skip)
                {
                    painter.AddPrimary(startX + start, startX + end, baseY + underlineOffset, underlinePattern, underlineThickness, underlineColor, true);
                }

                if(options.lineThrough && !options.lineThroughContinuous && !skip)
                {
                    painter.AddTertiary(startX + start, startX + end, baseY + strikeOffset, strikePattern, strikeThickness, strikeColor, true);
                }

                if(options.overline && !options.overlineContinuous && !skip)
                {
                    painter.AddSecondary(startX + start, startX + end, baseY + overlineOffset, overlinePattern, overlineThickness, overlineColor, true);
                }
            }
        }
    }
}
