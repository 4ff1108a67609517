/*
 * Lays out and draws boxes that are each built from a LayoutElement and hold LayoutBox children of
 * their own. Each box's Format creates its children, reads their bounds (Top, Bottom and a
 * horizontal span), computes its own bounds, and then sets each child's offset relative to itself.
 * Draw later walks the same children and adds its own offset to the origin it was given, so Format
 * has to run before Draw. Row boxes place children side by side, script and under/over boxes
 * attach up to two extra children to a base, and BraceLayout strokes a path around its content.
 * GridLayout maps rows of ItemListLayout onto a cell table and sizes those rows itself, while
 * shared settings are read through context.Settings.
 */
using System;

namespace Dalronia.Xml.Layout.Boxes
{
    /// <summary>
    /// Places every child side by side from left to right with a zero vertical offset; it also
    /// serves as the context whose Settings the other layouts here read.
    /// </summary>
    internal class HorizontalRowLayout : LayoutBox
    {
        /// <summary>
        /// Read as context.Settings by BraceLayout, ThreeSlotLayout, OptionalSlotLayout, GridLayout
        /// and GridCell; this class never assigns it.
        /// </summary>
        internal MathSchema Settings;
        private System.Collections.Generic.List<LayoutBox> children;

        public HorizontalRowLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
            // The instance becomes its own context, so a box given this instance as its context
            // reads this Settings field.
            this.context = this;
        }

        public override void Format()
        {
            children = CreateChildren();
            int i, iMax = children.Count;
            double topChildLength = 0, bottomChildLength = 0;
            double summChildWidth = 0;

            // Bounds take the tallest child Top, the deepest child Bottom and the summed
            // GetSpan(Side.Right); children with Top 5 and 3, Bottom 1 and 2 and spans 4 and 6
            // give Top 5, Bottom 2 and width 10.
            for (i = 0; i < iMax; i++) {
                topChildLength = Math.Max(topChildLength, children[i].bounds[Side.Top]);
                bottomChildLength = Math.Max(bottomChildLength, children[i].bounds[Side.Bottom]);
                summChildWidth += children[i].bounds.GetSpan(Side.Right);
            }

            bounds = new Thickness(0, bottomChildLength, summChildWidth, topChildLength);

            double childX = 0;

            // Each child's Right offset is the running x plus its own Left bound, so with spans 4
            // and 6 the second child starts at 4 plus its Left.
            for (i = 0; i < children.Count; i++) {
                children[i].offset[Side.Top] = 0;
                children[i].offset[Side.Right] = childX + children[i].bounds[Side.Left];
                childX += children[i].bounds.GetSpan(Side.Right);
            }
        }

