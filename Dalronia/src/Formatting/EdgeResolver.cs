/*
 * Decides, at each point where borders meet, which of up to four side segments survive and how
 * their parallel nodes join, then draws every border run across a grid of such points. Each
 * resolver keeps the segments it was given in borders and a working copy in resolved.
 * ResolveSegments nulls the losers in resolved and links the survivors' nodes. ResolveGrid must
 * resolve every cell before drawing, because DrawEdge follows node links into later cells and
 * reads their resolved slots. Adjacent cells can hold the same segment object, so links set in one
 * cell are visible when the walk reaches the next.
 */
namespace Dalronia.Formatting {
    using System;
    using System.Collections.Generic;
    using Dalronia.Collections;
    using Dalronia.Drawing;
    using Dalronia.Drawing.Colors;
    using Dalronia.Fonts;
    using Dalronia.Publisher.Output;
    using Dalronia.Cryptography;
    using Dalronia.Text;
    using Dalronia.Xml;

    class EdgeResolver {
        /// <summary>
        /// This is the meeting point. GetPoint results are relative to it, so DrawEdge adds it.
        /// </summary>
        private Vector2D origin;
        private SideMap<BorderDrawing.BorderSegment> resolved;
        private SideMap<BorderDrawing.BorderSegment> borders;
        public EdgeResolver(Vector2D origin, SideMap<BorderDrawing.BorderSegment> borders) {
            this.origin = origin;
            this.borders = borders;
            // Only resolved loses entries, so borders still tells ExtendSingle and the trimming
            // pass which segments were there originally.
            resolved = borders.Clone(false);
        }
        public BorderDrawing.BorderSegment this[Side side] {
            get { return resolved[side]; }
        }
        /// <summary>
        /// Works in three stages. A clockwise ranking pass removes beaten sides, a switch on the
        /// surviving sides links their nodes, and a last pass trims each original border that lost.
        /// </summary>
        public void ResolveSegments(WritingOrientation orientation) {
            List<Side> winners = new List<Side>();
            winners.Add(Side.Left);
            Side current = Side.Left;
            LengthUnit present = LengthUnit.None;
            // The loop starts at Left, which is already the provisional winner, so the first
            // iteration is skipped. continue still runs the rotation step. winners holds every
            // side tied with winners[0].
            for (int i = 0; i < 4; current = DockingHelper.RotateClockwise(current), i++) {
                if (winners[0] != current && resolved[current] != null) {
                    if (resolved[winners[0]] == null) {
                        winners[0] = current;
                        continue;
                    }
                    // Example: if the first two sides rank 6 and 6, they tie and both stay
                    // winners. A third side ranking 9 beats them, but because winners now holds
                    // two, it survives only if it ties with its own clockwise neighbour. Otherwise
                    // it is dropped.
                    switch (resolved[winners[0]].CompareTo(resolved[current])) {
                        case -1:
                            if (winners.Count < 2 || resolved[current].CompareTo(resolved[DockingHelper.RotateClockwise(current)]) == 0) {
                                foreach (Side loser in winners) {
                                    resolved[loser] = null;
                                }

                                winners.Clear();
                                winners.Add(current);
                            }
                            else {
                                resolved[current] = null;
                            }

                            break;
                        case 1:
                            resolved[current] = null;
                            break;
                        case 0:
                            winners.Add(current);
                            break;
                    }
                }
            }
            foreach (Side flagSide in DockingHelper.ClockwiseSides) {
                if (resolved[flagSide] != null) {
                    // This cast relies on each Side value doubling as its LengthUnit bit.
                    present |= (LengthUnit) flagSide;
                }
            }

            // Adjacent survivors meet as a corner and opposite ones run straight through. A lone
            // side is extended, three go to LinkThree and four to LinkAll. With no survivor, no
            // case matches and nothing is linked.
            switch (present) {
                case LengthUnit.Left | LengthUnit.Bottom:
                    LinkCorner(Side.Left);
                    break;
                case LengthUnit.Bottom | LengthUnit.Right:
                    LinkCorner(Side.Bottom);
                    break;
                case LengthUnit.Right | LengthUnit.Top:
                    LinkCorner(Side.Right);
                    break;
                case LengthUnit.Left | LengthUnit.Top:
                    LinkCorner(Side.Top);
                    break;
                case LengthUnit.Horizontal:
                    LinkOpposite(Side.Left);
                    break;
                case LengthUnit.Vertical:
                    LinkOpposite(Side.Top);
                    break;
                case LengthUnit.Left:
                    ExtendSingle(Side.Left);
                    break;
                case LengthUnit.Bottom:
                    ExtendSingle(Side.Bottom);
                    break;
                case LengthUnit.Right:
                    ExtendSingle(Side.Right);
                    break;
                case LengthUnit.Top:
                    ExtendSingle(Side.Top);
                    break;
                case LengthUnit.Left | LengthUnit.Bottom | LengthUnit.Right:
                    LinkThree(Side.Left);
                    break;
                case LengthUnit.Bottom | LengthUnit.Right | LengthUnit.Top:
                    LinkThree(Side.Bottom);
                    break;
                case LengthUnit.Left | LengthUnit.Right | LengthUnit.Top:
                    LinkThree(Side.Right);
                    break;
                case LengthUnit.Left | LengthUnit.Bottom | LengthUnit.Top:
                    LinkThree(Side.Top);
                    break;
                case LengthUnit.All:
                    LinkAll(Side.Top);
                    break;
            }

            // Every original border that lost, unless its priority is 0, has its nodes stop at the
            // farthest outer edge (position plus half width) of the surviving neighbours' last
            // nodes. Example: last nodes at 4 with width 2 and at 3 with width 4 both reach 5, so
            // the limit is 5.
            foreach (Side edge in DockingHelper.ClockwiseSides) {
                Side opposite = DockingHelper.Opposite(edge);
                Side next = DockingHelper.RotateClockwise(edge);
                Side previous = DockingHelper.Opposite(next);
                BorderDrawing.BorderSegment original = borders[edge];
                if (original != null && resolved[edge] == null && original.Style.Priority != 0) {
                    Side axis = edge;
                    double limit = double.NegativeInfinity;
                    BorderDrawing.BorderSegment nextSegment = resolved[next];
                    if (nextSegment != null) {
                        limit = nextSegment.Nodes.Last(axis).Position[axis] + nextSegment.Nodes.Last(axis).Width / 2;
                    }

                    BorderDrawing.BorderSegment previousSegment = resolved[previous];
                    if (previousSegment != null) {
                        limit = System.Math.Max(limit, previousSegment.Nodes.Last(axis).Position[axis] + previousSegment.Nodes.Last(axis).Width / 2);
                    }

                    // With neither neighbour surviving, the limit comes from a fixed offset
                    // already on the opposite segment's node. That segment must have survived and
                    // its node must carry that link.
                    if (double.IsNegativeInfinity(limit)) {
                        limit = resolved[opposite].Nodes.Last(previous).Links[edge].Offset[axis];
                    }

                    foreach (BorderDrawing.CornerNode node in original.Nodes) {
                        node.Links[opposite] = new BorderDrawing.NodeLink(new EdgeOffset(limit, axis));
                    }
                }
            }
        }

