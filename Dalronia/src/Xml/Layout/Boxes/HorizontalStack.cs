/*
 * Lays its children out left to right on a shared baseline and draws a square bracket on each
 * side, with arms bracketWidth long. Format must run before Draw, because it builds the children
 * and sets bracketWidth and the bounds.
 */
namespace Dalronia.Xml.Layout.Boxes
{
    using Dalronia.Drawing;
    using Dalronia.Publisher.Output;
    using System;
    using System.Collections.Generic;

    internal class HorizontalStack : LayoutBox
    {
        private List<LayoutBox> children;
        private double bracketWidth;

        public HorizontalStack(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(GraphicsContext graphics, Vector2D position)
        {
            var total = position + this.offset;
            // The stroke width for both brackets is the source builder's normal line height.
            var fontSize = this.source.Builder.LineHeightNormal;
            graphics.SetLineWidth(fontSize);
            // Left bracket: from the bottom arm tip across to the left edge, up to the top, then
            // out to the top arm tip.
            graphics.MoveTo(total.X + bracketWidth, total.Y - bounds[Side.Bottom]);
            graphics.SetPosition(total.X, total.Y - bounds[Side.Bottom]);
            graphics.SetPosition(total.X, total.Y + bounds[Side.Top]);
            graphics.SetPosition(total.X + bracketWidth, total.Y + bounds[Side.Top]);
            graphics.PaintPath(LineOptions.StrokeFlag);
            foreach (LayoutBox child in this.children)
            {
                child.Draw(graphics, total);
            }
            graphics.SetLineWidth(fontSize);
            // The right bracket mirrors the left one at the box's right span.
            graphics.MoveTo(total.X + bounds.GetSpan(Side.Right) - bracketWidth, total.Y - bounds[Side.Bottom]);
            graphics.SetPosition(total.X + bounds.GetSpan(Side.Right), total.Y - bounds[Side.Bottom]);
            graphics.SetPosition(total.X + bounds.GetSpan(Side.Right), total.Y + bounds[Side.Top]);
            graphics.SetPosition(total.X + bounds.GetSpan(Side.Right) - bracketWidth, total.Y + bounds[Side.Top]);
            graphics.PaintPath(LineOptions.StrokeFlag);
        }

        public override void Format()
        {
            // CreateChildren formats every child, so their bounds can be read right away.
            this.children = this.CreateChildren();
            int count = this.children.Count;
            double maxTop = 0.0;
            double maxBottom = 0.0;
            double total = 0.0;
            int i = 0;
            while (i < count)
            {
                maxTop = Math.Max(maxTop, this.children[i].bounds[Side.Top]);
                maxBottom = Math.Max(maxBottom, this.children[i].bounds[Side.Bottom]);
                total += this.children[i].bounds.GetSpan(Side.Right);
                i++;
            }
            // Bracket arms are a tenth of the full vertical extent: maxTop 8 and maxBottom 2 give
            // 1.0, and child widths 5 and 7 then give a total width of 12 + 2 = 14. With no
            // children, every measure is 0.
            this.bracketWidth = (maxTop + maxBottom) / 10.0;
            total += 2.0 * this.bracketWidth;
            this.bounds = new Thickness(0.0, maxBottom, total, maxTop);
            double left = this.bracketWidth;
            i = 0;
            while (i < count)
            {
                // Each child sits on the shared baseline (Top offset 0) and starts after the left
                // bracket and all earlier children, adjusted by its own Side.Left bound.
                this.children[i].offset[Side.Top] = 0.0;
                this.children[i].offset[Side.Right] = left + this.children[i].bounds[Side.Left];
                left += this.children[i].bounds.GetSpan(Side.Right);
                i++;
            }
        }
    }
}
