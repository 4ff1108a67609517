/*
 * Holds the placement of one laid-out element: its x and y position, its width and height, the
 * grid row and column where it starts, the number of rows and columns it covers, and the node it
 * came from.
 */
using Dalronia.Xml;
using Dalronia.Publishing.Expressions.Operators;
namespace Dalronia.Charting.Formatting {
    internal class ElementBounds {
        private readonly double x;
        private readonly double y;
        private double width;
        private double height;
        private readonly int row;
        private readonly int column;
        private readonly int rowCount;
        private readonly int columnCount;
        private readonly IXmlNode node;

        /// <summary>
        /// Arguments are stored as given, with no range checks, so negative sizes or zero counts
        /// reach callers unchanged.
        /// </summary>
        public ElementBounds( double x, double y, double width, double height, int row, int column, int rowCount, int columnCount, IXmlNode node ) {
            this.x = x;
            this.y = y;
            this.width = width;
            this.height = height;
            this.row = row;
            this.column = column;
            this.rowCount = rowCount;
            this.columnCount = columnCount;
            this.node = node;
        }

        public double X {
            get {
                return x;
            }
        }

        public double Y {
            get {
                return y;
            }
        }

        public int Row {
            get {
                return row;
            }
        }

        public int Column {
            get {
                return column;
            }
        }

        public int RowCount {
            get {
                return rowCount;
            }
        }

        public int ColumnCount {
            get {
                return columnCount;
            }
        }

        public IXmlNode Node {
            get {
                return node;
            }
        }

        /// <summary>
        /// Only width and height have setters, so a later step can resize the element while its
        /// position, grid cell and node stay as constructed.
        /// </summary>
        public double Width {
            get {
                return width;
            }
            set {
                width = value;
            }
        }

        public double Height {
            get {
                return height;
            }
            set {
                height = value;
            }
        }
    }
}
