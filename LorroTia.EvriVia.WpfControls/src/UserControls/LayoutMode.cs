namespace LorroTia.EvriVia.WpfControls.UserControls
{
    /// <summary>
    /// How EditModeView places itself in its parent. FillParent stretches it over the parent
    /// inside the window margin; every other mode keeps the user's horizontal position and sizes
    /// the window to its content (WrapChild). The remaining modes name the layouts the calculators
    /// ask for; the views' templates tell them apart.
    /// </summary>
    public enum LayoutMode
    {
        WrapChild,
        FillParent,
        Simple,
        Panel,
        Wide,
        Narrow,
        Round,
        Ranking,
        AdditionalData,
        Horizontal,
        Vertical,
    }
}
