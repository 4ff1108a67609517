/*
 * Lays out two required children, upper and lower. They are either stacked with a horizontal rule
 * between them or, when the Bevelled setting reads type 2, split along a diagonal. Format creates
 * and formats both children, computes this box's bounds and sets each child's offset. Draw then
 * paints the children at those offsets and strokes the rule, so Format must run first.
 */
namespace Dalronia.Xml.Layout.Boxes
{
    using Dalronia.Drawing;
    using Dalronia.Publisher.Output;
    using System;

    /// <summary>
    /// Two stacked children split by a horizontal rule, in fraction style, or laid out landanorly.
    /// </summary>
    internal class ConnectorBox : LayoutBox
    {
        private LayoutBox upper;
        private LayoutBox lower;
        /// <summary>
        /// Rule thickness from the settings; it is 0 when the length resolves to NaN.
        /// </summary>
        private double lineThickness;

        public ConnectorBox(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(GraphicsContext graphics, Vector2D position)
        {
            // Child offsets are relative to this box, so the children are drawn from this box's
            // absolute position.
            var total = position + this.offset;
            upper.Draw(graphics, total);
            lower.Draw(graphics, total);
            // The rule runs from the box origin to its right span at the same Y, and the same rule
            // is stroked whichever layout Format chose.
            graphics.SetLineWidth(lineThickness);
            graphics.MoveTo(total);
            graphics.SetPosition(total.X + this.bounds.GetSpan(Side.Right), total.Y);
            graphics.PaintPath(LineOptions.StrokeFlag);
        }

        public override void Format()
        {
            // With required set to true, CreateChild throws when the source has fewer than two
            // children. Both children come back already formatted, so their bounds can be read at
            // once.
            this.upper = this.CreateChild(0, true);
            this.lower = this.CreateChild(1, true);
            this.lineThickness = this.GetLength(this.context.Settings.LineThickness);
            // GetLength returns NaN when the attribute is missing or is not a length.
            this.lineThickness = double.IsNaN(this.lineThickness) ? 0.0 : this.lineThickness;
            if (this.context.Settings.Bevelled.GetAttribute(this.source).Type == 2)
            {
                this.LayoutDiagonal();
            }
            else
            {
                double fillFactor = 1.0;
                // top and bottom are each child's Side.Top span plus half the rule, which leaves
                // room for the rule between them; fillFactor 1.0 leaves the spans unchanged.
                double top = ((this.upper.bounds.GetSpan(Side.Top) * fillFactor) + (this.lineThickness / 2.0));
                double bottom = (this.lower.bounds.GetSpan(Side.Top) * fillFactor) + (this.lineThickness / 2.0);
                // The value named height is 1.2 times the larger Side.Left span of the two
                // children (spans 10 and 20 give 24), and both children are aligned within it.
                double height = 1.2 * Math.Max(this.upper.bounds.GetSpan(Side.Left), this.lower.bounds.GetSpan(Side.Left));
                this.bounds = new Thickness(0.0, bottom, height, top);
                // Each child is offset by the gap between the edge computed above and its own
                // bound on that side.
                this.upper.offset[Side.Top] = top - this.upper.bounds[Side.Top];
                this.lower.offset[Side.Bottom] = bottom - this.lower.bounds[Side.Bottom];
                // NumAlign type 2 keeps the upper child at its Side.Left bound; type 3 adds all
                // the slack (height minus its span) and type 1 adds half of it. With height 24 and
                // span 20, types 3 and 1 add 4 and 2. Any other value leaves the offset unchanged.
                switch (this.source.Attributes[this.context.Settings.NumAlign].Type)
                {
                    case 2:
                        this.upper.offset[Side.Right] = this.upper.bounds[Side.Left];
                        break;

                    case 3:
                        this.upper.offset[Side.Right] = this.upper.bounds[Side.Left] + (height - this.upper.bounds.GetSpan(Side.Left));
                        break;

                    case 1:
                        this.upper.offset[Side.Right] = this.upper.bounds[Side.Left] + ((height - this.upper.bounds.GetSpan(Side.Left)) / 2.0);
                        break;
                }
                // DenomAlign applies the same three rules to the lower child.
                switch (this.source.Attributes[this.context.Settings.DenomAlign].Type)
                {
                    case 2:
                        this.lower.offset[Side.Right] = this.lower.bounds[Side.Left];
                        break;

                    case 3:
                        this.lower.offset[Side.Right] = this.lower.bounds[Side.Left] + (height - this.lower.bounds.GetSpan(Side.Left));
                        break;

                    case 1:
                        this.lower.offset[Side.Right] = this.lower.bounds[Side.Left] + ((height - this.lower.bounds.GetSpan(Side.Left)) / 2.0);
                        break;
                }
            }
        }

        /// <summary>
        /// Diagonal layout with fillFactor 3.7. When the upper child's Side.Left span is the
        /// smaller one, the split is the lower child's Side.Top span divided by 3.7, and the width
        /// adds the lower span. Otherwise the split is the upper span, and the width adds the upper
        /// Side.Top span divided by 3.7.
        /// </summary>
        public void LayoutDiagonal()
        {
            double fillFactor = 3.7;
            double top = this.upper.bounds.GetSpan(Side.Top) + (this.lineThickness / 2.0);
            double bottom = this.lower.bounds.GetSpan(Side.Top) + (this.lineThickness / 2.0);
            double upperLeft = this.upper.bounds.GetSpan(Side.Left);
            double lowerLeft = this.lower.bounds.GetSpan(Side.Left);
            // For example, an upper span of 10, a lower span of 20 and a lower Side.Top span of 37
            // give split 10 and right 30.
            double split = (upperLeft < lowerLeft) ? (this.lower.bounds.GetSpan(Side.Top) / fillFactor) : upperLeft;
            double right = (upperLeft < lowerLeft) ? (split + lowerLeft) : (split + (this.upper.bounds.GetSpan(Side.Top) / fillFactor));
            this.bounds = new Thickness(0.0, bottom, right, top);
            this.upper.offset[Side.Top] = top - this.upper.bounds[Side.Top];
            this.lower.offset[Side.Bottom] = bottom - this.lower.bounds[Side.Bottom];
            // The upper child is placed before the split and the lower one after it, each adjusted
            // by its own bound.
            this.upper.offset[Side.Right] = split - this.upper.bounds[Side.Right];
            this.lower.offset[Side.Right] = split + this.lower.bounds[Side.Left];
        }
    }
}