        /// <summary>
        /// Draws each child at this box's origin plus offset; children is filled by Format, so
        /// Format must run first.
        /// </summary>
        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in children)
                child.Draw(graphics, currentPosition);
        }
    }
    /// <summary>
    /// Places a base child between pairs of boxes, with leftPairs before it and rightPairs after
    /// it; within each pair the Key and the Value advance along separate running x positions.
    /// </summary>
    internal class DualColumnLayout : LayoutBox
    {
        private LayoutBox baseBox;
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LayoutBox, LayoutBox>> rightPairs;
        private System.Collections.Generic.List<System.Collections.Generic.KeyValuePair<LayoutBox, LayoutBox>> leftPairs;

        public DualColumnLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context) : base(source, parent, context)
        {
        }
        public override void Format()
        {
            baseBox = CreateChild(0, true);

            int i, iMax = rightPairs.Count;
            int iiMax = leftPairs.Count;
            // mainLine starts at the base's Top and secondaryLine at its Bottom, and each grows to
            // the largest GetSpan(Side.Top) among pair Values and pair Keys respectively.
            double mainLine = baseBox.bounds[Side.Top];
            double secondaryLine = baseBox.bounds[Side.Bottom];
            double summHorLeftChildLength = 0, summHorRightChildLength = 0;

            for (i = 0; i < iMax; i++) {
                mainLine = Math.Max(mainLine, rightPairs[i].Value.bounds.GetSpan(Side.Top));
                secondaryLine = Math.Max(secondaryLine, rightPairs[i].Key.bounds.GetSpan(Side.Top));
                // Keys and Values are summed separately because each column of pairs advances on
                // its own x.
                summHorLeftChildLength += rightPairs[i].Key.bounds.GetSpan(Side.Left);
                summHorRightChildLength += rightPairs[i].Value.bounds.GetSpan(Side.Left);
            }

            double summVertLeftChildLength = 0, summVertRightChildLength = 0;

            for (i = 0; i < iiMax; i++) {
                mainLine = Math.Max(mainLine, leftPairs[i].Value.bounds.GetSpan(Side.Top));
                secondaryLine = Math.Max(secondaryLine, leftPairs[i].Key.bounds.GetSpan(Side.Top));
                summVertLeftChildLength += leftPairs[i].Key.bounds.GetSpan(Side.Left);
                summVertRightChildLength += leftPairs[i].Value.bounds.GetSpan(Side.Left);
            }

            // Width is the widest of the four key and value sums plus the base's
            // GetSpan(Side.Right); left sums 3 and 5, right sums 2 and 4 and base span 6 give 5 +
            // 6 = 11.
            bounds = new Thickness(0, secondaryLine,
                Math.Max(Math.Max(summVertLeftChildLength, summVertRightChildLength), Math.Max(summHorLeftChildLength, summHorRightChildLength)) + baseBox.bounds.GetSpan(Side.Right), mainLine);

            double currentVertLeftChildX = 0, currentVertRightChildX = 0;

            for (i = 0; i < iiMax; i++) {
                // Each Key is offset by mainLine minus its Top and each Value by secondaryLine
                // minus its Bottom, so all Keys share one line and all Values the other.
                leftPairs[i].Key.offset[Side.Top] = mainLine - leftPairs[i].Key.bounds[Side.Top];
                leftPairs[i].Key.offset[Side.Right] = currentVertLeftChildX + leftPairs[i].Key.bounds[Side.Left];
                leftPairs[i].Value.offset[Side.Top] = secondaryLine - leftPairs[i].Value.bounds[Side.Bottom];
                leftPairs[i].Value.offset[Side.Right] = currentVertRightChildX + leftPairs[i].Value.bounds[Side.Left];
                currentVertLeftChildX += leftPairs[i].Key.bounds.GetSpan(Side.Left);
                currentVertRightChildX += leftPairs[i].Value.bounds.GetSpan(Side.Left);
            }

            baseBox.offset[Side.Top] = 0;
            // The base starts after the wider of the two left columns, plus its own Left bound.
            baseBox.offset[Side.Right] = Math.Max(currentVertLeftChildX, currentVertRightChildX) + baseBox.bounds[Side.Left];

            // Both right-side columns resume at the base's right edge, which is its Right offset
            // plus its Right bound.
            currentVertLeftChildX = currentVertRightChildX = baseBox.offset[Side.Right] + baseBox.bounds[Side.Right];

            for (i = 0; i < iMax; i++) {
                rightPairs[i].Key.offset[Side.Top] = mainLine - rightPairs[i].Key.bounds[Side.Top];
                rightPairs[i].Key.offset[Side.Right] = currentVertLeftChildX + rightPairs[i].Key.bounds[Side.Left];
                rightPairs[i].Value.offset[Side.Top] = secondaryLine - rightPairs[i].Value.bounds[Side.Bottom];
                rightPairs[i].Value.offset[Side.Right] = currentVertRightChildX + rightPairs[i].Value.bounds[Side.Left];
                currentVertLeftChildX += rightPairs[i].Key.bounds.GetSpan(Side.Left);
                currentVertRightChildX += rightPairs[i].Value.bounds.GetSpan(Side.Left);
            }
        }
    }
    /// <summary>
    /// Holds a single box made by CreateFirstLabel and takes that box's bounds unchanged; Draw only
    /// shifts it by this box's offset.
    /// </summary>
    internal class WrapperLayout : LayoutBox
    {
        private LayoutBox content;
        public WrapperLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context) : base(source, parent, context)
        {
        }
        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            content.Draw(graphics, origin + offset);
        }
        public override void Format()
        {
            content = CreateFirstLabel();

            bounds = content.bounds;
        }

    }
    /// <summary>
    /// Adds no Format or Draw of its own, so both stay as LayoutBox defines them.
    /// </summary>
    internal class EmptyLayoutA: LayoutBox
    {
        public EmptyLayoutA(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }
    }
    /// <summary>
    /// Like EmptyLayoutA, it declares only a constructor.
    /// </summary>
    internal class EmptyLayoutB: LayoutBox
    {
        public EmptyLayoutB(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }
    }
    /// <summary>
    /// Lays its content out to the right of a stroked sign whose size grows with the content's
    /// height; an optional index box is drawn at the same origin.
    /// </summary>
    internal class BraceLayout : LayoutBox
    {
        private System.Collections.Generic.List<LayoutBox> children;
        private LayoutBox index;
        private double lineThickness;
        /// <summary>
        /// Divisor applied to the sign length, both in Format for the horizontal room ahead of the
        /// content and in Draw for the path's x positions.
        /// </summary>
        private double height = 4;
        public BraceLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in children)
                child.Draw(graphics, currentPosition);

            // After the children are drawn, the path moves to the box origin and passes through
            // four points derived from bounds and the first child's x offset; it needs
            // children[0], so Format must have produced at least one child.
            graphics.SetLineWidth(lineThickness);
            graphics.MoveTo(currentPosition);
            graphics.SetPosition(currentPosition.X + children[0].offset.X - bounds.GetSpan(Side.Top) / height, currentPosition.Y);
            graphics.SetPosition(currentPosition.X + children[0].offset.X - bounds.GetSpan(Side.Top) / height, currentPosition.Y - bounds[Side.Bottom]);
            graphics.SetPosition(currentPosition.X + children[0].offset.X, currentPosition.Y + bounds[Side.Top]);
            graphics.SetPosition(currentPosition.X + bounds.GetSpan(Side.Right), currentPosition.Y + bounds[Side.Top]);
            graphics.PaintPath(Dalronia.Drawing.LineOptions.StrokeFlag);

            // The index, when Format created one, is drawn last at the same origin.
            if (index != null)
                index.Draw(graphics, currentPosition);
        }
        public override void Format()
        {
            // When the element's name code equals this fixed code, every child goes into the row;
            // otherwise child 0 is the only content box and child 1 becomes the index.
            if (source.Name.LocalName.Code == 3507)
                children = CreateChildren();
            else {
                children = new System.Collections.Generic.List<LayoutBox>(1);
                children.Add(CreateChild(0, true));
                index = CreateChild(1, true);
            }

            // Stroke width comes from the shared settings, converted with GetLength.
            lineThickness = GetLength(context.Settings.LineThickness);

            int i, iMax = children.Count;
            double topChildLength = 0, bottomChildLength = 0;
            double summChildWidth = 0;

            for (i = 0; i < iMax; i++) {
                topChildLength = Math.Max(topChildLength, children[i].bounds[Side.Top]);
                bottomChildLength = Math.Max(bottomChildLength, children[i].bounds[Side.Bottom]);
                summChildWidth += children[i].bounds.GetSpan(Side.Right);
            }

            // The sign size follows the content height: Top 6 and Bottom 4 give height 10, and
            // with no index the sign length is 5.1667 + max(0, 5.5) = 10.667, so top is 5.5,
            // bottom 5.1667 and the content moves right by 10.667 / 4 = 2.667.
            double sideNoteHeight = topChildLength + bottomChildLength;
            // With an index, its GetSpan(Side.Top) can raise the sign length, and its
            // GetSpan(Side.Right) widens the box and shifts the content right by that amount.
            double sideNoteBodyTopChildUp = index != null ? index.bounds.GetSpan(Side.Top) : 0;
            double sideNoteBodyRightChildLeft = index != null ? index.bounds.GetSpan(Side.Right) : 0;
            double sideNoteSignLength = 0.5166666666666667 * sideNoteHeight + Math.Max(sideNoteBodyTopChildUp, 0.55 * sideNoteHeight);
            double sideNoteWidth = summChildWidth + sideNoteBodyRightChildLeft + sideNoteSignLength / height;
            double top = sideNoteSignLength - 0.5166666666666667 * sideNoteHeight;
            double bottom = 0.5166666666666667 * sideNoteHeight;

            bounds = new Thickness(0, bottom, sideNoteWidth, top);
            // childX begins after the sign's horizontal room, corrected by the first child's Left
            // minus this box's Left.
            double childX = sideNoteSignLength / height + (children[0].bounds[Side.Left] - bounds[Side.Left]);

            for (i = 0; i < children.Count; i++) {
                // Every child gets the same Bottom offset, which is this box's Bottom minus half
                // the sign length.
                children[i].offset[Side.Bottom] = bounds[Side.Bottom] - sideNoteSignLength / 2;
                children[i].offset[Side.Right] = sideNoteBodyRightChildLeft + childX;
                childX += children[i].bounds.GetSpan(Side.Right);
            }

            if (index != null) {
                // The index is offset vertically by its own Bottom and horizontally by its Left
                // minus this box's Left.
                index.offset[Side.Top] = index.bounds[Side.Bottom];
                index.offset[Side.Right] = index.bounds[Side.Left] - bounds[Side.Left];
            }
        }
    }
    /// <summary>
    /// Lays children out with the same Format steps as HorizontalRowLayout, but its constructor
    /// leaves context as given.
    /// </summary>
    internal class HorizontalGroupLayout : LayoutBox
    {
        private System.Collections.Generic.List<LayoutBox> children;

        public HorizontalGroupLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in children)
                child.Draw(graphics, currentPosition);
        }
        public override void Format()
        {
            children = CreateChildren();
            int i, iMax = children.Count;
            double topChildLength = 0, bottomChildLength = 0;
            double summChildWidth = 0;

            for (i = 0; i < iMax; i++) {
                topChildLength = Math.Max(topChildLength, children[i].bounds[Side.Top]);
                bottomChildLength = Math.Max(bottomChildLength, children[i].bounds[Side.Bottom]);
                summChildWidth += children[i].bounds.GetSpan(Side.Right);
            }

            bounds = new Thickness(0, bottomChildLength, summChildWidth, topChildLength);

            double childX = 0;

            for (i = 0; i < children.Count; i++) {
                children[i].offset[Side.Top] = 0;
                children[i].offset[Side.Right] = childX + children[i].bounds[Side.Left];
                childX += children[i].bounds.GetSpan(Side.Right);
            }
        }
    }
    internal class EmptyLayoutC : LayoutBox
    {
        public EmptyLayoutC(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }
    }
    internal class EmptyLayoutD : LayoutBox
    {
        public EmptyLayoutD(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }
    }
    /// <summary>
    /// Puts up to two script boxes to the right of a base: child 0 is the base, child 1 the upper
    /// script and child 2 the lower one, unless the element name selects a single script.
    /// </summary>
    internal class ThreeSlotLayout : LayoutBox
    {
        private LayoutBox baseBox;
        private LayoutBox subscriptBox;
        private LayoutBox superscriptBox;
        private bool superscriptOnly, subscriptOnly;

        public ThreeSlotLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        /// <summary>
        /// Draws only the scripts that Format kept; with only a lower script, superscriptBox still
        /// holds child 1 but is skipped, because subscriptBox already refers to it.
        /// </summary>
        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;
            baseBox.Draw(graphics, currentPosition);

            if (!superscriptOnly) subscriptBox.Draw(graphics, currentPosition);
            if (!subscriptOnly) superscriptBox.Draw(graphics, currentPosition);
        }

        public override void Format()
        {
            baseBox = CreateChild(0, true);
            superscriptBox = CreateChild(1, true);
            subscriptBox = CreateChild(2, false);

            int typeUnit = source.Name.LocalName.Code;

            // Matching Settings.MSup keeps child 1 as the only, upper, script; matching
            // Settings.MSub instead makes child 1 the lower script by replacing subscriptBox with
            // it.
            if (typeUnit == context.Settings.MSup.LocalName.Code)
                superscriptOnly = true;
            else if (typeUnit == context.Settings.MSub.LocalName.Code) {
                subscriptOnly = true;
                subscriptBox = superscriptBox;
            }

            // The upper extent is the larger of the base's Top and the upper script's
            // GetSpan(Side.Top), and the lower extent is found the same way with the lower script;
            // a missing script is left out on its side.
            double topChildLength = subscriptOnly ? baseBox.bounds[Side.Top] : Math.Max(baseBox.bounds[Side.Top], superscriptBox.bounds.GetSpan(Side.Top));
            double bottomChildLength = superscriptOnly ? baseBox.bounds[Side.Bottom] : Math.Max(baseBox.bounds[Side.Bottom], subscriptBox.bounds.GetSpan(Side.Top));
            // Width adds the widest present script to the base's GetSpan(Side.Left), so a base of
            // 6 with scripts of 2 and 3 gives 9.
            double summChildWidth = baseBox.bounds.GetSpan(Side.Left) + (subscriptOnly ? subscriptBox.bounds.GetSpan(Side.Left) : superscriptOnly ? superscriptBox.bounds.GetSpan(Side.Left) : Math.Max(superscriptBox.bounds.GetSpan(Side.Left), subscriptBox.bounds.GetSpan(Side.Left)));

            bounds = new Thickness(0, bottomChildLength, summChildWidth, topChildLength);
            baseBox.offset[Side.Top] = 0;
            baseBox.offset[Side.Right] = baseBox.bounds[Side.Left];

            // Scripts are right-aligned at the box's width; the lower one is offset by the lower
            // extent minus its own Top, and the upper one by the upper extent minus its own Bottom
            // (extent 7 and Bottom 2 give 5).
            if (!superscriptOnly) {
                subscriptBox.offset[Side.Right] = summChildWidth - subscriptBox.bounds[Side.Right];
                subscriptBox.offset[Side.Bottom] = bottomChildLength - subscriptBox.bounds[Side.Top];
            }

            if (!subscriptOnly) {
                superscriptBox.offset[Side.Right] = summChildWidth - superscriptBox.bounds[Side.Right];
                superscriptBox.offset[Side.Top] = topChildLength - superscriptBox.bounds[Side.Bottom];
            }
        }
    }
    /// <summary>
    /// Builds a table from rows of ItemListLayout children: it maps cells onto a grid by their
    /// spans, computes column widths, sizes and spaces each row itself, and then stacks the rows
    /// and splits the height according to the Align setting.
    /// </summary>
    internal class GridLayout : LayoutBox
    {
        private System.Collections.Generic.List<LayoutBox> rows;

        public GridLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in rows)
                child.Draw(graphics, currentPosition);
        }

        /// <summary>
        /// Returns true when none of count slots in the row, starting at column, holds a cell;
        /// slots past the last column count as free, so with 4 columns, column 3 and count 2 only
        /// slot 3 is checked.
        /// </summary>
        private bool IsRangeFree(GridLayout.GridCell[,] cells, int row, int column, int count)
        {
            int i = 0;
            for (; i < count; i++) {
                if (i + column < cells.GetLength(1) && cells[row, i + column] != null) {
                    break;
                }
            }
            if (i == count)
                return true;
            return false;
        }
        public override void Format()
        {
            rows = CreateChildren();
            int i, j, xResult = 0, yResult = rows.Count;

            // The column count is the sum of ColumnSpan over the first row's cells, so spans 1, 2
            // and 1 give 4 columns.
            System.Collections.Generic.List<LayoutBox> firstUnit = rows[0].CreateChildren();

            for (i = 0; i < firstUnit.Count; i++) {
                GridLayout.GridCell columnsType = new GridLayout.GridCell(firstUnit[i], 0, i);
                xResult += columnsType.ColumnSpan;
            }

            // One slot per row and column; a spanning cell stores the same GridCell in each slot
            // it covers.
            GridLayout.GridCell[,] table = new GridLayout.GridCell[yResult, xResult];

            for (i = 0; i < rows.Count; i++) {
                System.Collections.Generic.List<LayoutBox> unit = rows[i].CreateChildren();

                for (j = 0; j < unit.Count; j++) {
                    GridLayout.GridCell child = new GridLayout.GridCell(unit[j], i, j);

                    // Scans right from column j for the first k where IsRangeFree, given
                    // child.RowSpan as the count, succeeds; if none does, k ends at xResult and
                    // the clipped fill below writes no slot.
                    int k = j;
                    for (; k < xResult && !IsRangeFree(table, i, k, child.RowSpan); k++) {
                    }

                    // Column records the slot the cell actually lands in, which lies right of j
                    // when earlier spans already occupy it.
                    child.Column = k;

                    int l, ll;

                    // Fills RowSpan rows by ColumnSpan columns starting at (i, k), clipped at the
                    // table's edges.
                    for (l = 0; l < child.RowSpan && i + l < yResult; l++) {
                        for (ll = 0; ll < child.ColumnSpan && k + ll < xResult; ll++) {
                            table[i + l, k + ll] = child;
                        }
                    }
                }
            }

            // Column widths start from cells whose RowSpan is 1: each column takes the widest
            // GetSpan(Side.Left) among such cells occupying it.
            double[] colomnsWidth = new double[xResult];

            for (j = 0; j < xResult; j++) {
                for (i = 0; i < yResult; i++) {
                    if (table[i, j] != null && table[i, j].RowSpan == 1) {
                        colomnsWidth[j] = Math.Max(colomnsWidth[j], table[i, j].Child.bounds.GetSpan(Side.Left));
                    }
                }
            }

            // A second pass takes cells whose RowSpan is above 1, compares the child's
            // GetSpan(Side.Left) with the summed widths of RowSpan columns from j, and adds to
            // colomnsWidth[j] only when the child is wider.
            for (j = 0; j < xResult; j++) {
                for (i = 0; i < yResult; i++) {
                    int iCount;

                    if (table[i, j] != null && (iCount = table[i, j].RowSpan) > 1) {
                        double childLeft = table[i, j].Child.bounds.GetSpan(Side.Left);
                        double realLeft = 0;
                        int k;
 
                        for (k = 0; k < iCount && j + k < xResult; k++) {
                            realLeft += colomnsWidth[j + k];
                        }

                        if (childLeft > realLeft) {
                            for (k = 0; k < iCount; k++) {
                                colomnsWidth[j] += (childLeft - realLeft) / iCount;
                            }
                        }
                    }
                }
            }

            int iMax = rows.Count;
            // The element's font size serves as the gap between adjacent columns.
            double offset = source.Style.FontSize;

            for (i = 0; i < iMax; i++) {
                // Each row is cast to ItemListLayout, whose Format only creates Children; its
                // bounds and its children's offsets are set here.
                ItemListLayout childUnit = rows[i] as ItemListLayout;
                double topLeg = 0;
                double bottomLeg = 0;
                double summChildWidth = 0;

                for (j = 0; j < childUnit.Children.Count; j++) {
                    topLeg = Math.Max(topLeg, childUnit.Children[j].bounds[Side.Top]);
                    bottomLeg = Math.Max(bottomLeg, childUnit.Children[j].bounds[Side.Bottom]);
                    // Row width adds one column width plus one gap per child and then drops the
                    // last gap, so widths 3 and 5 with gap 2 give 5 + 7 - 2 = 10; children beyond
                    // the column count get zero width.
                    summChildWidth += (j < xResult ? colomnsWidth[j] : 0) + offset;
                }

                summChildWidth -= offset;
                childUnit.bounds = new Thickness(0, bottomLeg, summChildWidth, topLeg);
                double childX = 0;

                for (j = 0; j < childUnit.Children.Count; j++) {
                    childUnit.Children[j].offset[Side.Top] = 0;
                    double columnWidth = j < xResult ? colomnsWidth[j] : 0;
                    // Each child is centred in its column: running x, plus its Left, plus half the
                    // column width, minus half its GetSpan(Side.Right).
                    childUnit.Children[j].offset[Side.Right] = childX + childUnit.Children[j].bounds[Side.Left] + columnWidth / 2 - childUnit.Children[j].bounds.GetSpan(Side.Right) / 2;
                    childX += columnWidth + offset;
                }
            }

            int heightOffset = 0;
            double top = 0;
            double bottom = 0;
            double rightChildLength = 0;

            // The Align value decides how the table's total height is split between top and
            // bottom.
            Dalronia.Xml.Attributes.IAttributeValue type = context.Settings.Align.GetAttribute(source);

            // This branch reads the value as a MultipleAttribute, the form VerticalAlignAttribute
            // produces for a keyword followed by an integer: Children[0] is the keyword and item 1
            // is the row number, counted from 1.
            if (type.Type == -5) {
                heightOffset = (int)(type as Dalronia.Xml.Attributes.MultipleAttribute)[1].GetLength(Dalronia.Xml.Attributes.AttributeKind.None, null, null);

                // Rows above the chosen row add to top, rows below add to bottom, and the chosen
                // row is split by the keyword, while the loop's increment tracks the widest row;
                // three rows of height 4 with "center 2" give top 4, then bottom 2 and top 6, then
                // bottom 6.
                for (i = 1; i <= yResult; rightChildLength = Math.Max(rightChildLength, rows[i - 1].bounds.GetSpan(Side.Right)), i++) {
                    if (i < heightOffset)
                        top += rows[i - 1].bounds.GetSpan(Side.Top);
                    else if (i == heightOffset) {
                        int t = ((Dalronia.Xml.Attributes.MultipleAttribute)type).Children[0].Type;

                        if (t == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Baseline || t == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Axis) {
                            top += rows[i - 1].bounds[Side.Top];
                            bottom += rows[i - 1].bounds[Side.Bottom];
                        } else if (t == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Center) {
                            bottom = rows[i - 1].bounds.GetSpan(Side.Top) / 2;
                            top += bottom;
                        } else if (t == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Top)
                            bottom += rows[i - 1].bounds.GetSpan(Side.Top);
                        else if (t == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Bottom)
                            top += rows[i - 1].bounds.GetSpan(Side.Top);
                    } else
                        bottom += rows[i - 1].bounds.GetSpan(Side.Top);
                }
            } else {
                for (i = 0; i < yResult; i++) {
                    top += rows[i].bounds.GetSpan(Side.Top);
                    rightChildLength = Math.Max(rightChildLength, rows[i].bounds.GetSpan(Side.Right));
                }

                // Without a row number the whole height starts in top; center, baseline and axis
                // halve it, the top keyword moves all of it to bottom, and any other type leaves
                // it in top, so a total of 12 with center gives top 6 and bottom 6.
                if (type.Type == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Center || type.Type == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Baseline || type.Type == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Axis) {
                    bottom = top /= 2;
                } else if (type.Type == Dalronia.Xml.Alignment.Attributes.VerticalAlignAttribute.Top) {
                    bottom = top;
                    top = 0;
                }
            }

            bounds = new Thickness(0, bottom, rightChildLength, top);
            double currentBottomChildY = 0;

            for (i = 0; i < yResult; i++) {
                // Rows stack downward from the top edge: each row's Top offset is top minus the
                // heights already placed minus its own Top.
                rows[i].offset[Side.Top] = top - currentBottomChildY - rows[i].bounds[Side.Top];
                rows[i].offset[Side.Right] = rows[i].bounds[Side.Left];
                currentBottomChildY += rows[i].bounds.GetSpan(Side.Top);
            }
        }

        /// <summary>
        /// Holds one cell's box together with span and alignment values read from the child's
        /// attributes through its context settings; spans below 1 become 1.
        /// </summary>
        private class GridCell
        {
            internal LayoutBox Child;       // child
            internal int RowSpan;     // row span
            internal int ColumnSpan;    // col span
            internal int RowAlign;
            internal int ColumnAlign;
            internal double Row;
            internal double Column;

            internal GridCell(LayoutBox child, double row, double column)
            {
                this.Child = child;
                RowSpan = Math.Max(1, ((Dalronia.Xml.Attributes.IntegerAttribute)(object)child.context.Settings.RowSpan.GetAttribute((IXmlNode)child.source)).Value);
                ColumnSpan = Math.Max(1, ((Dalronia.Xml.Attributes.IntegerAttribute)(object)child.context.Settings.ColumnSpan.GetAttribute((IXmlNode)child.source)).Value);
                RowAlign = child.context.Settings.RowAlign.GetAttribute((IXmlNode)child.source).Type;
                ColumnAlign = child.context.Settings.ColumnAlign.GetAttribute((IXmlNode)child.source).Type;
                Row = row;
                Column = column;
            }
        }
    }
    /// <summary>
    /// Another horizontal row whose Format and Draw match HorizontalGroupLayout.
    /// </summary>
    internal class HorizontalSequenceLayout : LayoutBox
    {
        private System.Collections.Generic.List<LayoutBox> children;

        public HorizontalSequenceLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in children)
                child.Draw(graphics, currentPosition);
        }

        public override void Format()
        {
            children = CreateChildren();
            int i, iMax = children.Count;
            double topChildLength = 0, bottomChildLength = 0;
            double summChildWidth = 0;

            for (i = 0; i < iMax; i++) {
                topChildLength = Math.Max(topChildLength, children[i].bounds[Side.Top]);
                bottomChildLength = Math.Max(bottomChildLength, children[i].bounds[Side.Bottom]);
                summChildWidth += children[i].bounds.GetSpan(Side.Right);
            }

            bounds = new Thickness(0, bottomChildLength, summChildWidth, topChildLength);

            double childX = 0;

            for (i = 0; i < children.Count; i++) {
                children[i].offset[Side.Top] = 0;
                children[i].offset[Side.Right] = childX + children[i].bounds[Side.Left];
                childX += children[i].bounds.GetSpan(Side.Right);
            }
        }
    }
    /// <summary>
    /// Measures and draws the text of one TextNode, which is the source itself when it is one, or
    /// else the first entry of its Children3.
    /// </summary>
    internal class TextRunLayout : LayoutBox
    {
        public TextRunLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            TextNode textUnit = source as TextNode;

            if (textUnit == null && source.Children3.Count != 0)
                textUnit = source.Children3[0] as TextNode;

            // With no text node nothing is drawn, and Format gives such a box zero bounds and a
            // zero offset.
            if (textUnit == null)
                return;
            
            Dalronia.Text.TextSpan text = textUnit.Span;
            Vector2D currentPosition = origin + offset;

            graphics.ShowTextAt(text, currentPosition.X, currentPosition.Y, TextAlignment.n1953);
        }

        public override void Format()
        {
            TextNode textUnit = source as TextNode;

            if (textUnit == null && source.Children3.Count != 0)
                textUnit = source.Children3[0] as TextNode;

            if (textUnit == null) {
                bounds = new Thickness(0, 0, 0, 0);
                offset = new Vector2D(0, 0);
                return;
            }

            Dalronia.Text.TextSpan text = textUnit.Span;

            double width = 0;
            double top = double.NegativeInfinity;
            double bottom = double.NegativeInfinity;
            Dalronia.Text.TextNavigator enumerator = new Dalronia.Text.TextNavigator(text.Start);
            Dalronia.Text.TextData.CharEntry last = default(Dalronia.Text.TextData.CharEntry);

            // Width sums Font.Width(WritingOrientation.Default) times enumerator.Size over every
            // entry that is neither deleted nor skipped.
            while (enumerator.MoveNext(text.End, ushort.MaxValue)) {
                last = enumerator.Entry;

                if (!last.IsDeleted && !last.IsSkipped)
                    width += last.Font.Width(WritingOrientation.Default) * enumerator.Size;
            }

            // Vertical metrics come from the font of the last entry visited, scaling its FontBBox
            // by size over UnitsPerEm; Y -200, Bottom 800, size 10 and 1000 units give
            // heightBBoxTop 2 and heightBBoxBottom 8.
            System.Drawing.Rectangle fontBBox = last.Font.Font.FontBBox;
            double heightBBoxTop = -fontBBox.Y * enumerator.Size / last.Font.Font.UnitsPerEm;
            double heightBBoxBottom = fontBBox.Bottom * enumerator.Size / last.Font.Font.UnitsPerEm;
            double styleBBoxDown = last.Font.Font.CharMap[Dalronia.Fonts.GlyphKind.CapHeightLine, true];
            double styleBBoxUp = last.Font.Font.CharMap[Dalronia.Fonts.GlyphKind.BaseLine, true];

            // The vertical shift comes from two per-font values taken from the font's CharMap and scaled by the
            // font box bottom. The same shift is added to top and subtracted from bottom.
            offset.Y = (styleBBoxUp - styleBBoxDown) * heightBBoxBottom;

            // heightBBoxBottom feeds top and heightBBoxTop feeds bottom, so with a zero shift the
            // values above give top 8 and bottom 2.
            top = (heightBBoxBottom + offset.Y);
            bottom = (heightBBoxTop - offset.Y);

            bounds = new Thickness(0, bottom, width, top);
        }
    }
    /// <summary>
    /// Keeps its created boxes in Children for GridLayout, which casts each table row to this type
    /// and assigns the row's bounds and the children's offsets; Format here only creates them.
    /// </summary>
    internal class ItemListLayout : LayoutBox
    {
        internal System.Collections.Generic.List<LayoutBox> Children;
        public ItemListLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;

            foreach (LayoutBox child in Children)
                child.Draw(graphics, currentPosition);
        }

        public override void Format()
        {
            Children = CreateChildren();
        }
    }
    /// <summary>
    /// Stacks up to two boxes above and below a centred base: child 0 is the base, child 1 goes
    /// under and child 2 goes over, unless the element name selects only one of them.
    /// </summary>
    internal class OptionalSlotLayout : LayoutBox
    {
        private LayoutBox baseBox;
        private LayoutBox underBox;
        private LayoutBox overBox;
        private bool underOnly, overOnly;

        public OptionalSlotLayout(LayoutElement source, LayoutBox parent, HorizontalRowLayout context)
            : base(source, parent, context)
        {
        }

        /// <summary>
        /// Mirrors ThreeSlotLayout.Draw: with only an upper box, underBox still holds child 1 but
        /// is skipped, because overBox refers to it.
        /// </summary>
        public override void Draw(Dalronia.Publisher.Output.GraphicsContext graphics, Vector2D origin)
        {
            Vector2D currentPosition = origin + offset;
            baseBox.Draw(graphics, currentPosition);

            if (!overOnly) underBox.Draw(graphics, currentPosition);
            if (!underOnly) overBox.Draw(graphics, currentPosition);
        }

        public override void Format()
        {
            baseBox = CreateChild(0, true);
            underBox = CreateChild(1, true);
            overBox = CreateChild(2, false);

            int typeUnit = source.Name.LocalName.Code;

            // Matching Settings.MUnder keeps only the lower box; matching Settings.MOver makes
            // child 1 the upper box by pointing overBox at it.
            if (typeUnit == context.Settings.MUnder.LocalName.Code)
                underOnly = true;
            else if (typeUnit == context.Settings.MOver.LocalName.Code) {
                overOnly = true;
                overBox = underBox;
            }

            // Heights stack: top is the base's Top plus the upper box's GetSpan(Side.Top), bottom
            // is the base's Bottom plus the lower box's, and a missing box adds nothing.
            double topChildLength = (baseBox.bounds[Side.Top] + (underOnly ? 0 : overBox.bounds.GetSpan(Side.Top)));
            double bottomChildLength = (baseBox.bounds[Side.Bottom] + (overOnly ? 0 : underBox.bounds.GetSpan(Side.Top)));
            // Width is the widest of the base and whichever boxes are present.
            double summChildWidth = Math.Max(baseBox.bounds.GetSpan(Side.Left), underOnly ? underBox.bounds.GetSpan(Side.Left) : overOnly ? overBox.bounds.GetSpan(Side.Left) : Math.Max(underBox.bounds.GetSpan(Side.Left), overBox.bounds.GetSpan(Side.Left)));

            bounds = new Thickness(0, bottomChildLength, summChildWidth, topChildLength);

            baseBox.offset[Side.Top] = 0;
            // Every box is centred in that width, so a base span of 6 in width 10 is placed at its
            // Left plus 2.
            baseBox.offset[Side.Right] = baseBox.bounds[Side.Left] + (summChildWidth - baseBox.bounds.GetSpan(Side.Left)) / 2;

            if (!underOnly) {
                // The upper box is offset by top minus its Top, and the lower box below by bottom
                // minus its Bottom.
                overBox.offset[Side.Top] = topChildLength - overBox.bounds[Side.Top];
                overBox.offset[Side.Right] = overBox.bounds[Side.Left] + (summChildWidth - overBox.bounds.GetSpan(Side.Left)) / 2;
            }

            if (!overOnly) {
                underBox.offset[Side.Bottom] = bottomChildLength - underBox.bounds[Side.Bottom];
                underBox.offset[Side.Right] = underBox.bounds[Side.Left] + (summChildWidth - underBox.bounds.GetSpan(Side.Left)) / 2;
            }
        }
    }
}