        /// <summary>
        /// A lone survivor is turned into a corner instead when the opposite border never existed
        /// and exactly one perpendicular border did, with the same non-zero line count. That border
        /// is put back into resolved.
        /// </summary>
        private void ExtendSingle(Side side) {
            Side opposite = DockingHelper.Opposite(side);
            Side next = DockingHelper.RotateClockwise(side);
            Side previous = DockingHelper.Opposite(next);
            if (borders[opposite] == null) {
                if (borders[previous] == null && borders[next] != null && borders[next].Style.GetLineCount() != 0 && borders[next].Style.GetLineCount() == borders[side].Style.GetLineCount()) {
                    resolved[next] = borders[next];
                    LinkCorner(side);
                    return;
                }

                if (borders[previous] != null && borders[next] == null && borders[previous].Style.GetLineCount() != 0 && borders[previous].Style.GetLineCount() == borders[side].Style.GetLineCount()) {
                    resolved[previous] = borders[previous];
                    LinkCorner(previous);
                    return;
                }
            }

            // The limit starts at 0 and is replaced by the inner edge (position minus half width)
            // of the original next border's first node, then lowered to the previous border's if
            // smaller. Example: 3 with width 2 gives 2, and -1 with width 4 then gives -3.
            Side axis = side;
            double limit = 0;
            BorderDrawing.BorderSegment segment = borders[next];
            if (segment != null) {
                limit = segment.Nodes.First(axis).Position[axis] - segment.Nodes.First(axis).Width / 2;
            }

            segment = borders[previous];
            if (segment != null) {
                limit = System.Math.Min(limit, segment.Nodes.First(axis).Position[axis] - segment.Nodes.First(axis).Width / 2);
            }

            foreach (BorderDrawing.CornerNode node in resolved[side].Nodes) {
                node.Links[opposite] = new BorderDrawing.NodeLink(new EdgeOffset(limit, side));
            }
        }

