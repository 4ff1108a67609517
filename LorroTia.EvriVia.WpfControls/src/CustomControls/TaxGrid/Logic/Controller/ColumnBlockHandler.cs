using System;
using System.Collections.Generic;
using System.Linq;
using LorroTia.EvriVia.Logging;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Manages the blocks of one level. A child handler either reuses a block its parent offers or
    /// asks the parent to build one, so a single block can appear in several handlers' lists.
    /// </summary>
    internal class ColumnBlockHandler
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ColumnBlockHandler));

        private readonly ColumnBlockHandler parent;

        private readonly Controller controller;

        private ColumnBlock activeBlock; //Only needed when no parent block is set, this block is to be created by the handler himself

        private bool isActiveBlockUsedByChild;

        private ColumnBlock parentActiveBlock; //Parent block, which is declared as the active block by the parent and must be used when no new block has to been built

        private bool isParentActiveBlockUsedByChild;

        private readonly List<ColumnBlock> blocks;

        public event EventHandler<EventArgs> ColumnBlockConstellationChanged;

        public event EventHandler<EventArgs> ChildBlocksInvalidated;

        public ColumnBlockHandler(Controller controller, ColumnBlockHandler parent)
        {
            blocks = new List<ColumnBlock>();

            if (controller == null)
            {
                throw new ArgumentNullException("controller");
            }

            this.parent = parent;
            this.controller = controller;

            if (this.parent != null)
            {
                this.parent.ChildBlocksInvalidated += ParentChildBlocksInvalidated;
            }
        }

        public void DestroySelfManagedBlocksForChildren(bool complete = false)
        {
            List<ColumnBlock> toDestroy;

            if (!complete)
            {
                // Without complete, the handler's own active block and the one the parent assigned
                // survive. Only extra blocks are destroyed.
                toDestroy = this.blocks.Where(p => p != this.activeBlock && p != this.parentActiveBlock).ToList();
            }
            else
            {
                toDestroy = this.blocks.ToList();
            }

            foreach (ColumnBlock block in toDestroy)
            {
                this.RequestDistroyColumnBlock(block);
                block.Destroy();
                this.blocks.Remove(block);
            }

            if (complete)
            {
                this.activeBlock = null;
                this.parentActiveBlock = null;
            }

            this.isActiveBlockUsedByChild = false;
            this.isParentActiveBlockUsedByChild = false;

            // Children clear all their state in response, because blocks they held may be gone.
            this.OnChildBlocksInvalidated();
        }

        public ColumnBlock GetActiveColumnBlock(BlockState state)
        {
            if (this.activeBlock == null)
            {
                ColumnBlock reference = null;
                var referenceRight = true;

                if (this.parent != null)
                {
                    // A hidden or collapsed block is placed before the parent's first block, but
                    // only while the parent's active block is still unclaimed. Otherwise it goes
                    // after the parent's last block.
                    if ((state == BlockState.Hidden || state == BlockState.Collapsed) && this.parent.isActiveBlockUsedByChild == false)
                    {
                        reference = this.parent.GetFirstBlock();
                        referenceRight = false;
                    }
                    else
                    {
                        reference = this.parent.GetLastBlock();
                    }
                }

                Boolean isUsedByParent;
                this.activeBlock = this.RequestNewColumnBlock(state, reference, referenceRight, out isUsedByParent);
            }

            return this.activeBlock;
        }

        public ColumnBlock GetFirstNonHiddenBlock()
        {
            return this.blocks.FirstOrDefault(p => p.State != BlockState.Hidden);
        }

        public ColumnBlock GetLastVisibleBlock()
        {
            return this.blocks.LastOrDefault(p => p.State == BlockState.Visible);
        }

        public ColumnBlock GetLastNotHiddenBlock()
        {
            return this.blocks.LastOrDefault(p => p.State != BlockState.Hidden);
        }

        private void ParentChildBlocksInvalidated(object sender, EventArgs e)
        {
            this.activeBlock = null;
            this.parentActiveBlock = null;
            this.isActiveBlockUsedByChild = false;
            this.isParentActiveBlockUsedByChild = false;

            blocks.Clear();
            this.OnChildBlocksInvalidated();
        }

        private void OnColumnBlockConstellationChanged()
        {
            if (ColumnBlockConstellationChanged != null)
                ColumnBlockConstellationChanged(this, new EventArgs());
        }

        private void OnChildBlocksInvalidated()
        {
            if (ChildBlocksInvalidated != null)
                ChildBlocksInvalidated(this, new EventArgs());
        }

        private ColumnBlock RequestNewColumnBlock(BlockState state, ColumnBlock reference, bool referenceRight, out Boolean isUsedByParent)
        {
            ColumnBlock result;
            // The own active block is reused at most once per invalidation, and only if its state
            // matches.
            if (this.activeBlock != null && !this.isActiveBlockUsedByChild && activeBlock.State == state)
            {
                // As the active block is SelfManagedByParent, we have the chance to take it instead of the next block from the parent
                result = this.activeBlock;
                isUsedByParent = true;
                this.isActiveBlockUsedByChild = true;
            }
            else if (this.parentActiveBlock != null && this.parentActiveBlock != this.activeBlock && !this.isParentActiveBlockUsedByChild && parentActiveBlock.State == state)
            {
                // The parent declared a specific block as his active one. Thus, we can take is if it has the desired state and is not been taken already.
                result = this.parentActiveBlock;
                isUsedByParent = true;
                this.isParentActiveBlockUsedByChild = true;
            }
            else
            {
                result = this.CreateNowColumnBlock(state, reference, referenceRight, out isUsedByParent);
            }

            return result;
        }

        private ColumnBlock CreateNowColumnBlock(BlockState state, ColumnBlock reference, bool referenceRight, out bool isUsedByParent)
        {
            ColumnBlock result;

            if (this.parent == null)
            {
                result = new ColumnBlock(this.controller, reference, referenceRight, state);
                isUsedByParent = false;
            }
            else
            {
                // Requests go up the chain, so the root handler is the only one that constructs a
                // ColumnBlock.
                result = this.parent.RequestNewColumnBlock(state, reference, referenceRight, out isUsedByParent);

                if (isUsedByParent)
                {
                    this.parentActiveBlock = result;
                }
            }

            // IndexOf returns -1 for a missing or null reference, which becomes 0 here, so the
            // check below sends a right insert to the end and the clamp sends a left insert to the
            // front. For a reference at index 2, right inserts at 3 and left at 2.
            int indxOfRef = this.blocks.IndexOf(reference);
            ++indxOfRef; //insert after ref, ref+1
            if (indxOfRef == 0 && referenceRight)
            {
                indxOfRef = this.blocks.Count; //insert at end
            }

            if (!referenceRight)
            {
                --indxOfRef; //insert before ref, ref-1
            }

            if (indxOfRef < 0)
            {
                // Clamps the left-insert case of an unknown reference to the front.
                indxOfRef = 0; //insert at first, index 0=null
            }

            blocks.Insert(indxOfRef, result);
            this.OnColumnBlockConstellationChanged();
            return result;
        }

        private void RequestDistroyColumnBlock(ColumnBlock block)
        {
            if (this.parent != null)
            {
                // The block is removed from every ancestor list as well as this one.
                this.parent.RequestDistroyColumnBlock(block);
            }

            blocks.Remove(block);
        }

        private ColumnBlock GetLastBlock()
        {
            return blocks.LastOrDefault();
        }

        private ColumnBlock GetFirstBlock()
        {
            return blocks.FirstOrDefault();
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity")]
        public void LogCurrentState()
        {
            if (!Logger.IsDebugEnabled) return;
        }
    }
}
