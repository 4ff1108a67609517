/*
 * Manages one block of grid columns in the Controller's TaxGrid. On construction it inserts a
 * zero-width left dummy, a zero-width right dummy and one column per TaxGridColumnDefinition,
 * placed relative to another block or at the end of the grid. It then routes UI elements into its
 * own columns by their attached column name, moves or respans them, and switches all its columns
 * together between Visible, Collapsed and Hidden by maximizing or minimizing them. The left dummy
 * and the splitter column are the anchors another block is inserted before or after. Destroy takes
 * its columns out of the grid, after which the column lookups throw.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Windows;
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.WpfControls.Properties;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class ColumnBlock
    {
        private const string DUMMY_LEFT_COL_NAME = "DUMMY_LEFT";

        private const String DUMMY_RIGHT_COL_NAME = "DUMMY_RIGHT";

        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ColumnBlock));

        private readonly Controller controller;

        /// <summary>
        /// Column whose definition has IsMinimizeColumn; it is kept out of columnNameToColumn and
        /// reached only through the special cases in AddControl and OverTakeControl. It stays null
        /// if no definition has that flag, and holds the last one if several do.
        /// </summary>
        private TaxGridColumn minimizedColumn;

        private TaxGridColumn dummyLeft;

        private TaxGridColumn dummyRight;

        /// <summary>
        /// Sits right after dummyRight; a block created after this one puts its own dummyLeft after
        /// this column. Null when no definition is a splitter.
        /// </summary>
        private TaxGridColumn splitterColumn;

        /// <summary>
        /// Holds every created column except the minimize column, splitter included, keyed by
        /// ColumnName; a duplicate name makes the Add in InitializeRealColumns throw
        /// ArgumentException.
        /// </summary>
        private readonly Dictionary<String, TaxGridColumn> columnNameToColumn = new Dictionary<String, TaxGridColumn>(StringComparer.Ordinal);

        /// <summary>
        /// Set by Destroy; only GetLastColumn, GetFirstColumn and TryGetColumn check it.
        /// </summary>
        private bool isDestroyed;

        public ColumnBlock(Controller controller, ColumnBlock referenceBlock, bool insertAfterReference, BlockState state)
        {
            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            this.controller = controller;

            // The dummies must exist before Initialize, which inserts them and chains the real
            // columns after dummyLeft.
            this.CreateDummyColumns();
            this.Initialize(referenceBlock, insertAfterReference);

            // Set last so the maximize and minimize calls act on columns already in the grid. If
            // state equals the field's default (BlockState's zero value), the setter returns early
            // and the columns keep the sizes InitializeRealColumns gave them.
            this.State = state;
        }

        private BlockState blockState;

        public BlockState State
        {
            get
            {
                return this.blockState;
            }

            private set
            {
                if (value == this.blockState)
                {
                    return;
                }

                this.blockState = value;
                this.SetColumnBlockState();
            }
        }

        public void AddControl(UIElement element, bool addAsOverlay = false)
        {
            string rowName = TaxGrid.GetRowName(element);
            TaxGridRow row;
            // Elements whose row the Controller doesn't know, or whose column is neither in this
            // block's dictionary nor its minimize column, are ignored.
            if (this.controller.TryGetRow(rowName, out row))
            {
                string columnName = TaxGrid.GetColumnName(element);
                TaxGridColumn column;
                if (!this.columnNameToColumn.TryGetValue(columnName, out column))
                {
                    //Special treatment for the minimize column
                    if (!((column = this.minimizedColumn) != null && columnName == column.Definition.ColumnName))
                    {
                        return;
                    }
                }

                String spanToColumnName = TaxGrid.GetColumnSpanTo(element);
                TaxGridColumn spanToColumn = null;
                if (!String.IsNullOrEmpty(spanToColumnName))
                {
                    // A span target not in columnNameToColumn, the minimize column included,
                    // leaves spanToColumn null, the same as no span.
                    this.columnNameToColumn.TryGetValue(spanToColumnName, out spanToColumn);
                }

                String spanToRowName = TaxGrid.GetRowSpanTo(element);
                TaxGridRow spanToRow = null;
                if (!String.IsNullOrEmpty(spanToRowName))
                {
                    this.controller.TryGetRow(spanToRowName, out spanToRow);
                }

                // Overlay elements take the other branch, where the cast to FrameworkElement
                // throws InvalidCastException for any other UIElement.
                if (!addAsOverlay)
                {
                    this.controller.TaxGrid.AddControl(element, row, column, spanToColumn, spanToRow);
                }
                else
                {
                    //Only add OverlayElements of type FrameworkElement
                    this.controller.TaxGrid.AddOverlayElement((FrameworkElement)element, row, column, spanToColumn, spanToRow);
                }
            }
        }

        public void OverTakeControl(UIElement element)
        {
            // Moves an element already in the grid into this block's column of the same name; a
            // missing or unknown name leaves it where it is.
            string columnName = TaxGrid.GetColumnName(element);
            if (String.IsNullOrEmpty(columnName))
            {
                return;
            }

            TaxGridColumn column;
            if (!this.columnNameToColumn.TryGetValue(columnName, out column))
            {
                //Special treatment for the minimize column
                if (!((column = this.minimizedColumn) != null && columnName == column.Definition.ColumnName))
                {
                    return;
                }
            }

            this.controller.TaxGrid.MoveControlToColumn(element, column);
        }

        public void OverTakeInDummyLeftColumn(UIElement element)
        {
            // Parks the element in a column whose definition has MaxWidth 0.
            this.controller.TaxGrid.MoveControlToColumn(element, this.dummyLeft);
        }

        public void SetSpanning(UIElement element, String columnName)
        {
            TaxGridColumn column;
            if (this.columnNameToColumn.TryGetValue(columnName, out column))
            {
                this.controller.TaxGrid.ChangeControlSpan(element, column);
            }
        }

        public void SpanToDummyRightColumn(UIElement element)
        {
            // Stretches the element's span up to the right dummy, which sits after all of this
            // block's non-splitter columns.
            this.controller.TaxGrid.ChangeControlSpan(element, this.dummyRight);
        }

        public void Destroy()
        {
            // A splitter that isn't the minimize column is in columnNameToColumn and is removed by
            // the loop below.
            if (this.minimizedColumn != null) this.controller.TaxGrid.RemoveColumn(this.minimizedColumn);
            this.controller.TaxGrid.RemoveColumn(this.dummyLeft);
            this.controller.TaxGrid.RemoveColumn(this.dummyRight);
            foreach (TaxGridColumn column in this.columnNameToColumn.Values)
            {
                this.controller.TaxGrid.RemoveColumn(column);
            }

            this.columnNameToColumn.Clear();
            this.isDestroyed = true;
        }

        internal TaxGridColumn GetLastColumn(Boolean withSplitter = false)
        {
            if (this.isDestroyed)
            {
                throw new InvalidOperationException("TaxGridColumn destroyed");
            }

            if (!withSplitter)
            {
                // Last follows the dictionary's enumeration order; with a predicate it throws
                // InvalidOperationException when the block has no non-splitter column.
                return this.columnNameToColumn.Values.Last(c => !c.Definition.IsSplitterColumn);
            }

            return this.columnNameToColumn.Values.Last();
        }

        internal TaxGridColumn GetFirstColumn()
        {
            if (this.isDestroyed)
            {
                throw new InvalidOperationException("TaxGridColumn destroyed");
            }

            // First throws InvalidOperationException when the block holds no columns.
            return this.columnNameToColumn.Values.First();
        }

        internal bool TryGetColumn(String columnName, out TaxGridColumn column)
        {
            if (this.isDestroyed)
            {
                throw new InvalidOperationException("TaxGridColumn destroyed");
            }

            return this.columnNameToColumn.TryGetValue(columnName, out column);
        }

        private void CreateDummyColumns()
        {
            // Create two hidden columns which are used to ensure that at least
            // one column is always visible. This makes sure that the splitter 
            // column is always visible.

            TaxGridColumnDefinition leftColDef = new TaxGridColumnDefinition { MaxWidth = 0, ColumnName = DUMMY_LEFT_COL_NAME };
            dummyLeft = new TaxGridColumn(leftColDef);

            TaxGridColumnDefinition rightColDef = new TaxGridColumnDefinition { MaxWidth = 0, ColumnName = DUMMY_RIGHT_COL_NAME };
            dummyRight = new TaxGridColumn(rightColDef);
        }

        private void Initialize(ColumnBlock referenceBlock, bool isRight)
        {
            TaxGridColumn referenceColumn = null;

            // With isRight the new block starts after the reference block's splitter; otherwise it
            // starts before the reference's left dummy, that is, before the whole reference block.
            // No reference, or a reference without a splitter on a right insert, appends to the
            // end of the grid.
            if (referenceBlock != null)
            {
                // block created from referenceBlock
                referenceColumn = isRight ? referenceBlock.splitterColumn : referenceBlock.dummyLeft;
            }

            if (referenceColumn != null && isRight)
            {
                this.controller.TaxGrid.InsertColumnAfter(referenceColumn, dummyLeft);
            }
            else if (referenceColumn != null)
            {
                this.controller.TaxGrid.InsertColumnBefore(referenceColumn, dummyLeft);
            }
            else
            {
                this.controller.TaxGrid.AddColumn(dummyLeft);
            }

            // reference for next tax books block
            referenceColumn = dummyLeft;

            // Real columns are then inserted one after another starting at dummyLeft, so they end
            // up between the two dummies.
            controller.TaxGrid.InsertColumnAfter(referenceColumn, dummyRight);

            InitializeRealColumns(referenceColumn);
        }

        private void InitializeRealColumns(TaxGridColumn referenceColumn)
        {
            // Builds the layout dummyLeft, real columns in definition order, dummyRight, then the
            // splitter: each non-splitter goes after the previous one and each splitter directly
            // after dummyRight. For definitions A, S (splitter), B the grid reads DUMMY_LEFT, A,
            // B, DUMMY_RIGHT, S.
            foreach (TaxGridColumnDefinition colDef in this.controller.TaxGrid.ColumnDefinitions)
            {
                TaxGridColumn column = new TaxGridColumn(colDef);
                if (column.Definition.IsSplitterColumn)
                {
                    // Insert splitter column
                    this.controller.TaxGrid.InsertColumnAfter(this.dummyRight, column);
                    this.splitterColumn = column;
                }
                else
                {
                    this.controller.TaxGrid.InsertColumnAfter(referenceColumn, column);
                    referenceColumn = column;
                }

                if (column.Definition.IsDefaultMinimized)
                {
                    controller.TaxGrid.MinimizeColumn(column);
                }

                // The minimize column starts minimized even without IsDefaultMinimized; the
                // IsMinimized check skips a second minimize when both flags are set.
                if (column.Definition.IsMinimizeColumn)
                {
                    this.minimizedColumn = column;
                    if (!column.IsMinimized)
                    {
                        controller.TaxGrid.MinimizeColumn(column);
                    }
                }
                else
                {
                    this.columnNameToColumn.Add(colDef.ColumnName, column);
                }
            }
        }

        private void SetColumnBlockState()
        {
            // Visible shows every column except the minimize column, Collapsed minimizes the real
            // columns and shows the minimize column in their place, and Hidden minimizes all of
            // them. The dummy columns are never touched here.
            switch (this.State)
            {
                case BlockState.Visible:
                    foreach (KeyValuePair<string, TaxGridColumn> pair in columnNameToColumn)
                    {
                        this.controller.TaxGrid.MaximizeColumn(pair.Value);
                    }

                    this.controller.TaxGrid.MaximizeColumn(this.splitterColumn);
                    this.controller.TaxGrid.MinimizeColumn(minimizedColumn);
                    break;
                case BlockState.Collapsed:
                    foreach (KeyValuePair<string, TaxGridColumn> pair in columnNameToColumn)
                    {
                        this.controller.TaxGrid.MinimizeColumn(pair.Value);
                    }

                    // The splitter is in columnNameToColumn too, so this call after the loop
                    // overrides the minimize it just received.
                    this.controller.TaxGrid.MaximizeColumn(this.splitterColumn);
                    this.controller.TaxGrid.MaximizeColumn(minimizedColumn);
                    break;
                case BlockState.Hidden:
                    foreach (KeyValuePair<string, TaxGridColumn> pair in columnNameToColumn)
                    {
                        this.controller.TaxGrid.MinimizeColumn(pair.Value);
                    }

                    this.controller.TaxGrid.MinimizeColumn(this.splitterColumn);
                    this.controller.TaxGrid.MinimizeColumn(minimizedColumn);
                    break;
                default:
                    // Any other enum value fails with the localized message rather than leaving
                    // the columns in a mixed state.
                    throw new NotImplementedException(String.Format(CultureInfo.CurrentCulture, Resources.ExceptionTextBlockStateNotSupported, this.State));
            }
        }

        [Localizable(false)]
        internal void LogCurrentState()
        {
            // Returns at once unless debug logging is on, so the index and width lookups below
            // cost nothing otherwise.
            if (!Logger.IsDebugEnabled) return;

            List<KeyValuePair<int, TaxGridColumn>> columnKeyValuePairs = new List<KeyValuePair<int, TaxGridColumn>>();

            foreach (TaxGridColumn col in columnNameToColumn.Values)
            {
                int indexOfCol = controller.TaxGrid.GetIndexOfColumn(col);
                columnKeyValuePairs.Add(new KeyValuePair<int, TaxGridColumn>(indexOfCol, col));
            }

            int indexOfMinimizeCol = controller.TaxGrid.GetIndexOfColumn(minimizedColumn);
            columnKeyValuePairs.Add(new KeyValuePair<int, TaxGridColumn>(indexOfMinimizeCol, minimizedColumn));

            int indexOfLeft = controller.TaxGrid.GetIndexOfColumn(dummyLeft);
            columnKeyValuePairs.Add(new KeyValuePair<int, TaxGridColumn>(indexOfLeft, dummyLeft));

            int indexOfRight = controller.TaxGrid.GetIndexOfColumn(dummyRight);
            columnKeyValuePairs.Add(new KeyValuePair<int, TaxGridColumn>(indexOfRight, dummyRight));

            StringBuilder strBdr = new StringBuilder();
            // Lines are sorted by grid index and read name_index_(width): index 7 prints as 007, a
            // width of 1234.5 as 1,234.5 and a width of 0 as 000.0.
            foreach (KeyValuePair<int, TaxGridColumn> col in columnKeyValuePairs.OrderBy(p => p.Key))
            {
                double width = controller.TaxGrid.GetActualWidth(col.Value);
                strBdr.AppendFormat(CultureInfo.InvariantCulture, "{0}_{1}_({2})", col.Value.Definition.ColumnName, col.Key.ToString("000", CultureInfo.InvariantCulture), width.ToString("#,000.0", CultureInfo.InvariantCulture));
                strBdr.AppendLine();
            }
            Logger.Debug(strBdr.ToString());
        }
    }
}