        /// <summary>
        /// Joins the i-th nodes of side and its opposite, both counted along the clockwise
        /// neighbour. The opposite segment needs at least as many nodes.
        /// </summary>
        private void LinkOpposite(Side side) {
            Side next = DockingHelper.RotateClockwise(side);
            Side opposite = DockingHelper.Opposite(side);
            for (int i = 0; i < resolved[side].Nodes.Count; i++) {
                Link(resolved[side].Nodes[i, next], resolved[opposite].Nodes[i, next], side, opposite);
            }
        }

        /// <summary>
        /// Joins the i-th node of side, counted along its clockwise neighbour, to that neighbour's
        /// i-th node counted along side, so parallel lines meet pairwise. The neighbour needs at
        /// least as many nodes.
        /// </summary>
        private void LinkCorner(Side side) {
            Side next = DockingHelper.RotateClockwise(side);
            for (int i = 0; i < resolved[side].Nodes.Count; i++) {
                Link(resolved[side].Nodes[i, next], resolved[next].Nodes[i, side], side, next);
            }
        }

        /// <summary>
        /// Reads resolved segments only on side, next and opposite. previous appears only as a link
        /// slot.
        /// </summary>
        private void LinkThree(Side side) {
            Side next = DockingHelper.RotateClockwise(side);
            Side opposite = DockingHelper.Opposite(side);
            Side previous = DockingHelper.Opposite(next);
            Side axis = next;
            Side cross = side;
            int count = resolved[side].Nodes.Count;
            // (count - 1) / 2 is the middle node: 1 for three nodes, 0 for one, and none for two.
            // The middle node of next stops at the far edge of side's middle node, and side's
            // middle passes straight through to opposite.
            if (count != 2) {
                resolved[next].Nodes[(count - 1) / 2, cross].Links[previous] = new BorderDrawing.NodeLink(new EdgeOffset(resolved[side].Nodes[(count - 1) / 2, axis].Position[axis] + resolved[side].Nodes[(count - 1) / 2, axis].Width / 2, axis));
                Link(resolved[side].Nodes[(count - 1) / 2, axis], resolved[opposite].Nodes[(count - 1) / 2, axis], side, opposite);
            }

            // The first node along axis crosses straight over, the last turns into next, and
            // next's first turns into opposite's last. With one node, only the middle links above
            // are made.
            if (count > 1) {
                Link(resolved[side].Nodes.First(axis), resolved[opposite].Nodes.First(axis), side, opposite);
                Link(resolved[side].Nodes.Last(axis), resolved[next].Nodes.Last(cross), side, next);
                Link(resolved[next].Nodes.First(cross), resolved[opposite].Nodes.Last(axis), next, opposite);
            }
        }

