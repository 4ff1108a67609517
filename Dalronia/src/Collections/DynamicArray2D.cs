/*
 * Keeps a rectangular two-dimensional array that can enlarge itself when a write lands past its
 * current size, while a read past it simply yields the default value. The indexer's setter asks
 * CheckBounds which dimensions are in range and, for any that are not, calls Grow, which allocates
 * a larger array and copies every old cell to the same row and column. Rows and Columns are always
 * read from the current array's bounds, so they change after each growth.
 */
using System;

namespace Dalronia.Collections
{
    internal class DynamicArray2D<T>
    {
        #region Inner Data

        private T[,] array;                     // array itself
        /// <summary>
        /// When false, any write outside the current size throws InvalidOperationException instead
        /// of growing the array.
        /// </summary>
        private readonly bool canGrow;                // permission to grow array if requested element is out of bounds

        #endregion


        #region Constructors

        public DynamicArray2D(int rows, int columns, bool canGrow)
        {
            this.array = new T[rows, columns];
            this.canGrow = canGrow;
        }

        public DynamicArray2D(int rows, int columns) : this(rows, columns, true) { }
        public DynamicArray2D() : this(2, 2) { }

        private void Grow(int rows, int columns)
        {
            if (!canGrow) throw new InvalidOperationException("DynamicArray2D couldn't grow");

            // Cells keep their row and column in the new array; the added cells start at
            // default(T).
            T[,] newArray = new T[rows, columns];

            int oldRows = Rows;
            int oldCols = Columns;

            for (int k = 0; k < oldRows; k++)
                for (int l = 0; l < oldCols; l++)
                    newArray[k, l] = array[k, l];

            array = newArray;
        }

        #endregion

        #region Routines

        private void CheckBounds(int row, int column, out bool rowInBounds, out bool columnInBounds)
        {
            // Only the upper side is checked: an index counts as in bounds when it is no greater
            // than the last index of that dimension.
            rowInBounds = (row <= array.GetUpperBound(0));
            columnInBounds = (column <= array.GetUpperBound(1));
        }


        public T this[int row, int column]
        {
            get
            {
                bool rowsInBox;
                bool colsInBox;

                CheckBounds(row, column, out rowsInBox, out colsInBox);

                // Reading outside the current size returns default(T) and never grows the array.
                if (!rowsInBox || !colsInBox)
                    return default(T);
                else
                    return array[row, column];
            }
            set
            {
                bool rowsInBox;
                bool colsInBox;

                CheckBounds(row, column, out rowsInBox, out colsInBox);

                // Only the out-of-range dimension changes, to twice the requested index: writing
                // [5,1] into a 2x2 array grows it to 10x2, keeping its 2 columns.
                if (!rowsInBox || !colsInBox)
                    Grow(rowsInBox ? Rows : row << 1, colsInBox ? Columns : column << 1);

                array[row, column] = value;
            }
        }


        public int Columns
        {
            get
            {
                return (array.GetUpperBound(1) + 1);
            }
        }

        public int Rows
        {
            get
            {
                return (array.GetUpperBound(0) + 1);
            }
        }

        #endregion

        public override string ToString()
        {
            return string.Format("{0}x{1}", Rows, Columns);
        }
    }
}
