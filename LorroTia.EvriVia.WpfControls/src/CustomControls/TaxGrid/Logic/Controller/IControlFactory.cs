using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Data;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Creates the category expand buttons and indicators that the tax grid controller places.
    /// </summary>
    internal interface IControlFactory
    {
        ButtonBase CreateDefaultToggleButton(string content, Style style, Binding isExpandedBinding, int categoryLevel, TaxGrid taxGrid, TaxGridSettings settings = null);

        UIElement CrateCategoryIndicator(TaxGrid taxGrid, int categoryLevel);
    }
}
