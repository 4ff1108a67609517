using System;

namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid
{
    /// <summary>
    /// A dynamic row item of the tax grid that can ask the grid to open or close its detail rows.
    /// </summary>
    public interface IExpandableDynamicRow
    {
        event EventHandler<EventArgs> ExpandRequested;

        event EventHandler<EventArgs> CollapseRequested;
    }
}
