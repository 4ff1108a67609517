/*
 * Defines the border pieces that get drawn and ranks them when they meet. It also holds two small
 * state classes used in line and cell layout. A BorderSegment wraps one Border together with the
 * CornerNode list that its style produces. EdgeResolver ranks segments with CompareTo, joins the
 * surviving nodes through NodeLink objects, and turns them into coordinates with
 * NodeLink.GetPoint. DrawLine sends a single straight line down that same path. LinePosition2
 * carries a baseline that Shift moves, and CellState copies layout state from one stage to the
 * next.
 */
namespace Dalronia.Formatting {
    using System;

    using Dalronia.Collections;
    using Dalronia.Drawing;
    using Dalronia.Drawing.Colors;
    using Dalronia.Fonts;
    using Dalronia.Formatting.Layout;
    using Dalronia.Publisher.Output;
    using Dalronia.Cryptography;
    using Dalronia.Text;

    using Dalronia.Xml;
    class BorderDrawing {
    /// <summary>
    /// The same instance can sit in the side slots of two neighbouring EdgeResolver cells, as
    /// DrawLine shows, so both cells share its node list and the links stored on it.
    /// </summary>
    public class BorderSegment : IComparable<BorderSegment> {
            internal OrientedList<CornerNode> Nodes;
            internal double Length;
            internal ColorValue color;
            internal BorderStyle Style;
            public BorderSegment(Border border, double offset, Side side, WritingOrientation orientation, Side edge) {
                // GetSegments decides how many parallel nodes the border has. Keying the list by
                // side lets callers walk it in either direction through Nodes[i, along],
                // First(axis) and Last(axis).
                Nodes = new OrientedList<CornerNode>(border.Style.GetSegments(border, offset, side, orientation, edge), side);
                Length = border.Length;
                Style = border.Style;
                color = border.Color;
            }

            /// <summary>
            /// A positive result means this segment wins the meeting point. A null, colourless,
            /// None or Hidden other returns 1 before anything else is checked, so two None segments
            /// each rank above the other. After that, the tests run in order: inner width times
            /// priority, then priority alone, then three colour weights.
            /// </summary>
            public int CompareTo(BorderSegment other) {
                if (other == null || other.color == null || (object) other.Style == (object) BorderStyle.None || (object) other.Style == (object) BorderStyle.Hidden) {
                    return 1;
                }

                if ((object) Style == (object) BorderStyle.None || (object) Style == (object) BorderStyle.Hidden) {
                    return -1;
                }

                int result;
                {
                    // Example: if ToInnerWidth gives 2 here with priority 3, and 4 for the other
                    // with priority 1, the products are 6 and 4, so this segment wins with 1.
                    double weight = Style.ToInnerWidth(Length) * Style.Priority;
                    result = weight.CompareTo(other.Style.ToInnerWidth(other.Length) * other.Style.Priority);
                    if (result != 0) {
                        return result;
                    }
                }

                result = Style.Priority.CompareTo(other.Style.Priority);
                if (result != 0) {
                    return result;
                }
                {
                    double brightness = Border.ComputeWeight(color, 1, 1);
                    result = brightness.CompareTo(Border.ComputeWeight(other.color, 1, 1));
                    if (result != 0) {
                        return result;
                    }
                }
                {
                    double saturation = Border.ComputeWeight(color, 0, 1);
                    result = saturation.CompareTo(Border.ComputeWeight(other.color, 0, 1));
                    if (result != 0) {
                        return result;
                    }
                }
                result = Border.ComputeWeight(color, 0, 0).CompareTo(Border.ComputeWeight(other.color, 0, 0));
                if (result != 0) {
                    return result;
                }

                // This is reached only when every measure ties. A style with no lines then ranks
                // higher, so swapping the operands need not flip the sign.
                if (Style.GetLineCount() == 0) {
                    return 1;
                }

                return 0;
            }
        }

        /// <summary>
        /// One parallel line of a segment: Position is measured from the cell origin toward
        /// Position.Side, and Width is its thickness. DrawEdge treats a null entry in Links as no
        /// continuation, and sets Visited so that a run crossing several cells is drawn once.
        /// </summary>
        internal class CornerNode {
            internal ColorValue color;
            internal double Width;
            internal EdgeOffset Position;
            internal SideFlags<NodeLink> Links;
            internal bool Visited;
            public CornerNode(ColorValue color, double width, EdgeOffset position) {
                this.color = color;
                this.Width = width;
                this.Position = position;
                Visited = false;
                Links = new SideFlags<NodeLink>(null, null, DockingHelper.RotateClockwise(position.Side));
            }
        }

        /// <summary>
        /// Marks where a node's end stops on one side. The stop is either a fixed EdgeOffset, in
        /// which case LinkedNode is null, or another node together with that node's side.
        /// </summary>
        internal class NodeLink {
            internal CornerNode LinkedNode;
            internal Side LinkedSide;
            public EdgeOffset Offset;
            private readonly Side side;
            public NodeLink(EdgeOffset offset) {
                this.Offset = offset;
            }

            public NodeLink(CornerNode linkedNode, Side linkedSide, Side side) {
                this.LinkedNode = linkedNode;
                this.side = side;
                this.LinkedSide = linkedSide;
            }

