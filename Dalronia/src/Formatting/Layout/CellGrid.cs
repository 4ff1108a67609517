/*
 * Stores table cell placements in a growable two-dimensional array whose first index is offset by
 * FirstColumn. Alongside them it keeps a list of widths, links to a previous and a next grid, left
 * and right bounds, a layout state, and arrays of top and bottom edge placements. The copy
 * constructor starts a grid at a later first index and carries over the source's links, bounds,
 * edges and layout, but not its cells or widths. Enumeration yields the Content of each non-null
 * slot, with the first index in the outer loop.
 */
namespace Dalronia.Formatting.Layout
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Dalronia.Collections;
	using Dalronia.Formatting;
	using Dalronia.Formatting.Contents;
	using Dalronia.Formatting.Contents.Positions;

	internal class CellGrid : EmptyEnumerable
	{
		#region Variables

		private readonly DynamicArray2D<GridCell<Area>> cells;
		private readonly int firstColumn;
		private int columnCount;
		private readonly List<double> widths;
		private bool isLocked;
		private bool[] rowFlags;
		private CellGrid previous;
		private CellGrid next;
		private double left;
		private double right;
		private CellState layout;
		private DynamicArray2D<GridCell<Area.CellPlacement>> topEdges;
		private DynamicArray2D<GridCell<Area.CellPlacement>> bottomEdges;

		#endregion

		#region Constructors

		public CellGrid(TablePosition position)
		{
			// The first dimension covers the body rows from the position's RowIndex onward and
			// becomes the column count; RowIndex becomes the offset that the indexer subtracts.
			this.cells = new DynamicArray2D<GridCell<Area>>(position.Table.BodyRows - position.RowIndex, position.Table.ColumnCount, false);
			this.columnCount = this.cells.Rows;
			this.firstColumn = position.RowIndex;
			this.widths = new List<double>();
			this.rowFlags = new bool[position.Table.ColumnCount];
		}

		public CellGrid(CellGrid src, int firstColumn)
		{
			// Covers the source's range from the new firstColumn to its end. Example: a source
			// with firstColumn 2 and columnCount 5 covers indices 2–6, so a new firstColumn of 4
			// gives a first dimension of 3 entries.
			this.cells = new DynamicArray2D<GridCell<Area>>(src.firstColumn + src.columnCount - firstColumn, src.RowCount, false);
			this.columnCount = this.cells.Rows;
			this.firstColumn = firstColumn;
			// Widths start empty; AddWidth must refill them in index order for GetWidth to line
			// up.
			this.widths = new List<double>(this.columnCount);
			this.rowFlags = new bool[src.RowCount];
			this.previous = src.Previous;
			this.next = src.next;
			this.left = src.Left;
			this.right = src.Right;
			this.topEdges = src.TopEdges;
			this.bottomEdges = src.BottomEdges;
			this.layout = src.Layout;
		}

		/// <summary>
		/// This constructor does not allocate rowFlags, so RowFlags returns null for such grids.
		/// </summary>
		public CellGrid(int rows, int columns)
		{
			this.cells = new DynamicArray2D<GridCell<Area>>(rows, columns, false);
			this.columnCount = this.cells.Rows;
			this.firstColumn = 0;
			this.widths = new List<double>(this.columnCount);
		}

		#endregion

		public override IEnumerator<Area> GetEnumerator()
		{
			// Passing columnCount bounds the walk, so lowering ColumnCount hides the trailing
			// first-index entries from enumeration without clearing them.
			return new GridEnumerator(this.cells, this.firstColumn, this.columnCount);
		}

		public GridCell<Area> this[int index, int column]
		{
			get
			{
				// Only the first index is shifted by firstColumn; the second index is used as
				// given.
				return this.cells[index - this.firstColumn, column];
			}
			set
			{
				this.cells[index - this.firstColumn, column] = value;
			}
		}

		public int FirstColumn
		{
			get
			{
				return this.firstColumn;
			}
		}

		public int RowCount
		{
			get
			{
				return this.cells.Columns;
			}
		}

		public int ColumnCount
		{
			get
			{
				return this.columnCount;
			}
			internal set
			{
				this.columnCount = value;
			}
		}

		internal void ClearColumn(int index)
		{
			// Nulls every slot at this first index; the enumerator skips null slots, so the
			// cleared entries drop out of enumeration.
			for (int column = 0; column < this.cells.Columns; ++column)
			{
				this.cells[index - this.firstColumn, column] = null;
			}
		}

		public bool IsLocked
		{
			get
			{
				return isLocked;
			}
			set
			{
				isLocked = value;
			}
		}

		public bool[] RowFlags
		{
			get
			{
				return rowFlags;
			}
		}

		internal CellGrid Previous
		{
			get
			{
				return previous;
			}
			set
			{
				previous = value;
			}
		}

		internal CellGrid Next
		{
			get
			{
				return next;
			}
			set
			{
				next = value;
			}
		}

		internal double Left
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}

		internal double Right
		{
			get
			{
				return right;
			}
			set
			{
				right = value;
			}
		}

		internal CellState Layout
		{
			get
			{
				return layout;
			}
			set
			{
				layout = value;
			}
		}

		internal DynamicArray2D<GridCell<Area.CellPlacement>> TopEdges
		{
			get
			{
				return topEdges;
			}
			set
			{
				topEdges = value;
			}
		}

		internal DynamicArray2D<GridCell<Area.CellPlacement>> BottomEdges
		{
			get
			{
				return bottomEdges;
			}
			set
			{
				bottomEdges = value;
			}
		}

		public double GetWidth(int index)
		{
			// Widths are stored from firstColumn onward. An index past the last added width throws
			// with a table-break message, and an index below firstColumn fails in the List
			// indexer.
			if (index - firstColumn >= widths.Count)
			{
				throw new IndexOutOfRangeException("Table break error.");
			}
			return widths[index - firstColumn];
		}

		public void AddWidth(double width)
		{
			widths.Add(width);
		}

		public void SetWidth(int index, double width)
		{
			widths[index - firstColumn] = width;
		}

		public int WidthCount
		{
			get
			{
				return widths.Count;
			}
		}

		public override string ToString()
		{
			// Prints columnCount, the size of the second dimension and the first index, for
			// example "3x4 : 2".
			return string.Format("{0}x{1} : {2}", columnCount, cells.Columns, firstColumn);
		}

		private class GridEnumerator: IEnumerator<Area>, IEnumerable<Area>
		{
			private DynamicArray2D<GridCell<Area>> cells;
			private readonly int count;
			private readonly int start;
			private int row;
			private int column;

			public GridEnumerator(DynamicArray2D<GridCell<Area>> cells, int start, int count)
			{
				this.cells = cells;
				this.count = count;
				this.start = start;

				this.row = this.start;
				this.column = -1;
			}

			public void Dispose()
			{
				// Once disposed, the enumerator no longer holds the array and cannot be moved
				// again.
				this.cells = null;
			}

			public bool MoveNext()
			{
				// Column starts at -1, so the first increment lands on 0. Reaching the second
				// dimension's size moves on to the next first index and resets the column, until
				// count first-index entries are used up. The loop stops with true at each non-null
				// slot.
				while (this.row - this.start < this.count)
				{
					this.column++;
					if (this.column == this.cells.Columns)
					{
						this.row++;
						this.column = -1;
					}
					else if (this.cells[this.row - this.start, this.column] != null)
					{
						return true;
					}
				}
				return false;
			}

			public void Reset()
			{
				this.row = this.start;
				this.column = -1;
			}

			public Area Current
			{
				get
				{
					return this.cells[this.row - this.start, this.column].Content;
				}
			}

			object IEnumerator.Current
			{
				get
				{
					return this.cells[this.row - this.start, this.column].Content;
				}
			}

			/// <summary>
			/// The enumerator also acts as its own enumerable and returns itself rather than a
			/// fresh instance.
			/// </summary>
			IEnumerator<Area> IEnumerable<Area>.GetEnumerator()
			{
				return this;
			}

			IEnumerator IEnumerable.GetEnumerator()
			{
				return this;
			}
		}
	}
}
