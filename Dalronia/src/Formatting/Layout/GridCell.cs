/*
 * Records one cell's content with its column and row range, plus an offset, extent and alignment
 * that can be changed after construction.
 */
namespace Dalronia.Formatting.Layout
{
	using Dalronia.Collections;
	using Dalronia.Formatting;
	using Dalronia.Formatting.Contents;

	internal class GridCell<T>
	{
		
		/// <summary>
		/// Parameters run column, endColumn, row, endRow. Alignment always starts at Top and extent
		/// at zero.
		/// </summary>
		public GridCell(int column, int endColumn, int row, int endRow, T content, double offset)
		{
			this.column = column;
			this.endColumn = endColumn;
			this.endRow = endRow;
			this.row = row;
			this.content = content;
			this.offset = offset;
			this.alignment = VerticalAlign.Top;
		}

		/// <summary>
		/// Leaves Offset as NaN until a caller sets it.
		/// </summary>
		public GridCell(int column, int endColumn, int row, int endRow, T content)
			: this(column, endColumn, row, endRow, content, double.NaN)
		{
		}

		public int Column
		{
			get
			{
				return this.column;
			}
		}

		public int EndColumn
		{
			get
			{
				return this.endColumn;
			}
		}

		public int EndRow
		{
			get
			{
				return this.endRow;
			}
			set
			{
				this.endRow = value;
			}
		}

		public int Row
		{
			get
			{
				return this.row;
			}
			set
			{
				this.row = value;
			}
		}

		public T Content
		{
			get
			{
				return this.content;
			}
		}

		public double Offset
		{
			get
			{
				return this.offset;
			}
			set
			{
				this.offset = value;
			}
		}

		public double Extent
		{
			get
			{
				return this.extent;
			}
			set
			{
				this.extent = value;
			}
		}

		public VerticalAlign Alignment
		{
			get
			{
				return this.alignment;
			}
			set
			{
				this.alignment = value;
			}
		}

		public override string ToString()
		{
			// Prints the start and end as column:row pairs, for example "(1:0, 2:3)".
			return string.Format("({0}:{1}, {2}:{3})", this.column, this.row, this.endColumn, this.endRow);
		}
		/// <summary>
		/// Columns are fixed at construction while rows can be reassigned, so only a placed cell's
		/// row range can change.
		/// </summary>
		private readonly int column, endColumn;
		private int endRow, row;
		private readonly T content;
		private double offset;
		private double extent;
		private VerticalAlign alignment;
	}
}
