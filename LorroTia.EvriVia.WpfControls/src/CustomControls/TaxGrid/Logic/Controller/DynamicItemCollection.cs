using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Represents a collection that is based on the content of an INotifyCollectionChanged object
    /// that can contain childs that that may change.
    /// </summary>
    internal class DynamicItemCollection
    {
        /// <summary>
        /// The unique name that is added to the row name of a recourring dynamic row 
        /// if "use parents name + unique name" was selected.
        /// </summary>
        private readonly string rowName;
        /// <summary>
        /// The active column block the rows should be attached to.
        /// </summary>
        private ColumnBlock columnBlock;
        /// <summary>
        /// The controller reference.
        /// </summary>
        private readonly Controller controller;
        /// <summary>
        /// The related item block.
        /// </summary>
        private readonly ItemBlock itemBlock;
        /// <summary>
        /// The content style definition that defines the dynamic rows.
        /// </summary>
        private readonly ContentStyleDefinition contentStyle;
        /// <summary>
        /// The current items of the dynamic item collection.
        /// </summary>
        private readonly List<DynamicItem> items = new List<DynamicItem>();

        /// <summary>
        /// The enumerable the items were built from; kept so Dispose can detach from the same
        /// instance that was subscribed to.
        /// </summary>
        private readonly IEnumerable source;

        /// <summary>
        /// Gets the children of dynamic items.
        /// </summary>
        public List<DynamicItemCollection> ChildrenDynamicItems { get; } = new List<DynamicItemCollection>();

        /// <summary>
        /// The source object each child collection was built from.
        /// </summary>
        private readonly Dictionary<DynamicItemCollection, object> childOwners = new Dictionary<DynamicItemCollection, object>();

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicItemCollection"/> class.
        /// </summary>
        /// <param name="rowName">
        /// The unique name that is added to the row name of a recourring dynamic row 
        /// if "use parents name + unique name" was selected.
        /// </param>
        /// <param name="objects">The object collection to parse dynamic rows from.</param>
        /// <param name="contentStyle">The content style that defines a single dynamic row.</param>
        /// <param name="columnBlock">The active column block the rows should be attached to.</param>
        /// <param name="controller">The controller reference.</param>
        /// <param name="itemBlock">The parents item block.</param>
        public DynamicItemCollection(string rowName, IEnumerable objects, ContentStyleDefinition contentStyle, ColumnBlock columnBlock, Controller controller, ItemBlock itemBlock)
        {
            this.rowName = rowName;
            this.contentStyle = contentStyle;
            this.columnBlock = columnBlock;
            this.controller = controller;
            this.itemBlock = itemBlock;

            source = objects;
            // Items are built before subscribing, so a change raised during construction is not
            // applied twice.
            Initialize(source);

            var incc = source as INotifyCollectionChanged;
            if (incc != null)
            {
                // This subscription keeps the collection alive as long as the source lives;
                // Dispose must be called to release it.
                incc.CollectionChanged += ObservableCollectionCollectionChanged;
            }
        }

        /// <summary>
        /// Gets the current dynamic items.
        /// </summary>
        public IList<DynamicItem> Items
        {
            get { return items; }
        }

        /// <summary>
        /// Raises when a rebuild of the item collection was requested.
        /// </summary>
        public event EventHandler RequestRebuild;

        /// <summary>
        /// Rebuilds the current items on the given column block position.
        /// </summary>
        /// <param name="activeBlock">The new column block position</param>
        public void RebuildItems(ColumnBlock activeBlock)
        {
            columnBlock = activeBlock;

            DynamicRowBlockHandler handler;
            // Without a handler for this row name nothing is moved, but child collections are
            // still rebuilt below.
            if (controller.TryGetDynamicRowHandler(rowName, out handler))
            {
                int i = 0;
                foreach (var item in items)
                {
                    item.ColumnBlock = activeBlock;
                    // Blocks are handed out by list position, so after an insert each item takes
                    // the block that matches its new index; item 0 gets block 0, item 1 block 1,
                    // and so on.
                    item.RowBlock = handler.RequestNewRowBlock(i++);
                    item.MoveControls();
                }
            }

            foreach (var childDynamicItems in ChildrenDynamicItems)
            {
                childDynamicItems.RebuildItems(activeBlock);
            }
        }

        /// <summary>
        /// Gets all controls that are used by the items of this collection.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<UIElement> GetUsedControls()
        {
            List<UIElement> ret = new List<UIElement>();
            foreach (DynamicItem item in items)
            {
                ret.AddRange(item.GetUsedControls());
            }
            foreach (var itemCollection in ChildrenDynamicItems)
            {
                ret.AddRange(itemCollection.GetUsedControls());
            }

            return ret;
        }

        /// <summary>
        /// Destroys all items and controls.
        /// </summary>
        public void Destroy()
        {
            foreach (DynamicItem dynamicItem in items)
            {
                dynamicItem.Destroy();
            }
            // Child collections are destroyed and then removed from ChildrenDynamicItems, so the
            // list is emptied as well.
            items.Clear();

            foreach (var dynamicItemCollection in ChildrenDynamicItems)
            {
                dynamicItemCollection.Destroy();
                // Detaches the child from its source so later changes there no longer reach a
                // destroyed collection.
                dynamicItemCollection.Dispose();
            }
            ChildrenDynamicItems.Clear();
            childOwners.Clear();
        }

        /// <summary>
        /// Disposes this member, removing any event handlers attached no longer required.
        /// </summary>
        public void Dispose()
        {
            var incc = source as INotifyCollectionChanged;
            if (incc != null)
            {
                incc.CollectionChanged -= ObservableCollectionCollectionChanged;
            }
        }

        /// <summary>
        /// Initializes the item collection with the dynamic source objects.
        /// </summary>
        /// <param name="objects"></param>
        private void Initialize(IEnumerable objects)
        {
            foreach (object taxGridItem in objects)
            {
                AddItem(taxGridItem);
            }
        }

        /// <summary>
        /// Adds an item to the collection.
        /// </summary>
        /// <param name="o">The dynamic object.</param>
        /// <param name="index">The index to add the object on.</param>
        private void AddItem(object o, int? index = null)
        {
            // The row block must exist first because its UniqueName becomes part of each child
            // collection's row name.
            DynamicRowBlock rowBlock = AddDynamicItem(o, index);
            if (rowBlock == null)
            {
                return;
            }
            //first child dynamic items will get only created if a static item exists.
            //the recursion starts at the single dynamic item!
            foreach (var childRow in contentStyle.RowDefinitions.Where(rd => rd.DynamicType != null).ToList())
            {
                // Each row definition with a DynamicType gets its own child collection built from
                // the nested items of this object; a null result creates no child.
                var childObject = ControllerHelper.GetTaxGridRowNestedItems(childRow, o);
                if (childObject != null)
                {
                    // SingleOrDefault throws if two content styles share the same ContentType, and
                    // returns null if none matches, in which case no child is made.
                    var style = controller.TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == childRow.DynamicType);
                    if (style != null && childObject != null)
                    {
                        // Row name plus the parent block's UniqueName keys the handler for this
                        // child, so each parent item's children get their own handler.
                        var childDynamicItem = new DynamicItemCollection(childRow.RowName + rowBlock.UniqueName, childObject, style, columnBlock, controller, itemBlock);
                        // A change in a nested collection is reported to the item block, not to
                        // this collection.
                        childDynamicItem.RequestRebuild += itemBlock.NewDynamicItemCollectionRequestRebuild;
                        ChildrenDynamicItems.Add(childDynamicItem);
                        childOwners.Add(childDynamicItem, o);
                    }
                }
            }
        }

        /// <summary>
        /// Adds a new dynamic item.
        /// </summary>
        /// <param name="o">The dynamic object to add.</param>
        /// <param name="index"></param>
        private DynamicRowBlock AddDynamicItem(object o, int? index)
        {
            DynamicRowBlock rowBlock = null;
            
            DynamicRowBlockHandler rbHandler;
            if (controller.TryGetDynamicRowHandler(rowName, out rbHandler))
            {
                // The block is requested at the current count, so even an insert in the middle
                // first gets the next free block; RebuildItems later reassigns blocks by position.
                rowBlock = rbHandler.RequestNewRowBlock(items.Count);
                var dynamicItem = new DynamicItem(o, contentStyle, columnBlock, controller, rowBlock);
                if (index.HasValue)
                {
                    // Throws if the index is past the end; the Add case only passes indices from
                    // the source event.
                    items.Insert(index.Value, dynamicItem);
                }
                else
                {
                    items.Add(dynamicItem);
                }

                var exDynRow = o as IExpandableDynamicRow;
                if (exDynRow != null)
                {
                    // Subscribed only when a row block was created; RemoveDynamicItem
                    // unsubscribes, but Destroy does not.
                    exDynRow.ExpandRequested += ExpandableDynamicRowExpandRequested;
                    exDynRow.CollapseRequested += ExpandableDynamicRowCollapseRequested;
                }
            }

            return rowBlock;
        }
        /// <summary>
        /// Fired when a item requests to get expanded.
        /// </summary>
        /// <param name="sender">The item sender</param>
        /// <param name="e">The event arguments.</param>
        private void ExpandableDynamicRowExpandRequested(object sender, EventArgs e)
        {
            // Matched by reference; SingleOrDefault throws if the same object appears twice in the
            // collection.
            DynamicItem item = items.SingleOrDefault(i => i.ItemObject == sender);
            if (item != null)
            {
                foreach (var row in item.RowBlock.GetRowsToExpand())
                {
                    // The category is toggled before IsCollapsed is set, so the controller acts on
                    // the row while it still has its old state.
                    controller.ToggleCategory(row, false);
                    row.IsCollapsed = false;
                }
            }
        }
        /// <summary>
        /// Fired when a item requests to get collapsed.
        /// </summary>
        /// <param name="sender">The item sender</param>
        /// <param name="e">The event arguments.</param>
        private void ExpandableDynamicRowCollapseRequested(object sender, EventArgs e)
        {
            DynamicItem item = items.SingleOrDefault(i => i.ItemObject == sender);
            if (item != null)
            {
                foreach (var row in item.RowBlock.GetRowsToExpand())
                {
                    controller.ToggleCategory(row, true);
                    row.IsCollapsed = true;
                }
            }
        }

        /// <summary>
        /// Removes a dynamic item.
        /// </summary>
        /// <param name="o">The dynamic object.</param>
        private void RemoveDynamicItem(object o)
        {
            // Single throws if the object is not found, for example when no row handler existed
            // and the item was never added.
            DynamicItem item = items.Single(i => i.ItemObject == o);
            item.Destroy();
            items.Remove(item);

            foreach (var child in ChildrenDynamicItems.Where(c => childOwners[c] == o).ToList())
            {
                child.Destroy();
                child.Dispose();
                child.RequestRebuild -= itemBlock.NewDynamicItemCollectionRequestRebuild;
                ChildrenDynamicItems.Remove(child);
                childOwners.Remove(child);
            }
            
            var exDynRow = o as IExpandableDynamicRow;
            if (exDynRow != null)
            {
                exDynRow.ExpandRequested -= ExpandableDynamicRowExpandRequested;
                exDynRow.CollapseRequested -= ExpandableDynamicRowCollapseRequested;
            }
        }

        /// <summary>
        /// Raises the rebuild event.
        /// </summary>
        private void OnRebuild()
        {
            RequestRebuild?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Updates the items after the source collection has changed.
        /// </summary>
        /// <param name="sender">The sender..</param>
        /// <param name="e">The event arguments.</param>
        private void ObservableCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    int? insertedAt = null;
                    // Only an index inside the current items counts as an insert; an index equal
                    // to the count is an append and needs no rebuild.
                    if (e.NewStartingIndex >= 0 && e.NewStartingIndex < items.Count)
                    {
                        insertedAt = e.NewStartingIndex;
                    }
                    int offset = 0;
                    foreach (object o in e.NewItems)
                    {
                        // Each new item is inserted after the previous one, keeping the event order;
                        // appends are added at the end.
                        AddItem(o, insertedAt + offset++);
                    }
                    if (insertedAt.HasValue)
                    {
                        // Rebuild is needed after an insert because the new item took the block at
                        // the end, not the one at its position.
                        RebuildItems(columnBlock);
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object o in e.OldItems)
                    {
                        RemoveDynamicItem(o);
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Reset destroys every item and child; no items are rebuilt from the source
                    // here.
                    Destroy();
                    break;
                default:
                    // Replace and Move are not handled and throw.
                    throw new NotImplementedException();
            }
            // Raised after every handled change so the owner can re-lay out rows.
            OnRebuild();
        }
    }
}
