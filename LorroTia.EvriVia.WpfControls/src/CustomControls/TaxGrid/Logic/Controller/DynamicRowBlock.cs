using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Represents a block of dynamic rows that are used as content of one row.
    /// </summary>
    internal class DynamicRowBlock
    {
        /// <summary>
        /// The unique name that is added to the row name of a recourring dynamic row 
        /// if "use parents name + unique name" was selected.
        /// </summary>
        public string UniqueName { get; } = Guid.NewGuid().ToString();
        /// <summary>
        /// The row that is the source of the dynamic rows
        /// to allign the new ones.
        /// </summary>
        private readonly TaxGridRow aboveRow;
        /// <summary>
        /// The content style that defines the dynamic row.
        /// </summary>
        private readonly ContentStyleDefinition contentStyleDefinition;
        /// <summary>
        /// The current row name mapped to the row.
        /// </summary>
        private readonly Dictionary<string, TaxGridRow> rowNameToRow = new Dictionary<string, TaxGridRow>(StringComparer.Ordinal);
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
        /// The row number of the dynamic block to display on possible row header.
        /// </summary>
        private readonly int rowNumber;
        /// <summary>
        /// The controls of the row header.
        /// </summary>
        private readonly List<UIElement> headerControls = new List<UIElement>();
        /// <summary>
        /// Reference to the parebt dynamic row block.
        /// </summary>
        private readonly DynamicRowBlock parentDynamicRowBlock;

        /// <summary>
        /// Initializes a new instance of the <see cref="DynamicRowBlock"/> class.
        /// </summary>
        /// <param name="nestedRow">The row that is the source of the dynamic rows to allign the new ones.</param>
        /// <param name="styleDefinition">The content style that defines the dynamic row block.</param>
        /// <param name="controller">The controller reference.</param>
        /// <param name="parentRow">The parent row definition.</param>
        /// <param name="rowNumber">The row number of the dynamic block to display on possible row header.</param>
        /// <param name="parentDynamicRowBlock">The parent dynamic row block</param>
        public DynamicRowBlock(TaxGridRow nestedRow, ContentStyleDefinition styleDefinition, Controller controller, TaxGridRowDefinition parentRow, int rowNumber, DynamicRowBlock parentDynamicRowBlock)
        {
            aboveRow = nestedRow;
            contentStyleDefinition = styleDefinition;
            this.controller = controller;
            this.parentRow = parentRow;
            this.rowNumber = rowNumber;
            this.parentDynamicRowBlock = parentDynamicRowBlock;
            Initialize();
        }

        /// <summary>
        /// Initializes the row block.
        /// </summary>
        private void Initialize()
        {
            // Rows are first created in definition order, each passed the previous row as its
            // neighbour for nested handlers.
            TaxGridRow lastRow = aboveRow;
            foreach (TaxGridRowDefinition taxGridRowDef in contentStyleDefinition.RowDefinitions)
            {
                lastRow = AddRow(taxGridRowDef, lastRow);
            }

            lastRow = aboveRow;
            // Rows are inserted in dictionary order as a chain: each one goes right after the one
            // before, starting below aboveRow.
            foreach (TaxGridRow gridRow in rowNameToRow.Values)
            {
                controller.TaxGrid.InsertRowAfter(lastRow, gridRow);
                lastRow = gridRow;
                CreateHeaderControl(gridRow);
            }

            // Category states are applied only after all rows are in the grid, since collapsing a
            // category removes its children.
            SetCategoryStates();
        }
        /// <summary>
        /// Sets the category states based on the recurring row settings.
        /// This is needed because all collapsed categories will remove its children!
        /// </summary>
        /// <param name="fromchild">Set to true if this method is currently handled by a recursive call from a child dynamic row block.</param>
        private void SetCategoryStates(bool fromchild = false)
        {
            // only execute on the top most dynamic row block, the child dynamic row blocks are handled by recursion via parameter 'fromchild'
            if (parentDynamicRowBlock == null)
            {
                if (!fromchild)
                {
                    // first collapse the top most categories that are defined by the recurring row settings.
                    foreach (TaxGridRow row in rowNameToRow.Values.Where(r => r.Definition.IsDefaultMinimized))
                    {
                        if (controller.CategoryHandler.IsCategory(row.Definition.RowName))
                        {
                            controller.ToggleCategory(row);
                        }
                    }
                }

                // categories are checked bottom up to solve the problem with the collapsed categories first.
                // we need to deal with them together with the deeper categories at first.
                foreach (TaxGridRow row in rowNameToRow.Values.Where(p => controller.CategoryHandler.IsCategory(p.Definition.RowName)).OrderByDescending(p => controller.CategoryHandler.GetCategoryLevel(p.Definition.RowName)))
                {
                    controller.ToggleCategory(row, row.IsCollapsed);
                }

                // if the parent is a category, it needs to get the collapse state too!
                // this is required when the dynamic rows are inside a category and this category should be collapsed when the block start!
                TaxGridRow parentParentRow;
                // The enclosing category is toggled again so the new rows take on its current
                // collapsed state.
                if (parentRow != null  && controller.TryGetRow(parentRow.Parent, out parentParentRow))
                {
                    controller.ToggleCategory(parentParentRow, parentParentRow.IsCollapsed);
                }
            }

            if (parentDynamicRowBlock != null)
            {
                // A nested block never sets states itself; it walks up until the top block
                // re-applies states for its own rows.
                parentDynamicRowBlock.SetCategoryStates(true);
            }
        }

        /// <summary>
        /// Adds a new row to the row block.
        /// </summary>
        /// <param name="taxGridRowDef">The content style defined content row that defines this row.</param>
        /// <param name="lastRow">The row before this row that the new row should be based on or should be positioned below.</param>
        /// <returns>Returns the added row.</returns>
        private TaxGridRow AddRow(TaxGridRowDefinition taxGridRowDef, TaxGridRow lastRow)
        {
            // using clone to get new instances of the copp dependency properties.
            TaxGridRowDefinition clonedRow = taxGridRowDef.Clone();
            
            #region Parent settings
            // this will change the parent of all items to the parent of the content style
            if (clonedRow.UseParentsParent)
            {
                clonedRow.Parent = parentRow?.Parent;
                // When the parent's parent belongs to the enclosing block's style, the name is
                // suffixed with that block's UniqueName so it resolves to the enclosing instance.
                if (parentDynamicRowBlock != null && parentDynamicRowBlock.contentStyleDefinition.RowDefinitions.Any(p => p.RowName == clonedRow.Parent))
                {
                    // compose recurring dynamic content child rows
                    clonedRow.Parent += parentDynamicRowBlock.UniqueName;
                }
            }
            #endregion
            #region Header settings
            // this will change the header of all items to the header of the content style.
            // if the header has a {0} in it, the counter that is increased on each col span will get applied to the string
            if (clonedRow.UseParentsHeader)
            {
                clonedRow.Header = parentRow?.Header;
                var stringHeader = clonedRow.Header as string;
                if (stringHeader != null)
                {
                    try
                    {
                        // rowNumber is zero-based, so the first block shows 1; with header "Item
                        // {0}" block 2 shows "Item 3".
                        string newString = string.Format(CultureInfo.CurrentCulture, stringHeader, rowNumber + 1);
                        // A header without a placeholder comes back unchanged; a malformed format
                        // string leaves the inherited header in place.
                        clonedRow.Header = newString;
                    }
                    catch
                    {
                        // ignore
                    }
                }
            }
            #endregion

            #region Makes the rows unique
            // compose recurring dynamic content rows
            clonedRow.RowName = taxGridRowDef.RowName + UniqueName;
            // compose child dynamic content rows
            if (contentStyleDefinition.RowDefinitions.Any(p => p.RowName == clonedRow.Parent))
            {
                // compose recurring dynamic content child rows
                clonedRow.Parent += UniqueName;
            }
            #endregion

            TaxGridRow taxGridRow = new TaxGridRow(clonedRow, false);
            controller.CategoryHandler.AddRow(taxGridRow);
            // Keyed by the original, unsuffixed name; a style with two rows of the same name
            // throws here.
            rowNameToRow.Add(taxGridRowDef.RowName, taxGridRow);

            #region Dynamic child content
            // check if this row has a dynamic type where a content style will get applied
            if (taxGridRowDef.DynamicType != null)
            {
                var style = controller.TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == taxGridRowDef.DynamicType);
                if (style != null)
                {
                    DynamicRowBlockHandler dynRowBlockHandler =
                        new DynamicRowBlockHandler(taxGridRow, lastRow, style, controller, taxGridRow.Definition, this);
                    // Keyed by the suffixed name, so each block instance has its own handler; a
                    // duplicate name throws.
                    controller.dynamicRowBlockHandlers.Add(taxGridRow.Definition.RowName, dynRowBlockHandler);
                }
            }
            #endregion
            taxGridRow.DataContext = controller.TaxGrid.DataContext;
            #region Collapse Prop binding creation
            // The binding is copied from the definition so each row instance evaluates it against
            // its own DataContext, set just before.
            BindingBase isCollapsedBinding = ControllerHelper.CopyBinding(taxGridRowDef, TaxGridRowDefinition.IsCollapsedProperty);
            if (isCollapsedBinding != null)
            {
                BindingOperations.SetBinding(taxGridRow, TaxGridRow.IsCollapsedProperty, isCollapsedBinding);
                System.ComponentModel.DependencyPropertyDescriptor dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsCollapsedProperty, typeof (TaxGridRow));
                // The value-changed handler is added for collapse and removed again in Destroy.
                dpd.AddValueChanged(taxGridRow, controller.TaxGridRowIsCollapsedChanged);
            }
            #endregion
            #region Hidden Prop binding creation
            BindingBase isHiddenBinding = ControllerHelper.CopyBinding(taxGridRowDef, TaxGridRowDefinition.IsHiddenProperty);
            if (isHiddenBinding != null)
            {
                BindingOperations.SetBinding(taxGridRow, TaxGridRow.IsHiddenProperty, isHiddenBinding);
                System.ComponentModel.DependencyPropertyDescriptor dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsHiddenProperty, typeof(TaxGridRow));
                dpd.AddValueChanged(taxGridRow, controller.TaxGridRowIsHiddenChanged);
            }
            #endregion

            return taxGridRow;
        }

        /// <summary>
        /// Creates a header control if this row needs one.
        /// </summary>
        /// <param name="gridRow">The row to create a header control for.</param>
        private void CreateHeaderControl(TaxGridRow gridRow)
        {
            UIElement headerControl = controller.BuildHeaderRowControl(gridRow);
            if (headerControl != null)
            {
                controller.TaxGrid.AddHeaderControl(headerControl, gridRow);
                headerControls.Add(headerControl);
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
            // Looks up by the unsuffixed definition name, not the name shown in the grid.
            return rowNameToRow.TryGetValue(rowName, out row);
        }

        /// <summary>
        /// Gets all rows to expand.
        /// </summary>
        public List<TaxGridRow> GetRowsToExpand()
        {
            var ret = rowNameToRow.Values.Where(p => p.Definition.ExpandOnRequest).ToList();
            TaxGridRow parentParentRow;
            if (ret.Any(p => p.Definition.UseParentsParent) && parentRow != null && controller.TryGetRow(parentRow.Parent, out parentParentRow))
            {
                // Adds the enclosing category when any expandable row takes the parent's parent,
                // so expanding also opens the surrounding section.
                ret.Add(parentParentRow);
            }
            return ret;
        }
        /// <summary>
        /// Gets the last row of the current row block.
        /// </summary>
        /// <returns>Returns the last row.</returns>
        public TaxGridRow GetLastRow()
        {
            // Returns null for an empty block, which only happens after Destroy.
            return rowNameToRow.Values.LastOrDefault();
        }
        /// <summary>
        /// Destroys all rows and descuntructs created controls if a dynamic row 
        /// is not used anymore.
        /// </summary>
        public void Destroy()
        {
            foreach (TaxGridRow gridRow in rowNameToRow.Values)
            {
                System.ComponentModel.DependencyPropertyDescriptor dpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsHiddenProperty, typeof(TaxGridRow));
                dpd.RemoveValueChanged(gridRow, controller.TaxGridRowIsHiddenChanged);
                System.ComponentModel.DependencyPropertyDescriptor collapsedDpd = System.ComponentModel.DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsCollapsedProperty, typeof(TaxGridRow));
                collapsedDpd.RemoveValueChanged(gridRow, controller.TaxGridRowIsCollapsedChanged);
                controller.TaxGrid.RemoveRow(gridRow);
                //Too complicated if categories are deleted later, just destroy all rows by having a second remove implementation!
                controller.CategoryHandler.RemoveRow(gridRow);
            }
            rowNameToRow.Clear();
            foreach(UIElement control in headerControls)
            {
                controller.TaxGrid.RemoveHeaderControl(control);
            }
            headerControls.Clear();
        }
    }
}
