namespace LorroTia.EvriVia.WpfControls.CustomControls.TaxGrid.Logic.Controller
{
    /// <summary>
    /// Display state of a column or item block of the tax grid.
    /// </summary>
    internal enum BlockState
    {
        Visible,
        Hidden,
        Collapsed,
    }
}
