/*
 * Shows one object inside a dynamic row block. The content style's panel template, or one picked
 * by its selector, is loaded, and its children are detached and given the object as DataContext.
 * Each child is placed in the grid at the column and row named by its attached TaxGrid properties,
 * resolved through ColumnBlock and the DynamicRowBlock. The children taken from the template are
 * kept so MoveControls can re-place them after RowBlock changes and Destroy can remove them. The
 * constructor shows the object immediately.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

// Disable warnings caused by binding static and missing references.
#pragma warning disable CS8618, CS8600, CS8602

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    internal class DynamicItem
    {
        private readonly Controller controller;
        private readonly ContentStyleDefinition contentStyle;
        /// <summary>
        /// Holds every child taken from the template, including ones AddControl could not place.
        /// </summary>
        private readonly List<UIElement> usedControls;

        public object ItemObject { get; private set; }
        /// <summary>
        /// Settable so a caller can assign a new block and then call MoveControls.
        /// </summary>
        public DynamicRowBlock RowBlock { get; set; }
        public ColumnBlock ColumnBlock { get; set; }

        public DynamicItem(object o, ContentStyleDefinition contentStyle, ColumnBlock columnBlock, Controller controller, DynamicRowBlock rowBlock)
        {
            ItemObject = o;
            this.contentStyle = contentStyle;
            ColumnBlock = columnBlock;
            this.controller = controller;
            RowBlock = rowBlock;
            usedControls = new List<UIElement>();
            ShowObject(ItemObject, RowBlock);
        }

        private void ShowObject(object objectToShow, DynamicRowBlock dynamicRowBlock)
        {
            var template = contentStyle.Elements;
            // Elements takes precedence, and the selector is consulted only when Elements is null,
            // with the grid as container.
            if (template == null && contentStyle.ElementsTemplateSelector != null)
            {
                template = contentStyle.ElementsTemplateSelector.SelectTemplate(objectToShow, controller.TaxGrid);
            }

            if (template != null)
            {
                // Only a Panel root is used; any other template root shows nothing.
                if (template.LoadContent() is Panel panel)
                {
                    var childrenContent = panel.Children.OfType<UIElement>().ToList();
                    // Empty out controls since each control needs only one parent and we are only reusing them
                    panel.Children.Clear();
                    foreach (var child in childrenContent)
                    {
                        if (child is FrameworkElement frameworkElem)
                        {
                            // Children that are not FrameworkElements get no DataContext.
                            frameworkElem.DataContext = objectToShow;
                        }

                        AddControl(child, dynamicRowBlock);
                        usedControls.Add(child);
                    }
                }
            }
        }

        private void AddControl(UIElement element, DynamicRowBlock dynamicRowBlock)
        {
            var colName = TaxGrid.GetColumnName(element);
            // A child whose column or row name is not found in this item's blocks is not placed.
            if (!ColumnBlock.TryGetColumn(colName, out var taxGridColumn))
            {
                return;
            }

            var rowName = TaxGrid.GetRowName(element);
            if (!dynamicRowBlock.TryGetRow(rowName, out var taxGridRow))
            {
                return;
            }

            var columnSpan = TaxGrid.GetColumnSpanTo(element);
            TaxGridColumn columnSpanTo = null;
            if (!string.IsNullOrEmpty(columnSpan))
            {
                // The column span target is looked up in the same ColumnBlock, and a failed lookup
                // leaves it null.
                ColumnBlock.TryGetColumn(columnSpan, out columnSpanTo);
            }

            var rowSpan = TaxGrid.GetRowSpanTo(element);
            TaxGridRow rowSpanTo = null;
            if (!string.IsNullOrEmpty(rowSpan))
            {
                // Row span targets go through the controller, so they can name fixed rows or rows
                // of any dynamic block.
                controller.TryGetRow(rowSpan, out rowSpanTo);
            }

            controller.TaxGrid.AddControl(element, taxGridRow, taxGridColumn, columnSpanTo, rowSpanTo);
        }

        public IEnumerable<UIElement> GetUsedControls()
        {
            return usedControls;
        }

        /// <summary>
        /// Re-places each control in the row that its row name now resolves to in the current
        /// RowBlock. The column is looked up but not changed, and controls whose row or column is
        /// no longer found stay where they are.
        /// </summary>
        public void MoveControls()
        {
            foreach (var control in usedControls)
            {
                var colName = TaxGrid.GetColumnName(control);
                if (!ColumnBlock.TryGetColumn(colName, out var taxGridColumn))
                {
                    continue;
                }

                var rowName = TaxGrid.GetRowName(control);
                if (!RowBlock.TryGetRow(rowName, out var taxGridRow))
                {
                    continue;
                }
                controller.TaxGrid.MoveControlToRow(control, taxGridRow);
            }
        }

        public void Destroy()
        {
            foreach (var usedControl in usedControls)
            {
                controller.TaxGrid.RemoveControl(usedControl);
            }

            // Clearing the list makes a second Destroy call do nothing.
            usedControls.Clear();
        }
    }
}
