using System;
using System.Collections.Generic;
using System.Linq;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Gives access to different dynamic row blocks of one dynamic content style.
    /// Also maintains the currently used row blocks.
    /// </summary>
    internal class DynamicRowBlockHandler
    {
        /// <summary>
        /// The nested row that is the source of the dynamic rows
        /// to allign the new ones.
        /// </summary>
        private readonly TaxGridRow nestedRow;
        /// <summary>
        /// The row above the associated dynamic block.
        /// </summary>
        private readonly TaxGridRow aboveBlockRow;
        /// <summary>
        /// The content style that defines the dynamic row blocks.
        /// </summary>
        private readonly ContentStyleDefinition contentStyle;
        /// <summary>
        /// The current dynamic row blocks of type DynamicRowBlock.
        /// </summary>
        private readonly List<DynamicRowBlock> dynamicRowBlocks;
        /// <summary>
        /// The current maximum index of the dynamic row blocks.
        /// </summary>
        private int maxIndex;
        /// <summary>
        /// The controller reference.
        /// </summary>
        private readonly Controller controller;
        /// <summary>
        /// The rows are dynamic recurring, this is why we need an uptop parent report row to check
        /// the collapse state up on.
        /// </summary>
        private readonly TaxGridRowDefinition parentRow;
        /// <summary>
        /// The parent dynamicrowblock.
        /// </summary>
        private readonly DynamicRowBlock pareDynamicRowBlock;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicRowBlockHandler"/> class.
        /// </summary>
        /// <param name="nestedRow">The nested row that is the source of the dynamic rows to allign the new ones.</param>
        /// <param name="aboveBlockRow">The row above the associated dynamic block.</param>
        /// <param name="dynStyle">The content style that defines the dynamic row blocks.</param>
        /// <param name="controller">The controller reference.</param>
        /// <param name="parent">The parent row definition.</param>
        /// <param name="pareDynamicRowBlock">The parent dynamic row block.</param>
        public DynamicRowBlockHandler(TaxGridRow nestedRow, TaxGridRow aboveBlockRow, ContentStyleDefinition dynStyle, Controller controller, TaxGridRowDefinition parent, DynamicRowBlock pareDynamicRowBlock)
        {
            dynamicRowBlocks = new List<DynamicRowBlock>();
            this.nestedRow = nestedRow;
            this.aboveBlockRow = aboveBlockRow;
            contentStyle = dynStyle;
            this.controller = controller;
            parentRow = parent;
            this.pareDynamicRowBlock = pareDynamicRowBlock;
        }

        /// <summary>
        /// Requests a new dynamic row block.
        /// </summary>
        /// <param name="index">The row index.</param>
        /// <returns>Returns the new dynamic row block.</returns>
        public DynamicRowBlock RequestNewRowBlock(int index)
        {
            if (index >= dynamicRowBlocks.Count)
            {
                // Only one block is added per call, so callers must request indices in order from
                // 0 upward; skipping an index throws below.
                AddDynamicRowBlock();
            }
            // Records the highest index still in use so DeleteUnusedBlocks can drop the rest.
            maxIndex = Math.Max(index, maxIndex);
            return dynamicRowBlocks[index];
        }

        /// <summary>
        /// Reset the next call to delete unused dynamic row blocks.
        /// </summary>
        public void RequestReleaseUsedBlocks()
        {
            // With -1, a DeleteUnusedBlocks before any new request removes every block.
            maxIndex = -1;
        }

        /// <summary>
        /// Deletes all unused dynamic row blocks.
        /// </summary>
        public void DeleteUnusedBlocks()
        {
            List<DynamicRowBlock> rowBlocksToDelete = new List<DynamicRowBlock>();
            // Blocks above maxIndex are collected first so the list is not changed while it is
            // read.
            for (int i = maxIndex + 1; i < dynamicRowBlocks.Count; i++)
            {
                rowBlocksToDelete.Add(dynamicRowBlocks[i]);
            }
            foreach (DynamicRowBlock b in rowBlocksToDelete)
            {
                b.Destroy();
                dynamicRowBlocks.Remove(b);
            }
        }

        /// <summary>
        /// Tries to get a row based on its name.
        /// </summary>
        /// <param name="rowName">The row to find.</param>
        /// <param name="row">The found row.</param>
        /// <returns>True if a row was found.</returns>
        public bool TryGetRow(string rowName, out TaxGridRow row)
        {
            foreach (DynamicRowBlock rowBlock in dynamicRowBlocks)
            {
                if (rowBlock.TryGetRow(rowName, out row))
                {
                    return true;
                }
            }
            row = null;
            return false;
        }

        /// <summary>
        /// Adds a new instance to the dynamic row blocks.
        /// </summary>
        private void AddDynamicRowBlock()
        {
            // Each new block goes below the last row of the previous block, or below aboveBlockRow
            // for the first one.
            DynamicRowBlock lastRowBlock = GetLastRowBlock();
            TaxGridRow row;
            if (lastRowBlock != null)
            {
                row = lastRowBlock.GetLastRow();
            }
            else
            {
                row = aboveBlockRow;
                if (row == null)
                {
                    // When there is no row above, the row named as the nested row's parent is
                    // used; if not found, row stays null.
                    controller.TryGetRow(nestedRow.Definition.Parent, out row);
                }
            }
            // The current count becomes the block's row number, so the header counter matches its
            // position.
            DynamicRowBlock block = new DynamicRowBlock(row, contentStyle, controller, parentRow, dynamicRowBlocks.Count, pareDynamicRowBlock);
            dynamicRowBlocks.Add(block);
        }

        /// <summary>
        /// Gets the last row block.
        /// </summary>
        /// <returns>Returns the last row block.</returns>
        private DynamicRowBlock GetLastRowBlock()
        {
            return dynamicRowBlocks.LastOrDefault();
        }
    }
}