        private void LinkAll(Side side) {
            Side next = DockingHelper.RotateClockwise(side);
            Side opposite = DockingHelper.Opposite(side);
            Side previous = DockingHelper.Opposite(next);
            Side axis = next;
            Side cross = side;
            int count = resolved[side].Nodes.Count;
            if (count != 2) {
                // Unlike LinkThree, both perpendicular middle nodes are capped at the through
                // line.
                resolved[next].Nodes[(count - 1) / 2, cross].Links[previous] = new BorderDrawing.NodeLink(new EdgeOffset(resolved[side].Nodes[(count - 1) / 2, axis].Position[axis] + resolved[side].Nodes[(count - 1) / 2, axis].Width / 2, axis));
                resolved[previous].Nodes[(count - 1) / 2, cross].Links[next] = new BorderDrawing.NodeLink(new EdgeOffset(resolved[side].Nodes[(count - 1) / 2, previous].Position[previous] + resolved[side].Nodes[(count - 1) / 2, previous].Width / 2, previous));
                Link(resolved[side].Nodes[(count - 1) / 2, axis], resolved[opposite].Nodes[(count - 1) / 2, axis], side, opposite);
            }

            if (count > 1) {
                // Each pass joins cross to its clockwise neighbour at their last nodes, closing
                // all four corners. After four passes, cross is back at side.
                for (int i = 0; i < 4; i++) {
                    axis = DockingHelper.RotateClockwise(cross);
                    Link(resolved[cross].Nodes.Last(axis), resolved[axis].Nodes.Last(cross), cross, axis);
                    cross = axis;
                }
            }
        }

        /// <summary>
        /// Each node stores a link naming the other node and that node's side, on the slot facing
        /// away from its own side. GetPoint and DrawEdge read these later.
        /// </summary>
        private void Link(BorderDrawing.CornerNode first, BorderDrawing.CornerNode second, Side firstSide, Side secondSide) {
            Side firstOpposite = DockingHelper.Opposite(firstSide);
            Side secondOpposite = DockingHelper.Opposite(secondSide);
            first.Links[firstOpposite] = new BorderDrawing.NodeLink(second, secondSide, firstSide);
            second.Links[secondOpposite] = new BorderDrawing.NodeLink(first, firstSide, secondSide);
        }

