using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace LorroTia.EvriVia.WpfControls.CustomControls
{
    /// <summary>
    /// Grid which has elements that may be expanded or collapsed.
    /// Child elements must be of type 'Expander' with ExpandDirection set to 'Down' or 'Up'. (Left and Right not supported)
    /// This 'ExpanderGrid' and its child controls must be wrapped in a 'Page'.
    /// The size of the 'ExpanderGrid' in the 'RowDefinition' in which CAN NOT BE 'Auto', as this will cause external resizes to be ignored completely.
    /// If a child expands past the size of the 'ExpanderGrid', it will be clipped and a scroll will not be added.
    /// </summary>
    public class ExpanderGrid : Grid
    {
        /// <summary>
        /// Holds the last row height or column width seen while an expander was open, keyed by the
        /// expander, so the size can be restored when it opens again.
        /// </summary>
        private readonly Dictionary<UIElement, GridLength> elementSizes;
        /// <summary>
        /// One flag for the whole grid: after one expander collapses, the collapse step is skipped
        /// for further collapses until some expander opens and clears it.
        /// </summary>
        private bool resettted;

        public ExpanderGrid()
        {
            elementSizes = new Dictionary<UIElement, GridLength>();
        }

        /// <summary>
        /// Runs on every arrange pass: collapsed expanders shrink their row or column to Auto, open
        /// ones record its current size.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            foreach (var expander in Children.OfType<Expander>())
            {
                if (expander.ExpandDirection == ExpandDirection.Down || expander.ExpandDirection == ExpandDirection.Up)
                {
                    var row = Grid.GetRow(expander);
                    if (!expander.IsExpanded)
                    {
                        // Guards only the empty case; a row index past the end of RowDefinitions
                        // still throws.
                        if (RowDefinitions.Any())
                        {
                            // Auto lets the track shrink to the collapsed header instead of
                            // keeping star or pixel space.
                            RowDefinitions[row].Height = new GridLength(0, GridUnitType.Auto);
                        }
                    }
                    else if (RowDefinitions.Any())
                    {
                        elementSizes[expander] = RowDefinitions[row].Height;
                    }
                }
                else
                {
                    // Left and Right expanders fall through here and are sized by column.
                    var column = GetColumn(expander);
                    if (!expander.IsExpanded)
                    {
                        if (ColumnDefinitions.Any())
                        {
                            ColumnDefinitions[column].Width = new GridLength(0, GridUnitType.Auto);
                        }
                    }
                    else if (ColumnDefinitions.Any())
                    {
                        elementSizes[expander] = ColumnDefinitions[column].Width;
                    }
                }
            }

            return base.ArrangeOverride(arrangeSize);
        }

        /// <summary>
        /// Called when an expander's content shows or hides; this moves the row or column size
        /// before the base grid measures again.
        /// </summary>
        protected override void OnChildDesiredSizeChanged(UIElement child)
        {
            var expander = child as Expander;
            if (expander != null)
            {
                var isVertical = expander.ExpandDirection == ExpandDirection.Down ||
                                 expander.ExpandDirection == ExpandDirection.Up;
                var row = GetRow(expander);
                var column = GetColumn(expander);

                // Determine whether the control is expanding and if space needs to be made available.
                if (expander.IsExpanded)
                {
                    GridLength gridLength;
                    // An expander with no recorded size, for example one that started collapsed,
                    // gets one star, taking a share of the leftover space.
                    if (!elementSizes.TryGetValue(child, out gridLength))
                    {
                        gridLength = new GridLength(1, GridUnitType.Star);
                    }

                    if (isVertical && RowDefinitions.Any())
                    {
                        RowDefinitions[row].Height = gridLength;
                    }
                    else if (!isVertical && ColumnDefinitions.Any())
                    {
                        ColumnDefinitions[column].Width = gridLength;
                    }

                    resettted = false;
                }
                else if (!resettted)
                {
                    var size = new GridLength(0, GridUnitType.Auto);
                    if (isVertical && RowDefinitions.Any())
                    {
                        // The size is stored before being overwritten with Auto, so the value
                        // restored later is the one in use just before collapsing.
                        elementSizes[child] = RowDefinitions[row].Height;
                        RowDefinitions[row].Height = size;
                    }
                    else if (!isVertical && ColumnDefinitions.Any())
                    {
                        elementSizes[child] = ColumnDefinitions[column].Width;
                        ColumnDefinitions[column].Width = size;
                    }

                    resettted = true;
                }

                // Only the first GridSplitter in the grid is updated; with none, this step is
                // skipped.
                var splitter = Children.OfType<GridSplitter>().FirstOrDefault();
                if (splitter != null)
                {
                    // The splitter follows whichever expander changed last, so it is hidden when
                    // any single expander collapses.
                    splitter.Visibility = expander.IsExpanded ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            base.OnChildDesiredSizeChanged(child);
        }
    }
}
