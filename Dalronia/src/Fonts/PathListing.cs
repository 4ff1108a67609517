/*
 * Records a glyph outline as a readable command listing. The constructor replays the outline, and
 * each callback adds a row of command name and argument text while mapping the outline's current
 * segment and index to that row. The rows fill a DataGridView, and Print(TreeNodeCollection) hangs
 * them under the matching nodes of the disassembled program. Later lookups move between path
 * commands, rows, tree nodes and program index ranges; GetTreeNode and GetNodesOf need
 * Print(TreeNodeCollection) to have run first.
 */
using System;
using System.Collections.Generic;
using System.Text;

using System.Drawing;
using System.Windows.Forms;
using Dalronia.Drawing;

namespace Dalronia.Fonts
{
    internal class PathListing : PathBuilder
    {
        private const string MoveToName = "MoveTo";
        private const string LineName = "Line";
        private const string ArcName = "Arc";
        private const string QuadraticName = "Quadratic Curve";
        private const string CubicName = "Cubic Curve";
        private const string ClosePathName = "Close Path";

        private readonly CharStringInterpreter interpreter;
        private IStemMetrics stemMetrics;
        private readonly GlyphOutline outline;
        /// <summary>
        /// Program index range per tree node, with X the first index and Y the last; filled by
        /// Print(TreeNodeCollection).
        /// </summary>
        private Dictionary<TreeNode, Point> nodeRanges;
        /// <summary>
        /// commandNames, commandArgs and commands share row numbers: each callback adds exactly one
        /// entry to each list, so a row index is valid in all three.
        /// </summary>
        private readonly List<string> commandNames = new List<string>();
        private readonly List<string> commandArgs = new List<string>();
        private readonly Dictionary<PathCommand, int> commandRows = new Dictionary<PathCommand, int>();
        /// <summary>
        /// Maps an outline program index to the row it produced; when one index produces several
        /// rows, the last one wins.
        /// </summary>
        private readonly Dictionary<int, int> indexRows = new Dictionary<int, int>();
        private readonly List<PathCommand> commands = new List<PathCommand>();
        /// <summary>
        /// Tree node created for each row by Print(TreeNodeCollection).
        /// </summary>
        private readonly Dictionary<int, TreeNode> rowNodes = new Dictionary<int, TreeNode>();
        private readonly StringBuilder builder = new StringBuilder();

        public PathListing(GlyphOutline outline)
        {
            this.outline = outline;
            outline.Replay(this, false, false);
        }

        /// <summary>
        /// The chained constructor replays the outline before the interpreter is stored.
        /// </summary>
        public PathListing(GlyphOutline outline, CharStringInterpreter interpreter, IStemMetrics stemMetrics)
            : this(outline)
        {
            this.interpreter = interpreter;
            this.stemMetrics = stemMetrics;
        }

        /// <summary>
        /// Formats a Point as "X Y" and any other value as its default text, each followed by a
        /// space. Example: Point(3,4) then 2.5 gives "3 4 2.5 ".
        /// </summary>
        private static void ToString(StringBuilder builder, object value)
        {
            if (value is Point)
            {
                Point point = (Point)value;
                builder.Append(point.X);
                builder.Append(' ');
                builder.Append(point.Y);
            }
            else
            {
                builder.Append(value);
            }
            builder.Append(' ');
        }

        private void Add(string name, params object[] args)
        {
            // MoveTo registers its own point command beforehand, so only the other commands are
            // keyed here by the outline's current segment.
            if (name != MoveToName)
            {
                commandRows[outline.CurrentSegment] = commandNames.Count;
                commands.Add(outline.CurrentSegment);
            }
            indexRows[outline.CurrentIndex] = commandNames.Count;
            commandNames.Add(name);
            // Clears the shared builder so each row's text starts empty.
            builder.Length = 0;
            foreach (object arg in args)
            {
                ToString(builder, arg);
            }
            commandArgs.Add(builder.ToString());
        }

        public bool IsGlyphEmpty
        {
            get
            {
                return !outline.HasFontSource;
            }
        }

        public void Print(DataGridViewRowCollection rows)
        {
            for (int i = 0; i < commandNames.Count; i++)
            {
                rows.Add(new object[] { commandNames[i], commandArgs[i] });
            }
        }