            /// <summary>
            /// Along axis, the point is the node position plus alongFactor widths, so 0 is the
            /// centre and ±0.5 are its edges. Across, it is the fixed offset, or the linked node's
            /// position plus acrossFactor of its width. That sign is flipped when mirror is set and
            /// the linked side is opposite to axis. Example: position 10, width 2, alongFactor 0.5
            /// gives 11.
            /// </summary>
            public Vector2D GetPoint(CornerNode node, double alongFactor, double acrossFactor, Side axis, Side normal, Side measureSide, bool mirror) {
                Vector2D point = DockingHelper.GetOffset(axis, node.Position[axis] + alongFactor * node.Width);
                if (LinkedNode == null) {
                    point += DockingHelper.GetOffset(normal, Offset[measureSide]);
                }
                else if (LinkedSide == axis) {
                    point += DockingHelper.GetOffset(normal, LinkedNode.Position[measureSide] + acrossFactor * LinkedNode.Width);
                }
                else if (DockingHelper.IsOpposite(axis, LinkedSide)) {
                    point += DockingHelper.GetOffset(normal, LinkedNode.Position[measureSide] + (mirror ? -acrossFactor * LinkedNode.Width : acrossFactor * LinkedNode.Width));
                }
                else {
                    throw new InvalidOperationException();
                }

                return point;
            }
        }

        /// <summary>
        /// Wraps one line in a 1×2 grid and puts the same segment in the start and end resolvers
        /// under different FromPairs slots. ResolveGrid then sees a segment spanning both points
        /// and styles it like any border.
        /// </summary>
        public static void DrawLine(GraphicsContext context, double width, ColorValue color, BorderStyle style, Vector2D start, Vector2D end, WritingOrientation orientation) {
            EdgeResolver[,] grid = new EdgeResolver[1, 2];
            BorderSegment segment = new BorderDrawing.BorderSegment(new Border(width, color, style, false), 0, orientation.Over, orientation, orientation.Over);
            grid[0, 0] = new EdgeResolver(start, SideSet<BorderSegment>.FromPairs(orientation, null, null, null, segment));
            grid[0, 1] = new EdgeResolver(end, SideSet<BorderSegment>.FromPairs(orientation, null, null, segment, null));
            EdgeResolver.ResolveGrid(grid, orientation, context);
        }
    }

    class LinePosition2 {
    public class LinePositionBuilder {
            public Dalronia.Xml.Attributes.IAttributeValue LeadAttribute;
            public Dalronia.Xml.Attributes.IAttributeValue FontAttribute;
            public Dalronia.Xml.Attributes.IAttributeValue StyleAttribute;
            public Dalronia.Xml.Attributes.IAttributeValue Attribute;
            public Dalronia.Xml.Attributes.IAttributeValue ExtraAttribute;
            public double Position;
            public WritingOrientation Range;
            public double Offset;
            public ScaledFontMetrics EdgeStyle;
            public Font Font;
            public GlyphKind FontDirection;
            /// <summary>
            /// Position, Range and Offset keep their values across Reset.
            /// </summary>
            public void Reset() {
                LeadAttribute = null;
                FontAttribute = null;
                StyleAttribute = null;
                Attribute = null;
                ExtraAttribute = null;
                EdgeStyle = null;
                Font = null;
                FontDirection = (GlyphKind) (-1);
            }

            /// <summary>
            /// Only FontDirection, Position, EdgeStyle and Attribute reach the new instance.
            /// </summary>
            public LinePosition2 Create() {
                return new LinePosition2(FontDirection, Position, EdgeStyle, Attribute);
            }
        }

        private readonly ScaledFontMetrics metrics;
        private readonly GlyphKind direction;
        private readonly Dalronia.Xml.Attributes.IAttributeValue attribute;
        private double position;
        public LinePosition2(GlyphKind direction, double position, ScaledFontMetrics metrics, Dalronia.Xml.Attributes.IAttributeValue attribute) {
            this.direction = direction;
            this.position = position;
            this.metrics = metrics;
            this.attribute = attribute;
        }

        /// <summary>
        /// Example: position 10 becomes 18 for Ascending with ascent 8, or 7 for Descending with
        /// descent 3. Any other direction leaves it unchanged.
        /// </summary>
        public void Shift(double ascent, double descent) {
            switch (direction) {
                case GlyphKind.Descending:
                    position -= descent;
                    break;
                case GlyphKind.Ascending:
                    position += ascent;
                    break;
            }
        }

        public ScaledFontMetrics EdgeStyle {
            get { return metrics; }
        }

        public GlyphKind FontDirection {
            get { return direction; }
        }

        public Dalronia.Xml.Attributes.IAttributeValue Attribute {
            get { return attribute; }
        }

        public double Position {
            get { return position; }
            set { position = value; }
        }
    }

    class CellState {
        public StageTracker Context;
        public Thickness previous;
        public Thickness Current;
        public FormatOption referenceMode;
        public double Clear;
        public Thickness Limit;
        public TextData Text;
        public WritingOrientation Span;

        public CellState() {
        }

        /// <summary>
        /// previous refers to the source's own Current, while Current gets a clone, which gives a
        /// before/after pair. Reference is cloned only when referenceMode is 0 and shared
        /// otherwise. Limit and Text are assigned without Clone, and Clear and Span are not copied.
        /// </summary>
        protected CellState(CellState src) {
            referenceMode = src.referenceMode;
            previous = src.Current;
            Context = src.Context;
            Current = src.Current.Clone();
            Reference = src.Reference == null ? null : referenceMode == 0 ? src.Reference.Clone() : src.Reference;
            Limit = src.Limit;
            Text = src.Text;
        }
        
        public Thickness Reference;

        public CellState Clone(bool useCurrentAsReference) {
            CellState copy = new CellState(this);
            if (useCurrentAsReference) {
                // This is this state's Current, the same instance the copy's previous refers to,
                // not the copy's cloned Current.
                copy.Reference = Current;
            }

            return copy;
        }
    }
}
