/*
 * Builds and maintains the TaxGrid's rows from the ContentStyleDefinition that matches the grid's
 * DataContext, and keeps category collapse state in step. Construction, the grid's Initialized
 * event and every DataContext change all run InitializeContentSource and then ShowContent.
 * InitializeStructure picks the root style and, only when it differs from the previous one, walks
 * the row definitions recursively: plain rows become TaxGridRow objects in rowNameToRow, and
 * DynamicType rows become DynamicRowBlockHandler entries. BuildRows then puts rows and header
 * controls into the grid, and ShowContent rebuilds the root ItemBlock for the current data.
 * ToggleCategory minimizes or maximizes rows recursively through CategoryHandler, and TryGetRow
 * searches fixed rows before dynamic blocks.
 */
using LorroTia.EvriVia.UtilitiesStandard.Reflection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

// Disable warnings caused by binding static and missing references.
#pragma warning disable CS8618, CS8600

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class Controller
    {
        /// <summary>
        /// Fixed rows keyed by their definition's RowName, compared ordinally. InitializeRows fills
        /// it, and it is cleared only when the root style changes.
        /// </summary>
        private readonly Dictionary<string, TaxGridRow> rowNameToRow = new Dictionary<string, TaxGridRow>(StringComparer.Ordinal);
        /// <summary>
        /// Dynamic row blocks keyed by the RowName of the definition that declared the DynamicType.
        /// </summary>
        internal readonly Dictionary<string, DynamicRowBlockHandler> dynamicRowBlockHandlers = new Dictionary<string, DynamicRowBlockHandler>(StringComparer.Ordinal);
        /// <summary>
        /// At most one set of background elements per style definition, because
        /// CreateHeaderBackground ignores a definition already present. MoveBackgroundsSetSize
        /// realigns the stored elements.
        /// </summary>
        private readonly Dictionary<ContentStyleDefinition, IList<UIElement>> headerBackgrounds =
new Dictionary<ContentStyleDefinition, IList<UIElement>>();
        /// <summary>
        /// Compared by reference in InitializeStructure to decide whether the row structure must be
        /// rebuilt.
        /// </summary>
        private ContentStyleDefinition rootStyle;
        private ItemBlock rootBlock;

        /// <summary>
        /// The subscriptions are made before the direct calls. Before the grid is initialized,
        /// InitializeContentSource returns early, and ShowContent finds no root style, so nothing
        /// appears until TaxGridInitialized runs.
        /// </summary>
        public Controller(TaxGrid taxGrid)
        {
            TaxGrid = taxGrid;
            CategoryHandler = new CategoryHandler(this);
            ControlFactory = new ControlFactory();
            DependencyPropertyDescriptor.FromProperty(FrameworkElement.DataContextProperty, typeof(TaxGrid)).AddValueChanged(taxGrid, DataContextChanged);
            TaxGrid.Initialized += TaxGridInitialized;
            InitializeContentSource();
            ShowContent();
        }

        public TaxGrid TaxGrid { get; private set; }
        public CategoryHandler CategoryHandler { get; private set; }
        public IControlFactory ControlFactory { get; private set; }

        public ICollection<DynamicRowBlockHandler> DynamicRowBlockHandlers => dynamicRowBlockHandlers.Values;

        private void TaxGridInitialized(object sender, System.EventArgs e)
        {
            InitializeContentSource();
            ShowContent();
        }

        private void DataContextChanged(object sender, EventArgs eventArgs)
        {
            InitializeContentSource();
            ShowContent();
        }

        private void CategoryClickButtonClick(object sender, RoutedEventArgs e)
        {
            // The Tag holds the row, set when BuildHeaderRowControl wired this button.
            var button = (ExpandButton) sender;
            var taxGridRow = (TaxGridRow) button.Tag;
            taxGridRow.IsCollapsed = !taxGridRow.IsCollapsed;
            button.IsExpanded = !button.IsExpanded;
            ToggleCategory(taxGridRow, taxGridRow.IsCollapsed);
        }

        /// <summary>
        /// Toggles all child-rows of the specified row, if the specified row is a category. Changes also <see cref="TaxGridRow.IsCollapsed"/> flag of the specified row.
        /// </summary>
        /// <param name="row">Toggled category</param>
        public void ToggleCategory(TaxGridRow row)
        {
            // The children are toggled before the flag changes. For example, an expanded row gives
            // collapse = true, its first-level rows are minimized, and only then does IsCollapsed
            // become true.
            var collapse = !row.IsCollapsed;
            ToggleCategory(row, collapse);
            row.IsCollapsed = collapse;
        }

        /// <summary>
        /// Creates a background painting for the specified styleDefinition and row-block
        /// </summary>
        /// <param name="styleDefinition">Corresponding row-block-definition of the block</param>
        /// <param name="row1">Start-row</param>
        /// <param name="row2">End-row (not included)</param>
        public void CreateHeaderBackground(ContentStyleDefinition styleDefinition, TaxGridRow row1, TaxGridRow row2)
        {
            // A definition without a Background gets no painting and no dictionary entry.
            if (styleDefinition.Background == null)
            {
                return;
            }

            // The first row range given for a definition is kept, and later calls for the same
            // definition do nothing.
            if (headerBackgrounds.ContainsKey(styleDefinition))
            {
                return;
            }

            var uiElements = TaxGrid.CreateHeaderBackground(styleDefinition.Background, row1, row2);
            headerBackgrounds.Add(styleDefinition, uiElements);
        }

        public bool TryGetRow(string? rowName, out TaxGridRow row)
        {
            // Null or empty names never match.
            if (string.IsNullOrEmpty(rowName))
            {
                row = null;
                return false;
            }

            // Fixed rows win over rows of dynamic blocks with the same name.
            if (rowNameToRow.TryGetValue(rowName, out row))
            {
                return true;
            }

            // Dynamic blocks are searched in dictionary enumeration order, and the first handler
            // that knows the name returns its row.
            foreach (var dynamicRowBlockHandler in dynamicRowBlockHandlers.Values)
            {
                if (dynamicRowBlockHandler.TryGetRow(rowName, out row))
                {
                    return true;
                }
            }

            return false;
        }

        public bool TryGetDynamicRowHandler(string rowName, out DynamicRowBlockHandler dynRowHandler)
        {
            // Looks up only block handlers by the declaring definition's RowName, not rows inside
            // the blocks; a null name throws from the Dictionary.
            return dynamicRowBlockHandlers.TryGetValue(rowName, out dynRowHandler);
        }

        /// <summary>
        /// Updates the headerbackgrounds after row was collapsed/decollapsed
        /// </summary>
        public void MoveBackgroundsSetSize(ContentStyleDefinition contentStyle, TaxGridRow row1, TaxGridRow row2)
        {
            // Every stored background whose key equals contentStyle is realigned to the new span
            // between row1 and row2.
            foreach (var backgroundForContentStyle in headerBackgrounds.Where(b => b.Key == contentStyle))
            {
                TaxGrid.AlignBackgroundVertical(backgroundForContentStyle.Value, row1, row2, true);
            }
        }

        /// <summary>
        /// Initializes the <see cref="TaxGrid"/> rows controls.
        /// </summary>
        /// <returns></returns>
        private bool InitializeStructure()
        {
            // Returning false tells InitializeContentSource that there is nothing to rebuild.
            if (TaxGrid.ContentStyles == null || TaxGrid.DataContext == null)
            {
                return false;
            }

            var previousRootStyle = rootStyle;
            // An exact type match is preferred. Otherwise Single requires exactly one style whose
            // ContentType the DataContext is an instance of; for example, a Derived object with
            // styles for Base only picks Base, while no match or two matches throws.
            rootStyle = TaxGrid.ContentStyles.FirstOrDefault(p => p.ContentType == TaxGrid.DataContext.GetType());
            if (rootStyle == null)
            {
                rootStyle = TaxGrid.ContentStyles.Single(p => p.ContentType.IsInstanceOfType(TaxGrid.DataContext));
            }

            // Another object of the same type keeps the existing rows, and only ShowContent
            // refreshes the data.
            if (previousRootStyle == rootStyle)
            {
                return false;
            }

            rowNameToRow.Clear();
            dynamicRowBlockHandlers.Clear();
            // Starts from HasTopHeader and is passed by ref, so the switch to false after the
            // IsLastFixedRow row carries through all recursion levels.
            var topContentRow = TaxGrid.HasTopHeader;
            var usedRows = new List<TaxGridRowDefinition>();
            InitializeRows(rootStyle, null, null, ref topContentRow, ref usedRows);
            CategoryHandler.Initialize(usedRows);
            return true;
        }

        /// <summary>
        /// Walks a style's row definitions depth-first. lastRow is passed by value, so rows created
        /// inside a nested call do not change it for the caller.
        /// </summary>
        private void InitializeRows(
            ContentStyleDefinition style,
            TaxGridRow lastRow,
            TaxGridRowDefinition? parentRowDefinition,
            ref bool topContentRow,
            ref List<TaxGridRowDefinition> usedRowDefinitions)
        {
            foreach (var row in style.RowDefinitions)
            {
                // Every definition is recorded before the checks, including nested, dynamic and
                // skipped ones, and CategoryHandler.Initialize receives the full list.
                usedRowDefinitions.Add(row);
                if (row.NestedType == null && row.DynamicType == null)
                {
                    if (row.UseParentsParent)
                    {
                        // This writes into the shared definition object itself. At top level
                        // parentRowDefinition is null, so Parent and Header become null.
                        row.Parent = parentRowDefinition?.Parent;
                    }

                    if (row.UseParentsHeader)
                    {
                        row.Header = parentRowDefinition?.Header;
                    }

                    var taxGridRow = new TaxGridRow(row, topContentRow);
                    // Gives the next dynamic block in this call the fixed row it follows.
                    lastRow = taxGridRow;
                    taxGridRow.DataContext = TaxGrid.DataContext;
                    // The copied binding keeps only path, converter and mode, so it resolves
                    // against the row's DataContext, the grid's data. The value-changed hook then
                    // re-toggles the category whenever the bound value changes.
                    var binding = ControllerHelper.CopyBinding(row, TaxGridRowDefinition.IsCollapsedProperty);
                    if (binding != null)
                    {
                        BindingOperations.SetBinding(taxGridRow, TaxGridRow.IsCollapsedProperty, binding);
                        DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsCollapsedProperty, typeof(TaxGridRow)).AddValueChanged(taxGridRow, TaxGridRowIsCollapsedChanged);
                    }

                    // The same pattern applies to IsHidden, so a data-driven change minimizes or
                    // restores the row through TaxGridRowToggleHidden.
                    var isHiddenBinding = ControllerHelper.CopyBinding(row, TaxGridRowDefinition.IsHiddenProperty);
                    if (isHiddenBinding != null)
                    {
                        BindingOperations.SetBinding(taxGridRow, TaxGridRow.IsHiddenProperty, isHiddenBinding);
                        DependencyPropertyDescriptor.FromProperty(TaxGridRow.IsHiddenProperty, typeof(TaxGridRow)).AddValueChanged(taxGridRow, TaxGridRowIsHiddenChanged);
                    }

                    // Dictionary.Add throws on a duplicate or null RowName.
                    rowNameToRow.Add(taxGridRow.Definition.RowName!, taxGridRow);

                    if (row.IsLastFixedRow)
                    {
                        topContentRow = false;
                    }
                }
                else
                {
                    if (row.DynamicType != null)
                    {
                        // SingleOrDefault throws if two styles share the type. With no style, the
                        // definition is skipped.
                        var childStyle = TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == row.DynamicType);
                        if (childStyle == null)
                        {
                            continue;
                        }

                        // This row is handed to the handler and is not registered in rowNameToRow,
                        // so TryGetRow reaches it only through the handler.
                        var taxGridRow = new TaxGridRow(row, topContentRow);
                        var dynamicRowHandler = new DynamicRowBlockHandler(taxGridRow, lastRow, childStyle, this, row, null);
                        dynamicRowBlockHandlers.Add(row.RowName!, dynamicRowHandler);
                    }
                    else
                    {
                        var childStyle = TaxGrid.ContentStyles.SingleOrDefault(p => p.ContentType == row.NestedType);
                        if (childStyle == null)
                        {
                            continue;
                        }

                        // The nested definition becomes parentRowDefinition for UseParentsParent
                        // and UseParentsHeader in the child style.
                        InitializeRows(childStyle, lastRow, row, ref topContentRow, ref usedRowDefinitions);
                    }
                }
            }
        }

        internal void TaxGridRowIsHiddenChanged(object sender, EventArgs eventArgs)
        {
            var row = (TaxGridRow) sender;
            TaxGridRowToggleHidden(row);
        }

        private void TaxGridRowToggleHidden(TaxGridRow row)
        {
            // A hidden row is always minimized. Being unhidden restores it only if no collapsed
            // ancestor has minimized it, which ToggleCategory records in IsParentMinimized.
            if (row.IsHidden)
            {
                TaxGrid.MinimizeRow(row);
            }
            else
            {
                if (!row.IsParentMinimized)
                {
                    TaxGrid.MaximizeRow(row);
                }
            }
        }

        public void TaxGridRowIsCollapsedChanged(object sender, EventArgs eventArgs)
        {
            var row = (TaxGridRow) sender;
            ToggleCategory(row, row.IsCollapsed);
        }

        private void InitializeContentSource()
        {
            if (!TaxGrid.IsInitialized)
            {
                return;
            }

            // Runs only when InitializeStructure chose a different root style, so an unchanged
            // style leaves the grid's rows untouched.
            if (InitializeStructure())
            {
                // The old block removes its columns and rows while they are still in the grid;
                // after ResetData they are no longer known there.
                rootBlock?.Destroy(true);
                rootBlock = null;
                TaxGrid.ResetData();
                BuildRows();

                // toggle categories with high levels first
                foreach (var taxGridRow in rowNameToRow.Values.Where(p => CategoryHandler.IsCategory(p.Definition.RowName!))
                                                       .OrderByDescending(p => CategoryHandler.GetCategoryLevel(p.Definition.RowName!)))
                {
                    // This re-applies each category's own IsCollapsed, which may come from its
                    // binding. Processing deeper levels first lets a parent's later collapse
                    // minimize everything below it.
                    ToggleCategory(taxGridRow, taxGridRow.IsCollapsed);
                }
            }
        }

        private void ShowContent()
        {
            // The old block is removed before the null check, so clearing the DataContext leaves
            // the grid empty. Before the grid is initialized no root style is chosen yet, so
            // nothing is shown until TaxGridInitialized runs.
            rootBlock?.Destroy(true);

            if (TaxGrid.DataContext == null || rootStyle == null)
            {
                return;
            }

            // A fresh block is built for every call, even when the structure was not rebuilt.
            rootBlock = new ItemBlock(this, rootStyle, null);
            rootBlock.ShowObject(TaxGrid.DataContext);
        }

        private void BuildRows()
        {
            // Rows enter the grid in rowNameToRow enumeration order, each registered with
            // CategoryHandler before its header is built.
            foreach (var taxGridRow in rowNameToRow.Values)
            {
                TaxGrid.AddRow(taxGridRow);

                CategoryHandler.AddRow(taxGridRow);
                if (taxGridRow.IsHidden)
                {
                    TaxGridRowToggleHidden(taxGridRow);
                }

                // A null result, such as for a definition with no header, adds no header control.
                var headerRowControl = BuildHeaderRowControl(taxGridRow);
                if (headerRowControl != null)
                {
                    TaxGrid.AddHeaderControl(headerRowControl, taxGridRow);
                }
            }

            // collapse all categories that are minimized by default
            foreach (var taxGridRow in rowNameToRow.Values.Where(r => r.Definition.IsDefaultMinimized))
            {
                if (CategoryHandler.IsCategory(taxGridRow.Definition.RowName!))
                {
                    // Children are minimized before the flag is set, as in the one-argument
                    // ToggleCategory.
                    ToggleCategory(taxGridRow, true);
                    taxGridRow.IsCollapsed = true;
                }
            }
        }

        /// <summary>
        /// Handles only first-level rows directly; deeper rows are reached through recursion into
        /// subcategories.
        /// </summary>
        public void ToggleCategory(TaxGridRow row, bool collapse)
        {
            foreach (var taxGridRowInCategory in CategoryHandler.GetFirstLevelRowsInCategory(row.Definition.RowName!))
            {
                var isCategory = CategoryHandler.IsCategory(taxGridRowInCategory.Definition.RowName!);
                // Hidden rows stay minimized even when their category expands.
                if (collapse || taxGridRowInCategory.IsHidden)
                {
                    TaxGrid.MinimizeRow(taxGridRowInCategory);
                }
                else
                {
                    TaxGrid.MaximizeRow(taxGridRowInCategory);
                }

                taxGridRowInCategory.IsParentMinimized = collapse;
                // Collapse always recurses. Expand recurses only into subcategories that are
                // themselves expanded, so with A expanding and subcategory B collapsed, B's row
                // reappears but B's children stay minimized.
                if (isCategory && (collapse || !taxGridRowInCategory.IsCollapsed))
                {
                    ToggleCategory(taxGridRowInCategory, collapse);
                }
            }

            // Only ExpandButton toggles are synced here; a ButtonBase found inside a custom header
            // keeps its own state.
            if (row.ToggleButton is ExpandButton button)
            {
                button.IsExpanded = collapse;
            }
        }

        /// <summary>
        /// Builds the header cell for a row, or returns null when the definition gives neither a
        /// template nor a header. A template is loaded anew on each call. A string header becomes a
        /// bound ExpandButton for categories or an indicator-plus-text grid otherwise, an element
        /// header is used as is, and any other object is shown through ToString.
        /// </summary>
        internal UIElement BuildHeaderRowControl(TaxGridRow row)
        {
            FrameworkElement content = null;
            var level = CategoryHandler.GetCategoryLevel(row.Definition.RowName!);
            object header = null;
            if (row.Definition.HeaderControlTemplate != null)
            {
                header = row.Definition.HeaderControlTemplate.LoadContent();
            }
            else
            {
                header = row.Definition.Header;
            }

            if (header is string headerStr)
            {
                if (CategoryHandler.IsCategory(row.Definition.RowName!))
                {
                    var binding = new Binding{Source = row, Path = new PropertyPath(PropertyHelper<TaxGridRow>.GetPropertyName(p => p.IsCollapsed))};
                    var expandButton = ControlFactory.CreateDefaultToggleButton(headerStr, null, binding, level, TaxGrid, TaxGrid.TaxGridSettings);
                    expandButton.Tag = row;
                    expandButton.Click += CategoryClickButtonClick;
                    content = expandButton;
                    // Know to which row button belongs
                    row.ToggleButton = expandButton;
                }
                else
                {
                    Grid grid = new Grid();
                    // The fixed 20-wide first column reserves space for the indicator even when
                    // the factory returns none, so text lines up across levels.
                    grid.ColumnDefinitions.Add(new ColumnDefinition {MaxWidth = 20, MinWidth = 20});
                    grid.ColumnDefinitions.Add(new ColumnDefinition {Width = GridLength.Auto});
                    var indicator = ControlFactory.CrateCategoryIndicator(TaxGrid, level);
                    if (indicator != null)
                    {
                        Grid.SetColumn(indicator, 0);
                        grid.Children.Add(indicator);
                    }

                    var textBlock = new TextBlock
                    {
                        Text = headerStr,
                        Margin = new Thickness(0, 0, 0, 0),
                        TextAlignment = TextAlignment.Left,
                        VerticalAlignment = VerticalAlignment.Center
                    };

                    Grid.SetColumn(textBlock, 1);
                    grid.Children.Add(textBlock);
                    content = grid;
                }
            }
            else
            {
                // For an element header of a category, the first ButtonBase found depth-first
                // becomes the row's toggle.
                content = header as FrameworkElement;
                if (content != null)
                {
                    ButtonBase? rowToggleButton;
                    if (CategoryHandler.IsCategory(row.Definition.RowName!)
                        && TryGetControl(content, out rowToggleButton))
                    {
                        var binding = new Binding{Source=row, Path = new PropertyPath(PropertyHelper<TaxGridRow>.GetPropertyName(p => p.IsCollapsed))};
                        rowToggleButton.Tag = row;
                        rowToggleButton.Click += CategoryClickButtonClick;
                        // Know to which row button belongs
                        row.ToggleButton = rowToggleButton;
                    }
                }
                else if (header != null)
                {
                    content = new TextBlock{Text = header.ToString()};
                }
            }

            if (content != null)
            {
                // The indent is added to any margin the header already has. For example, level 2
                // with CategoryIndent 10 and a left margin of 5 gives 25.
                var indent = level * TaxGrid.CategoryIndent;
                content.Margin = new Thickness(indent + content.Margin.Left, 
                    content.Margin.Top,
                    content.Margin.Right,
                    content.Margin.Bottom);
            }

            return content;
        }
        /// <summary>
        /// Searches depth-first through ItemsControl items, Panel children, ContentControl content
        /// and Border child. For example, a Border holding a StackPanel with a Button finds the
        /// Button. Items that are plain data objects simply fail to match.
        /// </summary>
        private bool TryGetControl<T>(object? control, out T? result) where T : class
        {
            if (control is T typedControl)
            {
                result = typedControl;
                return true;
            }

            if (control is ItemsControl itemsControl)
            {
                foreach (var item in itemsControl.Items)
                {
                    if (TryGetControl(item, out result))
                    {
                        return true;
                    }
                }
            }

            if (control is Panel panel)
            {
                foreach (var item in panel.Children)
                {
                    if (TryGetControl(item, out result))
                    {
                        return true;
                    }
                }
            }

            if (control is ContentControl contentControl)
            {
                // Content and Border children are the last candidates, so their result is returned
                // directly.
                return TryGetControl(contentControl.Content, out result);
            }

            if (control is Border border)
            {
                return TryGetControl(border.Child, out result);
            }

            result = null;
            return false;
        }
    }
}