        public static void ResolveGrid(EdgeResolver[,] grid, WritingOrientation orientation, GraphicsContext context) {
            var inner = WritingOrientation.Create(0, orientation.Mode);
            for (int row = 0; row < grid.GetLength(0); row++) {
                for (int column = 0; column < grid.GetLength(1); column++) {
                    var resolver = grid[row, column];
                    if (resolver != null) {
                        resolver.ResolveSegments(orientation);
                    }
                }
            }
            // Only the End and Under slots start drawing, so each segment shared between two cells
            // is started from just one of them, once per node index.
            for (int row = 0; row < grid.GetLength(0); row++) {
                for (int column = 0; column < grid.GetLength(1); column++) {
                    if (grid[row, column] != null) {
                        var segment = grid[row, column].borders[orientation.End];
                        if (segment != null) {
                            for (int index = 0; index < segment.Nodes.Count; index++) {
                                DrawEdge(row, column, orientation.End, orientation.Under, inner.Begin, index, grid, orientation, context, true);
                            }
                        }
                        if ((segment = grid[row, column].borders[orientation.Under]) != null) {
                            for (int index = 0; index < segment.Nodes.Count; index++) {
                                DrawEdge(row, column, orientation.Under, orientation.End, inner.Over, index, grid, orientation, context, false);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Draws one node line starting at a cell and merges it with every straight continuation in
        /// later cells, so the whole run becomes one stroke or shape.
        /// </summary>
        private static void DrawEdge(int startRow, int startColumn, Side side, Side along, Side normal, int index, EdgeResolver[,] grid, WritingOrientation orientation, GraphicsContext context, bool isEnd) {
            BorderDrawing.CornerNode node;
            int row = startRow;
            int column = startColumn;
            // The walk continues while the node's link on side names a node of that same side,
            // which means the next cell linked this segment straight through. Visited makes later
            // calls that start inside the run return at once. row or column ends one past the last
            // node's cell, and that cell must exist because its origin ends the run.
            do {
                node = grid[row, column].borders[side].Nodes[index, along];
                if (node.Visited) {
                    return;
                }
                node.Visited = true;
                if (side == orientation.End) {
                    column++;
                }
                else {
                    row++;
                }
            } while (node.Links[side] != null && node.Links[side].LinkedNode != null && node.Links[side].LinkedSide == side);
            // Priority is read from the starting segment. For 0 or 100 nothing is drawn, though
            // the run's nodes stay marked as visited.
            int priority = grid[startRow, startColumn].borders[side].Style.Priority;
            if (priority == 0 || priority == 100) {
                return;
            }

            BorderDrawing.CornerNode first = grid[startRow, startColumn].borders[side].Nodes[index, along];
            BorderDrawing.CornerNode last = node;
            Vector2D firstOrigin = grid[startRow, startColumn].origin;
            Vector2D lastOrigin = grid[row, column].origin;
            Side opposite = DockingHelper.Opposite(side);
            DockingHelper.Opposite(along);
            // Either differing end switches drawing to a filled shape in the last node's colour.
            bool firstDiffers = first.Links[opposite].LinkedNode != null && !first.Links[opposite].LinkedNode.color.Equals(first.color);
            bool lastDiffers = last.Links[side].LinkedNode != null && !last.Links[side].LinkedNode.color.Equals(last.color);
            // When a joined end meets a node of another colour, a filled outline is drawn so the
            // colour change falls on the corner's landanor rather than overlapping.
            if (firstDiffers || lastDiffers) {
                context.SetFillColor(node.color);
                context.SetLineWidth(0d);
                context.SetStrokeColor(node.color);
                context.SetJoinStyle(LineCap2.Butt);
                if (firstDiffers) {
                    // With mirror set, factors of ±0.5 put the two start corners on opposite
                    // halves of the linked node's width, giving a slanted end. A plain end uses
                    // one across factor, whose sign isEnd picks.
                    context.MoveTo(first.Links[opposite].GetPoint(first, 0.5, 0.5, along, side, side, true) + firstOrigin);
                    context.LineTo(first.Links[opposite].GetPoint(first, -0.5, -0.5, along, side, side, true) + firstOrigin);
                }
                else {
                    context.MoveTo(first.Links[opposite].GetPoint(first, 0.5, isEnd ? -0.5 : 0.5, along, side, side, false) + firstOrigin);
                    context.LineTo(first.Links[opposite].GetPoint(first, -0.5, isEnd ? -0.5 : 0.5, along, side, side, false) + firstOrigin);
                }

                if (lastDiffers) {
                    context.LineTo(last.Links[side].GetPoint(last, -0.5, 0.5, along, side, side, true) + lastOrigin);
                    context.LineTo(last.Links[side].GetPoint(last, 0.5, -0.5, along, side, side, true) + lastOrigin);
                }
                else {
                    context.LineTo(last.Links[side].GetPoint(last, -0.5, isEnd ? 0.5 : -0.5, along, side, side, false) + lastOrigin);
                    context.LineTo(last.Links[side].GetPoint(last, 0.5, isEnd ? 0.5 : -0.5, along, side, side, false) + lastOrigin);
                }

                context.BeginPath();
                context.ClosePathFill();
            }
            else {
                // Styles with lines are stroked as one solid line through the node centres at the
                // node's width. The ends are extended half the linked node's width. Other styles
                // draw themselves between the same endpoints and are told whether each end cell
                // still holds the segment in resolved.
                if (grid[startRow, startColumn].borders[side].Style.GetLineCount() > 0) {
                    context.SetLineWidth(node.Width);
                    context.SetJoinStyle(LineCap2.Butt);
                    context.SetStrokeColor(node.color);
                    context.SetDashPattern(new Dalronia.Drawing.NumberList((double[]) null));
                    context.MoveTo(first.Links[opposite].GetPoint(first, 0, isEnd ? -0.5 : 0.5, along, normal, opposite, false) + firstOrigin);
                    context.LineTo(last.Links[side].GetPoint(last, 0, isEnd ? 0.5 : -0.5, along, normal, opposite, false) + lastOrigin);
                    context.StrokePath();
                }
                else {
                    bool firstResolved = grid[startRow, startColumn].resolved[side] != null;
                    bool lastResolved = grid[row, column].resolved[opposite] != null;
                    Vector2D start = first.Links[opposite].GetPoint(first, 0, isEnd ? -0.5 : 0.5, along, normal, opposite, false) + firstOrigin;
                    Vector2D end = last.Links[side].GetPoint(last, 0, isEnd ? 0.5 : -0.5, along, normal, opposite, false) + lastOrigin;
                    grid[startRow, startColumn].borders[side].Style.Draw(start, firstResolved, end, lastResolved, grid[startRow, startColumn].borders[side], context);
                }
            }
        }
    }
}