        public void Print(TreeNodeCollection nodes)
        {
            rowNodes.Clear();
            // Disassemble fills the tree and returns each node's program index range.
            nodeRanges = interpreter.Disassemble(nodes);
            Dictionary<TreeNode, Point> added = new Dictionary<TreeNode, Point>();
            foreach (KeyValuePair<TreeNode, Point> pair in nodeRanges)
            {
                if (pair.Key.Nodes.Count == 0)
                {
                    int first;
                    // A leaf whose first index produced no row gets no children. A negative last
                    // index leaves last at -1, which also skips the loop.
                    if (!indexRows.TryGetValue(pair.Value.X, out first))
                    {
                        first = -1;
                    }
                    int last = -1;
                    if (pair.Value.Y >= 0)
                    {
                        last = indexRows[pair.Value.Y];
                    }
                    if (first != -1)
                    {
                        for (int row = first; row <= last; row++)
                        {
                            TreeNode node = new TreeNode(commandNames[row] + " " + commandArgs[row]);
                            // Each child covers one index, offset from the leaf's start by its row
                            // distance. Example: range (5,7) mapped to rows 2..4 gives children
                            // with ranges (5,5), (6,6) and (7,7).
                            added[node] = new Point(pair.Value.X + row - first, pair.Value.X + row - first);
                            rowNodes[row] = node;
                            node.ForeColor = Color.Blue;
                            pair.Key.Nodes.Add(node);
                        }
                    }
                }
            }
            // New ranges are merged only after the loop, because adding to nodeRanges while
            // enumerating it would throw.
            foreach (KeyValuePair<TreeNode, Point> pair in added)
            {
                nodeRanges.Add(pair.Key, pair.Value);
            }
        }

        /// <summary>
        /// Returns the listing row for a command, or -1 for an empty or unrecorded command.
        /// </summary>
        public int IndexOfNode(PathCommand command)
        {
            if (command.IsEmpty)
            {
                return -1;
            }
            int row;
            if (commandRows.TryGetValue(command, out row))
            {
                return row;
            }
            return -1;
        }

        /// <summary>
        /// Returns null unless the command has a row and Print(TreeNodeCollection) made a tree node
        /// for that row.
        /// </summary>
        public TreeNode GetTreeNode(PathCommand command)
        {
            if (command.IsEmpty)
            {
                return null;
            }
            int row;
            if (commandRows.TryGetValue(command, out row) && rowNodes.ContainsKey(row))
            {
                return rowNodes[row];
            }
            return null;
        }

        public PathCommand GetNodeAt(int row)
        {
            return commands[row];
        }

        /// <summary>
        /// Collects the command of each row produced by the indices in the node's range. Indices
        /// with no row are skipped, and an empty result becomes null. The node must be a key of
        /// nodeRanges.
        /// </summary>
        public NodeSet GetNodesOf(TreeNode node)
        {
            NodeSet set = new NodeSet();
            for (int index = nodeRanges[node].X; index <= nodeRanges[node].Y; index++)
            {
                int row;
                if (indexRows.TryGetValue(index, out row))
                {
                    set.Add(commands[row]);
                }
            }
            if (set.Count == 0)
            {
                return null;
            }
            return set;
        }

        public override void MoveTo(double x, double y)
        {
            // A MoveTo is keyed by a command built from its own truncated point rather than by the
            // outline's current segment.
            PathCommand command = new PathCommand(new Point((int)x, (int)y));
            commandRows[command] = commandNames.Count;
            commands.Add(command);
            Add(MoveToName, x, y);
            OriginX = PenX = x;
            OriginY = PenY = y;
        }

        public override void SetPosition(double x, double y)
        {
            // Line rows list the start point from the outline, then the end coordinates.
            Add(LineName, outline.CurrentPoint, x, y);
            PenX = x;
            PenY = y;
        }

        public override void Arc(double x, double y, double r, double startAngle, double endAngle, bool counterClockwise)
        {
            Add(ArcName, x, y, r, startAngle, endAngle);
            // Moves the pen to the arc's end; e.g. centre (0,0), radius 10 and end angle 0 give
            // (10,0). The direction flag is not listed.
            PenX = x + r * Math.Cos(endAngle);
            PenY = y + r * Math.Sin(endAngle);
        }

        public override void SetEndPoint(double x1, double y1, double x2, double y2, double x3, double y3)
        {
            // Cubic rows list the start point, then both control points and the end.
            Add(CubicName, outline.CurrentPoint, x1, y1, x2, y2, x3, y3);
            PenX = x3;
            PenY = y3;
        }

        public override void Ellipse(double x1, double y1, double x2, double y2)
        {
            Add(QuadraticName, outline.CurrentPoint, x1, y1, x2, y2);
            PenX = x2;
            PenY = y2;
        }

        public override void BeginPath()
        {
            // A close-path row's argument text is only the trailing space.
            Add(ClosePathName, string.Empty);
        }
    }
}
