/*
 * Builds and maintains a tree of blocks in the TaxGrid, one block per shown object. Each block
 * places its content style's template controls, its dynamic rows and one child block per nested
 * item. ShowObject builds a block and its whole subtree, and the root then lays out the entire
 * tree once. A collapse, an expand, a nested collection change or a dynamic rebuild request
 * bubbles up to the root through RefreshLayout. The root then runs ordered passes over the whole
 * tree: it computes active column blocks, releases dynamic row blocks, places controls, deletes
 * unused dynamic row blocks and resizes backgrounds. Column block handlers are chained from parent
 * to child, and a block counts as hidden whenever an ancestor's own state is collapsed or hidden.
 */
using LorroTia.EvriVia.Logging;
using LorroTia.EvriVia.Utilities;
using LorroTia.EvriVia.Utilities.Geometry;
using LorroTia.EvriVia.WpfControls.Commands;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class ItemBlock
    {
        private static readonly ILogger Logger = LogManager.GetLogger(typeof(ItemBlock));

        /// <summary>
        /// Null for the root block. A non-null parent routes every layout refresh to the root and
        /// lets an ancestor's collapsed or hidden state hide this block.
        /// </summary>
        private readonly ItemBlock parent;
        private readonly Controller controller;
        private readonly ContentStyleDefinition contentStyle;
        /// <summary>
        /// Built on the parent's handler, or on none for the root, so column blocks are chained
        /// along the tree. State changes and collection changes destroy the self-managed blocks on
        /// the parent's handler, or on this one for the root.
        /// </summary>
        private readonly ColumnBlockHandler columnBlockHandler;
        /// <summary>
        /// The raw state of this block alone; the State property adds hiding by ancestors.
        /// CanCollapseItemBlock, the visibility check after a removal and ShowDynamicRows read this
        /// field directly.
        /// </summary>
        private BlockState state;

        /// <summary>
        /// Controls this block added to the grid, background elements included.
        /// RemoveItemBlockControls removes each of them from the TaxGrid.
        /// </summary>
        private readonly List<UIElement> usedControls = new List<UIElement>();
        /// <summary>
        /// Expand-placeholder buttons, added as overlay controls and removed through
        /// RemoveOverlayElement instead of RemoveControl.
        /// </summary>
        private readonly List<UIElement> overlayElementControls = new List<UIElement>();
        private readonly List<UIElement> backgrounds = new List<UIElement>();
        private readonly List<ItemBlock> children = new List<ItemBlock>();
        /// <summary>
        /// Maps each nested item to its child block so that Remove and Reset notifications can find
        /// and destroy it. Items are the keys, so equal items collide.
        /// </summary>
        private readonly Dictionary<object, ItemBlock> childrenToBlocks = new Dictionary<object, ItemBlock>();
        /// <summary>
        /// Keyed by dynamic row name. Dictionary.Add throws when two dynamic row definitions share
        /// a name or a name is null.
        /// </summary>
        private readonly Dictionary<string, DynamicItemCollection> dynamicItemCollections = new Dictionary<string, DynamicItemCollection>();
        /// <summary>
        /// Collections this block subscribed to, kept so RemoveItemBlockControls can unsubscribe
        /// them and removed blocks stop reacting to changes.
        /// </summary>
        private readonly List<INotifyCollectionChanged> observedCollections = new List<INotifyCollectionChanged>();
            
        /// <summary>
        /// Both controller and content style are required; parent is left null only for the root.
        /// </summary>
        public ItemBlock(Controller controller, ContentStyleDefinition cs, ItemBlock parent = null)
        {
            if (controller == null) throw new ArgumentNullException("controller");
            if (cs == null) throw new ArgumentNullException("cs");

            this.parent = parent;
            this.controller = controller;
            this.contentStyle = cs;
            columnBlockHandler = new ColumnBlockHandler(controller, this.parent != null ? this.parent.columnBlockHandler : null);
        }
        private BlockState State 
        { 
            // Returns Hidden whenever any ancestor's own state is Collapsed or Hidden, whatever
            // this block's state is. For example, a visible child of a collapsed block reports
            // Hidden.
            get
            {
                if (parent != null && parent.IsBlockStateOverriddenHidden())
                    return BlockState.Hidden;

                return state;
            }
            set
            {
                // Setting the same value does nothing and triggers no refresh. A real change first
                // discards this level's self-managed column blocks, then lays out the whole tree
                // from the root.
                if (this.state == value)
                    return;
                this.state = value;
                if (parent != null)
                    parent.columnBlockHandler.DestroySelfManagedBlocksForChildren();
                else
                    columnBlockHandler.DestroySelfManagedBlocksForChildren();
                RefreshLayout();
            }
        }

        public void ShowObject(object objectToShow)
        {
            // The active column block for the effective state; every template control is added to
            // it.
            ColumnBlock columnFullDefinition = columnBlockHandler.GetActiveColumnBlock(this.State);
            
            // first & last gibt es immer , auch wenn benötigt un durch code-behind zugefügt wurden
            TaxGridRowDefinition firstRowDefinition = contentStyle.RowDefinitions.FirstOrDefault(r => r.NestedType == null);
            TaxGridRow firstRow;
            // Backgrounds and template controls are created only if both the first and the last
            // non-nested row definitions resolve to existing rows. Otherwise only dynamic rows and
            // children are shown. With a single such definition, first and last are the same row.
            if(firstRowDefinition != null && controller.TryGetRow(firstRowDefinition.RowName, out firstRow))
            {
                TaxGridRow lastRow;
                // Last cannot fail here, because firstRowDefinition proves that at least one
                // non-nested definition exists.
                if (controller.TryGetRow(contentStyle.RowDefinitions.Where(r => r.NestedType == null).Last().RowName, out lastRow))
                {
                    TaxGridColumn firstColumn = columnFullDefinition.GetFirstColumn();
                    TaxGridColumn lastColumn = columnFullDefinition.GetLastColumn(false);

                    controller.CreateHeaderBackground(contentStyle, firstRow, lastRow);

                    // Background elements are kept in backgrounds so they can be resized later,
                    // and in usedControls so they are removed together with the block.
                    IList<UIElement> bgElements = controller.TaxGrid.CreateBackground(contentStyle.Background, firstColumn, lastColumn, firstRow, lastRow);
                    backgrounds.AddRange(bgElements);
                    usedControls.AddRange(bgElements);

                    // objekte hohlen 
                    DataTemplate template = contentStyle.Elements;
                    // A fixed Elements template wins. The selector is asked only when no template
                    // is set, and it receives the grid as the container.
                    if (template == null && contentStyle.ElementsTemplateSelector != null)
                        template = contentStyle.ElementsTemplateSelector.SelectTemplate(objectToShow, controller.TaxGrid);

                    if (template != null)
                    {
                        // Only a template whose root is a Panel contributes controls. Its children
                        // are detached first because a WPF element can have only one parent, and
                        // they must be free before being added to the grid.
                        Panel objPanel = template.LoadContent() as Panel;
                        if (objPanel != null)
                        {
                            List<UIElement> objects = objPanel.Children.OfType<UIElement>().ToList();
                            
                            objPanel.Children.Clear();

                            foreach (UIElement feItem in objects)
                            {
                                FrameworkElement frameworkElement = feItem as FrameworkElement;
                                // An element that is not a FrameworkElement gets no DataContext;
                                // HandleMinMaxButton then receives null and returns false.
                                if (frameworkElement != null)
                                    frameworkElement.DataContext = objectToShow;
                                
                                // collapse und expand button ?
                                if (HandleMinMaxButton(frameworkElement)) 
                                {
                                    // Expand buttons go in as overlay controls and are tracked
                                    // separately from usedControls.
                                    columnFullDefinition.AddControl(feItem, true);
                                    overlayElementControls.Add(feItem);
                                    continue;
                                }

                                columnFullDefinition.AddControl(feItem);
                                usedControls.Add(feItem);
                            }
                        }
                    }
                }
            }

            // variable Rows anzeigen
            ShowDynamicRows(objectToShow);

            // Sub Content
            ShowChildren(objectToShow);

            // Child blocks never refresh here, since they are built through ShowNestedItem while
            // they have a parent. The root lays out the whole tree once, and only when it has
            // children.
            if (parent == null && children.Count > 0)
                RefreshLayout();
        }
        private bool CanCollapseItemBlock(object o)
        {
            // The root cannot collapse. A child can collapse only while at least two siblings,
            // itself included, are visible. With two of three siblings visible collapse is
            // allowed; with one it is not, so at least one sibling stays visible.
            if (parent == null) return false;
            return parent.children.Count(p => p.state == BlockState.Visible) > 1;
        }
        private void CollapseItemBlock(object o)
        {
            State = BlockState.Collapsed;
        }
        private void ExpandItemBlock(object o)
        {
            State = BlockState.Visible;
        }
        internal void NewDynamicItemCollectionRequestRebuild(object sender, EventArgs e)
        {
            RefreshLayout();
        }

        /// <summary>
        /// Checks this block's own raw state, then its ancestors. The State getter calls this on
        /// the parent, so a block never hides itself through this path.
        /// </summary>
        private bool IsBlockStateOverriddenHidden()
        {
            if (state == BlockState.Collapsed || state == BlockState.Hidden)
                return true;
            return parent != null ? parent.IsBlockStateOverriddenHidden() : false;
        }

        /// <summary>
        /// Top-level entry that passes every dynamic row definition with no name suffix and no
        /// parent collection, so each new collection is stored in dynamicItemCollections.
        /// </summary>
        private void ShowDynamicRows(object objectToShow)
        {
            List<TaxGridRowDefinition> dynamicRows = contentStyle.RowDefinitions.Where(p => p.DynamicType != null).ToList();
            ShowDynamicRows(objectToShow, dynamicRows, null, null);
        }
        private void ShowDynamicRows(object objectToShow, List<TaxGridRowDefinition> dynamicRows, string dynamicRowName, DynamicItemCollection parentDynamicItemCollection)
        {
            foreach(TaxGridRowDefinition dynamicRow in dynamicRows)
            {
                var dynamicRowValues = ControllerHelper.GetTaxGridRowNestedItems(dynamicRow, objectToShow);
                if (dynamicRowValues != null)
                {
                    // SingleOrDefault throws if several content styles share the same ContentType.
                    // Rows without items or without a matching style are skipped.
                    ContentStyleDefinition cs = controller.TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == dynamicRow.DynamicType);
                    if (cs != null)
                    {
                        // Uses the raw state rather than State, so an ancestor's hiding does not
                        // change the block chosen here.
                        var columnFullDefinition = columnBlockHandler.GetActiveColumnBlock(this.state);

                        // A blank row name is kept as it is. Otherwise the suffix is appended, and
                        // a null suffix leaves the name unchanged.
                        string dynamicRowNameWithSuffix = dynamicRow.RowName;
                        if (!string.IsNullOrWhiteSpace(dynamicRowNameWithSuffix))
                            dynamicRowNameWithSuffix += dynamicRowName;
                        DynamicItemCollection newDynItemCollection = new DynamicItemCollection(dynamicRowNameWithSuffix, dynamicRowValues, cs, columnFullDefinition, controller, this);
                        // A rebuild request from the collection triggers a full layout refresh
                        // from the root.
                        newDynItemCollection.RequestRebuild += this.NewDynamicItemCollectionRequestRebuild;
                        if (parentDynamicItemCollection != null)
                            parentDynamicItemCollection.ChildrenDynamicItems.Add(newDynItemCollection);
                        else
                            dynamicItemCollections.Add(dynamicRow.RowName, newDynItemCollection);
                    }
                }
            }
        }

        /// <summary>
        /// Recursing into panels only wires commands on nested buttons; those results are dropped.
        /// True is returned only when feItem itself is an expand-placeholder button.
        /// </summary>
        private bool HandleMinMaxButton(UIElement feItem)
        {
            Panel panel = feItem as Panel;
            if (panel != null)
            {
                foreach (UIElement child in panel.Children)
                {
                    HandleMinMaxButton(child);
                }
            }
            else
            {
                ButtonBase button = feItem as ButtonBase;
                if (button != null)
                {
                    if (TaxGrid.GetIsCollapsePlaceholder(feItem))
                    {
                        // Collapse is enabled through CanCollapseItemBlock. A button marked as
                        // both a collapse and an expand placeholder ends up with the expand
                        // command.
                        button.Command = new RelayCommand(CollapseItemBlock, CanCollapseItemBlock);
                    }
                    if (TaxGrid.GetIsExpandPlaceholder(feItem))
                    {
                        button.Command = new RelayCommand(ExpandItemBlock);
                        return true;
                    }
                }
            }

            return false;
        }
        private void ShowChildren(object objectToShow)
        {
            List<TaxGridRowDefinition> nestedRows = contentStyle.RowDefinitions.Where(p => p.NestedType != null).ToList();
            foreach (TaxGridRowDefinition nestedRow in nestedRows)
            {
                var nestedRowValues = ControllerHelper.GetTaxGridRowNestedItems(nestedRow, objectToShow);
                if (nestedRowValues != null)
                {
                    ContentStyleDefinition nestedContentStlye = controller.TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == nestedRow.NestedType);
                    if (nestedContentStlye != null)
                    {
                        // Observable collections are subscribed so that later adds, removes and
                        // resets update the child blocks.
                        INotifyCollectionChanged noteifyObserver = nestedRowValues as INotifyCollectionChanged;
                        if (noteifyObserver != null)
                        {
                            noteifyObserver.CollectionChanged += new NotifyCollectionChangedEventHandler(ObservableCollectionCollectionChanged);
                            observedCollections.Add(noteifyObserver);
                        }

                        foreach (object nestedValue in nestedRowValues)
                            ShowNestedItem(nestedValue, nestedContentStlye);
                    }
                }
            }
        }

        private void ShowNestedItem(object item, ContentStyleDefinition nestedContentStlye, int? insertIndex = null)
        {
            // The child builds its whole subtree first, and it refreshes no layout because it has
            // a parent.
            var itemBlockForChild = new ItemBlock(controller, nestedContentStlye, this);
            itemBlockForChild.ShowObject(item);
            // Add throws if this block already shows an equal item.
            this.childrenToBlocks.Add(item, itemBlockForChild);
            // A null index appends the block; otherwise it is inserted at that position. The order
            // of children is the order in which layout passes visit siblings.
            if (insertIndex != null)
                this.children.Insert(insertIndex.Value, itemBlockForChild);
            else
                this.children.Add(itemBlockForChild);
        }
        private void ObservableCollectionCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:

                    ContentStyleDefinition nestedContentStlye = null;
                    // The content style is looked up from the first new item's type and reused for
                    // the rest of the batch. Each item is inserted after the previous one, keeping
                    // the event order; without a starting index they are appended.
                    int insertIndex = e.NewStartingIndex;
                    foreach (var newItem in e.NewItems)
                    {
                        // The style is matched by exact runtime type. While no style has been
                        // found, each following item's type is tried, and items before the first
                        // match are skipped. For example, NewStartingIndex 2 with two items
                        // inserts them at children positions 2 and 3, while an index of -1 appends
                        // both.
                        if (nestedContentStlye == null)
                            nestedContentStlye = controller.TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == newItem.GetType());
                        if (nestedContentStlye != null)
                            ShowNestedItem(newItem, nestedContentStlye, insertIndex < 0 ? (int?)null : insertIndex++);
                    }
                    break;
                // Move and Replace change no blocks, but they still reach the destroy-and-refresh
                // step below.
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    foreach (object oldItem in e.OldItems)
                    {
                        ItemBlock itemBlock;
                        // Items that this block does not show are ignored.
                        if (this.childrenToBlocks.TryGetValue(oldItem, out itemBlock))
                        {
                            this.childrenToBlocks.Remove(oldItem);
                            this.children.Remove(itemBlock);
                            itemBlock.Destroy();
                        }
                    }

                    // Set Visiblity State to Visible
                    if (children.Count(p => p.state == BlockState.Visible) == 0)
                    {
                        var firstChild = children.FirstOrDefault();
                        if (firstChild == null) break;
                        else firstChild.State = BlockState.Visible;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    // Iterates over a snapshot because the dictionary is modified inside the loop;
                    // enumerating it directly would throw.
                    foreach (var childToBlock in this.childrenToBlocks.ToList())
                    {
                            this.childrenToBlocks.Remove(childToBlock.Key);
                            this.children.Remove(childToBlock.Value);
                            childToBlock.Value.Destroy();
                    }
                    break;
                default:
                    break;
            }

            // Same order as the State setter: drop this level's self-managed column blocks, then
            // lay out again from the root.
            if (parent != null)
                parent.columnBlockHandler.DestroySelfManagedBlocksForChildren();
            else
                columnBlockHandler.DestroySelfManagedBlocksForChildren();
            RefreshLayout();
        }

        /// <summary>
        /// Removes the controls and subscriptions of this block and its descendants, then releases
        /// and deletes unused dynamic row blocks across the controller. Finally it destroys the
        /// self-managed column blocks; complete is forwarded only to that last step.
        /// </summary>
        internal void Destroy(bool complete = false)
        {
            RemoveItemBlockControls();

            PassTwoReleaseDynamicRows();
            PassFourRemoveUnusedDynamicRows();
            columnBlockHandler.DestroySelfManagedBlocksForChildren(complete);
        }

        private void RemoveItemBlockControls()
        {
            foreach (UIElement uiElement in usedControls)
                controller.TaxGrid.RemoveControl(uiElement);
            usedControls.Clear();

            // Each collection is destroyed before it is disposed.
            foreach (DynamicItemCollection dynamicItemCollection in dynamicItemCollections.Values)
            {
                dynamicItemCollection.Destroy();
                dynamicItemCollection.Dispose();
            }
            dynamicItemCollections.Clear();

            foreach (UIElement overlayElement in overlayElementControls)
                controller.TaxGrid.RemoveOverlayElement(overlayElement);
            overlayElementControls.Clear();

            foreach (INotifyCollectionChanged observed in observedCollections)
                observed.CollectionChanged -= ObservableCollectionCollectionChanged;
            observedCollections.Clear();

            // This recursion only removes the descendants' controls and subscriptions; the
            // children list itself stays as it is.
            foreach (ItemBlock child in children)
                child.RemoveItemBlockControls();
        }

        /// <summary>
        /// Every block delegates to the root, so each refresh lays out the whole tree. Active
        /// blocks are computed for all blocks first, because dynamic rows need every span. Dynamic
        /// row blocks are released before placement, and those not used again in between are
        /// deleted afterwards. Backgrounds are sized last.
        /// </summary>
        private void RefreshLayout()
        {
            if (parent != null)
                parent.RefreshLayout();
            else
            {
                PassOneBuildActiveBlock();
                PassTwoReleaseDynamicRows();
                PassTwoPlaceControls();
                PassFourRemoveUnusedDynamicRows();
                RefereshBackgrounds();
            }
        }
        private void RefereshBackgrounds()
        {
            // Backgrounds stretch from the first to the last non-hidden column block. If no such
            // block exists, or this block is not Visible (including when an ancestor hides it),
            // they cover only the active block.
            ColumnBlock activeBlock = columnBlockHandler.GetActiveColumnBlock(this.State);
            ColumnBlock firstBlock = columnBlockHandler.GetFirstNonHiddenBlock();
            if (firstBlock == null || State != BlockState.Visible)
                firstBlock = activeBlock;
            ColumnBlock lastBlock = columnBlockHandler.GetLastNotHiddenBlock();
            if (lastBlock == null || State != BlockState.Visible)
                lastBlock = activeBlock;
            MoveBackgroundsSetSize(firstBlock, lastBlock);
            foreach (ItemBlock child in this.children)
                child.RefereshBackgrounds();
        }

        // 2. Dynamic Rows => alle externen mit CalculationMode.LocalFirst werden zurück gegeben, nachdem der aktive Block berechnet wurde
        private void PassTwoReleaseDynamicRows()
        {
            foreach (DynamicRowBlockHandler r in controller.DynamicRowBlockHandlers)
                r.RequestReleaseUsedBlocks();
        }
        // 4. Dynamic Rows => alle DynRowBlockHandlers rauswerfen, die seit ihren letzten Gebrauch nicht mehr genutzt wurden => RemoveUnusedBlocks
        private void PassFourRemoveUnusedDynamicRows()
        {
            foreach (DynamicRowBlockHandler r in controller.DynamicRowBlockHandlers)
                r.DeleteUnusedBlocks();
        }
        // 1. über den Baum alle aktiven Spans ermitteln (muss vorher kommen, da wir die ganzen Spans brauchen, für die Dynamic Rows, des Berechnungsmodus)
        private void PassOneBuildActiveBlock()
        {
            // The return value is discarded. This pass covers the whole tree before any control is
            // placed.
            columnBlockHandler.GetActiveColumnBlock(this.State);
            foreach (ItemBlock child in children)
                child.PassOneBuildActiveBlock();
        }
        // 2. alle UI Controls durch den Baum bringen und rutschen hier in die entsprechene Block
        private void PassTwoPlaceControls()
        {
            // active and first & last not hidden block
            ColumnBlock activeBlock = columnBlockHandler.GetActiveColumnBlock(this.State);
            // Split-part controls go to the last visible block. As with the first and last
            // non-hidden blocks, a missing block or a state other than Visible falls back to the
            // active block.
            ColumnBlock splitBlock = columnBlockHandler.GetLastVisibleBlock();

            if (splitBlock == null || State != BlockState.Visible)
                splitBlock = activeBlock;
            ColumnBlock firstBlock = columnBlockHandler.GetFirstNonHiddenBlock();
            if (firstBlock == null || State != BlockState.Visible)
                firstBlock = activeBlock;
            ColumnBlock lastNotHiddenBlock = columnBlockHandler.GetLastNotHiddenBlock();
            if (lastNotHiddenBlock == null || State != BlockState.Visible)
                lastNotHiddenBlock = activeBlock;

            List<UIElement> dynamicRows = new List<UIElement>();
            foreach(DynamicItemCollection dynItemColl in this.dynamicItemCollections.Values)
                dynamicRows.AddRange(dynItemColl.GetUsedControls());

            // Union drops duplicate references, so an element found in several lists is placed
            // only once.
            foreach (UIElement frameworkElement in usedControls.Union(dynamicRows).Union(overlayElementControls))
                SetControlsState(firstBlock, activeBlock, frameworkElement, splitBlock, lastNotHiddenBlock);

            MoveRegularControlsToActiveColumnBlock();
            MoveSplitControlsToSplitBlock();

            SetColumnSpanToEnd();

            SetColumSpanForFirstRealColumn();

            // dyn rows einsortieren
            RefreshDynamicRows(activeBlock);

            // durch den Baum nach unten gehen, wenn da was los ist
            foreach (ItemBlock child in children)
                child.PassTwoPlaceControls();
        }
        /// <summary>
        /// Rebuilds each dynamic collection against the active block; this runs after the release
        /// pass and before unused blocks are deleted.
        /// </summary>
        private void RefreshDynamicRows(ColumnBlock activeBlock)
        {
            foreach (DynamicItemCollection dynItemColl in this.dynamicItemCollections.Values)
                dynItemColl.RebuildItems(activeBlock);
        }
        /// <summary>
        /// Moves one element into the split block or the active block, then applies spanning.
        /// Elements in the first real column go into the first block's left dummy column when the
        /// block is visible, and span to their SpanTo column, which defaults to their own column.
        /// Elements with both SpanTo and SpanToEnd span within the last non-hidden block, up to its
        /// right dummy column when their own column is the last real one and the block is visible.
        /// </summary>
        private void SetControlsState(ColumnBlock firstBlock, ColumnBlock activeBlock, UIElement frameworkElement, ColumnBlock splitBlock, ColumnBlock lastNotHiddenBlock)
        {
            // Element am aktiven Block und weg vom Dummy durch TaxGridResizeColumn ?
            if (!TaxGrid.GetIsInSplitPart(frameworkElement))
                activeBlock.OverTakeControl(frameworkElement);
            else
                splitBlock.OverTakeControl(frameworkElement);

            // Set SpanTo
            string columnName = TaxGrid.GetColumnName(frameworkElement);
            string columnSpanTo = TaxGrid.GetColumnSpanTo(frameworkElement);

            // Referenz Column
            TaxGridColumnDefinition referenceColumn = controller.TaxGrid.ColumnDefinitions.Single(d => d.ColumnName == columnName);

            // The reference column above comes from Single, which throws when no definition, or
            // more than one, carries the element's column name.
            if (referenceColumn.IsFirstRealColumn)
            {
                // 1. die erste Spalte => in die Dummy left und merken
                if (State == BlockState.Visible)
                    firstBlock.OverTakeInDummyLeftColumn(frameworkElement);

                string columnSpanToName = TaxGrid.GetColumnSpanTo(frameworkElement);
                if (string.IsNullOrEmpty(columnSpanToName))
                    columnSpanToName = columnName;

                // 2.der SpanTo Wert der ersten Spalte wird mitgenommen
                activeBlock.SetSpanning(frameworkElement, columnSpanToName);
            }

            // SpanToEnd is considered only when a SpanTo column is also set. IsLastRealColumn is
            // tested on the element's own column, not on the span target.
            if (!string.IsNullOrEmpty(columnSpanTo) && TaxGrid.GetColumnSpanToEnd(frameworkElement))
            {
                // 3. wenn der Wert bis zum Ende geht => das control
                    if (referenceColumn.IsLastRealColumn && State == BlockState.Visible)
                        lastNotHiddenBlock.SpanToDummyRightColumn(frameworkElement);
                    else lastNotHiddenBlock.SetSpanning(frameworkElement, columnSpanTo);
            }
        }
        private void MoveRegularControlsToActiveColumnBlock()
        {
        }
        private void MoveSplitControlsToSplitBlock()
        {
        }

        /// <summary>
        /// Left edges go into the first block's left dummy column and right edges into spanBlock's
        /// right dummy column, so each background covers the whole horizontal range. Vertically,
        /// backgrounds are aligned to the first and last non-nested rows, the same rows ShowObject
        /// used.
        /// </summary>
        private void MoveBackgroundsSetSize(ColumnBlock firstBlock, ColumnBlock spanBlock)
        {
            // move alle backgrounds ind first und span
            foreach (UIElement background in backgrounds)
            {
                firstBlock.OverTakeInDummyLeftColumn(background);
                spanBlock.SpanToDummyRightColumn(background);
            }

            TaxGridRowDefinition tgrfFirst = contentStyle.RowDefinitions.FirstOrDefault(r => r.NestedType == null);
            if (tgrfFirst != null)
            {
                TaxGridRow tgrTop;
                if (controller.TryGetRow(tgrfFirst.RowName, out tgrTop))
                {
                    TaxGridRow tgrBottom;
                    // Last with a predicate cannot fail here, because tgrfFirst proves that a
                    // matching definition exists.
                    if (controller.TryGetRow(contentStyle.RowDefinitions.Last(r => r.NestedType == null).RowName, out tgrBottom))
                    {
                        controller.TaxGrid.AlignBackgroundVertical(backgrounds, tgrTop, tgrBottom, false);
                        controller.MoveBackgroundsSetSize(contentStyle, tgrTop, tgrBottom);
                    }
                }
            }
        }
        private void SetColumnSpanToEnd()
        {
        }
        private void SetColumSpanForFirstRealColumn()
        {
        }
    }
}
